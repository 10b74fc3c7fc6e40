/*
 * Handles incoming results and info records for gold-money spending, dungeon raids, destiny (star)
 * items, friends, bag sorting and the manor, turning each into message labels, window updates and
 * follow-up requests. Most handlers follow one pattern: check UIManager.isVisible for a window
 * name, fetch it with getwindowui, cast it, then write its public fields and call a display
 * method, so a reply that arrives while its window is closed changes nothing on screen. Several
 * handlers issue get* calls such as getDestinyBagData(0), getRoleDestinyDetail or getManorInfo to
 * refresh data rather than patching it locally. Shared state lives outside these methods:
 * UIManager flags (mCanBuyVitality, mCanBuyMoney, mCanGetDestiny, mCanChangeDestiny,
 * m_bMainUiChange), the OneKeyBuyStar singleton and mGoldMoneyUsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public partial class GameClient
    {
        #region common
        /// <summary>
        /// Dispatches first on the spending target, then on the result code. Each target handles
        /// only its own subset of results, and any pair not listed falls through with no feedback.
        /// A shortage of gold money usually posts GameClientAssist's enu_goldmoney event with 0
        /// instead of showing a label. The arena-cooldown and manor-speed-up targets are the
        /// exceptions and show a text label instead.
        /// </summary>
        private void onUseGoldMoney(UseGoldMoneyTarget target, UseGoldMoneyResult result)
        {
            switch (target)
            {
                case UseGoldMoneyTarget.UGMT_BuyBagNum:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown:
                            MessageBoxManager.Instance.MessageLabel("系统错误，开启失败！");
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_Ok:
                            // Success does not patch the bag locally; it re-requests bag data at
                            // index 0 so the bag view reloads.
                            getBagData(0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_BuyPractice:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            MessageBoxManager.Instance.MessageLabel("购买成功！");
                            // After a successful purchase the practice data is re-requested rather
                            // than updated locally.
                            getPracticeInfo();
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_UsedOver: MessageBoxManager.Instance.MessageLabel("您今天的购买次数已经用光了！"); break;
                        // Unknown falls through to Invalid, so both results show the same failure
                        // label.
                        case UseGoldMoneyResult.UGMR_Unknown:
                        case UseGoldMoneyResult.UGMR_Invalid: MessageBoxManager.Instance.MessageLabel("系统错误，购买失败！"); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_BuyArenaPoint:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown: MessageBoxManager.Instance.MessageLabel("系统错误，购买失败！"); break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_UsedOver: MessageBoxManager.Instance.MessageLabel("您今天的购买次数已经用光了！"); break;
                        case UseGoldMoneyResult.UGMR_Ok: 
                            MessageBoxManager.Instance.MessageLabel("购买成功，竞技场挑战次数增加一次！");
                            // The extra challenge is added to the cached arena info without a
                            // re-request. It therefore also counts when MobArenaUI is closed, and
                            // the window reads the new value when it next displays.
                            UIArenaManager.Instance.mArenaInfo.mArenaPoint++;
                            if (UIManager.Instance.isVisible("MobArenaUI"))
                            {
                                MobArenaUI ui = UIManager.Instance.getwindowui("MobArenaUI") as MobArenaUI;
                                if (ui != null)
                                {
                                    ui.DisplayOtherInfo();
                                }
                            }
                            break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ClearUpgradeSkillColddown:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            MessageBoxManager.Instance.MessageLabel("清理成功！");
                            // The skill cooldown is cleared locally, and m_bMainUiChange is raised
                            // so the main UI registers the change.
                            Instance.SkillCDTime = 0;
                            UIManager.Instance.m_bMainUiChange = true;
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ClearDungeonColddown:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            MessageBoxManager.Instance.MessageLabel("清理成功！");
                            // Unlike the skill cooldown, the dungeon cooldown is re-requested
                            // rather than zeroed locally.
                            Instance.getDundeonSaoColddown();
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ClearColddown:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            MessageBoxManager.Instance.MessageLabel("清理成功！");
                            // The strengthen cooldown is likewise re-requested after a successful
                            // clear.
                            Instance.getStrengthenItemColddown();
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_BuyVitality:
                    // The vitality-buy flag is set back to true before the result is examined, so
                    // it is re-enabled for every result, including ones with no case below.
                    UIManager.Instance.mCanBuyVitality = true;
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown: MessageBoxManager.Instance.MessageLabel("购买体力失败！"); break;
                        case UseGoldMoneyResult.UGMR_Ok:
                            UIManager.Instance.m_bMainUiChange = true;
                            MessageBoxManager.Instance.MessageLabel("购买体力成功！"); break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_Invalid:
                            // Invalid shows the full-vitality label only when an account is loaded
                            // and mVitality is at least 200; otherwise it is silent. The break
                            // follows the if statement, so both paths leave the switch.
                            if (m_Account != null && m_Account.mVitality >= 200) MessageBoxManager.Instance.MessageLabel("体力满"); break;
                        // A used-up daily count posts the enu_vitality_num event rather than
                        // showing a label.
                        case UseGoldMoneyResult.UGMR_UsedOver: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ResetHeroDungeon:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown: MessageBoxManager.Instance.MessageLabel("系统错误，重置失败！"); break;
                        case UseGoldMoneyResult.UGMR_Ok:
                            // On a successful reset, an open MobYXFBUI is reopened through
                            // OpenWindow so it redraws with the reset state.
                            if (UIManager.Instance.isVisible("MobYXFBUI"))
                            {
                                MobYXFBUI ymb = UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;
                                if (ymb)
                                {
                                    ymb.OpenWindow();
                                }
                            }
                            MessageBoxManager.Instance.MessageLabel("重置英雄副本成功！"); break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_Invalid: MessageBoxManager.Instance.MessageLabel("重置失败！"); break;
                        case UseGoldMoneyResult.UGMR_UsedOver: MessageBoxManager.Instance.MessageLabel("您今天的重置次数已经用完了！"); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_UpgradeDestinyStep:
                    // The destiny window is fetched without a visibility check. Its notice flag
                    // and tween are switched off for every result, before the result is known.
                    MobGetDestinyUI mgd = UIManager.Instance.getwindowui("MobGetDestinyUI") as MobGetDestinyUI;
                    if (mgd != null)
                    {
                        mgd.mNeedNotice = false;
                        mgd.mNoticeTween.SetActiveRecursively(false);
                    }
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown: MessageBoxManager.Instance.MessageLabel("召唤失败"); break;
                        case UseGoldMoneyResult.UGMR_Ok:
                            getComposeInfo();
                            // Success triggers two refreshes: compose info, and the spend info for
                            // this same target. onGetUseGoldMoneyInfo routes that spend info to
                            // MobGetDestinyUI.DisplayIBLabel.
                            getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_UpgradeDestinyStep, 0, 0);
                            MessageBoxManager.Instance.MessageLabel("召唤成功");
                            // The one-key buyer is resumed and marked as having reached the fifth
                            // star; onComposeDestiny sets the same flag when the step reaches 4.
                            MobGetDestinyUI.OneKeyBuyStar.Instance().Resum();
                            MobGetDestinyUI.OneKeyBuyStar.Instance().mIsFifthStar = true;
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        case UseGoldMoneyResult.UGMR_Invalid: MessageBoxManager.Instance.MessageLabel("当前已是‘狮子座’，不需要召唤"); break;
                        case UseGoldMoneyResult.UGMR_UsedOver: MessageBoxManager.Instance.MessageLabel("您今天的召唤次数已经用完了！"); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_BuyMoney:
                    // As with vitality, the money-buy flag is re-enabled for every result before
                    // the switch runs.
                    UIManager.Instance.mCanBuyMoney = true;
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Unknown: MessageBoxManager.Instance.MessageLabel("购买金币失败！"); break;
                        case UseGoldMoneyResult.UGMR_Ok:
                            UIManager.Instance.m_bMainUiChange = true;
                            getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
                            MessageBoxManager.Instance.MessageLabel("购买金币成功！"); break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0); break;
                        // Invalid and UsedOver both post enu_vitality_num, the same event the
                        // vitality purchase uses for a used-up count.
                        case UseGoldMoneyResult.UGMR_Invalid: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0); break;
                        // A critical result is handled exactly like Ok, refreshing the main UI and
                        // the buy-money info, and differs only in its label.
                        case UseGoldMoneyResult.UGMR_Critical:
                            UIManager.Instance.m_bMainUiChange = true;
                            getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
                            MessageBoxManager.Instance.MessageLabel("招财获得多倍奖励。");
                            break;
                        case UseGoldMoneyResult.UGMR_UsedOver: GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0); break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ClearArenaColddown:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            // The arena fight cooldown is zeroed locally, with no re-request.
                            UIArenaManager.Instance.mFightCDTime = 0;
                            MessageBoxManager.Instance.MessageLabel("清除成功");
                            break;
                        case UseGoldMoneyResult.UGMR_Invalid:
                            MessageBoxManager.Instance.MessageLabel("不需要使用钻石");
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney:
                            MessageBoxManager.Instance.MessageLabel("钻石不足");
                            break;
                    }
                    break;

                case UseGoldMoneyTarget.UGMT_ManorSpeedUp:
                    switch (result)
                    {
                        case UseGoldMoneyResult.UGMR_Ok:
                            // Success re-requests the manor of the player's own account, and
                            // onGetManorInfo then redraws the garden.
                            getManorInfo(MyAccount.mPlayerIndex);
                            break;
                        case UseGoldMoneyResult.UGMR_NotEnoughGoldMoney:
                            MessageBoxManager.Instance.MessageLabel("钻石不足");
                            break;
                        case UseGoldMoneyResult.UGMR_Invalid:
                            MessageBoxManager.Instance.MessageLabel("生产完成了，不需要再加速");
                            break;
                        case UseGoldMoneyResult.UGMR_Unknown:
                            MessageBoxManager.Instance.MessageLabel("系统错误");
                            break;
                        case UseGoldMoneyResult.UGMR_UsedOver:
                            MessageBoxManager.Instance.MessageLabel("今天的加速次数已耗尽");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Routes a UseGoldMoneyInfo record to whichever window shows prices for the given target.
        /// The meaning of mNormal, mCritical and mGoldMoneyUsed depends on the target: for
        /// hero-dungeon reset, mNormal becomes remaining resets; for practice, it becomes the exp
        /// amount; for arena, its sign selects the path. Targets not listed here are ignored.
        /// </summary>
        private void onGetUseGoldMoneyInfo(UseGoldMoneyTarget target, UseGoldMoneyInfo info)
        {
            if (target == UseGoldMoneyTarget.UGMT_UpgradeDestinyStep)
            {
                if (UIManager.Instance.isVisible("MobGetDestinyUI"))
                {
                    MobGetDestinyUI mgd = UIManager.Instance.getwindowui("MobGetDestinyUI") as MobGetDestinyUI;
                    if (mgd)
                    {
                        mgd.DisplayIBLabel(info.mNormal, info.mCritical);
                    }
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_BuyVitality)
            {
                // The vitality cost is stored on this client before any window check, so it is
                // kept even when neither window is open.
                mGoldMoneyUsed = info.mGoldMoneyUsed;
                // These are two independent checks, not else-if, so both the dungeon window and
                // the buy-vitality window update when both are visible.
                if (UIManager.Instance.isVisible("MobDungeonSao"))
                {
                    InitMobDungeonSao mds = UIManager.Instance.getwindowui("MobDungeonSao") as InitMobDungeonSao;
                    if (mds)
                    {
                        mds.UpdateIBTili(info.mCritical, info.mGoldMoneyUsed);
                    }
                }
                if (UIManager.Instance.isVisible("MobBuyVitalityUI"))
                {
                    MobBuyVitalityUI mbv = UIManager.Instance.getwindowui("MobBuyVitalityUI") as MobBuyVitalityUI;
                    if (mbv)
                    {
                        mbv.UpdateIBTili(info.mCritical, info.mGoldMoneyUsed);
                    }
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_BuyPractice)
            {
                //购买修炼经验
                if (UIManager.Instance.isVisible("MobBuyMoneyUI"))
                {
                    MobBuyMoneyUI mbmu = UIManager.Instance.getwindowui("MobBuyMoneyUI") as MobBuyMoneyUI;
                    // The cost and exp amount are written before DisplayCostGoldMoney runs,
                    // because that method reads them from the window.
                    mbmu.mBuyPracticeCost = info.mGoldMoneyUsed;
                    mbmu.mBuyExpNumber = info.mNormal;
                    mbmu.DisplayCostGoldMoney();
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_BuyArenaPoint)
            {
                //购买竞技场挑战次数
                if (UIManager.Instance.isVisible("MobArenaUI"))
                {
                    MobArenaUI mbau = UIManager.Instance.getwindowui("MobArenaUI") as MobArenaUI;
                    if (mbau != null)
                    {
                        // mNormal picks the path. For example, 2 means purchases remain and
                        // ProcessOnBuyArenaTime receives the cost, 0 shows the warning, and a
                        // negative value does nothing.
                        if (info.mNormal > 0)
                        {
                            mbau.ProcessOnBuyArenaTime(info.mGoldMoneyUsed);
                        }
                        else if (info.mNormal == 0)
                        {
                            mbau.WaringBuyArenaTimeOver();
                        }
                    }
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_ResetHeroDungeon)
            {
                if (UIManager.Instance.isVisible("MobYXFBUI"))
                {
                    MobYXFBUI ymb = UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;
                    if (ymb)
                    {
                        // Both fields are set before UpdateResetDungeonLabel, which reads them to
                        // redraw the label.
                        ymb.mResetIBNum = info.mGoldMoneyUsed;
                        ymb.mLeftResetTime = info.mNormal;
                        ymb.UpdateResetDungeonLabel();
                    }
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_BuyMoney)
            {
                if (UIManager.Instance.isVisible("BuyMoneyUI"))
                {
                    InitBuyMoneyUI init = UIManager.Instance.getwindowui("BuyMoneyUI") as InitBuyMoneyUI;
                    if (init)
                    {
                        init.DisplayRemainInfo();
                        // A -1 in any of the three fields keeps the window's previous mInfo. For
                        // example, {mCritical 2, mGoldMoneyUsed -1, mNormal 5} is not stored, yet
                        // DisplayRemainInfo and DisplayInfo still run.
                        if (info.mCritical != -1 && info.mGoldMoneyUsed != -1 && info.mNormal != -1)
                        {
                            init.mInfo = info;
                        }
                        init.DisplayInfo();
                    }
                }
                // Checked independently of BuyMoneyUI, so both money windows refresh if both are
                // open.
                if (UIManager.Instance.isVisible("MobBuyMoneyUI"))
                {
                    MobBuyMoneyUI init = UIManager.Instance.getwindowui("MobBuyMoneyUI") as MobBuyMoneyUI;
                    if (init)
                    {
                        init.DisplayRemainInfo();
                        if (info.mCritical != -1 && info.mGoldMoneyUsed != -1 && info.mNormal != -1)
                        {
                            init.mInfo = info;
                        }
                        init.DisplayInfo();
                    }
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_BuyBagNum)
            {
                if (UIManager.Instance.isVisible("MobRoleUI"))
                {
                    MobRoleUI mbr = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                    // The role window receives the cost and mCritical for the next bag-space
                    // purchase.
                    mbr.ProcessBuyItemSpace(info.mGoldMoneyUsed, info.mCritical);
                }
            }
            else if (target == UseGoldMoneyTarget.UGMT_ManorSpeedUp)
            {
                if (UIManager.Instance.isVisible("MobGardenUI"))
                {
                    MobGardenUI mbg = UIManager.Instance.getwindowui("MobGardenUI") as MobGardenUI;
                    // The speed-up time is updated whenever the garden is visible.
                    // onGetSpeedUpInfo runs as well only when the window has marked mIsRealBuy.
                    mbg.UpdateSpeedUpTime(info.mGoldMoneyUsed,info.mNormal);
                    if (mbg.mIsRealBuy)
                    {
                        mbg.onGetSpeedUpInfo(info.mGoldMoneyUsed, info.mNormal);
                    }
                }
            }
        }

        private void onRaidsDungeon(RaidsResult result)
        {
            // The window is looked up without a visibility check; if it cannot be found, the raid
            // result is dropped.
            InitMobDungeonSao init = UIManager.Instance.getwindowui("MobDungeonSao") as InitMobDungeonSao;
            if (init == null)
                return;
            // Every stopping condition ends the raid through OnCancel with a reason. Finished does
            // nothing, and only Ok shows the single-round result.
            switch (result.mResult)
            {
                case RaidsDungeonResult.RDR_NoMoreSpace: init.OnCancel("背包没空间了！无法继续扫荡！"); break;
                case RaidsDungeonResult.RDR_NoMoreVitality: init.OnCancel("没体力了！无法继续扫荡！"); break;
                case RaidsDungeonResult.RDR_NoPoint: init.OnCancel("没次数了！无法继续扫荡！"); break;
                // NotPass and Unknown both cancel with the same system-error text.
                case RaidsDungeonResult.RDR_NotPass: init.OnCancel("系统错误！"); break;
                case RaidsDungeonResult.RDR_Unknown: init.OnCancel("系统错误！"); break;
                case RaidsDungeonResult.RDR_Finished: break;
                case RaidsDungeonResult.RDR_Ok: init.OnDisplaySingleResult(result); break;
            }
        }

        #endregion
        //--------------------------------------------------
        #region 命格

        private void onGetDestinyBagData(int bagIdx, List<Item> items)
        {
            // The bag index selects the target window. Index 1 goes to MobGetDestinyUI. Index 0
            // goes to MobDestinyBagUI, or to MobChangeDestinyUI only when the bag window is not
            // visible. Any other index is ignored.
            if (bagIdx == 1)
            {
                if (UIManager.Instance.isVisible("MobGetDestinyUI"))
                {
                    MobGetDestinyUI mgdu = UIManager.Instance.getwindowui("MobGetDestinyUI") as MobGetDestinyUI;
                    mgdu.mItems = items;
                    mgdu.DisplayDestinyWindow();
                }
            }
            else if (bagIdx == 0)
            {
                if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                {
                    MobDestinyBagUI mbd = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                    mbd.mItems = items;
                    mbd.DisplaySpaces();
                }
                else if (UIManager.Instance.isVisible("MobChangeDestinyUI"))
                {
                    MobChangeDestinyUI mcd = UIManager.Instance.getwindowui("MobChangeDestinyUI") as MobChangeDestinyUI;
                    mcd.mItems = items;
                    mcd.DisplaySpaces();
                }
            }
        }

        private void onEquipDestiny(EquipDestinyResult result)
        {
            // The guide event is posted before the result is checked, so guide progress advances
            // on failures too.
            GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.star_equiped, string.Empty, null);
            switch (result)
            {
                case EquipDestinyResult.EDR_Full: MessageBoxManager.Instance.MessageLabel("命格装备已满！"); break;
                case EquipDestinyResult.EDR_Unknown:
                // Unknown and PositionError share the system-error label.
                case EquipDestinyResult.EDR_PositionError: MessageBoxManager.Instance.MessageLabel("系统错误！"); break;
                case EquipDestinyResult.EDR_SameDestiny: MessageBoxManager.Instance.MessageLabel("你已经装备了此类命格！"); break;
                case EquipDestinyResult.EDR_Ok:
                    // All refreshes and the success label depend on MobDestinyBagUI being visible.
                    // If it is closed, a successful equip gives no feedback.
                    if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                    {
                        MobDestinyBagUI mbd = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                        // The role is taken from mRolesDetail at mCurSelPage, so the page index
                        // must be within the list. The role's destiny detail, the role's detail
                        // info and destiny bag 0 are then re-requested.
                        getRoleDestinyDetail(mbd.mRolesDetail[mbd.mCurSelPage].mRoleIndex);
                        getRoleDetailInfo(mbd.mRolesDetail[mbd.mCurSelPage].mRoleIndex, true);
                        getDestinyBagData(0);
                        MessageBoxManager.Instance.MessageLabel("装备成功！");
                    }
                    break;
            }
        }

        private void onUnequipDestiny(bool ok)
        {
            // A successful unequip reloads the same three pieces of data as a successful equip,
            // but shows no label.
            if (ok)
            {
                if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                {
                    MobDestinyBagUI mbd = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                    getRoleDestinyDetail(mbd.mRolesDetail[mbd.mCurSelPage].mRoleIndex);
                    getRoleDetailInfo(mbd.mRolesDetail[mbd.mCurSelPage].mRoleIndex, true);
                    getDestinyBagData(0);
                }
            }
            else
            {
                MessageBoxManager.Instance.MessageLabel("系统错误！");
            }
        }

        /// <summary>
        /// The detail count decides how the window's list changes. More than one replaces the whole
        /// list, which is then sorted and fully redrawn. Exactly one replaces the matching role's
        /// entry when more than one role is cached, or else becomes the whole list. An empty list
        /// is ignored.
        /// </summary>
        void onGetRoleDestinyDetail(List<RoleDestinyDetail> details)
        {
            if (UIManager.Instance.isVisible("MobDestinyBagUI"))
            {
                MobDestinyBagUI mbd = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                if (details.Count > 1)
                {
                    mbd.mRolesDetail = details;
                    mbd.SortRoles();
                    mbd.DisplayRoleDetail();
                }
                else if (details.Count == 1)
                {
                    if (mbd.mRolesDetail.Count > 1)
                    {
                        for (int i = 0; i < mbd.mRolesDetail.Count; i++)
                        {
                            // Matching is by mRoleIndex. For example, with cached roles 3, 5 and 8
                            // and an update for role 5, entry 1 is overwritten, the list is
                            // re-sorted and only the current role is redrawn.
                            if (details[0].mRoleIndex == mbd.mRolesDetail[i].mRoleIndex)
                            {
                                mbd.mRolesDetail[i] = details[0];
                                mbd.SortRoles();
                                mbd.DisplayCurSelRoleDetail();
                            }
                        }
                    }
                    else
                    {
                        mbd.mRolesDetail = details;
                        mbd.DisplayRoleDetail();
                    }
                }
            }
        }

        private void onGetFriendList(int maxFriendNum, int onlineFriendNum, List<PlayerFriendInfo> friends)
        {
            // Friends are split by mIsOnline, then rebuilt with online ones first while keeping
            // the order within each group. For example, A offline, B online and C offline becomes
            // B, A, C.
            List<PlayerFriendInfo> allFriends = new List<PlayerFriendInfo>();
            List<PlayerFriendInfo> onLine = new List<PlayerFriendInfo>();
            List<PlayerFriendInfo> offLine = new List<PlayerFriendInfo>();
            foreach (PlayerFriendInfo info in friends)
            {
                if (info.mIsOnline)
                {
                    onLine.Add(info);
                }
                else
                {
                    offLine.Add(info);
                }
            }
            // MobFriendUI takes precedence; the chat window is filled only when the friend window
            // is not visible.
            if (UIManager.Instance.isVisible("MobFriendUI"))
            {
                MobFriendUI mgfu = UIManager.Instance.getwindowui("MobFriendUI") as MobFriendUI;
                if (mgfu != null)
                {
                    mgfu.mOnlineList = onLine;
                    foreach (PlayerFriendInfo info in onLine)
                    {
                        allFriends.Add(info);
                    }
                    foreach (PlayerFriendInfo info in offLine)
                    {
                        allFriends.Add(info);
                    }
                    mgfu.mMaxFriendNum = maxFriendNum;
                    mgfu.mFriendList = allFriends;
                    mgfu.DisplayUI();
                }
            }
            else if (UIManager.Instance.isVisible("MobChatUI"))
            {
                MobChatUI mgfu = UIManager.Instance.getwindowui("MobChatUI") as MobChatUI;
                if (mgfu != null)
                {
                    mgfu.mOnlineList = onLine;
                    foreach (PlayerFriendInfo info in onLine)
                    {
                        allFriends.Add(info);
                    }
                    foreach (PlayerFriendInfo info in offLine)
                    {
                        allFriends.Add(info);
                    }
                    mgfu.mMaxFriendNum = maxFriendNum;
                    mgfu.mFriendList = allFriends;
                    // The chat window receives the same lists, but ActiveFriendUI is called
                    // instead of DisplayUI.
                    mgfu.ActiveFriendUI();
                }
            }
        }

        private void onAddFriend(AddFriendResult result, string name)
        {
            switch (result)
            {
                case AddFriendResult.APR_Unknown: MessageBoxManager.Instance.MessageLabel("系统错误，添加关注失败！"); break;
                // A successful follow re-requests the friend list so the visible friend or chat
                // window picks it up.
                case AddFriendResult.APR_Ok: MessageBoxManager.Instance.MessageLabel("你已成功关注了" + name + "！"); getFriendList(); break;
                case AddFriendResult.APR_CantBeSelf: MessageBoxManager.Instance.MessageLabel("你无法关注你自己！"); break;
                case AddFriendResult.APR_Already: MessageBoxManager.Instance.MessageLabel("无法重复关注好友！"); break;
                case AddFriendResult.APR_NotExists: MessageBoxManager.Instance.MessageLabel("未找到你要关注的玩家！"); break;
                case AddFriendResult.APR_MaxFriendNum: MessageBoxManager.Instance.MessageLabel("你的好友列表已满，不能继续添加，可以通过提升VIP等级添加更多好友！"); break;
            }
        }

        private void onRemoveFriend(bool ok, string name)
        {
            // Only success re-requests the list; a failed removal is silent.
            if (ok) getFriendList();
        }

        #endregion

        #region 命格合成
        private void onComposeDestiny(DestinyComposeResult result, int itemID, int nextStep, int needMoney)
        {
            // The destiny-get flag is re-enabled for every compose result, before the result is
            // examined.
            UIManager.Instance.mCanGetDestiny = true;
            if (result == DestinyComposeResult.DCR_Ok)
            {
                if (UIManager.Instance.isVisible("MobGetDestinyUI"))
                {
                    MobGetDestinyUI mgd = UIManager.Instance.getwindowui("MobGetDestinyUI") as MobGetDestinyUI;
                    if (mgd != null)
                    {
                        mgd.mSteps = nextStep;
                        mgd.mCostMoney = needMoney;
                        // The item is looked up with table 7 and the obtained item's id. Its
                        // quality indexes mColorDict to prefix the name's colour in the label.
                        TItem gItem = ItemTable.Instance.getItemInfo(7, itemID);
                        MessageBoxManager.Instance.MessageLabel("你获得了" + UIManager.Instance.mColorDict[gItem.mQuality] + gItem.mName);
                        // Reaching step 4 or higher marks the fifth star and resumes the one-key
                        // buyer. The extra label appears only if a one-key run had been started. A
                        // lower step clears the fifth-star flag.
                        if (mgd.mSteps >= 4)
                        {
                            MobGetDestinyUI.OneKeyBuyStar.Instance().mIsFifthStar = true;
                            if (MobGetDestinyUI.OneKeyBuyStar.Instance().mStartBuy)
                            {
                                MessageBoxManager.Instance.MessageLabel("已成功为你提升至[ff7200]狮子座[-]，现在试试运气吧");
                            }
                            MobGetDestinyUI.OneKeyBuyStar.Instance().Resum();
                        }
                        else
                        {
                            MobGetDestinyUI.OneKeyBuyStar.Instance().mIsFifthStar = false;
                        }
                        // The destiny grid redraws only when UpdateItems reports a change for this
                        // item. The NPC info redraws in any case, because mSteps and mCostMoney
                        // have just changed.
                        if (mgd.UpdateItems(itemID))
                        {
                            mgd.DisplayDestinyWindow();
                        }
                        mgd.DisplayNpcInfo();
                    }
                }
            }
            else if (result == DestinyComposeResult.DCR_NotEnougthMoney)
            {
                MobGetDestinyUI.OneKeyBuyStar.Instance().Resum();
                // A money shortage resumes the one-key buyer and posts enu_money with
                // mGoldMoneyUsed read from Instance. onGetUseGoldMoneyInfo writes that field, on
                // its own object, for the vitality target.
                GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_money, Instance.mGoldMoneyUsed);
            }
            else
            {
                MessageBoxManager.Instance.MessageLabel("系统错误！");
            }
        }

        private void onGetComposeInfo(int curStep, int money)
        {
            if (UIManager.Instance.isVisible("MobGetDestinyUI"))
            {
                MobGetDestinyUI mgd = UIManager.Instance.getwindowui("MobGetDestinyUI") as MobGetDestinyUI;
                mgd.mSteps = curStep;
                mgd.mCostMoney = money;
                // This handler only ever sets the fifth-star flag to true. A step below 4 leaves
                // the previous value, unlike onComposeDestiny, which clears it.
                if (mgd.mSteps >= 4)
                {
                    MobGetDestinyUI.OneKeyBuyStar.Instance().mIsFifthStar = true;
                }
                mgd.DisplayNpcInfo();
            }
        }
        #endregion

        #region 命格改换
        private void onDestroyDestiny(DestroyDestinyResult result, int itemIdx, int ownDestinyFragment)
        {
            // The change flag and the guide event are both applied for every result. Results other
            // than Ok and the VIP limit give no message.
            UIManager.Instance.mCanChangeDestiny = true;
            GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.star_converted, string.Empty, null);
            if (result == DestroyDestinyResult.DDR_Ok)
            {
                MessageBoxManager.Instance.MessageLabel("转化成功，获得" + ownDestinyFragment.ToString() + "点星力");
                // After conversion, destiny bag 0 is re-requested; onGetDestinyBagData routes that
                // index to the bag or change window.
                Instance.getDestinyBagData(0);
            }
            else if (result == DestroyDestinyResult.DDR_VipLevelLimitation)
            {
                MessageBoxManager.Instance.MessageLabel("转化失败，VIP等级不足！");
            }
        }

        private void onUpgradeDestiny(DestinyUpgradeResult result, int itemIdx)
        {
            // As with equipping, the guide event is posted whatever the upgrade result.
            GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.star_lvluped, string.Empty, null);
            switch (result)
            {
                case DestinyUpgradeResult.DUR_MaxLevel: MessageBoxManager.Instance.MessageLabel("当前星命已满级"); break;
                case DestinyUpgradeResult.DUR_LevelLimitation: MessageBoxManager.Instance.MessageLabel("等级不足，无法升级"); break;
                case DestinyUpgradeResult.DUR_NotEnougthDestinyFragment: MessageBoxManager.Instance.MessageLabel("星力不足"); break;
                case DestinyUpgradeResult.DUR_Unknown: MessageBoxManager.Instance.MessageLabel("系统错误"); break;
                case DestinyUpgradeResult.DUR_Ok:
                    if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                    {
                        MobDestinyBagUI mdb = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                        if (mdb)
                        {
                            // Only the role on the current page is re-requested. The success label
                            // is shown even when the bag window is closed.
                            RoleDestinyDetail detail = mdb.GetRoleByCurPage();
                            getRoleDestinyDetail(detail.mRoleIndex);
                        }
                    }
                    MessageBoxManager.Instance.MessageLabel("升级成功"); break;
            }
        }

        private void onGetUpgradeDestinyInfo(UpgradeDestinyInfo info)
        {
        }

        private void onPickupDestiny(bool ok, int itemIdx)
        {
        }
        #endregion

        #region 背包
        private void onSortBag(SortBagResult result, BagType bagType)
        {
            // Only a successful sort of BT_Bag reloads data; success for other bag types, and
            // failures other than cooldown, give no feedback.
            if (result == SortBagResult.SBR_Ok)
            {
                if (bagType == BagType.BT_Bag)
                {
                    getBagData(0);
                }
            }
            else if (result == SortBagResult.SBR_StillColddown)
            {
                MessageBoxManager.Instance.MessageLabel("冷却中，请稍后再试！");
            }
        }
        #endregion

        #region 庄园系统
        ///获取庄园系统信息回复
        private void onGetManorInfo(ManorSystemInfo info)
        {
            // A failed fetch shows a label and returns before any garden state is touched.
            if (!info.mOk)
            {
                MessageBoxManager.Instance.MessageLabel("获取庄园信息失败！");
                return;
            }
            if (UIManager.Instance.isVisible("MobGardenUI"))
            {
                MobGardenUI mobGarden = UIManager.Instance.getwindowui("MobGardenUI") as MobGardenUI;
                if (mobGarden != null)
                {
                    // The incoming info always becomes the current garden. The player's own garden
                    // is also cached in mSelfGardenInfo, and another player's in mOtherGardenInfo,
                    // so the window can switch between them.
                    mobGarden.mCurGardenInfo = info;
                    if (info.mIsSelf)
                    {
                        mobGarden.mSelfGardenInfo = info;
                        // In the own-garden child view, the build panel for mCurSelType is
                        // re-entered instead of redrawing the whole garden and friend list.
                        if (mobGarden.mUIType == MobGardenUI.UiChildType.UCT_ChildSelf)
                        {
                            mobGarden.EnterBuildInfo(mobGarden.mCurSelType);
                        }
                        else
                        {
                            mobGarden.DisplaySelfGarden();
                            mobGarden.DisplayFriendList();
                        }
                    }
                    else
                    {
                        mobGarden.mOtherGardenInfo = info;
                        mobGarden.DisplayOtherGarden();
                        mobGarden.DisplayFriendList();
                    }
                }
            }
        }
        #endregion
    }
};
