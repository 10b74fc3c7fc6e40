/*
 * Game-client message handlers keep local state in step with server pushes for nearby players, the
 * arena, role training, attribute changes and the dungeon list, and then refresh whichever UI
 * windows are open. Most handlers write a received value into shared account, player or role
 * fields, set UIManager's main-UI-changed flag and call update methods on visible windows looked
 * up by name. Inside a dungeon, other players get no actors, and gain texts and the level-up
 * window are held back. ReloadDungonNM shows those deferred items later. ShowAutoFindWay and
 * ShowPlayerModified attach NGUI objects under the shared role-name root that follow the local
 * player object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObneTra
{
    public partial class GameClient
    {
        /// <summary>
        /// Records a player entering view, keyed by mIndex. If that index is already stored, the
        /// first entry is kept and the new one is not stored. An actor is created and its model
        /// resources are loaded only outside a dungeon, so inside a dungeon the player is tracked
        /// in mOtherPlayers without any scene object.
        /// </summary>
        void onPlayerMoveIn(MapPlayerInfo otherPlayer)
        {
            if (!mOtherPlayers.ContainsKey(otherPlayer.mIndex))
            {
                mOtherPlayers[otherPlayer.mIndex] = otherPlayer;
            }
            if (!m_Dungeon.IsDungeon)
            {
                // The actor is placed at the map coordinates received from the server, and the
                // model path is built from the wrap ID, job, gender and equipped hull converted to
                // a level.
                mActorManager.AddActor(otherPlayer.mIndex, otherPlayer.mName, new Vector2(otherPlayer.mMapX, otherPlayer.mMapY), EActorType.E_OtherPlayer);
                NpcDynamicLoader.LoadActorRes(EActorType.E_OtherPlayer, otherPlayer.mIndex, otherPlayer.mName, Global.getModelResPath(otherPlayer.mWrapId, otherPlayer.mJob, otherPlayer.mGender, changeClothIDToLevel(otherPlayer.mEquipHullID)));
            }
        }
        /// <summary>
        /// Undoes onPlayerMoveIn: drops the index from mOtherPlayers and, outside a dungeon only,
        /// removes the scene actor. An unknown index is ignored by the dictionary step.
        /// </summary>
        void onPlayerMoveOut(int playerIdx)
        {
            if (mOtherPlayers.ContainsKey(playerIdx))
            {
                mOtherPlayers.Remove(playerIdx);
            }
            if (!m_Dungeon.IsDungeon)
            {
                mActorManager.RemovePlayer(playerIdx);
            }
        }
        /// <summary>
        /// Handles a position update for a player already in view. The stored map coordinates are
        /// updated only for an index that is present, and the actor is moved only outside a
        /// dungeon, matching where onPlayerMoveIn creates actors.
        /// </summary>
        void onPlayerMoveTo(int playerIdx, float mapX, float mapY)
        {
            
            if (mOtherPlayers.ContainsKey(playerIdx))
            {
                MapPlayerInfo otherPlayer = mOtherPlayers[playerIdx];
                otherPlayer.mMapX = mapX;
                otherPlayer.mMapY = mapY;
            }
            if (!m_Dungeon.IsDungeon)
            {
                mActorManager.PlayerMoveTo(playerIdx, new Vector2(mapX, mapY));
            }
        }

        #region 竞技场系统
        /// <summary>
        /// Copies the server's arena info into UIArenaManager, including the reward timer and the
        /// fight cooldown, and mirrors the cooldown into GameClient's ArenaTime. It then asks each
        /// of the two arena windows that is visible to re-check its display.
        /// </summary>
        void onGetArenaInfo(ArenaInfo info)
        {
            UIArenaManager.Instance.mArenaInfo = info;
            UIArenaManager.Instance.mCDTime = info.mGetRewardTime;
            UIArenaManager.Instance.mFightCDTime = info.mColddownLeft;
            GameClient.Instance.ArenaTime = info.mColddownLeft;
            // ArenaOverTime is an absolute time in seconds. Now.Ticks minus a fixed tick offset,
            // divided by 10,000,000 ticks per second, gives whole seconds, and the remaining
            // cooldown is added to that. For example, 1000 seconds plus a 30-second cooldown gives
            // 1030.
            GameClient.Instance.ArenaOverTime = (int)((System.DateTime.Now.Ticks - 621355968000000000) / 10000000) + GameClient.Instance.ArenaTime;
			if (UIManager.Instance.isVisible("ArenaUI")) {

                // The window is fetched by name and cast. A failed cast gives null, which the next
                // line skips.
                InitArenaUi tempUi = UIManager.Instance.getwindowui("ArenaUI") as InitArenaUi;
                if (tempUi != null) tempUi.CheckUpdate();
            }
            if (UIManager.Instance.isVisible("MobArenaUI"))
            {

                MobArenaUI tempUi1 = UIManager.Instance.getwindowui("MobArenaUI") as MobArenaUI;
                if (tempUi1 != null) tempUi1.CheckUpdate();
            }
            
        }
        /// <summary>
        /// Passes the fight result of an arena attack on to UIArenaManager, which starts the arena
        /// sequence.
        /// </summary>
        void onAttackArenaPlayer(ArenaAttackResult result)
        {
            UIArenaManager.Instance.StartArena(result.mFightResult);
        }
        #endregion
        #region 培养系统
        void onGetTrainInfo(List<RoleTrainInfo> info)
        {
            
        }
        /// <summary>
        /// Shows refreshed training info for one role, but only when the CultureUI window exists. A
        /// null info does nothing.
        /// </summary>
        void onGetSingleTrainInfo(RoleTrainInfo info)
        {
            if (info != null)
            {
                InitCultureUi tempUi = UIManager.Instance.getwindowui("CultureUI") as InitCultureUi;

                if (tempUi != null)
                {
                    tempUi.DisplayTrainInfo(info);
                }
            }
        }
        /// <summary>
        /// Handles the server's answer to a training request and reports the outcome to the player.
        /// </summary>
        void onTrain(int roleIndex,TrainResultType result)
        {
            // Training is re-enabled before the result is checked, so every outcome, success or
            // failure, lets the player send another request.
            UIManager.Instance.mCanTrain = true;
            switch (result)
            {
                case TrainResultType.TRT_Ok:
                    {
                        MessageBoxManager.Instance.MessageLabel("培养成功！");
                        // A success and the critical results reload the role's training info.
                        getSingleTrainInfo(roleIndex);
                        break;
                    }
                case TrainResultType.TRT_NotEnoughGoldMoney:
                    {
                        // A shortage of gold money raises a client event, not a text message, so
                        // the assisting handler decides what the player sees.
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_goldmoney, 0);
                        break;
                    }
                case TrainResultType.TRT_NotEnoughSophisticate:
                    {
                        MessageBoxManager.Instance.MessageLabel("功勋不足！");
                        break;
                    }
				case TrainResultType.TRT_Critical:
				{
					MessageBoxManager.Instance.MessageLabel("培养暴击！此次培养不消耗功勋！");
					getSingleTrainInfo(roleIndex);
					break;
				}
				case TrainResultType.TRT_CriticalGold:
				{
					MessageBoxManager.Instance.MessageLabel("钻石培养暴击！连升两级！");
					getSingleTrainInfo(roleIndex);
					break;
				}
                case TrainResultType.TRT_Failed:
                    {
                        MessageBoxManager.Instance.MessageLabel("培养失败！");
                        break;
                    }
                case TrainResultType.TRT_IsMax:
                    {
                        MessageBoxManager.Instance.MessageLabel("培养失败！培养已达上限！");
                        break;
                    }
                case TrainResultType.TRT_Unknown:
                    {
                        MessageBoxManager.Instance.MessageLabel("培养失败！培养已达上限！");
                        break;
                    }

            }
           
        }

        void onReincarnation(int roleIndex, ReincarnationResultType result)
        {
           
        }
        #endregion
        #region 高级副本
        /// <summary>
        /// Replays what was deferred while in a dungeon. The level-up window opens first, then each
        /// queued gain text is shown in order. Empty strings are skipped, and the queue is cleared
        /// so nothing is shown twice.
        /// </summary>
        public void ReloadDungonNM()
        {
            ReloadDungonLevelUp();
            foreach (string str in mDungonNotifyInfo)
            {
                if (str != string.Empty)
                {
                    ShowPlayerModified(str);
                }
            }
            mDungonNotifyInfo.Clear();
        }
        public void ReloadDungonLevelUp()
        {
            // The flag is set by the level-up case of runNotifyModified inside a dungeon. It is
            // cleared before the window opens, so a second call does nothing until another
            // level-up happens.
            if (isLevelUpInDungeon)
            {
                isLevelUpInDungeon = false;
                UIManager.Instance.m_bMainUiChange = true;
                UIManager.Instance.OpenUi("MobLevelUpUI", true);
                // Passes the new level to the guide processor so level-based guide steps can fire.
                // The two -1 arguments are passed as they stand.
                GuidProcesser.instance.TriggerEvent(MyMainRole.mLevel, -1, -1);
            }
        }
        /// <summary>
        /// Queues a gain text instead of showing it, for use while a dungeon is active.
        /// ReloadDungonNM later shows and clears the queue.
        /// </summary>
        void SaveDungonNM(string text)
        {
            mDungonNotifyInfo.Add(text);
        }
        void onNotifyModified(NotifyModified info)
        {
            runNotifyModified(info);
        }
        /// <summary>
        /// Applies one server attribute change. In every case mAbsValue is the new absolute value
        /// that gets stored, while mValue is the change, used only for a floating "+N" text when it
        /// is positive. Each case guards on the object it writes, and most set m_bMainUiChange so
        /// the main UI redraws. Types without a case are ignored.
        /// </summary>
        void runNotifyModified(NotifyModified info)
        { 
            switch (info.mModitiedAttribute)
            {
                case ModifiedAttributeType.MAT_GuideStep:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mGuideStep = info.mAbsValue;
                            Global.DebugLog("On guide step changed......" + m_Account.mGuideStep);
                            UIManager.Instance.m_bMainUiChange = true;
                        }
                       
                        break;
                    }
                case ModifiedAttributeType.MAT_BuySkyTempleNum:
                    {
                        // Here the absolute value is passed to a request for the gold-money
                        // refresh cost, not stored on the account.
                        getRefreshUseGoldMoney(info.mAbsValue);
                        break;
                    }
                case ModifiedAttributeType.MAT_Money:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mMoney = info.mAbsValue;
                        }
                        UIManager.Instance.m_bMainUiChange = true;
                        // These windows are checked in order and only the first visible one is
                        // refreshed, because of the else-if chain. The cast results are used
                        // without null checks, so each name must map to the matching class.
                        if (UIManager.Instance.isVisible("MobShopUI"))
                        {
                            MobShopUI tempUi = UIManager.Instance.getwindowui("MobShopUI") as MobShopUI;

                            tempUi.UpdateMoneyLabel();
                        }
                        else if (UIManager.Instance.isVisible("MobBuyMoneyUI"))
                        {
                            MobBuyMoneyUI tempUi = UIManager.Instance.getwindowui("MobBuyMoneyUI") as MobBuyMoneyUI;

                            tempUi.UpdateMoneyLabel();
                        }
                        else if (UIManager.Instance.isVisible("MobStrengthUI"))
                        {
                            MobStrengthUI tempUi = UIManager.Instance.getwindowui("MobStrengthUI") as MobStrengthUI;
                            
                            tempUi.DisplayRoleMoney();
                        }
                        else if (UIManager.Instance.isVisible("MobStoneRecastUI"))
                        {
                            MobStoneRecastUI tempUi = UIManager.Instance.getwindowui("MobStoneRecastUI") as MobStoneRecastUI;
                            tempUi.UpdateMoneyLabel();
                        }
                        else if (UIManager.Instance.isVisible("MobStoneCombineUI"))
                        {
                            MobStoneCombineUI tempUi = UIManager.Instance.getwindowui("MobStoneCombineUI") as MobStoneCombineUI;
                            tempUi.UpdataMoneyLabel();
                        }
                        else if (UIManager.Instance.isVisible("MobPeiYangUI"))
                        {
                            MobPeiYangUI tempUi = UIManager.Instance.getwindowui("MobPeiYangUI") as MobPeiYangUI;
                            tempUi.UpdateLabelText();
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_DestinyFragments:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mDestinyFragmentNum = info.mAbsValue;
                            if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                            {
                                MobDestinyBagUI tempUi = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                               
                                tempUi.UpdateDestinyNum();
                            }
                            else if (UIManager.Instance.isVisible("MobChangeDestinyUI"))
                            {
                                MobChangeDestinyUI tempUi = UIManager.Instance.getwindowui("MobChangeDestinyUI") as MobChangeDestinyUI;

                                tempUi.UpdateDestinyNum();
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_GoldMoney:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mGoldMoney = info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                            // The buy-money window is checked on its own. The heroes-fight and
                            // stone-recast windows form a separate else-if pair, so both the first
                            // window and one of the pair can refresh.
                            if (UIManager.Instance.isVisible("MobBuyMoneyUI"))
                            {
                                MobBuyMoneyUI tempUi = UIManager.Instance.getwindowui("MobBuyMoneyUI") as MobBuyMoneyUI;

                                tempUi.UpdateGoldLabel();
                            }
                            if (UIManager.Instance.isVisible("MobHeroesFightUI"))
                            {
                                MobHeroesFightUI tempUi = UIManager.Instance.getwindowui("MobHeroesFightUI") as MobHeroesFightUI;

                                tempUi.UpdateGoldMoneyLabel();
							}
							else if (UIManager.Instance.isVisible("MobStoneRecastUI"))
							{
								MobStoneRecastUI tempUi = UIManager.Instance.getwindowui("MobStoneRecastUI") as MobStoneRecastUI;
								tempUi.UpdateMoneyLabel();
							}
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_Credit:
                    {
                        if (m_Player != null)
                        {
                            m_Player.mCredit = info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                            // Only gains produce a floating text. For example, mAbsValue 150 with
                            // mValue 20 stores 150 and shows "+20" wrapped in NGUI colour markup,
                            // and a loss or zero change shows nothing.
                            if (info.mValue > 0)
                            {
                                string str = "[8B4513]+" + info.mValue.ToString() + "声望[-]";
                                // In a dungeon the text is queued for ReloadDungonNM, outside a
                                // dungeon it appears above the player at once. The same split is
                                // used for the other gain texts below.
                                if (MyDungeon.IsDungeon)
                                {
                                    SaveDungonNM(str);

                                }
                                else
                                {
                                    ShowPlayerModified(str);
                                }
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_Sophisticate:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mSophisticate = info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                            if (info.mValue > 0)
                            {
                                string str = "[1E90FF]+" + info.mValue.ToString() + "功勋[-]";
                                if (MyDungeon.IsDungeon)
                                {
                                    SaveDungonNM(str);
                                }
                                else
                                {
                                    ShowPlayerModified(str);
                                }
                            }
                        }
                        break;
                    }

                case ModifiedAttributeType.MAT_Vitality:
                    {
                        
                        if (m_Account != null)
                        {
                            // Before storing the new vitality, the cost of buying vitality is
                            // requested again, since it may depend on the current count.
                            getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
                            m_Account.mVitality = info.mAbsValue;
                            if (UIManager.Instance.isVisible("MobDungeonBoardUI"))
                            {
                                MobDungeonBoardUI tempUi = UIManager.Instance.getwindowui("MobDungeonBoardUI") as MobDungeonBoardUI;

                                tempUi.UpdateActLabel();
                            }
                            if (UIManager.Instance.isVisible("MobDungeonSao"))
                            {
                                InitMobDungeonSao tempUi = UIManager.Instance.getwindowui("MobDungeonSao") as InitMobDungeonSao;

                                tempUi.UpdateTili();
                            }
                            if (UIManager.Instance.isVisible("MobYXFBUI"))
                            {
                                MobYXFBUI tempUi = UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;

                                // An empty string is passed as the argument this window's update
                                // method expects.
                                tempUi.UI_VitalityChanged(string.Empty);
                            }
                            
                            UIManager.Instance.m_bMainUiChange = true;
                            if (info.mValue > 0)
                            {
                                string str = "[EABE46]+" + info.mValue.ToString() + "体力[-]";
                                if (MyDungeon.IsDungeon)
                                {
                                    SaveDungonNM(str);
                                }
                                else
                                {
                                    ShowPlayerModified(str);
                                }
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_MainRoleExperience:
                    {
                        
                        if (MyMainRole != null)
                        {
                            MyMainRole.mCurExperience = info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                            if (info.mValue > 0)
                            {
                                string str = "[32CD32]+" + info.mValue.ToString() + "经验[-]";
                                if (MyDungeon.IsDungeon)
                                {
                                    SaveDungonNM(str);
                                }
                                else
                                {
                                    ShowPlayerModified(str);
                                }
                            }
                            if (UIManager.Instance.isVisible("MobXiuXingUI"))
                            {
                                UiBase tempUi = UIManager.Instance.getwindowui("MobXiuXingUI");
                                if (tempUi != null)
                                {
                                    ((MobXiuXingUI)tempUi).AddExp(info.mValue);
                                }
                            }

                            
                            if (UIManager.Instance.isVisible("MobMainUI"))
                            {
                                MobMainUi tempUi = UIManager.Instance.getwindowui("MobMainUI") as MobMainUi;
                                if (tempUi != null)
                                {
                                    tempUi.UpdateMainUIExpSlider();
                                }
                            }
                            
                            if (UIManager.Instance.isVisible("MobDungeonSao"))
                            {
                                InitMobDungeonSao tempUi = UIManager.Instance.getwindowui("MobDungeonSao") as InitMobDungeonSao;
                                if (tempUi != null)
                                {
                                    tempUi.UpdateExp();
                                }
                            }
                            if (UIManager.Instance.isVisible("MobRoleUI"))
                            {
                                MobRoleUI tempUi = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                                // The implicit bool test on a Unity object is false for null.
                                if (tempUi)
                                {
                                    tempUi.DisplayRoleEquip();
                                }
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_MainRoleLevel:
                    {
                        // Both task lists are requested on every level change, even when
                        // MyMainRole is null, since new tasks may unlock with the level.
                        getTaskList(0);
                        getTaskList(1);
                        if (MyMainRole != null)
                        {
                            // The account keeps its level as a short, so the value is narrowed
                            // here while the role keeps the full int.
                            MyAccount.mLevel = (short)info.mAbsValue;
                            MyMainRole.mLevel = info.mAbsValue;
                            // Full role details are requested again after a level change.
                            getRoleDetailInfo(MyMainRole.mRoleIndex,true);
                            // Inside a dungeon the level-up window is only flagged for
                            // ReloadDungonNM. Outside, it opens now and the guide event fires with
                            // the new level.
                            if (MyDungeon.IsDungeon)
                            {
                                isLevelUpInDungeon = true;
                            }
                            else
                            {
                                UIManager.Instance.m_bMainUiChange = true;
                                UIManager.Instance.OpenUi("MobLevelUpUI", true);
                                GuidProcesser.instance.TriggerEvent(MyMainRole.mLevel, -1, -1);
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_BuyVitalityNum:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mBuyVitalityNum = info.mAbsValue;
                           
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_BuyMoneyNum:
                    {

                        if (m_Account != null)
                        {
                            m_Account.mBuyMoneyNum = info.mAbsValue;
                            // Unlike most cases, this window is refreshed whenever it exists,
                            // whether or not it is visible.
                            InitBuyMoneyUI tempUi = UIManager.Instance.getwindowui("BuyMoneyUI") as InitBuyMoneyUI;

                            if (tempUi)
                            {
                                tempUi.DisplayRemainInfo();
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_ArenaPoint:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mArenaPoint = info.mAbsValue;
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_VipLevel:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mVipLevel = (short)info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_TempVip:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mTempVipLevel = (short)info.mAbsValue;
                            UIManager.Instance.m_bMainUiChange = true;
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_GoldMoneyPurchased:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mGoldMoneyPurchased = info.mAbsValue;
                            if (UIManager.Instance.isVisible("MobIapUI"))
                            {
                                MobIapUI tempUi = UIManager.Instance.getwindowui("MobIapUI") as MobIapUI;

                                if(tempUi != null)
                                {
                                    tempUi.DisplayIpaInfo();
                                }
                               
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_GoldMoneyNeedPurchased:
                    {
                        if (m_Account != null)
                        {
                            m_Account.mGoldMoneyNeedPurchased = info.mAbsValue;
                            if (UIManager.Instance.isVisible("MobIapUI"))
                            {
                               MobIapUI tempUi = UIManager.Instance.getwindowui("MobIapUI") as MobIapUI;

                               if (tempUi != null)
                               {
                                    tempUi.DisplayIpaInfo();
                                }
                            }
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_ArenaRank:
                    {
                        if (m_Player != null)
                        {
                            m_Player.mRanking = info.mAbsValue;
                        }
                        break;
                    }
                case ModifiedAttributeType.MAT_BagIsMax:
                    {
                        // Only a value of 1 turns the main UI's notice on. Any other value leaves
                        // the notice unchanged, so nothing here turns it off.
                        if (info.mValue == 1)
                        {
                            MobMainUi tempUi = UIManager.Instance.getwindowui("MobMainUI") as MobMainUi;

                            if (tempUi != null)
                            {
                                tempUi.SetNoticeActive(true);
                            }
                        }
                        break;
                    }
            }
            
        }
        #endregion

        /// <summary>
        /// Shows the auto-path indicator above the local player. The sprite object is created on
        /// the first call and kept in mFindWayObject, and later calls only re-enable its sprite.
        /// StopShowAutoFindWay hides it without destroying it.
        /// </summary>
        public void ShowAutoFindWay()
        {
            if (mFindWayObject == null)
            {
                
                mFindWayObject = new GameObject();
                mFindWayObject.name = "AutoFindWay";
                // If the role-name root is missing, the object stays unparented and without a
                // sprite. Because mFindWayObject is already set, later calls take the re-enable
                // branch instead of rebuilding it.
                if (UIManager.Instance.roleNameRoot == null)
                {
                    return;
                }
                mFindWayObject.transform.parent = UIManager.Instance.roleNameRoot.transform;
				// The object takes the root's layer so the same UI camera draws it.
				mFindWayObject.layer = UIManager.Instance.roleNameRoot.layer;
                UISprite uiSprite = mFindWayObject.AddComponent("UISprite") as UISprite;
                uiSprite.atlas = LoadData.Instance.GetAtlasByName("mainuiatlas");
                if (mPlayerObject == null)
                {
                  return;
                }
                Vector3 worldPos = mPlayerObject.transform.position;
                Camera cameraSc = Camera.main;
				if (cameraSc) {
					Vector3 screenPos = cameraSc.WorldToScreenPoint(worldPos);
					
					screenPos.x *= UIManager.Instance.UICamera.orthographicSize;
					screenPos.y *= UIManager.Instance.UICamera.orthographicSize;
					// The player's world position becomes a screen point scaled by the UI camera's
					// orthographic size, then shifted by half the screen so the centre is the
					// origin, and raised 170 units. For example, a screen point of (640, 360) with
					// size 1 on a 1280×720 screen gives (0, 170, 20).
					mFindWayObject.transform.localPosition = new Vector3(screenPos.x - Global.screenWidth/2f, screenPos.y - Global.screenHeight/2f + 170, 20);
				
				}
                uiSprite.spriteName = "findway";
                uiSprite.MakePixelPerfect();

                // The ActorFindWay component is given the player object as its target, so it can
                // keep the icon attached to the player after this first placement.
                ActorFindWay countLabel = mFindWayObject.AddComponent("ActorFindWay") as ActorFindWay;
                countLabel.mTarget = mPlayerObject;

            }
            else
            {
                UISprite uiSprite = mFindWayObject.GetComponent<UISprite>();
                if (uiSprite != null)
                {
                    uiSprite.enabled = true;
                }
            }
            
        }
        //停止寻路动画
        public void StopShowAutoFindWay()
        {
            if (mFindWayObject != null)
            {
                UISprite uiSprite = mFindWayObject.GetComponent<UISprite>();
                if (uiSprite != null)
                {
                    uiSprite.enabled = false;
                }
            }
        }
        /// <summary>
        /// Spawns a new floating label with the given text above the local player, one GameObject
        /// per call. It does nothing unless both the player object and the role-name root exist,
        /// and its AddPlayerInfo component gets the player and that player's Actor child to follow.
        /// </summary>
        public void ShowPlayerModified(string szText)
        {

            if (mPlayerObject && UIManager.Instance.roleNameRoot != null)
            {
                GameObject NewObj = new GameObject();
                NewObj.name = "AddObject";
                NewObj.transform.parent = UIManager.Instance.roleNameRoot.transform;
                NewObj.layer = UIManager.Instance.roleNameRoot.layer;

                UILabel modifiedText = NewObj.AddComponent("UILabel") as UILabel;
                modifiedText.text = szText;
                modifiedText.font = UIManager.Instance.MyFont;
				modifiedText.effectStyle = UILabel.Effect.Shadow;

                modifiedText.MakePixelPerfect();

                AddPlayerInfo countLabel = NewObj.AddComponent("AddPlayerInfo") as AddPlayerInfo;
                countLabel.target = mPlayerObject;

                countLabel.actor = mPlayerObject.GetComponentInChildren<Actor>();
            }
        }
        #region 副本信息
        /// <summary>
        /// Handles a dungeon list in one of two modes. If the request came from a notice link, the
        /// flag is cleared and the highest dungeon ID is opened through the link parser. Otherwise
        /// the list goes to the dungeon board, if it is visible.
        /// </summary>
        void onGetDungeonList(DungeonInfo[] info)
        {
            if (UIManager.Instance.mIsGetDungeonListFromNotice)
            {
                // The flag is cleared first so only this one response is treated as coming from a
                // notice, and later lists go to the board again.
                UIManager.Instance.mIsGetDungeonListFromNotice = false;
                // A running maximum starting at 0. IDs 3, 7 and 5 give 7, and an empty array
                // leaves 0, so no link event fires.
                int iMaxDungeonID = 0;
                for (int i = 0; i < info.Length; i++)
                {
                    if (info[i].mDungeonID > iMaxDungeonID)
                    {
                        iMaxDungeonID = info[i].mDungeonID;
                    }
                }
                if (iMaxDungeonID > 0)
                {
                    LinkTextParser.ProcessLinkEvent("Dungeon", iMaxDungeonID.ToString());
                }
            }
            else if (UIManager.Instance.isVisible("MobDungeonBoardUI"))
            {
                MobDungeonBoardUI tempUi = UIManager.Instance.getwindowui("MobDungeonBoardUI") as MobDungeonBoardUI;
                {
                    if (tempUi)
                    {
                        tempUi.OnGetDungeonList(info);
                    }

                }
            }
        }
        #endregion

    }
}
