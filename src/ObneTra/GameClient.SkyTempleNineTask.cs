/*
 * Gives the game client its side of several text-protocol exchanges: the sky temple dungeon, the
 * nine task board, family offers, the festival activity page, and the envoy and escort feature.
 * Each sender builds a TextProtocol under a C2S name, pushes its arguments in a fixed order and
 * passes it to GameClient.Instance.sendTextProtocol. Each handler receives the protocol name and a
 * list of TextProtocolData and reads values strictly by position, often moving a running index
 * through repeated records. Sky temple replies carry a status code at position 1 that selects
 * either a message or an update on the visible MobSkyTempleUI. The task, family and festival
 * replies overwrite static fields on their UI classes and set an arrive flag last.
 */
namespace ObneTra
{
	using System.Collections.Generic;
	using UnityEngine;

	public partial class GameClient
	{
		/// <summary>
		/// 伙伴决战试玩
		/// </summary>
		/// <param name="name"></param>
		/// <param name="dataList"></param>
		void onJoinHeroesFightTextProtocol(string name, List<TextProtocolData> dataList)
		{
			// Position 0 holds the request kind and position 1 a result code; the unboxing casts
			// throw InvalidCastException if the server sends other types in those positions.
			string type = (string)dataList[0].mValue;
			int isenter = (int)dataList[1].mValue;

			// The same code means different things for each kind: 2 is the not-open message for
			// Enter but the level-40 refusal for SignUp, and 3 is the level refusal for Enter but
			// the already-signed-up message for SignUp. Any other kind or code produces no output.
			if (type == "Enter")
			{
				if (isenter == 1)
				{
					UIManager.Instance.OpenUi("MobHeroesFightUI", true);
				}
				else if (isenter == 2)
				{
					MessageBoxManager.Instance.MessageLabel("活动尚未开启");
				}
				else if (isenter == 3)
				{
					MessageBoxManager.Instance.MessageLabel("等级不足40级，无法参加王者之战");
				}
			}
			else if (type == "SignUp")
			{
				if (isenter == 1)
				{
					MessageBoxManager.Instance.MessageLabel("报名成功");
				}
				else if (isenter == 2)
				{
					MessageBoxManager.Instance.MessageLabel("等级不足40级，无法参加王者之战");
				}
				else if (isenter == 3)
				{
					MessageBoxManager.Instance.MessageLabel("你已经报名参加了下次的王者之战，无需重复报名");
				}
			}
		}

		/// <summary>
		/// Opens an input message box with confirm and cancel buttons and a 20-character limit. The
		/// entered text goes to ActiveCode.OnEnterCode, with ActiveCode.actcode given as the in/out
		/// parameter. The protocol arguments are not read.
		/// </summary>
		void onOpenActiveCodeUI(string name, List<TextProtocolData> dataList)
		{
			sMessageBoxInfo info = new sMessageBoxInfo();
			info.btnText = "确认";
			info.anotherBtnText = "取消";
			info.text = "激活码兑换";
			info.maxTextLen = 20;
			info.prompt = "请输入激活码：";
			info.callback = ActiveCode.OnEnterCode;
			info.InOutParam = ActiveCode.actcode;
			info.type = MessageBoxType.MB_BothWithoutSel;
			MessageBoxManager.Instance.MessageBoxInput(info);
		}


