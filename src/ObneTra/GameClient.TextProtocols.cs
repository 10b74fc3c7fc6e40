/*
 * Builds and sends text-protocol requests and handles the replies for daily rewards, family
 * activities, lottery, the magic shop, boss and heroes fights, and runs the reconnect and
 * replay-ending logic. Senders create a TextProtocol with a message name, push values in the order
 * the server reads them, and pass it to sendTextProtocol, which frames the bytes for UnityNetWork.
 * Reply handlers either get typed values through the events wired in Init or read a raw
 * List<TextProtocolData> by fixed position. Results reach windows through UIManager, or through
 * static fields and arrival flags on UI classes. NewReConnect clears mIsProtocolInitialized so
 * that Init subscribes again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;


namespace ObneTra
{
	public partial class GameClient
	{
		#region 三藏降魔战斗处理相关
		/// <summary>
		/// 显示战报的时候，统一只是显示战报，其他东西一律不显示，屏蔽掉相关界面
		/// </summary>
		/// <param name="isFight"></param>
		/// <param name="handler"></param>
		public void onShowFightResultCallback(bool isFight, ShowFightResultHandler handler)
		{
			// When isFight is false, a shown fight has ended. The next handler waiting in
			// mWaitingShowFightResultHandlers is played first, and the client reloads the city map
			// from handler.mOldMapID and clears mIsShowingFightResult only when none is waiting.
			if (!isFight)
			{
				// 先退出战斗场景，切换到城镇场景；然后显示所有界面；
				UIManager.Instance.UnHideAllOpenUi();
				if (mWaitingShowFightResultHandlers.Count > 0)
				{
					// Taking index 0 and then removing it keeps queued replays in arrival order.
					// With two queued, the first starts now and the second starts on a later call.
					ShowFightResultHandler h = mWaitingShowFightResultHandlers[0];
					mWaitingShowFightResultHandlers.RemoveAt(0);
					// mShowingFightResult is set before StartPlay, so the renderer already holds
					// the result being shown when playback begins.
					GameClient.Instance.MyDungeon.m_FightRender.mShowingFightResult = h.mResult;
					GameClient.Instance.MyDungeon.m_FightRender.StartPlay(h.mResult.mFightResult, new ProcessFightCallBack(h.onCallback), h.mResult.mMapID, eFightType.T_Show);
				}
				else
				{
					UIManager.Instance.UnHideAllOpenUi();
					GameClient.Instance.MyDungeon.m_FightRender.mShowingFightResult = null;
					SceneManager.Instance.StartLoadMap(handler.mOldMapID, eInitMapType.City, null);
					mIsShowingFightResult = false;
				}
				// The finished handler is removed by its mID in both branches. Then the callback
				// stored under its result's mCallback key, if there is one, runs with
				// mCallbackParam. A key with no entry in mShowFightResultCallback is skipped, not
				// an error.
				mShowFightResultHandlers.Remove(handler.mID);
				if (mShowFightResultCallback.ContainsKey(handler.mResult.mCallback))
				{
					mShowFightResultCallback[handler.mResult.mCallback].Invoke(handler.mResult.mCallbackParam);
				}
			}
			else
			{
				// 隐藏所有界面；
				UIManager.Instance.HideAllOpenedUi();
			}
		}
		#endregion

		#region 文本协议处理
		/// <summary>
		/// Frames the request as one fixed first byte, a two-byte length, and the first mOffset
		/// bytes of data.mData. Example: mOffset 20 gives a 23-byte array, with bytes 1–2 holding
		/// 20 in BitConverter's byte order. mOffset must fit in an Int16 for the length field to
		/// match, and mData must hold at least mOffset bytes, or Array.Copy throws and the method
		/// logs and returns false.
		/// </summary>
		public bool sendTextProtocol(TextProtocol data)
		{
			try
			{
				byte[] sendBytes = new byte[3 + data.mOffset];
				sendBytes[0] = 0x33;
				Array.Copy(BitConverter.GetBytes((Int16)data.mOffset), 0, sendBytes, 1, 2);
				Array.Copy(data.mData, 0, sendBytes, 3, data.mOffset);
				// A true result means only that SendData returned without throwing. It does not
				// confirm that the server got the message.
				UnityNetWork.Instance.SendData(sendBytes);
				return true;
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		// 每日活跃度
		public bool getDailyAwardInfo()
		{
			// This try only covers building the TextProtocol, because failures inside
			// sendTextProtocol are already caught there and returned as false. The other senders
			// below follow the same pattern.
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetDailyAwardInfo");
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool getDailyAward(int index)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetDailyAward");
				// The award index is the only pushed value. The server reads pushed values in
				// order, so adding a field means pushing it in the same position the server
				// expects.
				data.push(index);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetDailyAwardInfo(DailyAwardInfo info)
		{
			// When getwindowui gives null, the info goes to the static
			// MobDailyHelpUI.PostIfHasDailyAward instead of a window instance.
			UiBase ui = UIManager.Instance.getwindowui("MobDailyHelpUI");
			if (ui != null)
			{
				(ui as MobDailyHelpUI).OnDailyInfo(info);
			}
			else
			{
				MobDailyHelpUI.PostIfHasDailyAward(info);
			}
		}

		public void onTPGetDailyAward(bool ok, int index)
		{
			if (ok)
			{
				UiBase ui = UIManager.Instance.getwindowui("MobDailyHelpUI");
				if (ui != null)
				{
					(ui as MobDailyHelpUI).OnGetDailyAwardSuc(index);
				}
				// The success label is shown even when no window exists to update.
				MessageBoxManager.Instance.MessageLabel("领取活跃度奖励成功");
			}
			else
			{
				MessageBoxManager.Instance.MessageLabel("获得活跃度奖励失败");
			}
		}

		// 每日登录奖励
		public bool getDailyLoginAwardInfo()
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetDailyLoginAwardInfo");
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool getDailyLoginAward(int days)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetDailyLoginAward");
				data.push(days);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetDailyLoginAwardInfo(DailyLoginAwardInfo info)
		{
			UiBase ui = UIManager.Instance.getwindowui("MobGiftUI");
			if (ui != null)
			{
				// Below level 10 this branch does nothing, even if awards are waiting. A hidden
				// window is opened only when some entry has mCanGetAward true and mIsGotAward
				// false, and a visible window is refreshed in place.
				if (m_Account != null && m_Account.mLevel >= 10) // 每日登陆10级后开启
				{
					if (!UIManager.Instance.isVisible("MobGiftUI"))
					{
						foreach (var dailyInfo in info.mLoginInfo)
						{
							if (dailyInfo.mCanGetAward == true && dailyInfo.mIsGotAward == false)
							{
								UIManager.Instance.OpenUi("MobGiftUI", true);
								break;
							}
						}
					}
					else
					{
						(ui as MobGiftUI).OnDailyLoginAwardInfo(info);
					}
				}
			}
			else
			{
				// With no window instance, the static OpenIfHasAward path runs, and this method
				// applies no level check to it.
				MobGiftUI.OpenIfHasAward(info);
			}

			// mIsLoginShowNotice is one-shot. The first daily-login info after it is set opens the
			// announcement window, and it is cleared first so later info messages do not open it
			// again.
			if (mIsLoginShowNotice)
			{
				mIsLoginShowNotice = false;
				UIManager.Instance.OpenUi("MobAnnounUI", true);
			}
		}

		public void onTPGetDailyLoginAward(bool ok, int days)
		{
			if (ok)
			{
				UiBase ui = UIManager.Instance.getwindowui("MobGiftUI");
				if (ui != null)
				{
					(ui as MobGiftUI).OnGetAwardSuc(days);
				}
				MessageBoxManager.Instance.MessageLabel("获取每日登录礼包成功");
			}
			else
			{
				MessageBoxManager.Instance.MessageLabel("获得每日奖励失败"); 
			}
		}

		// 游戏目标
		public bool getGameGoalAwardInfo()
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetGameGoalAwardInfo");
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool getGameGoalAward(int goalID)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetGameGoalAward");
				data.push(goalID);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetGameGoalAwardInfo(GameGoalAwardInfo info)
		{
			// Goal info reaches the target window only while that window is visible. Otherwise
			// this reply changes nothing.
			if (UIManager.Instance.isVisible("MobTargetSystemUI"))
			{
				MobTargetSystemUI ui = UIManager.Instance.getwindowui("MobTargetSystemUI") as MobTargetSystemUI;
				if(ui != null)
				{
					ui.mGoalInfo = info;
					ui.DisplayInfo();
				}
			}
		}

		public void onTPGetGameGoalAward(bool ok, int goalID)
		{
			if (ok)
			{
				MessageBoxManager.Instance.MessageLabel("领取成功");
				// After a successful claim the goal info is requested again, so the window is
				// refreshed by the onTPGetGameGoalAwardInfo reply.
				getGameGoalAwardInfo();
			}
			else
			{
				MessageBoxManager.Instance.MessageLabel("获得目标奖励失败");
			}
		}

		// 其他信息
		public bool getServerInfo(ServerInfoType infoType)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetServerInfo");
				// The enum is sent as its int value, so the client and the server must number
				// ServerInfoType the same way.
				data.push((int)infoType);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetServerInfo(ServerInfoType infoType, string param)
		{
			// Types with no case leave the switch without effect. The two announcement cases test
			// the window with if (ui), relying on the type's conversion to bool.
			switch (infoType)
			{
			case ServerInfoType.SIT_Announcement:
				{
					MobAnnounUI ui = UIManager.Instance.getwindowui("MobAnnounUI") as MobAnnounUI;
					if (ui)
						ui.OnContentArrived(param);
				}
				break;

			case ServerInfoType.SIT_Activity:
				{
					MobAnnounUI ui = UIManager.Instance.getwindowui("MobAnnounUI") as MobAnnounUI;
					if (ui)
						ui.OnVitalityArrived(param);
				}
				break;
			case ServerInfoType.SIT_Vip:
				{
					// The VIP board info is stored on UIManager even when MobActionUI is closed,
					// and the window is redrawn only when visible.
					UIManager.Instance.mVipBoardInfo = new VipBoardInfo(param);
					if (UIManager.Instance.isVisible("MobActionUI"))
					{
						MobActionUI ui = UIManager.Instance.getwindowui("MobActionUI") as MobActionUI;
						if (ui != null)
							ui.DisplayWindow(true, 0);
					}
				}
				break;
			}
		}

		// 门派聚灵
		public bool getFamilyWaterInfo()
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetFamilyWaterInfo");
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool familyWater(int goldMoney)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_FamilyWater");
				data.push(goldMoney);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetFamilyWaterInfo(FamilyWaterInfo info)
		{
			// The reply is only stored, with an arrival flag, in static fields of
			// pageFamilyAction. Nothing in this method redraws a window.
			pageFamilyAction.ms_warterInfoArrived = true;
			pageFamilyAction.ms_warterInfo = info;
		}

		public void onTPFamilyWater(FamilyWaterResult result)
		{
            // Only FWRT_Ok marks the water info as changed. Result values with no case show
            // nothing, and the bracketed codes such as [ff0000] and [-] are color markup for the
            // label.
            switch (result.mResult)
            {
                case FamilyWaterResultType.FWRT_Failed:             MessageBoxManager.Instance.MessageLabel("[ff0000]浇灌失败了[-]"); break;
                case FamilyWaterResultType.FWRT_Already:            MessageBoxManager.Instance.MessageLabel("[ffff00]您已经浇灌过了[-]"); break;
                case FamilyWaterResultType.FWRT_NotEnoughGoldMoney: MessageBoxManager.Instance.MessageLabel("[ff0000]钻石不足[-]"); break;
                case FamilyWaterResultType.FWRT_Ok:
                    {
                        MessageBoxManager.Instance.MessageLabel("浇灌成功");
                        pageFamilyAction.ms_warterInfoChanged = true;
                    }
                    break;
            }
		}

		// 门派学艺
		public bool getFamilyLearnInfo()
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_GetFamilyLearnInfo");
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool familyLearn(int position, bool summon, bool award)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_FamilyLearn");
				data.push(position);
				// The bools go out as ints, 1 or 0, after the position: three values in the order
				// position, summon, award.
				data.push(summon ? 1 : 0);
				data.push(award ? 1 : 0);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPGetFamilyLearnInfo(FamilyLearnInfo info)
		{
			pageFamilyAction.ms_learnInfo = info;
			pageFamilyAction.ms_learnInfoArrived = true;
		}

		public void onTPFamilyLearn(FamilyLearnResult result)
		{
            switch (result.mResult)
            {
                case FamilyLearnResultType.FLRT_HasMember:          MessageBoxManager.Instance.MessageLabel("此处已经有人了"); break;
                case FamilyLearnResultType.FLRT_NoAward:            MessageBoxManager.Instance.MessageLabel("[ff0000]没有奖励可以领取了[-]"); break;
                case FamilyLearnResultType.FLRT_NoEnoughGoldMoney:  MessageBoxManager.Instance.MessageLabel("[ff0000]钻石不足[-]"); break;
                // FLRT_GotAward only flags the learn info as changed. FLRT_Ok has no case here and
                // is handled after the switch.
                case FamilyLearnResultType.FLRT_GotAward:           pageFamilyAction.ms_learnInfoChanged = true; break;
                case FamilyLearnResultType.FLRT_Already:            MessageBoxManager.Instance.MessageLabel("[ff0000]您已经加入队伍了，不能重复加入[-]"); break;
            }

			// FLRT_Ok writes into pageFamilyAction.ms_learnInfo, so an earlier
			// onTPGetFamilyLearnInfo must have stored a non-null info object there.
			if (result.mResult == FamilyLearnResultType.FLRT_Ok)
			{
				pageFamilyAction.ms_learnInfoArrived = true;
				pageFamilyAction.ms_learnInfo.mMembers = result.mMembers;
				pageFamilyAction.ms_learnInfo.mHasFinished = result.mFull;
			}
		}

		public void onTPActivityIdentifyID(int identifyID)
		{
			// Any int converts to DailyActionType. Below level 20 the type is replaced by
			// DAT_Unknown.
			DailyActionType type = (DailyActionType)identifyID;
			if (m_Account.mLevel >= 20)
			{
				UIManager.Instance.mDailyActType = type;
			}
			else
			{
				UIManager.Instance.mDailyActType = DailyActionType.DAT_Unknown;
			}
			// m_bMainUiChange is set on both branches, so the main UI is flagged whichever type
			// was stored.
			UIManager.Instance.m_bMainUiChange = true;
		}

		public bool lotteryStart(int itemIndex)
		{
			try
			{
				TextProtocol data = new TextProtocol("C2S_LotteryStart");
				data.push(itemIndex);
				return sendTextProtocol(data);
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				return false;
			}
		}

		public void onTPLotteryShow(LotteryInfo info)
		{
			// The info is stored on UIRoulette before OpenUi, so it is already in place when the
			// window opens.
			UIRoulette.mLotteryInfo = info;
			UIManager.Instance.OpenUi("UIRoulette", false);
		}

		public void onTPLotteryStart(LotteryStartResult result, string rewardID)
		{
            // Success and LSR_NotOwner show no message. Only the three space or existence failures
            // are reported.
            switch (result)
            {
                case LotteryStartResult.LSR_NotEnoughBagSpace:      MessageBoxManager.Instance.MessageLabel("[ff0000]背包空间不足"); break;
                case LotteryStartResult.LSR_NotEnoughStoneSpace:    MessageBoxManager.Instance.MessageLabel("[ff0000]宝石空间不足"); break;
                case LotteryStartResult.LSR_NotExists:              MessageBoxManager.Instance.MessageLabel("[ff0000]物品已不存在"); break;
                case LotteryStartResult.LSR_NotOwner:               break;
                case LotteryStartResult.LSR_Ok:                     break;
            }
		}

		#endregion

		#region 一些提炼出来的重大功能
		/// <summary>
		/// The checks run in order, and the first one that fails blocks reconnection. With
		/// Global.mbNewReConnect off the answer is always true. A connect already in progress, the
		/// login screen, an active replay or any fight type other than T_None all return false.
		/// </summary>
		public bool CanReConnect()
		{
			if (!Global.mbNewReConnect)
			{
				return true;
			}

			if (UnityNetWork.Instance.IsStartConnecting())
			{
				return false;
			}

			//登陆界面
			if(UIManager.Instance.isVisible(UIManager.SCEENUI_NAME))
				return false;

			// When the ZCamera camera is enabled, a visible message box is closed and the fight
			// render is restarted from m_fStartTime 0 with one Update. That call still returns
			// false. Otherwise reconnection goes on only while MobDungeonOver is visible.
			GameObject obj = GameObject.Find("ZCamera");
			if (obj != null)
			{
				Camera cam = obj.GetComponent<Camera>();
				if (cam != null && cam.enabled)
				{
					if (UIManager.Instance.isVisible("MobMessageBoxUI"))
					{
						UIManager.Instance.CloseUi("MobMessageBoxUI");
						GameClient.Instance.MyDungeon.m_FightRender.m_fStartTime = 0;
						MessageBoxManager.Instance.mShowFightResult = false;
						GameClient.Instance.MyDungeon.m_FightRender.Update();
						return false;
					}

					if (!UIManager.Instance.isVisible("MobDungeonOver"))
					{
						return false;
					}
				}
			}


			//正在看回放不重连,正在看回放时正常处理。
			if (!SceneManager.Instance.mCanReConnecting)
			{
				return false;
			}

			// Shown replays set a fight type as well, so any value but T_None blocks reconnection.
			eFightType t = GameClient.Instance.MyDungeon.m_FightRender.m_curFightType;
			if ((t != eFightType.T_None))
			{	
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns early while the scene-end counter is above -1, while a mobile reconnect is
		/// already running, or when CanReConnect refuses. Otherwise it opens MobReConnecting once,
		/// stops the network, and clears queued state.
		/// </summary>
		void NewReConnect()
		{
			if (ChangeSceneMgr.Instance.m_nEndSceneCounter > -1)
				return;

			if (isNewReConnecting && isMob)
				return;

			if (!CanReConnect())
			{
				return;
			}

			if (!UIManager.Instance.isVisible("MobReConnecting"))
			{
				UIManager.Instance.OpenUi("MobReConnecting", false);
			}
			isNewReConnecting = true;
			m_ApplyMapID = 0;
			Debug.LogWarning("ReConnect Start!");
			GuidProcesser.instance.Clear();
			TasktraceMsg.Instance.Clear();
			UnityNetWork.Instance.StopNetWork();
			

			// The map queue, the applied map ID and the identify code are reset before the new
			// login, so values from the dropped connection are not reused.
			mMapQueue.Clear();
			Global.isReconnected = true;
			// Clearing this flag lets the next Init call run its full subscription list instead of
			// returning early.
			mIsProtocolInitialized = false;
			InitGame.Instance.mIdentifyCode = string.Empty;

			// On mobile, ntModule.login is called with "{}" only when ntModule is not logged in.
			// Other platforms set InitState to Init_Net to start initialization again from that
			// state.
			if (isMob)
			{
				if (!ntModule.isLogined())
				{
					ntModule.login("{}");
				}
			}
			else
			{
				Global.InitState = eInitState.Init_Net;
			}

		}

		/// <summary>
		/// With mbNewReConnect on, this hands off to NewReConnect. The older path tears down the
		/// scene itself and loads the UI/Reconnect prefab, and unlike NewReConnect it does not
		/// reset mIsProtocolInitialized.
		/// </summary>
		public void ReConnect()
		{
			if (Global.mbNewReConnect)
			{
				NewReConnect();
				return;
			}
			if (UnityNetWork.Instance.MyProtocol != null) UnityNetWork.Instance.MyProtocol.EndTime();
			DownloadManager.Instance.IsStop = true;
			// FindObjectsOfType returns only active objects. Only root transforms are acted on:
			// destroying a root removes its children too, and Destroy is deferred to the end of
			// the frame, so later entries in trans are still valid.
			Transform[] trans = GameObject.FindObjectsOfType(typeof(Transform)) as Transform[];
			foreach (Transform t in trans)
			{
				// Roots without a Camera are destroyed. Camera roots other than "uicamera" get a
				// black background, and the "uicamera" root is left untouched.
				if (t != null && t.parent == null)
				{
					Camera c = t.GetComponent<Camera>();
					if (c == null)
					{
						MonoBehaviour.Destroy(t.gameObject);
					}
					else if (c.name != "uicamera")
					{
						c.backgroundColor = Color.black;
					}
					else
					{
						continue;
					}
				}
			}
			GuidProcesser.instance.Clear();
			TasktraceMsg.Instance.Clear();
			UnityNetWork.Instance.StopNetWork();


			MonoBehaviour.Instantiate(Resources.Load("UI/Reconnect"));

			Global.isReconnected = true;
		}

		/// <summary>
		/// Drops the account, player, dungeon and boss-fight references and clears the other-player
		/// and dungeon-notify collections. It does not remove event handlers or reset
		/// mIsProtocolInitialized.
		/// </summary>
		public void UDispose()
		{
			m_Account = null;
			m_Player = null;
			m_MainRole = null;
			m_Dungeon = null;
			mOtherPlayers.Clear();

			mActorManager = null;
			mPlayerObject = null;
			mDungonNotifyInfo.Clear();
			mFindWayObject = null;
			m_curBossFight = null;
			m_self = null;
		}

		//boss活动时间
		public void ShowBossFightTime()
		{
			// Both boss requests use the message name C2S_BossFightTime and differ only in the
			// first pushed string: "GetTime" here and "Join" in EnterBossFight.
			TextProtocol data = new TextProtocol("C2S_BossFightTime");
			data.push("GetTime");

			GameClient.Instance.sendTextProtocol(data);
		}

		//参加boss活动
		public void EnterBossFight()
		{
			TextProtocol data = new TextProtocol("C2S_BossFightTime");
			data.push("Join");

			GameClient.Instance.sendTextProtocol(data);
		}

		private void onBossFightTimeTextProtocol(string name, List<TextProtocolData> dataList)
		{
			// An empty list is ignored. Only the "Time" type has a case, so any other first value
			// leaves the method without effect.
			if (dataList.Count <= 0)
			{
				return;
			}

			string type = (string)(dataList[0].mValue);
			switch (type)
			{
				case "Time":
					{
						// After the type comes the entry count at index 1, then five values per
						// entry starting at index 2: begin hour, begin minute, end hour, end
						// minute, name. Entry i=1 reads indices 7 to 11. Entries with any other
						// name are skipped, but they still take up their five slots.
						int nNum = (int)(dataList[1].mValue);
						List<BossActInfo> BossInfoList = new List<BossActInfo>();
						for (int i = 0; i < nNum; i++)
						{
							//只要三藏伏魔
							string strActName = (string)(dataList[6 + i * 5].mValue);
							if (strActName != "三藏伏魔")
							{
								continue;
							}

							BossActInfo info = new BossActInfo();
							info.nBeginHour = (int)(dataList[2 + i * 5].mValue);
							info.nBeginMin = (int)(dataList[3 + i * 5].mValue);
							info.nEndHour = (int)(dataList[4 + i * 5].mValue);
							info.nEndMin = (int)(dataList[5 + i * 5].mValue);
							info.szActName = (string)(dataList[6 + i * 5].mValue);
							BossInfoList.Add(info);
						}
						//调界面函数
						if (UIManager.Instance.isVisible("MobDailyActionUI"))
						{
							// The parsed list is used only when MobDailyActionUI is visible and
							// found. Otherwise the parsing above has no effect.
							MobDailyActionUI kpanel = UIManager.Instance.getwindowui("MobDailyActionUI") as MobDailyActionUI;
							if (kpanel != null)
							{
								//先对数组进行按开始时间先后进行排序
								List<BossActInfo> newBossInfoList = new List<BossActInfo>();
								// This is an insertion sort by begin hour, then begin minute.
								// Example: with 10:30 in the list, a 10:15 entry is inserted at
								// index 0. Another 10:30 entry is not earlier, reaches the last
								// index and is appended, so equal times keep their arrival order.
								foreach (BossActInfo info in BossInfoList)
								{
									if (newBossInfoList.Count == 0)
									{
										newBossInfoList.Add(info);
									}
									else
									{
										for (int i = 0; i < newBossInfoList.Count; i++)
										{
											if (info.nBeginHour < newBossInfoList[i].nBeginHour)
											{
												newBossInfoList.Insert(i, info);
												break;
											}
											else if (newBossInfoList[i].nBeginHour == info.nBeginHour)
											{
												if (info.nBeginMin < newBossInfoList[i].nBeginMin)
												{
													newBossInfoList.Insert(i, info);
													break;
												}
											}

											if (i == newBossInfoList.Count - 1)
											{
												newBossInfoList.Add(info);
												break;
											}
										}
									}
								}

								kpanel.UpdateDefendBossLabel(newBossInfoList);
							}
						}
					}
					break;
			}
		}

		private void onBossFightTextProtocol(string name, List<TextProtocolData> dataList)
		{
			// The BossFight is created on the first text message and kept until UDispose clears
			// it. onBossFightProtocol drops binary results while it is null, so a text message has
			// to arrive before fight data is used.
			if (m_curBossFight == null)
			{
				m_curBossFight = new BossFight ();
			}
			m_curBossFight.TextProtocol (dataList);
		}
	
		private void onBossFightProtocol(FightResult result)
		{
			if (m_curBossFight == null || result == null)
			{
				return;
			}
			m_curBossFight.FightData (result);
		}
		#endregion


		#region 法宝商店
		void onMagicShopBuyedProctocol(string name, List<TextProtocolData> data)
		{
            // Value 0 is a reward index. A non-negative index removes the first good with a
            // matching sRewardIndex, and a negative one marks the free item as taken by setting
            // sType to -1. ms_infoArrived is set in both cases.
            int index = (int)data[0].mValue;
            if (index >= 0)
            {
                for (int i = 0; i != MobMagicShopUI.mGoods.Count; ++i)
                {
                    if (MobMagicShopUI.mGoods[i].sRewardIndex == index)
                    {
                        //购买后删除
                        MobMagicShopUI.mGoods.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                MobMagicShopUI.mFreeItem.sType = -1;
            }
			MobMagicShopUI.ms_infoArrived = true;
		}

		void onMagicShopRefreshInfoProctocol(string name, List<TextProtocolData> data)
		{
			int i = 0;
			// Six values are read in order: refresh price, free count, gold count, one skipped
			// value, refresh seconds, close seconds. mQueryTm is stamped with GetSystemSeconds
			// when they arrive.
			MobMagicShopUI.RefreshPrice = (int)data[i++].mValue;
			MobMagicShopUI.LeftFreeCount = (int)data[i++].mValue;
			MobMagicShopUI.LeftGoldCount = (int)data[i++].mValue;
			i++;//跳过单目标刷新价格信息
			MobMagicShopUI.mRefreshSecondsLeft = (int)data[i++].mValue;
			MobMagicShopUI.mCloseSecondsLeft = (int)data[i++].mValue;
			MobMagicShopUI.mQueryTm = MobMagicShopUI.GetSystemSeconds;
			MobMagicShopUI.ms_timeinfoArrived = true;
		}

		void onMagicShopInfoTextProctocol(string name, List<TextProtocolData> data)
		{
			int i = 0;
			MobMagicShopUI.RefreshPrice = (int)data[i++].mValue;
			MobMagicShopUI.LeftFreeCount = (int)data[i++].mValue;
			MobMagicShopUI.LeftGoldCount = (int)data[i++].mValue;
			// The layout is six header ints, then mGoodsNum records of eight ints, then a count,
			// then four free-item ints only when that count is at least 0. Example: 2 goods put
			// the header at 0–5, the goods at 6–21, the count at 22 and the free item at 23–26.
			MobMagicShopUI.mGoodsNum = (int)data[i++].mValue;
			MobMagicShopUI.mRefreshSecondsLeft = (int)data[i++].mValue;
			MobMagicShopUI.mCloseSecondsLeft = (int)data[i++].mValue;
            MobMagicShopUI.mQueryTm = MobMagicShopUI.GetSystemSeconds;

			// mGoods is cleared before it is refilled, so goods from an earlier reply do not stay
			// in the list.
			MobMagicShopUI.mGoods.Clear();
			for (int j = 0; j != MobMagicShopUI.mGoodsNum ; ++j)
			{
				// goods info
				MobMagicShopUI.MagicShopGoods good;
				good = new MobMagicShopUI.MagicShopGoods();
				good.sRewardIndex = (int)data[i++].mValue;
				good.sRewardId = (int)data[i++].mValue;

				good.sType = (int)data[i++].mValue;
				good.sMainID = (int)data[i++].mValue;
				good.sSubID = (int)data[i++].mValue;
				good.sCount= (int)data[i++].mValue;
				good.sMoneyType = (int)data[i++].mValue;
				good.sPrice = (int)data[i++].mValue;

				MobMagicShopUI.mGoods.Add(good);
			}

			// item info
            int count = (int)data[i++].mValue;
            // A negative count reads no free-item fields and sets sType to -1, the same value the
            // buy handler uses once the free item is taken.
            if (count >= 0)
            {
                MobMagicShopUI.mFreeItem.sType = (int)data[i++].mValue;
                MobMagicShopUI.mFreeItem.sMainID = (int)data[i++].mValue;
                MobMagicShopUI.mFreeItem.sSubID = (int)data[i++].mValue;
                MobMagicShopUI.mFreeItem.sCount = (int)data[i++].mValue;
            }
            else
            {
                MobMagicShopUI.mFreeItem.sType = -1;
            }

			MobMagicShopUI.ms_infoArrived = true;

			// msOpenOnProtocol is one-shot. It is cleared before opening, so only the first info
			// reply after it was set opens the shop window.
			if (MobMagicShopUI.msOpenOnProtocol)
			{
				MobMagicShopUI.msOpenOnProtocol = false;
				UIManager.Instance.OpenUiIfNotVisible("MobMagicShopUI");
			}
		}

		// 读取法宝商店信息
		public void OpenMagicShop()
		{
			TextProtocol data = new TextProtocol("C2S_OpenMagicShop");
			GameClient.Instance.sendTextProtocol(data);
		}

		// 刷新神秘商店
		public void RefreshMagicShop()
		{
			TextProtocol data = new TextProtocol("C2S_RefreshMagicShop");
			GameClient.Instance.sendTextProtocol(data);
		}

		// 购买商店物品
		public void BuyMagicShopItem(int rewardItemIndex, int rewardItemId)
		{
			// The index pushed here is the one later matched against sRewardIndex when
			// S2C_BuyedMagicItem removes the bought good.
			TextProtocol data = new TextProtocol("C2S_MagicShopBuyItem");
			data.push(rewardItemIndex);
			data.push(rewardItemId);
			GameClient.Instance.sendTextProtocol(data);
		}

		public void GetFreeMagicShopItem()
		{
			TextProtocol data = new TextProtocol("C2S_GetFreeItem");
			GameClient.Instance.sendTextProtocol(data);
		}
		#endregion


		#region 上天藏界
		void onSkyTempleFight(FightResult result)
		{
			SkyTempleManager.Instance.StartSkyTempleFight(result);
		}
		#endregion


		#region 王者之战

		public void joinHeroesFight()
		{
			// Each heroes-fight request pushes one leading word. Several reply handlers check that
			// their first value equals the word their request pushed.
			TextProtocol data = new TextProtocol("C2S_JoinHeroesFight");
			data.push("SignUp");

			GameClient.Instance.sendTextProtocol(data);
		}

		public void checkHeroesFight()
		{
			TextProtocol data = new TextProtocol("C2S_CheckHeroesFight");
			data.push("Check");

			GameClient.Instance.sendTextProtocol(data);
		}

		public void getHeroesFightInfo()
		{
			TextProtocol data = new TextProtocol("C2S_GetHeroesFightInfo");
			data.push("Info");

			GameClient.Instance.sendTextProtocol(data);
		}

		public void setupFightSoul(int stateID)
		{
			TextProtocol data = new TextProtocol("C2S_SetupFightSoul");
			data.push("Setup");
			data.push(stateID);

			GameClient.Instance.sendTextProtocol(data);
		}

		public void getNewFightSoul(int pos)
		{
			TextProtocol data = new TextProtocol("C2S_GetNewFightSoul");
			data.push("GetSoul");
			data.push(pos);

			GameClient.Instance.sendTextProtocol(data);
		}

		public void getHeroesFightDesc()
		{
			TextProtocol data = new TextProtocol("C2S_GetHeroesFightDesc");
			data.push("Desc");

			GameClient.Instance.sendTextProtocol(data);
		}

		public void getRefreshUseGoldMoney(int ntimes)
		{
			// The reply to this request is registered in Init as S2C_GetRefreshUseGoldMoney.
			TextProtocol data = new TextProtocol("C2S_GetRefreshUseGoldMoney");
			data.push("GoldMoney");
			data.push(ntimes);

			GameClient.Instance.sendTextProtocol(data);
		}

		void onSetupFightSoulTextProtocol(string name, List<TextProtocolData> dataList)
		{
			string type = (string)(dataList[0].mValue);
			if (type != "Setup")
			{
				MessageBoxManager.Instance.MessageLabel("系统错误，注入失败");
			}
			else
			{
				// Success is the exact string "True", and any other text counts as failure.
				// stateID is read before the check, so a reply must carry three values even when
				// it reports failure.
				bool success = ((string)(dataList[1].mValue) == "True") ? true : false;
				int stateID = (int)(dataList[2].mValue);
				if (success)
				{
					//注入成功
					if (UIManager.Instance.isVisible("MobHeroesFightUI"))
					{
						MessageBoxManager.Instance.MessageLabel("注入成功");
						MobHeroesFightUI ui = UIManager.Instance.getwindowui ("MobHeroesFightUI") as MobHeroesFightUI;
						ui.UpdataSetupState (stateID);
					}
				}
				else
				{
					//注入失败
					MessageBoxManager.Instance.MessageLabel("系统错误，注入失败");
				}

			}
		}

		void onGetNewFightSoulTextProtocol(string name, List<TextProtocolData> dataList)
		{

			string type = (string)(dataList[0].mValue);
			if (type != "GetSoul")
			{
				MessageBoxManager.Instance.MessageLabel("系统错误，请稍后再试");
			}
			else
			{
				// Result code 1 is success, 2 shows the not-enough-diamonds message, and anything
				// else shows a system error. On success the window is updated only while it is
				// visible.
				int sucss = (int)(dataList[1].mValue);
				if (sucss == 1)
				{
					if (UIManager.Instance.isVisible("MobHeroesFightUI"))
					{
						int IDIdx = (int)(dataList[2].mValue);
						int pos = (int)(dataList[3].mValue);
						// IDIdx must be a key of mHeroesFightStateDict, because the dictionary
						// indexer has no fallback for a missing key.
						THeroesFightState temp = HeroesFightStateTable.Instance.mHeroesFightStateDict [IDIdx];
						MessageBoxManager.Instance.MessageLabel("猎魂成功，" + temp.mName + " 替换了之前的战魂");
						
						MobHeroesFightUI ui = UIManager.Instance.getwindowui ("MobHeroesFightUI") as MobHeroesFightUI;
						ui.GetNewFightSoul (IDIdx,pos);
					}
				}
				else if (sucss == 2)
				{
					MessageBoxManager.Instance.MessageLabel("钻石不足，猎魂失败");
				}
				else
				{
					MessageBoxManager.Instance.MessageLabel("系统错误，猎魂失败");
				}
				
			}
		}

		void onGetHeroesFightInfoTextProtocol(string name, List<TextProtocolData> dataList)
		{
			// The type and para1 are read first, leaving idx at 2. idx is then passed by ref into
			// the HeroesFightInfo constructor, which starts reading there.
			int idx = 0;
			string type = (string)(dataList[idx].mValue);
			idx++;
			int para1 = (int)(dataList[idx].mValue);
			idx++;

			if (type != "Info")
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
			}
			else if (para1 == 1)
			{
				// Info is built whenever para1 is 1, but it is handed to the window only while
				// MobHeroesFightUI is visible.
				HeroesFightInfo info = new HeroesFightInfo(dataList, ref idx);
				if (UIManager.Instance.isVisible("MobHeroesFightUI"))
				{
					MobHeroesFightUI ui = UIManager.Instance.getwindowui ("MobHeroesFightUI") as MobHeroesFightUI;
					ui.mInfo = info;
					ui.DisplayUI ();
				}

			}
			else
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
			}
		}

		void onCheckHeroesFightTextProtocol(string name, List<TextProtocolData> dataList)
		{
			// Index 0 is not read. Room count, sign-up hour and minute, and fight duration sit at
			// indices 1 to 4.
			int roomNum = (int)(dataList[1].mValue);
			int signUpStartHour = (int)(dataList[2].mValue);
			int signUpStartMin = (int)(dataList[3].mValue);
			int fightDurHour = (int)(dataList[4].mValue);
			
			if (UIManager.Instance.isVisible("MobDailyActionUI"))
			{
				MobDailyActionUI dailyActionUI = UIManager.Instance.getwindowui("MobDailyActionUI") as MobDailyActionUI;
				dailyActionUI.OpenHeroesFight (roomNum, signUpStartHour, signUpStartMin, fightDurHour);
			}
		}

		void onGetHeroesFightDesc (string name, List<TextProtocolData> dataList)
		{
			// Counts of 0 or 1 return early. With a count of exactly 2 the loop runs zero times
			// and an empty description is shown.
			if (dataList.Count <= 1)
			{
				return;
			}

			string info = string.Empty;
			// The pieces from index 2 on are joined with no separator, so any spacing has to be
			// part of the strings themselves.
			for (int i = 2; i < dataList.Count; ++i)
			{
				info += ((string)(dataList[i].mValue));
			}
			MobHeroesFightUI ui = UIManager.Instance.getwindowui ("MobHeroesFightUI") as MobHeroesFightUI;
			ui.DisplayDesc (info);
		}

		void onHeroesFightOver(string name, List<TextProtocolData> dataList)
		{
			int getGold = (int)(dataList[1].mValue);
			int getShengWang = (int)(dataList[2].mValue);

			// Gold and reputation are read from indices 1 and 2, and the heroes window is closed
			// before the result box opens.
			UIManager.Instance.CloseUi("MobHeroesFightUI");


			sMessageBoxInfo info = new sMessageBoxInfo();
			info.text = "[e5f3f2]王者之战结束，你获得了[ffd130]"+getGold.ToString()+"[-]金币,[ffd130]"+getShengWang.ToString()+"[-]点声望";
			info.type = MessageBoxType.MB_OkWithoutSel;
			info.callback = null;
			MessageBoxManager.Instance.MessageBox (info);
		}

		void onGetHeroesSFightDesc (string name, List<TextProtocolData> dataList)
		{
			if (dataList.Count > 1)
			{
				// Only the second value is used as the description. Further values are ignored,
				// and index 0 is not read.
				string desc = (string)(dataList[1].mValue);
				MobHeroesFightUI ui = UIManager.Instance.getwindowui ("MobHeroesFightUI") as MobHeroesFightUI;
				ui.UpdataDesc (desc);
			}
		}

		#endregion
	}
}
