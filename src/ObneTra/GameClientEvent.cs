/*
 * Handles the game server's responses for tasks, the world map, party members, shop and bag,
 * equipment, strengthening, combining, skills, formations and map entry. Each handler takes a
 * decoded result or data object and stores it in a shared singleton or a GameClient field. It then
 * refreshes whichever window is open, shows a message label, or both. Many success paths send
 * follow-up requests such as getBagData(0), getRoleDetailInfo, getRepurchaseList or getFormation,
 * and other handlers here receive those replies, so one action can refresh several views in turn.
 * Task handlers keep trace data, NPC marks and guide events in step, and map entry queues changes
 * so only one map loads at a time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace ObneTra
{
	public partial class GameClient
	{
		#region Operations

        #region 任务系统相关

        /// <summary>
        /// Merges a bulk task update into the trace data first, so the main UI reads the new state
        /// when TaskInfoChanged runs. The main UI is refreshed only if it is open as a MainUIBase.
        /// </summary>
        private void onTaskNotify(TaskNotify notify)
        {
            TasktraceMsg.Instance.UpdateTraceDic(notify);
            MainUIBase ui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
            if (ui != null)
            {
                ui.TaskInfoChanged();
            }
        }
        /// <summary>
        /// Records a task that can now be accepted, with a level limit of 0. Any NPC mark for that
        /// task ID is removed before the can-accept mark is added at the start NPC, so the task
        /// keeps a single mark.
        /// </summary>
        private void onNotifyTaskCanAccept(int taskID, string name, int taskType, int startNpc)
        {
            TaskCanAcceptInfo Info = new TaskCanAcceptInfo(taskID, taskType, name, 0, startNpc);
            TasktraceMsg.Instance.UpdateOneCanAcceptDict(Info);

            NpcMarkManager.Instance.RemoveMark(taskID);
            NpcMarkManager.Instance.AddMark(Info);

            Global.DebugLog("onNotifyTaskCanAccept -----------------------------");
        }
        /// <summary>
        /// Records a task that is blocked only by level. The start NPC is stored as -1 rather than
        /// the given startNpc, and no NPC mark is added, so the task appears only in the trace
        /// data.
        /// </summary>
        private void onNotifyTaskCanAcceptButLevel(int taskID, string name, int taskType, int levelLimitation, int startNpc)
        {
            TaskCanAcceptInfo Info = new TaskCanAcceptInfo(taskID, taskType, name, levelLimitation, -1);
            TasktraceMsg.Instance.UpdateOneCanAcceptDict(Info);
        }
        /// <summary>
        /// The guide event uses code 0 on acceptance, with the main role's level, or the account
        /// level when no main role exists. The task is then stored as not completed with its end
        /// NPC, and its mark is swapped for an accepted mark, before the trace and main UIs are
        /// refreshed.
        /// </summary>
        private void onNotifyTaskAccepted(int taskID, string name, int taskType, int endNpc)
        {
            if (MyMainRole != null)
            {
                GuidProcesser.instance.TriggerEvent(MyMainRole.mLevel, taskID, 0);
            }
            else
            {
                GuidProcesser.instance.TriggerEvent(m_Account.mLevel, taskID, 0);
            }
            TaskInfo Info = new TaskInfo(taskID, taskType, name, false, endNpc);
            TasktraceMsg.Instance.UpdateOneCurTaskDict(Info);

            NpcMarkManager.Instance.RemoveMark(taskID);
            NpcMarkManager.Instance.AddAcceptedMark(Info);

            // Task IDs 10012, 10013 and 10014 are accepted silently; every other ID shows the
            // success label.
            if (taskID != 10012 && taskID != 10013 && taskID != 10014)
                MessageBoxManager.Instance.MessageLabel("领取任务成功！");
            // The trace window switches to the current-task view only if it exists.
            if (TasktraceMsg.Instance.mTasktraceui != null)
                TasktraceMsg.Instance.mTasktraceui.ChangeToCurTask();

            MainUIBase ui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
            if (ui != null)
            {
                ui.TaskInfoChanged();
            }
            Global.DebugLog("onNotifyTaskAccepted -----------------------------");
        }
        private void onNotifyTaskCancel(int taskID)
        {
            // The task name for the message must be read before Remove, because the entry is gone
            // afterwards. An ID that is not tracked shows no message, but its accepted mark is
            // still cleared and the main UI is still refreshed.
            if (TasktraceMsg.Instance.mCurTaskDict.ContainsKey(taskID))
            {
                MessageBoxManager.Instance.MessageLabel("【" + TasktraceMsg.Instance.mCurTaskDict[taskID].mName + "】任务放弃成功！");
                TasktraceMsg.Instance.mCurTaskDict.Remove(taskID);
            }
           
            NpcMarkManager.Instance.RemoveAcceptedMark(taskID);
            MainUIBase ui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
            if (ui != null)
            {
                ui.TaskInfoChanged();
            }
        }
        /// <summary>
        /// Marks a tracked task completed in place on the shared TaskInfo. An ID not in the
        /// current-task dictionary changes nothing apart from the two log lines.
        /// </summary>
        private void onNotifyTaskCompleted(int taskID)
        {
            Global.DebugLog("taskID-->" + taskID);
            Dictionary<int, TaskInfo> tasks = TasktraceMsg.Instance.mCurTaskDict;
            if (tasks.ContainsKey(taskID))
            {
                tasks[taskID].mCompleted = true;
               
                // The accepted mark is removed and added again from the same TaskInfo, which now
                // has mCompleted set to true.
                NpcMarkManager.Instance.RemoveAcceptedMark(taskID);
                NpcMarkManager.Instance.AddAcceptedMark(tasks[taskID]);
                MainUIBase ui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
                if (ui != null)
                {
                    ui.ChangeOneKeyMark("yellowwenhao");
                }
                // Guide event code 1 is sent on completion, versus 0 on acceptance and 2 on
                // turn-in.
                if (MyMainRole != null)
                {
                    GuidProcesser.instance.TriggerEvent(MyMainRole.mLevel, taskID, 1);
                }
                else
                {
                    GuidProcesser.instance.TriggerEvent(m_Account.mLevel, taskID, 1);
                }

            }
            Global.DebugLog("onNotifyTaskCompleted -----------------------------");
        }
        /// <summary>
        /// Handles turn-in. If the task is tracked, it is removed and an open TaskUI rechecks its
        /// list. Mark removal, the finish window and guide event 2 run even for an ID that is not
        /// tracked.
        /// </summary>
        private void onNotifyTaskOver(int taskID)
        {
            Dictionary<int, TaskInfo> tasks = TasktraceMsg.Instance.mCurTaskDict;
            if (tasks.ContainsKey(taskID))
            {
                tasks.Remove(taskID);
                if (UIManager.Instance.isVisible("TaskUI"))
                {
                    InitTaskUi wnd = UIManager.Instance.getwindowui("TaskUI") as InitTaskUi;
                    wnd.CheckUpdate();
                }
            }
            NpcMarkManager.Instance.RemoveAcceptedMark(taskID);
            UIManager.Instance.OpenUi("MobTaskFinUI", true);

            // Unlike the accept and complete handlers, this handler always takes the level from
            // the account, never from the main role.
            GuidProcesser.instance.TriggerEvent(Instance.m_Account.mLevel, taskID, 2);

            Global.DebugLog("onNotifyTaskOver -----------------------------------");
        }
        #endregion

        #region 世界地图相关
        /// <summary>
        /// Parses a raw map-list packet. Byte 0 is skipped, a 16-bit count sits at offset 1, and
        /// that many 32-bit map IDs follow, read in the machine's byte order by BitConverter. For
        /// example, a count of 2 reads IDs at offsets 3 and 7 and leaves ptr at 11. A count of zero
        /// or less gives an empty list. Data shorter than the count implies makes BitConverter
        /// throw.
        /// </summary>
        private void onGetMapList(byte[] data)
        {
            int ptr = 1;
            short mapCount = BitConverter.ToInt16(data, ptr);
            ptr += 2;
            List<int> mapIDList = new List<int>();
            for (int i = 0; i < mapCount; i++)
            {
                int mapId = BitConverter.ToInt32(data, ptr);
                ptr += 4;

                mapIDList.Add(mapId);
            }
            
            // The parsed IDs are passed in packet order to the world map window.
            InitMobWorldMap wnd = UIManager.Instance.getwindowui("MobWorldMap") as InitMobWorldMap;
            wnd.InitInfo(mapIDList);
            
        }
        #endregion

        #region 队伍相关

        /// <summary>
        /// When the mobile employ window is visible, the tavern data goes straight to it and is not
        /// cached in EmployManager. Otherwise the data is cached there first. The desktop window
        /// then counts characters by job from that cache before it redisplays.
        /// </summary>
        private void onGetTavernInfo(Tavern info)
        {
            if (UIManager.Instance.isVisible("MobEmployUI"))
            {
                (UIManager.Instance.getwindowui("MobEmployUI") as InitMobEmployUI).InitInfo(info);
            }
            else
            {
                EmployManager.Instance.mTavernInfo = info;

                if (UIManager.Instance.isVisible("EmployUI"))
                {
                    InitEmployUi ui = UIManager.Instance.getwindowui("EmployUI") as InitEmployUi;
                    ui.GetCharacterNumByJob();
                    ui.DisplayEmploy();
                }
            }
        }

        /// <summary>
        /// Result codes: 0 means busy, 1 success, 2 party limit reached, 3 money prompt, 4 not
        /// enough reputation. Any other value is ignored.
        /// </summary>
        private void onRecruitRole(int result, int roleID)
        {
            switch (result)
            {
                case 0:
                    MessageBoxManager.Instance.MessageLabel("系统繁忙，请稍后再试。");
                    break;

                case 1:

                    // The joined role's name is looked up in RoleTable by roleID. After that, the
                    // account details and the tavern are requested again, so the party and the
                    // tavern list are rebuilt from the server's replies.
                    MessageBoxManager.Instance.MessageLabel("【" + RoleTable.Instance.mRoleInfo[roleID].mName + "】加入了您的队伍！");

                    getAccountDetailInfo(this.m_Account.mPlayerIndex);
                    
                    getTavernInfo();
                    break;
                case 2:
                    MessageBoxManager.Instance.MessageLabel("招募失败，携带伙伴数量已达上限！");
                    break;

                case 3:
                    // At account level 21 or above, the prompt posts enu_money with
                    // mGoldMoneyUsed; below that it posts enu_buy with 0. The same split recurs
                    // for each money shortfall in this file.
                    if (GameClient.Instance.MyAccount.mLevel >= 21)
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_money, GameClient.Instance.mGoldMoneyUsed);
                    }
                    else
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_buy, 0);
                    }
                    break;
                case 4:
                    MessageBoxManager.Instance.MessageLabel("声望不足，招募失败！");
                    break;
            }
        }

        private void onDismissRole(MoveRoleOutResultType result, int roleID)
        {
            switch (result)
            {
                case MoveRoleOutResultType.MRORT_Ok:
                    // Removes the first role whose ID matches. mRoleNum is decremented in the same
                    // step so it stays equal to the list length. The loop breaks at once, so the
                    // index shift after RemoveAt never affects later iterations. ms_infoArrived is
                    // set only when a role is found.
                    for (int i = 0; i < GameClient.Instance.MyPlayer.mRoleNum; i++)
                    {
                        Role curRole = GameClient.Instance.MyPlayer.mRoles[i];
                        if (curRole.mRoleID == roleID)
                        {
                            MobPropertyUI.ms_infoArrived = true;
                            GameClient.Instance.MyPlayer.mRoles.RemoveAt(i);
                            GameClient.Instance.MyPlayer.mRoleNum--;
                            break;
                        }
                    }

                    MessageBoxManager.Instance.MessageLabel("离队成功！");
                    // An open role window re-sorts and redraws its equipment from the shortened
                    // role list.
                    if (UIManager.Instance.isVisible("MobRoleUI"))
                    {
                        MobRoleUI ui = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                        if (ui != null)
                        {
                            ui.SortRoles();
                            ui.DisplayRoleEquip();
                        }
                    }
                    break;

                case MoveRoleOutResultType.MRORT_HasEquipment:
                    MessageBoxManager.Instance.MessageLabel("还有装备，离队失败！");
                    break;

                case MoveRoleOutResultType.MRORT_HasDestiny:
                    MessageBoxManager.Instance.MessageLabel("还有星命，离队失败！");
                    break;

                case MoveRoleOutResultType.MRORT_IsMainRole:
                    MessageBoxManager.Instance.MessageLabel("主角色不能离队");
                    break;

                case MoveRoleOutResultType.MRORT_Unknown:
                    MessageBoxManager.Instance.MessageLabel("系统错误，离队失败！");
                    break;
            }
        }

        #endregion

        #region 商店相关
        /// <summary>
        /// The shop data is stored before any window opens, so the windows can read it. If the main
        /// UI name begins with "Mob", only the mobile shop opens; otherwise the desktop shop and
        /// the bag open together.
        /// </summary>
        private void onOpenShop(Shop shop)
        {
            UIShopManager.Instance.mShopInfo = shop;
            if (UIManager.MAINUI_NAME.StartsWith("Mob"))
            {
                UIManager.Instance.OpenUiIfNotVisible("MobShopUI");
            }
            else
            {
                UIManager.Instance.OpenUiIfNotVisible("ShopUI");
                UIManager.Instance.OpenUiIfNotVisible("BagUI");
            }
        }

        /// <summary>
        /// Stores the repurchase list and sets mNeedUpdateRepurchase before refreshing the shop
        /// window that applies. The mobile shop is redrawn only when visible. The desktop shop is
        /// rechecked whenever it exists.
        /// </summary>
        private void onGetRepurchaseList(List<RepurchaseItem> items)
        {
            UIShopManager.Instance.items = items;
            UIShopManager.Instance.mNeedUpdateRepurchase = true;

            if (UIManager.MAINUI_NAME.StartsWith("Mob"))
            {
                if (UIManager.Instance.isVisible("MobShopUI"))
                {
                    MobShopUI ui = UIManager.Instance.getwindowui("MobShopUI") as MobShopUI;
                    if( ui != null)
                       ui.DisplayGoodsList();
                }
            }
            else
            {
                InitShopUi ui = UIManager.Instance.getwindowui("ShopUI") as InitShopUi;
                if (ui != null)
                {
                    ui.CheckUpdate();
                }
            }
        }

        /// <summary>
        /// On success, the repurchase list and bag 0 are requested again; their replies arrive
        /// through onGetRepurchaseList and onGetBagData. The other results only show a message or a
        /// money prompt.
        /// </summary>
        private void onRepurchaseItem(RepurchaseResult result)
        {
            switch (result)
            {
                case RepurchaseResult.RR_Ok:
                    getRepurchaseList();
                    getBagData(0);
                    break;

                case RepurchaseResult.RR_Failed:
                    MessageBoxManager.Instance.MessageLabel("系统错误，请稍后再试！");
                    break;

                case RepurchaseResult.RR_NoEnoughBag:
                    MessageBoxManager.Instance.MessageLabel("背包空间不足，回购失败！");
                    break;

                case RepurchaseResult.RR_NoMoreMoney:
                    if (GameClient.Instance.MyAccount.mLevel >= 21)
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_money, GameClient.Instance.mGoldMoneyUsed);
                    }
                    else
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_buy, 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only bag type 0 is handled. It becomes ItemManager.MyBag and is pushed to an open role
        /// window, which also has mSetedSpaceNumber reset to 0, and to an open mobile shop window.
        /// Any other bag type is ignored.
        /// </summary>
        private void onGetBagData(Bag bag)
        {
            int bagType = bag.mBagType;
            switch (bagType)
            {
                case 0:
                    ItemManager.Instance.MyBag = bag;
                    if (UIManager.Instance.isVisible("MobRoleUI"))
                    {
                        MobRoleUI ui = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                        if (ui != null)
                        {
                            ui.mItems = bag;
                            ui.mSetedSpaceNumber = 0;
                        }
                    }
                    if (UIManager.Instance.isVisible("MobShopUI"))
                    {
                        MobShopUI ui = UIManager.Instance.getwindowui("MobShopUI") as MobShopUI;
                        if (ui != null)
                        {
                            ui.BagListChanged();
                        }
                    }
                    break;
            }
        }
        #endregion

        #region 装备相关

        /// <summary>
        /// On success, the bag and the equipped role's details are requested again, so both views
        /// come from the server. The guide system is also told that equipment was equipped.
        /// </summary>
        public void onEquipItem(ItemEquipInfo equipResult)
        {
            if (equipResult.mResult == EquipItemResult.EIR_Ok)
            {
                GameClient.Instance.getBagData(0);
                GameClient.Instance.getRoleDetailInfo(equipResult.mRoleIndex, true);
                MessageBoxManager.Instance.MessageLabel("装备成功！");
                GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.equipment_equiped, string.Empty, null);
            }
            else if (equipResult.mResult == EquipItemResult.EIR_JobLimitation)
            {
                MessageBoxManager.Instance.MessageLabel("职业不符！");
            }
            else if (equipResult.mResult == EquipItemResult.EIR_LevelLimitation)
            {
                // On a level failure, the bag is scanned for the failed item index so the item's
                // required level can be read from ItemTable and shown. If the item is not in the
                // bag, the generic level message is shown instead.
                for (int i = 0; i < ItemManager.Instance.MyBag.mItemNum; i++)
                {
                    if (ItemManager.Instance.MyBag.mItems[i].mItemIndex == equipResult.mItemIndex)
                    {
                        TItem iteminfo = ItemTable.Instance.getItemInfo(ItemManager.Instance.MyBag.mItems[i].mType, ItemManager.Instance.MyBag.mItems[i].mID);
                        MessageBoxManager.Instance.MessageLabel("等级不足！该装备" + iteminfo.mLevelLimitation + "级才能装备");
                        return;
                    }
                }
                MessageBoxManager.Instance.MessageLabel("等级不足！");
            }
            else
            {
                MessageBoxManager.Instance.MessageLabel("系统错误，请稍后再试！");
            }
        }

        /// <summary>
        /// On success, the bag and the role are requested again. A failure is always reported as a
        /// full bag.
        /// </summary>
        public void onUnequipItem(ItemUnequipInfo unequipResult)
        {
            if (unequipResult.mOk == true)
            {
                GameClient.Instance.getBagData(0);
                GameClient.Instance.getRoleDetailInfo(unequipResult.mRoleIndex, true);
            }
            else
            {
                MessageBoxManager.Instance.MessageLabel("背包已满！");
            }
        }

        public void onStrengthenItem(ItemStrengthenInfo info)
        {
            // mCanStrengthItem and both upgrade buttons' clickEnabled are set before the result is
            // examined, so every outcome leaves strengthening available again.
            UIManager.Instance.mCanStrengthItem = true;
            MobStrengthUI ui1 = UIManager.Instance.getwindowui("MobStrengthUI") as MobStrengthUI;
            if(ui1!=null)
            {
                if(ui1.mUpgradeScript!=null)
                {
                    ui1.mUpgradeScript.clickEnabled = true;
                }
                if (ui1.mUpgradeScriptEx != null)
                {
                    ui1.mUpgradeScriptEx.clickEnabled = true;
                }
            }
            // These four results all count as a successful strengthening. DoubleLevel and NoFee
            // add a bonus message; Ok and NoColddown add none.
            if (info.mResult == ItemStrengthenResult.ISR_Ok ||
                info.mResult == ItemStrengthenResult.ISR_DoubleLevel ||
                info.mResult == ItemStrengthenResult.ISR_NoFee ||
                info.mResult == ItemStrengthenResult.ISR_NoColddown)
            {
                if(UIManager.Instance.isVisible("MobStrengthUI"))
                {
                    ui1.PlayHammerEffect();

                    ui1.RefreshRoleEquip();

                }

     			// The role to refresh is the player's role at the index held in
     			// UIStrengthManager.mSelectTipNum. Its details are requested again so its
     			// equipment shows the new item.
     			Role role = MyPlayer.mRoles[UIStrengthManager.Instance.mSelectTipNum];
                getRoleDetailInfo(role.mRoleIndex, true);
				
                Global.DebugLog(info.mNewItem+":"+info.mResult);
                TItem iteminfo = ItemTable.Instance.getItemInfo(info.mNewItem.mType, info.mNewItem.mID);
                if(iteminfo != null)
                {
                    switch(info.mResult)
                    {
                        case ItemStrengthenResult.ISR_NoColddown:
                            break;
                        case ItemStrengthenResult.ISR_DoubleLevel:
                            MessageBoxManager.Instance.MessageLabel("强化暴击！装备等级连升2星！");                            
                            break;
                        case ItemStrengthenResult.ISR_NoFee:
                            MessageBoxManager.Instance.MessageLabel("强化暴击！本次强化不消耗金币！");                            
                            break;
                    }
                }
                
            }
            else if (info.mResult == ItemStrengthenResult.ISR_LevelLimitation)
            {
                MessageBoxManager.Instance.MessageLabel("强化已达上限，强化失败！");
            }
            else if (info.mResult == ItemStrengthenResult.ISR_NotEnoughMoney)
            {
                if (GameClient.Instance.MyAccount.mLevel >= 21)
                {
                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_money, GameClient.Instance.mGoldMoneyUsed);
                }
                else
                {
                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_buy, 0);
                }
            }
            else if (info.mResult == ItemStrengthenResult.ISR_NotEnoughTime)
            {
                MessageBoxManager.Instance.MessageLabel("强化失败，请先清除强化冷却时间！");
            }
            else if (info.mResult == ItemStrengthenResult.ISR_VipLevelLimitation)
            {
                MessageBoxManager.Instance.MessageLabel("强化失败，VIP等级不足！");
            }
        }

        /// <summary>
        /// Stores the strengthen info, then refreshes any open window. The desktop window clears
        /// its equipment view before redrawing the equipment and the strengthening panel, in that
        /// order. The mobile window receives the info directly.
        /// </summary>
        public void onGetStrengthenItemInfo(StrengthenItemInfo info)
        {
            UIStrengthManager.Instance.mItemInfo = info;
            if (UIManager.Instance.isVisible("StrengthUI"))
            {
                InitStrengthUi ui = UIManager.Instance.getwindowui("StrengthUI") as InitStrengthUi;

                ui.ClearEquipWindow();
                ui.DisPlayEquip();
                ui.DisPlayStrength();
            }
            if(UIManager.Instance.isVisible("MobStrengthUI"))
            {
               
                MobStrengthUI ui = UIManager.Instance.getwindowui("MobStrengthUI") as MobStrengthUI;
                ui.UpdateSelectInfo(info);
            }
        }

        /// <summary>
        /// Stores the cooldown and the remaining strengthen count, then computes when the cooldown
        /// ends.
        /// </summary>
        public void onGetStrengthenItemColddown(StrengthenItemColddown info)
        {
            GameClient.Instance.StrengthTime = info.mColddown;
            GameClient.Instance.StrengthCount = info.mCanStrengthenCount;
            // DateTime.Ticks counts 100-nanosecond units. Subtracting the fixed offset and
            // dividing by 10,000,000 gives whole seconds of local time from a fixed base. Adding
            // the cooldown gives the second at which it ends; for example, 1,000,000 now plus 300
            // stores 1,000,300.
            StrengthOverTime = (int)((DateTime.Now.Ticks - 621355968000000000) / 10000000) + GameClient.Instance.StrengthTime;
            if(UIManager.Instance.isVisible("MobStrengthUI"))
            {
                MobStrengthUI ui = UIManager.Instance.getwindowui("MobStrengthUI") as MobStrengthUI;
                if(ui != null)
                    ui.setStrengthCount();
            }
        }
        #endregion

        #region 购买出售
        /// <summary>
        /// Result codes: 1 success, 2 money prompt by level, 3 gold-money prompt with no level
        /// check, 4 not enough merit, 5 not enough items, 6 no bag space. Any other value does
        /// nothing.
        /// </summary>
        public void onBuyItem(int nOk)
        {
            switch (nOk)
            {
                case 1:
                    getBagData(0);
                    MessageBoxManager.Instance.MessageLabel("购买成功！");
                    break;

                case 2:
                    if (GameClient.Instance.MyAccount.mLevel >= 21)
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_money, GameClient.Instance.mGoldMoneyUsed);
                    }
                    else
                    {
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_buy, 0);
                    }
                    break;

                case 3:
                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0);
                    break;

                case 4:
                    MessageBoxManager.Instance.MessageLabel("功勋不足，购买失败！");
                    break;

                case 5:
                    MessageBoxManager.Instance.MessageLabel("道具不足，购买失败！");
                    break;

                case 6:
                    MessageBoxManager.Instance.MessageLabel("背包空间不足，购买失败！");
                    break;
            }

            if (nOk == 1)
            {
                getBagData(0);
            }
        }

        /// <summary>
        /// On success, the bag and the repurchase list are requested again. mCurSelLabelName is set
        /// to "repoBtn" before CheckUpdate, so an open desktop shop refreshes with that label
        /// selected. A failed sale does nothing.
        /// </summary>
        public void onSellItem(bool ok)
        {
            if(ok == true)
            {
                getBagData(0);
                getRepurchaseList();
                UIShopManager.Instance.mCurSelLabelName = "repoBtn";
                MessageBoxManager.Instance.MessageLabel("出售成功！");
                if (UIManager.Instance.isVisible("ShopUI"))
                {
                    InitShopUi ui = UIManager.Instance.getwindowui("ShopUI") as InitShopUi;
                    if (ui != null)
                    {
                        ui.CheckUpdate();
                    }
                }
            }
            
        }
        #endregion

        #region 熔炼相关
        /// <summary>
        /// The combine info and its main-item and combine-item indices are cached in UIManager
        /// before any window redraws.
        /// </summary>
        private void onGetCombineItemInfo(CombineItemInfo info)
        {
            UIManager.Instance.mCurCombineInfo = info;
            UIManager.Instance.mCurCombineItemIndex = info.mMainItemIndex;
            UIManager.Instance.mCurCombinePaperIndex = info.mCombineItemIndex;

            if (UIManager.Instance.isVisible("MobCombineUI"))
            {
                MobCombineUI ui = UIManager.Instance.getwindowui("MobCombineUI") as MobCombineUI;
                if (ui != null)
                {
                    ui.DisplayWindow();
                }
            }
            // When combining is possible and the tips window is open, its item room becomes
            // IR_EQUIPEDCANLVUP, and SetItemFrom reapplies the tips for that room.
            if(info.mCanCombine && UIManager.Instance.isVisible("MobTipsUI"))
            {
                MobTipsUI tipUI = UIManager.Instance.getwindowui("MobTipsUI") as MobTipsUI;
                if(tipUI != null)
                {
                    tipUI.mTipItemRoom = MobTipsUI.ItemRoom.IR_EQUIPEDCANLVUP;
                    tipUI.SetItemFrom();
                }
            }
        }

        private void onCombineItem(ItemCombineResult result, int mainItemIndex, int combineItemIndex)
        {
            // mCanCombine is set again before the result is examined, so every outcome reopens
            // combining in an existing window.
            MobCombineUI ui = UIManager.Instance.getwindowui("MobCombineUI") as MobCombineUI;
             if (ui != null)
             {
                 ui.mCanCombine = true;
             }
            switch (result)
            {
                case ItemCombineResult.ICR_MainItemInvalid:
                    MessageBoxManager.Instance.MessageLabel("装备不足，合成失败！");
                    break;

                case ItemCombineResult.ICR_NotEnougthGoldMoney:
                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0);
                    break;

                // A material shortage also asks the window to offer combining with gold money.
                case ItemCombineResult.ICR_NotEnougthMaterial:
                    MessageBoxManager.Instance.MessageLabel("材料不足，合成失败！");
                    if (ui != null)
                    {
                        ui.NoticePlayerUseGoldMoneyCombine();
                    }
                    break;

                case ItemCombineResult.ICR_Failed:
                    MessageBoxManager.Instance.MessageLabel("选择装备出错！");
                    break;

                case ItemCombineResult.ICR_Ok:
                    if (ui != null)
                    {
                        ui.CombineSucess();
                    }
                    break;
                case ItemCombineResult.ICR_VipLevelLimitation:
                    MessageBoxManager.Instance.MessageLabel("VIP等级不足，合成失败！");
                    break;
            }
        }
        #endregion

        #region 科技相关

        /// <summary>
        /// mCanUpgradeKeji is reset on every result. Failed and NotOwner share one message. On Ok,
        /// the skill info and the cooldown are requested again; they come back through
        /// onGetSkillInfo and onGetUpgradeSkillColddown.
        /// </summary>
        private void onUpgradeSkill(SkillUpgradeResult result, int oldSkillID, int newSkillID)
        {
            UIManager.Instance.mCanUpgradeKeji = true;
            switch (result)
            {
                case SkillUpgradeResult.SUR_Failed:
                case SkillUpgradeResult.SUR_NotOwner:
                    MessageBoxManager.Instance.MessageLabel("提升失败！");
                    break;
                case SkillUpgradeResult.SUR_LevelLimitation:
                    MessageBoxManager.Instance.MessageLabel("等级不足！");
                    break;
                case SkillUpgradeResult.SUR_NotEnoughSophisticate:
                    MessageBoxManager.Instance.MessageLabel("功勋不足！");
                    break;
                case SkillUpgradeResult.SUR_Cannot:
                    MessageBoxManager.Instance.MessageLabel("已经提升到最高级！");
                    break;
                case SkillUpgradeResult.SUR_Ok:
                    MessageBoxManager.Instance.MessageLabel("升级成功！");
                    GameClient.Instance.getSkillInfo();
					GameClient.Instance.getUpgradeSkillColddown();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors onUpgradeSkill for passive skills. On Ok, the passive skill list is requested
        /// again and arrives through onGetPassiveSkillInfo.
        /// </summary>
        private void onUpgradePassiveSkill(PassiveSkillUpgradeResult result, int oldSkillID, int newSkillID)
        {
            UIManager.Instance.mCanUpgradeKeji = true;
            switch (result)
            {
                case PassiveSkillUpgradeResult.PSUR_Failed:
                case PassiveSkillUpgradeResult.PSUR_NotOwner:
                    MessageBoxManager.Instance.MessageLabel("提升失败！");
                    break;
                case PassiveSkillUpgradeResult.PSUR_LevelLimitation:
                    MessageBoxManager.Instance.MessageLabel("等级不足！");
                    break;
                case PassiveSkillUpgradeResult.PSUR_NotEnoughSophisticate:
                    MessageBoxManager.Instance.MessageLabel("功勋不足！");
                    break;
                case PassiveSkillUpgradeResult.PSUR_Cannot:
                    MessageBoxManager.Instance.MessageLabel("已经提升到最高级！");
                    break;
                case PassiveSkillUpgradeResult.PSUR_Ok:
                    MessageBoxManager.Instance.MessageLabel("升级成功！");
                    getPassiveSkillInfo();
					getUpgradeSkillColddown();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 阵形相关

        public void onUpgradeFormation(FormationUpgradeResult result, int oldFormationID, int newFormationID, FormationInfo info)
        {
            if (result == FormationUpgradeResult.FUR_Ok)
            {
                // Success replaces the old formation ID with the new one. The current-formation ID
                // follows only if it pointed at the old ID.
                if (this.MyPlayer.CurFormation.mCurFormationID == oldFormationID)
                {
                    this.MyPlayer.CurFormation.mCurFormationID = newFormationID;
                }
                // Only the first entry with the old ID is updated. It receives the new ID, the new
                // level, and the nine role, lock and order slots copied from info.
                for (int i = 0; i < this.MyPlayer.CurFormation.mFormations.Count; i++)
                {
                    if (this.MyPlayer.CurFormation.mFormations[i].mFormationID == oldFormationID)
                    {
                        this.MyPlayer.CurFormation.mFormations[i].mFormationID = newFormationID;
                        this.MyPlayer.CurFormation.mFormations[i].mFormationLevel = info.mFormationLevel;
                        // The bound of 9 requires mRoles, mLocked and mOrder on both sides to hold
                        // at least nine entries.
                        for (int j = 0; j < 9; j++)
                        {
                            this.MyPlayer.CurFormation.mFormations[i].mRoles[j] = info.mRoles[j];
                            this.MyPlayer.CurFormation.mFormations[i].mLocked[j] = info.mLocked[j];
							this.MyPlayer.CurFormation.mFormations[i].mOrder[j] = info.mOrder[j];
                        }

                        // The selected formation follows the new ID, so an open FormationUI
                        // redraws the upgraded formation.
                        FormationManager.Instance.m_CurSelFormationID = newFormationID;

                        if (UIManager.Instance.isVisible("FormationUI"))
                        {
                            InitFormationUi ui = UIManager.Instance.getwindowui("FormationUI") as InitFormationUi;
                            ui.mCurSelFormationId = FormationManager.Instance.m_CurSelFormationID;
                            ui.UpdateFormationData();
                            ui.UpdateFormation();
							ui.ShowOrders();
                        }
                        break;
                    }
                }
                // The name is looked up in FormationTable by the new ID, which must be present.
                MessageBoxManager.Instance.MessageLabel("【" + FormationTable.Instance.mFormations[newFormationID].mName + "】等级提升！");
            }
            else if (result == FormationUpgradeResult.FUR_NotEnoughSophisticate)
            {
                MessageBoxManager.Instance.MessageLabel("功勋不足！");
            }
            else if (result == FormationUpgradeResult.FUR_LevelLimitation)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足！");
            }
        }

        public void onGetFormationInfo(Formation formationInfo)
        {
            // Replaces the whole formation object, then runs sortRolesByFormation before the
            // mobile window redraws, so the redraw sees the sorted roles.
            this.MyPlayer.CurFormation = formationInfo;
			sortRolesByFormation();
            if (UIManager.Instance.isVisible("MobFormationUI"))
            {
                MobFormationUI forUI = UIManager.Instance.getwindowui("MobFormationUI") as MobFormationUI;
                forUI.UpdateFormationData();
                forUI.UpdateFormation();                
            }
        }

        public void onSetCurFormation(bool ok, int formationID)
        {
            // mCanChangeFormation is reset even on failure, and a failure shows no message. On
            // success, the current ID changes and an open mobile window redraws.
            UIManager.Instance.mCanChangeFormation = true;
            if (ok)
            {
                this.MyPlayer.CurFormation.mCurFormationID = formationID;
                if (UIManager.Instance.isVisible("MobFormationUI"))
                {
                    MobFormationUI ui = UIManager.Instance.getwindowui("MobFormationUI") as MobFormationUI;
                    ui.UpdateFormation();
                    ui.UpdateFormationData();
                }

                MessageBoxManager.Instance.MessageLabel("使用【" + FormationTable.Instance.mFormations[formationID].mName + "】成功！");
            }
        }

        public void onPlaceRoleInFormation(bool ok, int formationID, int srcRoleIndex, int srcRolePlaceIndex, int dstRoleIndex, int dstRolePlaceIndex)
        {
            // The swap is not applied locally. Once the window confirms, getFormation requests the
            // whole formation again, and onGetFormationInfo replaces it.
            if (ok)
            {
                if (UIManager.Instance.isVisible("MobFormationUI"))
                {
                    MobFormationUI ui = UIManager.Instance.getwindowui("MobFormationUI") as MobFormationUI;
                    if (ui != null)
                    {
                        ui.ChangePlaceOk();
                    }
                }
                getFormation();
            }
        }

        #endregion

        #region 战斗处理相关

        /// <summary>
        /// The passive skill list is only displayed, and only if the window is visible. The Unity
        /// object test in the if treats a missing or destroyed window as false.
        /// </summary>
        private void onGetPassiveSkillInfo(List<PassiveSkillInfo> skills)
        {
            if (UIManager.Instance.isVisible("MobKejiUI"))
            {
                MobKejiUI ui = UIManager.Instance.getwindowui("MobKejiUI") as MobKejiUI;
                if (ui)
                {
                    ui.DisplaySkillInfo(skills);
                }
            }
        }

		private void onGetSkillInfo(RoleSkillInfo info)
		{
            // Every role whose mRoleID is 0 takes the new skill ID. The info is cached in
            // UIManager and pushed to the Keji window whenever that window exists, visible or not.
            foreach(Role role in this.m_Player.mRoles)
            {
                if(role.mRoleID == 0)
                {
                    role.mSkillID = info.mSkillID;
                }
            }
			UIManager.Instance.mRoleSkillInfo = info;
            MobKejiUI ui = UIManager.Instance.getwindowui("MobKejiUI") as MobKejiUI;
            if (ui)
            {
                ui.OnRoleSkillInfo(info);
            }
		}
		
		private void onGetUpgradeSkillColddown(UpgradeSkillColddown info)
		{
			SkillCDTime = info.mColddown;
			// Uses the same seconds formula as the strengthen cooldown; the end second is the
			// current second plus mColddown.
			SkillOverTime = (int)((DateTime.Now.Ticks - 621355968000000000) / 10000000) + SkillCDTime;

            MobKejiUI ui = UIManager.Instance.getwindowui("MobKejiUI") as MobKejiUI;
            if (ui)
            {
                ui.OnSkillCdInfo(info);
            }
		}
        #endregion

        #region 穿越相关

        void onEnterMap(int result, int mapID, List<MapPlayerInfo> otherPlayerList)
        {
            // Reconnecting is re-enabled on every map-entry reply, before the branches below run.
            SceneManager.Instance.mCanReConnecting = true;
            // The branches are exclusive. A dungeon scene leaves the dungeon. Otherwise, when the
            // entered map differs from the requested one and the account's map ID is 100 or more,
            // an open boss fight is closed. Only after both checks fail does result 1 load the
            // map.
            if (SceneManager.Instance.InitMapType == eInitMapType.Dungeon)
            {
                MyDungeon.onLeaveDungeon(true);
            }
            else if (m_ApplyMapID != mapID && Instance.MyAccount != null && Instance.MyAccount.mMapID >= 100)
            {
                if (m_curBossFight != null && UIManager.Instance.isVisible("MobBossFightUI"))
                {
                    // isEnteringMap is true only while ProcessBoxCallBack runs, so code reached
                    // from that call sees it set.
                    Global.isEnteringMap = true;
                    m_curBossFight.ProcessBoxCallBack(true, false);
                    Global.isEnteringMap = false;
                }
            }
            else if (result == 1)
            {

                // A map ID missing from MapTable is dropped before it is queued.
                if (MapTable.Instance.mMaps.ContainsKey(mapID) == false)
                {
                    return;
                }
                // A map equal to the last queued map is not queued again. For example, with [A]
                // loading, entering B gives [A, B] and returns; entering B again adds nothing.
                if(mMapQueue.Count > 0)
                {
                    if(mMapQueue[mMapQueue.Count - 1].mMapId != mapID)
                    {
                        mMapQueue.Add(new MapQueueInfo(mapID, otherPlayerList));
                    }
                }
                else
                {
                    mMapQueue.Add(new MapQueueInfo(mapID, otherPlayerList));
                }
                //互相穿越时可能会引起robotManager在动态删除robot，循环卡死
                if(mMapQueue.Count > 1)
                {
                    return;
                }
                // The account's map ID is updated before the other-player table is rebuilt. That
                // table is keyed by mIndex, so a duplicate index keeps the later entry.
                if (m_Account != null)
                {
                    m_Account.mMapID = mapID;
                }
                mOtherPlayers.Clear();
                foreach (MapPlayerInfo mpi in otherPlayerList)
                {
                    mOtherPlayers[mpi.mIndex] = mpi;
                }

                //下载内容
                List<sDownloadInfo> files = null;
                // Only a boss fight at its enter step supplies a resource list for the load;
                // otherwise files stays null.
                if (m_curBossFight != null && m_curBossFight.m_curStep == eBF_Step.enter)
                {
                    files = m_curBossFight.GetResList();
                }
                SceneManager.Instance.StartLoadMap(mapID, eInitMapType.City, files, false);

                UIManager.Instance.CloseUi("MobWorldMap");
            }
        }

        /// <summary>
        /// Repeats the loading steps of onEnterMap for a given map. It skips the result check, the
        /// MapTable lookup and the queue, so mapID goes straight to StartLoadMap.
        /// </summary>
        public void reloadMap(int mapID, List<MapPlayerInfo> otherPlayerList)
        {
            if (m_Account != null)
            {
                m_Account.mMapID = mapID;
            }

            mOtherPlayers.Clear();
            foreach (MapPlayerInfo mpi in otherPlayerList)
            {
                mOtherPlayers[mpi.mIndex] = mpi;
            }

            //下载内容
            List<sDownloadInfo> files = null;
            if (m_curBossFight != null && m_curBossFight.m_curStep == eBF_Step.enter)
            {
                files = m_curBossFight.GetResList();
            }
            SceneManager.Instance.StartLoadMap(mapID, eInitMapType.City, files, false);
            UIManager.Instance.CloseUi("MobWorldMap");
        }

        void onMoveTo(bool ok)
        {

        }
       
        #endregion
        #endregion
	}
}