		/// <summary>
		/// Sends the code as the single argument of C2S_ActiveCode, with no length or empty check
		/// here.
		/// </summary>
		public void SendActiveCode(string actcode)
		{
			TextProtocol protocol = new TextProtocol("C2S_ActiveCode");
			protocol.push(actcode);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 获得深渊副本信息
		/// </summary>
		public void getSkyTempleInfo()
		{
			// Every sky temple request pushes a string tag as its first argument, here "Info",
			// ahead of any numeric arguments.
			TextProtocol protocol = new TextProtocol("C2S_GetSkyTempleInfo");

			protocol.push("Info");

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 获得深渊副本奖励
		/// </summary>
		public void getSkyTempleReward(int layer, int temple)
		{
			// The temple index is capped at 9 before sending, so getSkyTempleReward(2, 12) sends
			// layer 2 and temple 9. Values below zero pass through unchanged.
			if (temple > 9)
				temple = 9;

			TextProtocol protocol = new TextProtocol("C2S_GetSkyTempleReward");

			// The order on the wire is tag, then layer, then temple.
			protocol.push("Reward");
			protocol.push(layer);
			protocol.push(temple);

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 深渊副本开始战斗
		/// </summary>
		public void startSkyTempleFight(int layer, int temple)
		{
			// Uses the same layout as the reward request (tag, layer, temple) but does not cap
			// temple.
			TextProtocol protocol = new TextProtocol("C2S_SkyTempleFight");

			protocol.push("Fight");
			protocol.push(layer);
			protocol.push(temple);

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 进入神秘层战斗
		/// </summary>
		public void startSkyTempleMysterious()
		{
			// Takes no layer or temple; only the "FightMysterious" tag is sent.
			TextProtocol protocol = new TextProtocol("C2S_FightSTMysterious");

			protocol.push("FightMysterious");

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 刷新深渊副本层
		/// </summary>
		public void refreshSkyTemple()
		{
			TextProtocol protocol = new TextProtocol("C2S_RefreshSkyTemple");

			protocol.push("Refresh");

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 进入下一层深渊副本
		/// </summary>
		public void upstairsSkyTemple()
		{
			TextProtocol protocol = new TextProtocol("C2S_SkyTempleUpstairs");
			protocol.push("Upstairs");

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 扫荡深渊副本
		/// </summary>
		public void startFarmSkyTemple(int layer, int templeid)
		{
			// Pushes the tag, then layer, then templeid, in that order.
			TextProtocol protocol = new TextProtocol("C2S_FarmSkyTemple");

			protocol.push("Farm");
			protocol.push(layer);
			protocol.push(templeid);

			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 获取深渊献祭
		/// </summary>
		public void getSkyTempleGift()
		{
			TextProtocol protocol = new TextProtocol("C2S_GetSkyTempleGift");
			protocol.push("Gift");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 获得深渊副本信息返回
		/// </summary>
		/// <param name="name">协议名</param>
		/// <param name="dataList">参数</param>
		void onGetSkyTempleInfo(string name, List<TextProtocolData> dataList)
		{
			// Position 0 is not read. Position 1 is the status: 1 carries the layer data, 0 is the
			// level-45 refusal, and any other value changes nothing.
			int isok = (int)dataList[1].mValue;

			if (isok == 1)
			{
				// SkyTempleInfo reads from position 2 and advances index past its own fields, so
				// the remaining-time value must be read at whatever index it leaves.
				int index = 2;
				// 深渊副本层信息
				SkyTempleInfo info = new SkyTempleInfo(dataList, ref index);

				// 神秘层剩余时间
				int sst = (int)dataList[index].mValue;
				// The remaining time is stored on the manager whether or not the window is
				// visible. The parsed layer info is kept only when the window is visible.
				SkyTempleManager.Instance.mMysteriousLifeTime = sst;

				if (UIManager.Instance.isVisible("MobSkyTempleUI"))
				{
					MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
					if (skytemple != null)
					{
						skytemple.mInfo = info;
						skytemple.DisplayUI();
					}
				}
			}
			else if (isok == 0)
			{
				MessageBoxManager.Instance.MessageLabel("等级不足45级，无法进入九戒之王");
				// On refusal the window is closed as well as the message being shown.
				UIManager.Instance.CloseUi("MobSkyTempleUI");
			}
		}

		/// <summary>
		/// 获得深渊副本奖励返回
		/// </summary>
		/// <param name="name">协议名</param>
		/// <param name="dataList">参数</param>
		void onGetSkyTempleReward(string name, List<TextProtocolData> dataList)
		{
			// Status -1 drops the reply without a message; any other status is parsed as reward
			// data starting at position 2.
			int isok = (int)dataList[1].mValue;
			if (isok == -1)
				return;

			// index = 1 为ok标记
			int index = 2;
			// 深渊副本层奖励信息
			SkyTempleRewardInfo info = new SkyTempleRewardInfo(dataList, ref index);

			// The parsed reward info is discarded if the window is not visible or is not a
			// MobSkyTempleUI.
			if (UIManager.Instance.isVisible("MobSkyTempleUI"))
			{
				MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
				if (skytemple != null)
				{
					skytemple.DisplayRewardInfo(info);
				}
			}
		}

		/// <summary>
		/// 战斗深渊副本返回
		/// </summary>
		/// <param name="name">协议名</param>
		/// <param name="dataList">参数</param>
		void onGetSkyTempleFight(string name, List<TextProtocolData> dataList)
		{
			// Statuses -1, 10 and 12 only show a message, 3 hands off to the window's
			// confirmStartFarm, and 1 carries the fight result. Codes not listed are ignored.
			int isok = (int)dataList[1].mValue;
			if (isok == -1)
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
				return;
			}
			else if (isok == 10)
			{
				MessageBoxManager.Instance.MessageLabel("未通关当前深渊最高层，必须按顺序战斗");
				return;
			}
			else if (isok == 3)
			{
				if (UIManager.Instance.isVisible("MobSkyTempleUI"))
				{
					MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
					if (skytemple != null)
					{
						skytemple.confirmStartFarm();
					}
				}
			}
			else if (isok == 12)
			{
				MessageBoxManager.Instance.MessageLabel("你已经通关了此层，无法重复战斗");
				return;
			}
			else if (isok == 1)
			{
				// Position 2 is the win flag; a loss leaves the manager untouched.
				bool win = ((int)dataList[2].mValue == 1) ? true : false;
				if (win)
				{
					int index = 3;

					// Position 3 holds the new mSophisticate value. Positions 4 through 7 are not
					// read here, and the reward count sits at position 8.
					int ss = (int)dataList[index].mValue;
					SkyTempleManager.Instance.mSophisticate = ss;
					// Index jumps to 9 regardless of the count. With rlen 0 the mysterious flag is
					// read straight from position 9; with rlen 2 it follows the two items that
					// SkyTempleItem consumed.
					index = 9;

					int rlen = (int)dataList[8].mValue;
					if (rlen > 0)
					{
						List<SkyTempleItem> items = new List<SkyTempleItem>();
						// Each SkyTempleItem advances index by its own width. mItems is replaced
						// only when rlen is above 0, so a win with no items keeps the previous
						// list.
						for (int i = 0; i < rlen; i++)
						{
							SkyTempleItem item = new SkyTempleItem(dataList, ref index);
							items.Add(item);
							SkyTempleManager.Instance.mItems = items;
						}
					}

					bool ismysterious = ((int)dataList[index].mValue == 1) ? true : false;
					index++;

					// mIsRefreshed is set from the flag on every win, so a false value clears it.
					// The lifetime is reset only when the flag is true.
					SkyTempleManager.Instance.mIsRefreshed = ismysterious;
					if (ismysterious)
					{
						// 神秘层剩余时间（1小时30分）
						SkyTempleManager.Instance.mMysteriousLifeTime = 5400;
					}

				}
			}
		}

		void onGetSTMysterFight(string name, List<TextProtocolData> dataList)
		{
			// Fixed layout: status at 1, remaining win count at 2, win flag at 3, mSophisticate at
			// 4, item count at 5, and items from position 6.
			int isok = (int)dataList[1].mValue;

			if (isok == -1)
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
				return;
			}
			else if (isok == 11)
			{
				MessageBoxManager.Instance.MessageLabel("你在1小时30分内未击杀神秘层BOSS，神秘层已消失");
				return;
			}
			else if (isok == 1)
			{
				int winleft = (int)dataList[2].mValue; ;
				// Stored before the win check, so a loss still updates mFightOverMysterious.
				SkyTempleManager.Instance.mFightOverMysterious = winleft;
				bool win = ((int)dataList[3].mValue == 1) ? true : false;
				if (win)
				{
					int ss = (int)dataList[4].mValue;
					SkyTempleManager.Instance.mSophisticate = ss;

					int index = 5;
					int rlen = (int)dataList[index].mValue;
					index = 6;
					// As in the normal fight handler, the previous mItems remains when the count
					// is 0.
					if (rlen > 0)
					{
						List<SkyTempleItem> items = new List<SkyTempleItem>();
						for (int i = 0; i < rlen; i++)
						{
							SkyTempleItem item = new SkyTempleItem(dataList, ref index);
							items.Add(item);
							SkyTempleManager.Instance.mItems = items;
						}
					}

				}
			}
		}




		/// <summary>
		/// 获取深渊献祭返回
		/// </summary>
		/// <param name="name">协议名</param>
		/// <param name="dataList">参数</param>
		void onGetSkyTempleGift(string name, List<TextProtocolData> dataList)
		{
			// Only -1 and 2 are treated as failures; every other status, including 0, is read as a
			// successful claim.
			int isok = (int)dataList[1].mValue;
			if (isok == -1)
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
			}
			else if (isok == 2)
			{
				int needspace = (int)dataList[2].mValue;
				// Position 2 carries the number of stone bag slots needed, which is shown in the
				// message.
				MessageBoxManager.Instance.MessageLabel("星石背包空间不足，请预留" + needspace.ToString() + "个星石背包空间");
			}
			else
			{
				// Position 2 is the stone count, followed by one stone ID per position. For
				// example, three stones means IDs at positions 3, 4 and 5.
				int len = (int)dataList[2].mValue;
				int index = 3;
				string rewardinfo = "您获得了\n";
				for (int i = 0; i < len; i++)
				{
					int id = (int)dataList[index].mValue;
					// Each ID is looked up as an IT_Stone item. Its line pairs the colour prefix
					// chosen by the item's quality with the item name, closes it with [-] and adds
					// x1.
					TItem titem = ItemTable.Instance.getItemInfo((int)ItemType.IT_Stone, id);
					rewardinfo += UIManager.Instance.mStoneColorDict[titem.mQuality] + titem.mName + "[-]x1\n";
					index++;
				}

				if (UIManager.Instance.isVisible("MobSkyTempleUI"))
				{
					MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
					if (skytemple != null)
					{
						// After the result box is sent, the cached info is marked as no longer
						// claimable and the gift button is deactivated.
						skytemple.mInfo.mCanGetGift = false;
						skytemple.SendGiftBoxMessage(rewardinfo);
						skytemple.ActiveGiftBtn(false);
					}
				}
			}
		}

		void GetRefreshUseGoldMoney(string name, List<TextProtocolData> dataList)
		{
			// Status -1 stops with an error; any other status reads two counts from positions 2
			// and 3.
			int isok = (int)dataList[1].mValue;
			if (isok == -1)
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
				return;
			}

			int times = (int)dataList[2].mValue;
			int httimes = (int)dataList[3].mValue;

			if (UIManager.Instance.isVisible("MobSkyTempleUI"))
			{
				MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
				if (skytemple != null)
				{
					// The count at position 2 goes to mGoldMoneyTimes and the one at position 3 to
					// mGoldMoney, before updateUseGoldMoney is called.
					skytemple.mInfo.mGoldMoneyTimes = times;
					skytemple.mInfo.mGoldMoney = httimes;
					skytemple.updateUseGoldMoney();
				}
			}
		}

		void onFarmSkyTemple(string name, List<TextProtocolData> dataList)
		{
			// Statuses -1, 4 and 2 end early; every other status falls into the reward branch.
			int isok = (int)dataList[1].mValue;
			if (isok == -1)
			{
				MessageBoxManager.Instance.MessageLabel("系统错误");
				return;
			}
			else if (isok == 4)
			{
				MessageBoxManager.Instance.MessageLabel("已达到当前通关最高层，无法继续扫荡。");
				return;
			}
			else if (isok == 2)
			{
				MessageBoxManager.Instance.MessageLabel("星石背包已满");
				if (UIManager.Instance.isVisible("MobSkyTempleUI"))
				{
					MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
					// On a full bag the message is shown and, if the window is visible,
					// FarmSpaceLimit is called on it.
					skytemple.FarmSpaceLimit();
				}
				return;
			}
			else
			{
				// Layout of the success reply: layer at 2, then a SkyTempleGetReward record from
				// position 3 that advances index, then the mysterious flag right after it.
				int layer = (int)dataList[2].mValue;
				int index = 3;
				SkyTempleGetReward reward = new SkyTempleGetReward(dataList, ref index);
				bool ismysterious = ((int)dataList[index].mValue == 1) ? true : false;
				index++;

				if (UIManager.Instance.isVisible("MobSkyTempleUI"))
				{
					MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
					if (skytemple != null)
					{
						// The mysterious flag takes priority over the status, so a status 5 reply
						// with the flag set is shown as STFT_Mysterious. Without the flag, only
						// statuses 1 and 5 reach the window.
						if (ismysterious)
						{
							// 神秘层剩余时间（1小时30分）
							SkyTempleManager.Instance.mMysteriousLifeTime = 5400;
							MessageBoxManager.Instance.MessageLabel("你刷新了神秘层");
							skytemple.FarmSkyTemple(layer, reward, SkyTempleFarmType.STFT_Mysterious);
						}
						else if (isok == 1)
						{
							skytemple.FarmSkyTemple(layer, reward, SkyTempleFarmType.STFT_Ok);
						}
						else if (isok == 5)
						{
							skytemple.FarmSkyTemple(layer, reward, SkyTempleFarmType.STFT_Over);
						}
					}
				}
			}
		}

		void onSkyTempleUpstairs(string name, List<TextProtocolData> dataList)
		{
			int isok = (int)dataList[1].mValue;

			// Codes: -1 is an error, 6 means the top layer is reached, 0 means the level is too
			// low (required level at position 2), and 1 is success (new layer at position 2).
			// Other codes do nothing.
			switch (isok)
			{
				case -1:
					MessageBoxManager.Instance.MessageLabel("系统错误");
					break;
				case 6:
					MessageBoxManager.Instance.MessageLabel("你已到达最高层");
					break;
				case 0:
					{
						int needlv = (int)dataList[2].mValue;
						MessageBoxManager.Instance.MessageLabel("等级不足" + needlv.ToString() + "级，无法进入下一深渊");
					}
					break;
				case 1:
					int newlayer = (int)dataList[2].mValue;
					// The layer's display name comes from the table entry for the new layer with
					// temple index 0.
					TSkyTemple temple = SkyTempleTable.Instance.getSkyTemple(newlayer, 0);
					MessageBoxManager.Instance.MessageLabel("你进入了" + temple.mLayerName);
					// A fresh info request follows so the window can be rebuilt for the new layer.
					getSkyTempleInfo();
					break;
			}
		}

		void onGetRefreshSkyTemple(string name, List<TextProtocolData> dataList)
		{
			// Code 1 refreshes the visible window's layer. Codes 7, 8 and 9 show the
			// no-refreshes-left, not-enough-diamonds and already-on-first-layer messages.
			int isok = (int)dataList[1].mValue;

			switch (isok)
			{
				case 1:

					if (UIManager.Instance.isVisible("MobSkyTempleUI"))
					{
						MobSkyTempleUI skytemple = UIManager.Instance.getwindowui("MobSkyTempleUI") as MobSkyTempleUI;
						if (skytemple != null)
						{
							skytemple.RefreshLayer();
						}
					}

					break;
				case 7:
					MessageBoxManager.Instance.MessageLabel("今天的刷新次数已用尽");
					break;
				case 8:
					MessageBoxManager.Instance.MessageLabel("钻石不足");
					break;
				case 9:
					MessageBoxManager.Instance.MessageLabel("你已在第一层，不用刷新");
					break;
			}
		}

		/* Boss战 */
		void onCheckBossFightIsOpen(string name, List<TextProtocolData> dataList)
		{

		}


		/* 伙伴决战试玩 */
		void onCheckHeroesFightIsOpen(string name, List<TextProtocolData> dataList)
		{

		}

		/* 九戒任务 */
		// 九戒任务刷新信息
		public void onNineTaskRefreshInfo(string name, List<TextProtocolData> data)
		{
			// The ID of the currently selected task is saved before the table is cleared, so the
			// selection can follow that task into the new list. A value of -1 means there was no
			// valid selection.
			int tempIndex = -1;

			if (MobNineTaskUI.mCurSelectTask >= 0 && MobNineTaskUI.mCurSelectTask < MobNineTaskUI.mTaskTable.Count)
				tempIndex = MobNineTaskUI.mTaskTable[MobNineTaskUI.mCurSelectTask].sTaskID;

			int index = 0;

			// Seven header values come first in this order, then mTaskNum records of nine values
			// each. For example, mTaskNum 3 needs 7 + 27 = 34 entries.
			MobNineTaskUI.mRefreshPrice = (int)data[index++].mValue;

			MobNineTaskUI.mTaskNum = (int)data[index++].mValue;

			MobNineTaskUI.mNextRefreshTime = (int)data[index++].mValue;

			MobNineTaskUI.mCurtTaskCount = (int)data[index++].mValue;

			MobNineTaskUI.mDayAcceptNum = (int)data[index++].mValue;

			MobNineTaskUI.mSingleRingSilver = (int)data[index++].mValue;

			MobNineTaskUI.mUltimateSilver = (int)data[index++].mValue;

			// The receipt is stamped with the local GetSystemSeconds value.
			MobNineTaskUI.mQueryTime = MobNineTaskUI.GetSystemSeconds;

			// The loop compares with !=, so mTaskNum must be zero or positive.
			MobNineTaskUI.mTaskTable.Clear();
			// 获取任务信息
			for (int i = 0; i != MobNineTaskUI.mTaskNum; i++)
			{
				// task
				MobNineTaskUI.Task task = new MobNineTaskUI.Task();
				task.sTaskName = (string)data[index++].mValue;
				task.sTaskID = (int)data[index++].mValue;
				task.sTaskDesc = (string)data[index++].mValue;
				task.sTaskParam = (int)data[index++].mValue;
				task.sTaskDif = (int)data[index++].mValue;
				task.sSoph = (int)data[index++].mValue;
				task.sSilver = (int)data[index++].mValue;
				task.sPromptStarPrice = (int)data[index++].mValue;
				task.sLink = (string)data[index++].mValue;

				// The previously selected task is moved to the front of the new list; all other
				// tasks keep their server order after it.
				if (task.sTaskID == tempIndex)
				{
					MobNineTaskUI.mTaskTable.Insert(0, task);
				}
				else
				{
					MobNineTaskUI.mTaskTable.Add(task);
				}
			}


			// Because the kept task was inserted at the front, this search finds it at position 0
			// when present. When it is absent, mCurSelectTask keeps its old value.
			if (tempIndex >= 0)
			{
				int i = 0;
				foreach (MobNineTaskUI.Task t in MobNineTaskUI.mTaskTable)
				{
					if (t.sTaskID == tempIndex)
					{
						MobNineTaskUI.mCurSelectTask = i;
						break;
					}
					++i;
				}
			}

			// Set after every field is written, so a reader that waits on this flag sees the full
			// table.
			MobNineTaskUI.mRequestInfoArrive = true;
		}


		// 返回当前任务进度
		public void onNineTaskProgress(string name, List<TextProtocolData> data)
		{
			// Layout: progress at 0, task ID at 1, completed count at 2.
			int index = 0;
			MobNineTaskUI.mCurTaskProgress = (int)data[index++].mValue;

			int taskid = (int)data[index++].mValue;

			MobNineTaskUI.mCompleteTask = (int)data[index++].mValue;

			int tempIndex = 0;
			// The selection is reset first and then set to the table position of the reported task
			// ID. It stays -1 when that ID is not in the table.
			MobNineTaskUI.mCurSelectTask = -1;
			foreach (MobNineTaskUI.Task task in MobNineTaskUI.mTaskTable)
			{
				if (task.sTaskID == taskid)
				{
					MobNineTaskUI.mCurSelectTask = tempIndex;
					break;
				}
				++tempIndex;
			}

			MobNineTaskUI.mRequestInfoArrive = true;
		}

		// 九戒任务升级任务
		public void onNineTaskUpgradeTask(string name, List<TextProtocolData> data)
		{
			// The replacement record uses the same nine-value layout as the refresh list, read
			// from position 0.
			int index = 0;
			// The replacement goes into the same position. This check guards both bounds, so a
			// mCurSelectTask of -1 skips the replacement.
			if (MobNineTaskUI.mCurSelectTask >= 0 && MobNineTaskUI.mTaskTable.Count > MobNineTaskUI.mCurSelectTask)
			{
				MobNineTaskUI.mTaskTable.RemoveAt(MobNineTaskUI.mCurSelectTask);

				MobNineTaskUI.Task task = new MobNineTaskUI.Task();
				task.sTaskName = (string)data[index++].mValue;
				task.sTaskID = (int)data[index++].mValue;
				task.sTaskDesc = (string)data[index++].mValue;
				task.sTaskParam = (int)data[index++].mValue;
				task.sTaskDif = (int)data[index++].mValue;
				task.sSoph = (int)data[index++].mValue;
				task.sSilver = (int)data[index++].mValue;
				task.sPromptStarPrice = (int)data[index++].mValue;
				task.sLink = (string)data[index++].mValue;

				MobNineTaskUI.mTaskTable.Insert(MobNineTaskUI.mCurSelectTask, task);
			}

			// The flag is set even when the guard skipped the replacement and nothing was read.
			MobNineTaskUI.mRequestInfoArrive = true;
		}


		// 弃掉一个九戒任务
		public void onNineTaskCancelTask(string name, List<TextProtocolData> data)
		{
			// Cancelling clears both the selection and the progress locally; the reply's values
			// are not read.
			MobNineTaskUI.mCurSelectTask = -1;
			MobNineTaskUI.mCurTaskProgress = 0;

			MobNineTaskUI.mRequestInfoArrive = true;
		}

		// 接受一个九戒任务
		public void onNineTaskAcceptTask(string name, List<TextProtocolData> data)
		{
			// Layout: task ID at 0 and the daily accepted count at 2.
			int index = 0;
			int idx = 0;
			// As in the progress reply, the selection becomes the table position of the accepted
			// task, or -1 if it is not listed.
			MobNineTaskUI.mCurSelectTask = -1;
			int taskid = (int)data[index++].mValue;
			foreach (MobNineTaskUI.Task task in MobNineTaskUI.mTaskTable)
			{
				if (task.sTaskID == taskid)
				{
					MobNineTaskUI.mCurSelectTask = idx;
					break;
				}
				++idx;
			}

			int taskcount = (int)data[index++].mValue;

			MobNineTaskUI.mDayAcceptNum = (int)data[index].mValue;

			MobNineTaskUI.mRequestInfoArrive = true;
		}

		// 开始一个九戒
		public void onNineTaskOpen()
		{
			// C2S_NineOpen, NineUpgrade, NineCancel, NineCommit and NineGoldRefresh carry no
			// arguments; only the accept request pushes a task ID.
			TextProtocol protocol = new TextProtocol("C2S_NineOpen");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 打开任务升级对话框
		public void onNineTaskUpgrade()
		{
			TextProtocol protocol = new TextProtocol("C2S_NineUpgrade");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 接受任务
		public void onNineTaskAccept(int task_id, int task_index)
		{
			TextProtocol protocol = new TextProtocol("C2S_NineAccept");
			// Only task_id is pushed.
			protocol.push(task_id);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 放弃任务
		public void onNineTaskCancel(int task_id, int task_index)
		{
			TextProtocol protocol = new TextProtocol("C2S_NineCancel");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 提交九戒任务
		public void onNineTaskCommit()
		{
			TextProtocol protocol = new TextProtocol("C2S_NineCommit");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 钻石刷新九戒任务
		public void onNineTaskGoldRefresh()
		{
			TextProtocol protocol = new TextProtocol("C2S_NineGoldRefresh");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/* 巅峰竞技 */
		// 发起挑战
		public void SendPKFriend(string friendName)
		{
			// The friend's name is the only argument.
			TextProtocol protocol = new TextProtocol("C2S_PK_Friend");
			protocol.push(friendName);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		public bool onWatchArenaHistroyOver(string name)
		{
			// Returns true for any name.
			return true;
		}

		/*	家族悬赏 begin	*/
		// 获得悬赏基本信息
		public void onFamilyBaseData(string name, List<TextProtocolData> data)
		{
			// Ten integers in a fixed order fill mBaseData from position 0. A shorter list throws
			// ArgumentOutOfRangeException part-way through, leaving the earlier fields already
			// overwritten.
			int index = 0;
			MobFamilyOffer.mBaseData.sOfferNum = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sVIPOfferLimit = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sSingleMax = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sPlayerFav = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sFavRank = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sCD = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sLuckNum = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sRewardSilver = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sRewardCredit = (int)data[index++].mValue;
			MobFamilyOffer.mBaseData.sCanOffer = (int)data[index++].mValue;

			// The receipt time is stamped before the arrive flag is set.
			MobFamilyOffer.mQueryTime = MobFamilyOffer.GetSystemSeconds;
			MobFamilyOffer.mBaseInfoArrive = true;

			// mOpenOfferUI works as a one-shot request: it is cleared before the window opens, so
			// later base data updates do not reopen it.
			if (MobFamilyOffer.mOpenOfferUI)
			{
				MobFamilyOffer.mOpenOfferUI = false;

				// 启动家族悬赏
				UIManager.Instance.OpenUiIfNotVisible("MobFamilyOffer");
			}
		}

		// 悬赏加入结算时间
		public void onFamilyOfferJoinSettledTime(string name, List<TextProtocolData> data)
		{
			// Two values: the offer limit time at 0 and the settled time at 1, with
			// mJoinSettledQueryTime stamped on receipt.
			int index = 0;

			MobFamilyOffer.mOfferLimitTime = (int)data[index++].mValue;

			MobFamilyOffer.mSettledTime = (int)data[index++].mValue;

			MobFamilyOffer.mJoinSettledQueryTime = MobFamilyOffer.GetSystemSeconds;

			MobFamilyOffer.mJoinSettledTimeArrive = true;
		}

		// 家族排行
		public void onOpenFamilyRankUI(string name, List<TextProtocolData> data)
		{
			// Layout: six reward values, the rank count, three values per ranked player, then one
			// name for each of up to three single-best entries. rankNum 5 reads 7 + 15 + 3 = 25
			// values; rankNum 2 reads 7 + 6 + 2 = 15.
			int index = 0;
			MobFamilyOfferRank.mCurFamilyFav = (int)data[index++].mValue;       //	当前的家族供奉
			MobFamilyOfferRank.mCurRewardSilver = (int)data[index++].mValue;    //	当前的家族供奉对应的铜钱奖励
			MobFamilyOfferRank.mCurRewardCredit = (int)data[index++].mValue;    //	当前的家族供奉对应的声望奖励
			MobFamilyOfferRank.mNextFamilyFav = (int)data[index++].mValue;      //	下一档的供奉值（完成了再供奉就是这个点了）
			MobFamilyOfferRank.mNextRewardSilver = (int)data[index++].mValue;   //	下一档的铜钱奖励
			MobFamilyOfferRank.mNextRewardCredit = (int)data[index++].mValue;   //	下一档的声望奖励
			int rankNum = (int)data[index++].mValue;                             //	家族供奉排行榜人数
			MobFamilyOfferRank.FamilyRankContent.Clear();
			for (int i = 0; i != rankNum; i++)
			{
				MobFamilyOfferRank.RankInfo rank = new MobFamilyOfferRank.RankInfo();
				rank.sPlayerName = (string)data[index++].mValue;
				rank.sPlayerTotalFav = (int)data[index++].mValue;					//	当前周的供奉排行数据，累计
				rank.sPlayerSingleMax = (int)data[index++].mValue;					//	当前周的供奉排行数据，单局最高
				// Positions are 1-based and follow the order the server sent.
				rank.sPlayerPos = i + 1;
				MobFamilyOfferRank.FamilyRankContent.Add(rank);
			}
			MobFamilyOfferRank.mFamilySingleMax.Clear();
			// The single-best list holds at most three names, or rankNum names when fewer players
			// are ranked.
			for (int i = 0; i != (rankNum >= 3 ? 3 : rankNum); i++)
			{
				MobFamilyOfferRank.SingleInfo sm = new MobFamilyOfferRank.SingleInfo();
				sm.sName = (string)data[index++].mValue;
				sm.sPos = i + 1;
				MobFamilyOfferRank.mFamilySingleMax.Add(sm);
			}

			MobFamilyOfferRank.mRankInfoArrive = true;
		}

		// 游戏结束（获取供奉奖励）
		public void onFamilyOfferResult(string name, List<TextProtocolData> data)
		{
			// Eight integers in order, with no count or loop, so the list must have at least eight
			// entries.
			int index = 0;

			MobFamilyOffer.mUltimate = (int)data[index++].mValue;		//	最终供奉

			MobFamilyOffer.mOriginalSum = (int)data[index++].mValue;	//	原始接收到的数据累加

			MobFamilyOffer.mOfferFactor = (int)data[index++].mValue;	//	供奉系数

			MobFamilyOffer.mSilver = (int)data[index++].mValue;			//	铜钱奖励

			MobFamilyOffer.mCredit = (int)data[index++].mValue;			//	声望奖励

			MobFamilyOffer.mNum1 = (int)data[index++].mValue;			//	存活天数

			MobFamilyOffer.mNum2 = (int)data[index++].mValue;			//	存活小时数

			MobFamilyOffer.mNum3 = (int)data[index++].mValue;			//	存活分钟数

			MobFamilyOffer.mOfferResultArrive = true;
		}

		// 悬赏加速返回
		public void onFamilyAccelerate(string name, List<TextProtocolData> data)
		{
			// Only the countdown is updated, and no arrive flag is set, unlike the other family
			// handlers.
			MobFamilyOffer.mBaseData.sCD = (int)data[0].mValue;	//	倒计时
		}

		// 悬赏奖励改变
		public void onFamilyOfferRewardChange(string name, List<TextProtocolData> data)
		{
			// Silver is at 0 and credit at 1; the base info flag is raised again so readers pick
			// up the new rewards.
			MobFamilyOffer.mBaseData.sRewardSilver = (int)data[0].mValue;

			MobFamilyOffer.mBaseData.sRewardCredit = (int)data[1].mValue;

			MobFamilyOffer.mBaseInfoArrive = true;
		}

		// 悬赏次数改变
		public void onFamilyVIPOfferNumChange(string name, List<TextProtocolData> data)
		{
			int index = 0;
			// Three values replace the offer count, VIP limit and countdown; the other base fields
			// keep their last values.
			MobFamilyOffer.mBaseData.sOfferNum = (int)data[index++].mValue;

			MobFamilyOffer.mBaseData.sVIPOfferLimit = (int)data[index++].mValue;

			MobFamilyOffer.mBaseData.sCD = (int)data[index++].mValue;

			MobFamilyOffer.mBaseInfoArrive = true;
		}

		// 悬赏加速价格改变
		public void onFamilyAcceleratePrice(string name, List<TextProtocolData> data)
		{
			// A single value at position 0.
			MobFamilyOffer.mAcceleratePrice = (int)data[0].mValue;

			MobFamilyOffer.mAcceleratePriceArrive = true;
		}

		// 开始家族悬赏
		public void OpenFamilyOffer()
		{
			TextProtocol protocol = new TextProtocol("C2S_OpenFamilyOffer");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 周结算结果
		public void onFamilySettleResult(string name, List<TextProtocolData> data)
		{
			// The weekly result arrives as one string at position 0.
			MobFamilyOffer.mWeekSettleResult = (string)data[0].mValue;

			MobFamilyOffer.mWeekSettleResultArrive = true;
		}

		// 加入悬赏排行
		public void JoinFamilyRank()
		{
			TextProtocol protocol = new TextProtocol("C2S_JoinRank");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 开启家族悬赏排行
		public void OpenFamilyRankUI()
		{
			TextProtocol protocol = new TextProtocol("C2S_OpenFamilyRankUI");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		public void FamilyOffer()
		{
			TextProtocol protocol = new TextProtocol("C2S_FamilyOffer");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 悬赏加速
		public void FamilyAccelerateOffer(int request)
		{
			TextProtocol protocol = new TextProtocol("C2S_FamilyAccelerateByGold");
			// The request value is pushed unchanged as the only argument.
			protocol.push(request);
			GameClient.Instance.sendTextProtocol(protocol);
		}
		/*	家族悬赏 end	*/

		/* 活动中心 begin */
		// 进入活动页面
		public void onFestivalOpen(string name, List<TextProtocolData> data)
		{
			// Layout: festival name at 0, entry count at 1, then six values per entry. For
			// example, two entries read 2 + 12 = 14 values.
			int index = 0;
			MobActiveUI.mFestivalName = (string)data[index++].mValue;   //	游戏活动名
			MobActiveUI.mEntryNum = (int)data[index++].mValue;          //	登陆类活动数量
			// The list is cleared before refilling, so entries from an earlier open do not remain.
			MobActiveUI.mEntryGather.Clear();
			for (int i = 0; i != MobActiveUI.mEntryNum; i++)
			{
				MobActiveUI.EntryInfo entry = new MobActiveUI.EntryInfo();
				entry.sEntryID = (int)data[index++].mValue;             //	活动编号
				entry.sEntryDesc = (string)data[index++].mValue;        //	活动描述
				entry.sEntryIconParam0 = (string)data[index++].mValue;  //	活动图标参数0
				entry.sEntryIconParam1 = (string)data[index++].mValue;  //	活动图标参数1
				entry.sStartTime = (int)data[index++].mValue;           //	活动开始
				entry.sEndTime = (int)data[index++].mValue;             //	活动结束
				MobActiveUI.mEntryGather.Add(entry);
			}

			MobActiveUI.mEntryDataArrive = true;
		}

		// 请求游戏活动奖励
		public void onFestivalRewardOpen(string name, List<TextProtocolData> data)
		{
			int index = 0;
			// Layout: remaining daily count, content count, four values per content item,
			// condition count, then five values per condition. Two contents and one condition read
			// 2 + 8 + 1 + 5 = 16 values.
			MobActiveUI.mEntryRemainNum = (int)data[index++].mValue;        //	每日可领取剩余数量
			MobActiveUI.mRewardContentNum = (int)data[index++].mValue;      //	奖励内容数目
			MobActiveUI.mContentProps.Clear();
			for (int i = 0; i != MobActiveUI.mRewardContentNum; i++)
			{
				MobActiveUI.Props props = new MobActiveUI.Props();
				props.sPropsType = (int)data[index++].mValue;               //	奖品类型
				props.sPropsMainID = (int)data[index++].mValue;             //	物品主ID，装备用RefID，属性用属性，物品用物品ID
				props.sPropsSubID = (int)data[index++].mValue;              //	物品附加ID，装备用alevel，其他用0
				props.sPropsCount = (int)data[index++].mValue;              //	物品数量，装备用0

				MobActiveUI.mContentProps.Add(props);
			}
			// The condition count comes right after the last content record, so its position
			// depends on mRewardContentNum.
			MobActiveUI.mRewardConditionNum = (int)data[index++].mValue;    //	奖励条件数目
			MobActiveUI.mConditionProps.Clear();
			for (int i = 0; i != MobActiveUI.mRewardConditionNum; i++)
			{
				MobActiveUI.Props props = new MobActiveUI.Props();
				props.sPropsType = (int)data[index++].mValue;               //	条件
				props.sPropsMainID = (int)data[index++].mValue;             //	条件主ID
				props.sPropsSubID = (int)data[index++].mValue;              //	条件附加ID
				props.sPropsCount = (int)data[index++].mValue;              //	条件数量
				props.sAmount = (int)data[index++].mValue;                  //	总共数量

				MobActiveUI.mConditionProps.Add(props);
			}

			MobActiveUI.mRewardContextArrive = true;
		}

		// 进入活动页面
		public void FestivalOpen()
		{
			TextProtocol protocol = new TextProtocol("C2S_FestivalOpen");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 请求游戏活动奖励
		public void FestivalRewardOpen(int entry_id)
		{
			// FestivalRewardOpen and FestivalAcquire both send only the entry ID.
			TextProtocol protocol = new TextProtocol("C2S_FestivalRewardOpen");
			protocol.push(entry_id);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		// 条件验证
		public void FestivalAcquire(int entry_id)
		{
			TextProtocol protocol = new TextProtocol("C2S_FestivalAcquire");
			protocol.push(entry_id);
			GameClient.Instance.sendTextProtocol(protocol);
		}
		/* 活动中心 end */

		#region 稻草人送信 BEGIN
		/// <summary>
		/// 获得经文和送信官信息
		/// </summary>
		public void getBuddhistSutraInfo()
		{
			// Most requests in this region push a string tag first and then any arguments;
			// getEscortorList and clearRobColdDown push nothing.
			TextProtocol protocol = new TextProtocol("C2S_GetBuddhistSutraInfo");

			protocol.push("Info");

			GameClient.Instance.sendTextProtocol(protocol);
		}


		/// <summary>
		/// 获得送信官信息
		/// </summary>
		public void getEnvoyInfo()
		{
			TextProtocol protocol = new TextProtocol("C2S_GetEnvoyInfo");

			protocol.push("Envoy");

			GameClient.Instance.sendTextProtocol(protocol);
		}



		/// <summary>
		/// 刷新送信官
		/// </summary>
		public void refreshEnvoy()
		{
			TextProtocol protocol = new TextProtocol("C2S_RefreshEnvoy");

			protocol.push("Refresh");

			GameClient.Instance.sendTextProtocol(protocol);
		}



		/// <summary>
		/// 申请护送
		/// </summary>
		public void applyEscortor(string szName)
		{
			TextProtocol protocol = new TextProtocol("C2S_ApplyToEscort");

			protocol.push("Apply");
			// The escort name follows the "Apply" tag.
			protocol.push(szName);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 同意请求护送
		/// </summary>
		public void agreeEscortor(string szName, bool isAgree)
		{
			TextProtocol protocol = new TextProtocol("C2S_AgreeToEscort");

			protocol.push("Agree");
			protocol.push(szName);
			// The bool is sent as an integer: 1 for agree and 0 for refuse.
			protocol.push(isAgree ? 1 : 0);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 获得护送者列表
		/// </summary>
		public void getEscortorList()
		{
			TextProtocol protocol = new TextProtocol("C2S_GetEscortorList");
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 开始送经文
		/// </summary>
		public void startBuddhist()
		{
			TextProtocol protocol = new TextProtocol("C2S_StartBuddhistSutra");

			protocol.push("Start");

			GameClient.Instance.sendTextProtocol(protocol);

		}

		/// <summary>
		/// 获得劫取经文的列表
		/// </summary>
		public void getRobPlayerList(string targetName)
		{
			TextProtocol protocol = new TextProtocol("C2S_GetRobPlayerList");
			// Tag first, then the target name; the rob request below uses the same two-value
			// layout.
			protocol.push("RobList");
			protocol.push(targetName);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 劫取经文
		/// </summary>
		public void robBuddhistSutra(string targetName)
		{
			TextProtocol protocol = new TextProtocol("C2S_RobBuddhistSutra");
			protocol.push("Rob");
			protocol.push(targetName);
			GameClient.Instance.sendTextProtocol(protocol);
		}

		/// <summary>
		/// 清除劫取CD时间
		/// </summary>
		public void clearRobColdDown()
		{
			TextProtocol protocol = new TextProtocol("C2S_ClearRobColdDown");

			GameClient.Instance.sendTextProtocol(protocol);

		}
		#endregion
	}
}
