/*
 * Builds the client's binary requests for gem (stone) slots, recasting, composing and selling,
 * dungeon reward info and ranking data, and handles the server replies for families (guilds),
 * family fights, gems, fight replays, rankings and dungeon cooldowns. Each request method writes a
 * one-byte header, then fixed-width fields, into a byte array and passes it to
 * UnityNetWork.Instance.SendData. Reply handlers mostly copy data into static fields of UI page
 * classes and set "arrived" or "changed" flags, or push data into whichever window UIManager
 * reports as visible. Fields on GameClient such as mDungeonRewardInfos, mTopSystems and the
 * fight-result handler tables carry state between a request and its reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using ObneTra;
using UnityEngine;

namespace ObneTra
{
    public partial class GameClient
    {
        /// <summary>
        /// Sends a 7-byte request: header 115, the int targetIndex, then the short slotIndex.
        /// Returns true once SendData returns without throwing, so true says nothing about whether
        /// the server accepted it. The server's answer arrives through onUnequipStone.
        /// </summary>
        public bool unequipStone(int targetIndex, short slotIndex)
        {
            try
            {
                // The size is spelled out as header plus field widths (1 + 4 + 2), and each
                // Array.Copy below must advance index by the same width, or later fields would
                // overlap or leave gaps.
                byte[] byteSend = new byte[1 + 4 + 2];
                int index = 0;

                //header
                byteSend[index] = 115;
                index++;
                // BitConverter.GetBytes writes in the host's byte order, so the server must read
                // the same order; short and int fields take 2 and 4 bytes.
                Array.Copy(BitConverter.GetBytes(targetIndex), 0, byteSend, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(slotIndex), 0, byteSend, index, 2);
                index += 2;

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                // Any exception, for example from SendData, is only logged through Debug.Log, and
                // the method then falls through to return false.
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends a 5-byte request: header 116 followed by the 4-byte targetIndex. The reply is
        /// handled by onGetStoneRecastingInfo, which only updates MobStoneRecastUI if that window
        /// is visible at the time.
        /// </summary>
        public bool getStoneRecastingInfo(int targetIndex)
        {
            try
            {
                byte[] byteSend = new byte[1 + 4];
                int index = 0;

                //header
                byteSend[index] = 116;
                index++;

                Array.Copy(BitConverter.GetBytes(targetIndex), 0, byteSend, index, 4);
                index += 4;

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends a 6-byte request: header 117, the 4-byte targetIndex, and the recasting option as
        /// a single byte. The result comes back through onRecastingStone.
        /// </summary>
        public bool recastingStone(int targetIndex, StoneRecastingOption option)
        {
            try
            {
                byte[] byteSend = new byte[1 + 4 + 1];
                int index = 0;

                //header
                byteSend[index] = 117;
                index++;

                Array.Copy(BitConverter.GetBytes(targetIndex), 0, byteSend, index, 4);
                index += 4;
                // The option is cast straight to byte, so only its low 8 bits are sent; an enum
                // value above 255 would arrive truncated.
                byteSend[index] = (byte)option;
                index++;

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends header 118, a 4-byte item count, then one 4-byte index per item, in list order.
        /// With three items the buffer is 1 + 4 + 3 * 4 = 17 bytes; an empty list still sends 5
        /// bytes with a count of 0. The reply goes to onGetStoneComposeInfo.
        /// </summary>
        public bool getStoneComposeInfo(List<int> itemIdxList)
        {
            try
            {
                // A null list throws here, inside the try, so the call logs the error and returns
                // false without sending anything.
                int num = itemIdxList.Count;
                byte[] byteSend = new byte[1 + 4 + num * 4];
                int index = 0;

                //header
                byteSend[index] = 118;
                index++;

                // The count is written before the indices so the receiver knows how many 4-byte
                // entries follow.
                Array.Copy(BitConverter.GetBytes(num), 0, byteSend, index, 4);
                index += 4;
                for (int i = 0; i < num; i++)
                {
                    Array.Copy(BitConverter.GetBytes(itemIdxList[i]), 0, byteSend, index, 4);
                    index += 4;
                }

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Uses the same count-then-indices layout as getStoneComposeInfo, but with header 119; the
        /// outcome is reported through onComposeStone.
        /// </summary>
        public bool composeStone(List<int> itemIdxList)
        {
            try
            {
                int num = itemIdxList.Count;
                byte[] byteSend = new byte[1 + 4 + num * 4];
                int index = 0;

                //header
                byteSend[index] = 119;
                index++;

                Array.Copy(BitConverter.GetBytes(num), 0, byteSend, index, 4);
                index += 4;
                for (int i = 0; i < num; i++)
                {
                    Array.Copy(BitConverter.GetBytes(itemIdxList[i]), 0, byteSend, index, 4);
                    index += 4;
                }

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Same count-then-indices layout with header 124; a successful sale is answered through
        /// OnSellStone, which refreshes the gem bag.
        /// </summary>
        public bool sellStone(List<int> itemIdxList)
        {
            try
            {
                int num = itemIdxList.Count;
                byte[] byteSend = new byte[1 + 4 + num * 4];
                int index = 0;

                //header
                byteSend[index] = 124;
                index++;

                Array.Copy(BitConverter.GetBytes(num), 0, byteSend, index, 4);
                index += 4;
                for (int i = 0; i < num; i++)
                {
                    Array.Copy(BitConverter.GetBytes(itemIdxList[i]), 0, byteSend, index, 4);
                    index += 4;
                }

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Works as a cache-or-request lookup. If mDungeonRewardInfos already holds the dungeon,
        /// the cached object is returned and nothing is sent. Otherwise a 5-byte request (header
        /// 120 plus dungeonID) goes out and null is returned right away. When the reply arrives,
        /// onGetDungeonRewardInfo stores it in the cache and shows it in MobYXFBUI, so the next
        /// call for the same ID returns it directly.
        /// </summary>
        public DungeonRewardInfo getDungeonRewardInfo(int dungeonID)
        {
            if (mDungeonRewardInfos.ContainsKey(dungeonID))
            {
                return mDungeonRewardInfos[dungeonID];
            }

            try
            {
                byte[] byteSend = new byte[1 + 4];
                int index = 0;

                //header
                byteSend[index] = 120;
                index++;

                Array.Copy(BitConverter.GetBytes(dungeonID), 0, byteSend, index, 4);
                index += 4;

                UnityNetWork.Instance.SendData(byteSend);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            // Null here means the data was not cached yet, whether or not the send succeeded;
            // callers cannot tell a failed send from one that is still pending.
            return null;
        }

        /// <summary>
        /// Sends a one-byte request holding only header 121; the reply is routed to
        /// onGetTopSystemType.
        /// </summary>
        public bool getTopSystemType()
        {
            try
            {
                byte[] byteSend = new byte[1];
                int index = 0;

                //header
                byteSend[index] = 121;
                index++;

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends an 11-byte request: header 122, the ranking type as a 2-byte short, then the
        /// 4-byte startIdx and the 4-byte num. The reply goes to onGetTopSystemData, which caches
        /// it in mTopSystems.
        /// </summary>
        public bool getTopSystemData(TopType topType, int startIdx, int num)
        {
            try
            {
                byte[] byteSend = new byte[1 + 2 + 4 + 4];
                int index = 0;

                //header
                byteSend[index] = 122;
                index++;

                // The TopType enum is narrowed to short to fit its 2-byte field, so values outside
                // the short range would not survive.
                Array.Copy(BitConverter.GetBytes((short)topType), 0, byteSend, index, 2);
                index += 2;
                Array.Copy(BitConverter.GetBytes(startIdx), 0, byteSend, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(num), 0, byteSend, index, 4);
                index += 4;

                UnityNetWork.Instance.SendData(byteSend);

                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        #region 竞技场相关

        /// <summary>
        /// Unlike the binary requests above, this uses the text protocol: a message named
        /// "C2S_ShowArenaHistroyFight" that carries the single string fightUrl.
        /// </summary>
        public void watchArenaHistroy(string fightUrl)
        {
            TextProtocol msg = new TextProtocol("C2S_ShowArenaHistroyFight");
            msg.push(fightUrl);

            GameClient.Instance.sendTextProtocol(msg);
            return;
        }
        #endregion

        #region 家族相关
        /// <summary>
        /// Passes the list to MobTongApplyUI through static fields; the ms_infoarrived flag is set
        /// after the data so that a reader that checks the flag finds the info already assigned.
        /// </summary>
        private void onGetFamilyList(FamilyList info)
        {
            MobTongApplyUI.ms_info = info;
            MobTongApplyUI.ms_infoarrived = true;
        }

        /// <summary>
        /// Copies the family name onto MyPlayer as well as handing the full info to pageFamilyInfo.
        /// </summary>
        private void onGetFamilyInfo(FamilyInfo info)
        {
            MyPlayer.mFamilyName = info.mFamilyName;
            pageFamilyInfo.ms_info = info;
            pageFamilyInfo.ms_InfoArrived = true;
        }
        /// <summary>
        /// Stores one page of members together with its start index and maximum count, so
        /// pageFamilyMember knows which slice of the list it received.
        /// </summary>
        private void onGetFamilyMemberList(int beginIndex, int maxNum, List<FamilyMemberInfo> infoList)
        {
            pageFamilyMember.ms_infoList = infoList;
            pageFamilyMember.ms_beginIndex = beginIndex;
            pageFamilyMember.ms_MaxNum = maxNum;
            pageFamilyMember.ms_infoarrived = true;
        }
        /// <summary>
        /// Hands the construction info to pageFamilyBuild and marks it as arrived.
        /// </summary>
        private void onGetFamilyConstructInfo(FamilyConstructInfo info)
        {
            pageFamilyBuild.ms_infoArrived = true;
            pageFamilyBuild.ms_familyConstructInfo = info;
        }
        private void onGetFamilyActivityList()
        { }
        private void onGetFamilyWarInfo()
        { }
        /// <summary>
        /// Same paging pattern as the member list, for pending join applications.
        /// </summary>
        private void onGetFamilyApplicationList(int beginIndex, int maxNum, List<FamilyApplicationInfo> infoList)
        {
            pageFamilyApplication.ms_beginIndex = beginIndex;
            pageFamilyApplication.ms_MaxNum = maxNum;
            pageFamilyApplication.ms_infoList = infoList;
            pageFamilyApplication.ms_infoarrived = true;
        }

        /// <summary>
        /// Every family operation reply first goes through handleFamilyOperationResult, which shows
        /// a message for errors and nothing for FOR_Ok; only on success is the family window
        /// "MobTongUI" opened.
        /// </summary>
        private void onCreateFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                UIManager.Instance.OpenUi("MobTongUI", true);
            }
        }

        /// <summary>
        /// On success, marks the application page as changed and calls getFamilyInfo, since
        /// approving someone alters the family's details as well.
        /// </summary>
        private void onApprovalFamilyApplication(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                pageFamilyApplication.ms_infochanged = true;

                getFamilyInfo();
            }
        }

        /// <summary>
        /// On success, shows a label and flags pageFamilyBuild as changed.
        /// </summary>
        private void onDonateFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                MessageBoxManager.Instance.MessageLabel("捐献成功");
                pageFamilyBuild.ms_infoChanged = true;
            }
        }
        /// <summary>
        /// On success, shows a label and flags MobTongApplyUI as changed.
        /// </summary>
        private void onApplyJoinFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                MessageBoxManager.Instance.MessageLabel("申请已提交");
                MobTongApplyUI.ms_infochanged = true;
            }
        }
        /// <summary>
        /// On success, only flags pageFamilyInfo as changed; the new announcement text is not
        /// applied here.
        /// </summary>
        private void onModifyFamilyAnnouncement(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                pageFamilyInfo.ms_infoChanged = true;
            }
        }
        /// <summary>
        /// On success, clears mCanGetMoney on the cached family info so the client no longer offers
        /// the reward. It assumes pageFamilyInfo.ms_info is already set.
        /// </summary>
        private void onGetFamilyMoney(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                pageFamilyInfo.ms_info.mCanGetMoney = false;
                MessageBoxManager.Instance.MessageLabel("领取赏金成功");
            }
        }

        /// <summary>
        /// On success, clears the player's family name and closes the family window.
        /// </summary>
        private void onQuitFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                MyPlayer.mFamilyName = string.Empty;
                UIManager.Instance.CloseUi("MobTongUI");
            }
        }
        /// <summary>
        /// On success, flags the member page as changed.
        /// </summary>
        private void onDismissFamilyMember(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
            if (result == FamilyOperationResult.FOR_Ok)
            {
                pageFamilyMember.ms_infochanged = true;
            }
        }
        /// <summary>
        /// On success, calls getFamilyInfo and flags the member page as changed, since a new master
        /// alters both.
        /// </summary>
        private void onChangeFamilyMaster(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);

            if (result == FamilyOperationResult.FOR_Ok)
            {
                getFamilyInfo();

                pageFamilyMember.ms_infochanged = true;
            }
        }
        /// <summary>
        /// Only reports errors; success has no extra step.
        /// </summary>
        private void onReplyInviteJoinFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
        }
        /// <summary>
        /// Only reports errors; success has no extra step.
        /// </summary>
        private void onInviteJoinFamily(FamilyOperationResult result)
        {
            handleFamilyOperationResult(result);
        }


        /// <summary>
        /// Reacts to server-pushed family events by type. Most cases post a system line to chat
        /// channel 3 and write a debug log. Some also change client state: the player's family
        /// name, page flags, or the stored invite names. A type not listed in the switch is
        /// ignored.
        /// </summary>
        private void onFamilyNotice(FamilyNotice notice)
        {
            switch (notice.mFamilyNoticeType)
            {
                // mApprovalOk decides the branch: approval calls getFamilyInfo and shows a label,
                // while refusal only posts a red line to chat.
                case FamilyNoticeType.FNT_ApprovalFamilyApplication:
                    if (notice.mApprovalOk)
                    {
                        getFamilyInfo();
                        Global.DebugLog(notice.mName + "同意你加入军团！");
                        MessageBoxManager.Instance.MessageLabel(notice.mName + "同意你加入军团！");
                    }
                    else
                    {
                        Global.DebugLog(notice.mName + "拒绝你加入军团！");
                        MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", string.Empty, "[ff0000]" + notice.mName + "拒绝你加入军团！[-]");
                    }

                    break;
                // In this notice, mTargetName is the member who handed over the master role and
                // mName is the one who received it.
                case FamilyNoticeType.FNT_ChangeFamilyMaster:
                    Global.DebugLog(notice.mTargetName + "转交团长给" + notice.mName);
                    pageFamilyInfo.ms_infoChanged = true;

                    MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", string.Empty, notice.mTargetName + "转交团长给" + notice.mName);

                    break;
                // The local player's family name is cleared only when the dismissed name matches
                // MyPlayer.mName; for anyone else, only a chat line is posted.
                case FamilyNoticeType.FNT_DismissFamilyMember:
                    if (notice.mName == MyPlayer.mName)
                    {
                        MyPlayer.mFamilyName = string.Empty;
                    }
                    Global.DebugLog(notice.mTargetName + "把" + notice.mName + "逐出军团！");
                    MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", string.Empty, notice.mTargetName + "把" + notice.mName + "逐出军团！");
                    break;
                // Shows a two-button box whose callback is ProcessInviteFamliyCallBack, and stores
                // the inviter and family names in fields, because the callback receives only
                // button flags and needs those names to send the reply.
                case FamilyNoticeType.FNT_InviteJoinFamily:
                    {
                        sMessageBoxInfo messInfo = new sMessageBoxInfo();
                        messInfo.btnText = string.Empty;
                        messInfo.anotherBtnText = "取消";
                        messInfo.text = "[ffcf00]" + notice.mName + "[-]邀请你加入[ffcf00]" + notice.mTargetName + "[-]";
                        messInfo.type = MessageBoxType.MB_BothWithoutSel;
                        messInfo.callback = new ProcessBoxCallBack(ProcessInviteFamliyCallBack);
                        MessageBoxManager.Instance.MessageBox(messInfo);

                        // Only one pending invite is kept: a second invite arriving before the
                        // first box is answered overwrites these names, so both answers would
                        // refer to the latest invite.
                        mInviteFamliyPlayerName = notice.mName;
                        mInviteFamliyName = notice.mTargetName;

                        break;
                    }
                // Join notices go both to chat and to the debug log, while quit notices below go
                // only to chat.
                case FamilyNoticeType.FNT_JoinFamily:
                    MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", string.Empty, notice.mName + "加入军团");

                    Global.DebugLog(notice.mName + "加入军团");
                    break;
                case FamilyNoticeType.FNT_QuitFamily:
                    MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", string.Empty, notice.mName + "离开军团");
                    break;
                // FNT_Unknown only writes to the debug log; the player sees nothing.
                case FamilyNoticeType.FNT_Unknown:
                    Global.DebugLog("系统错误！");
                    break;
            }
        }

        /// <summary>
        /// Parses family-fight text messages. dataList[0] holds a string operation name, and later
        /// entries are read in sequence through a running index starting at 1. Every value is cast
        /// straight to string or int, so a list that is shorter or typed differently from what an
        /// operation expects throws out of this method. An empty list returns at once.
        /// </summary>
        private void onFamilyFight(string name, List<TextProtocolData> dataList)
        {
            if (dataList.Count <= 0)
            {
                return;
            }
            string optype = (string)dataList[0].mValue;
            if (optype == "info")//界面打开
            {
                // The FamilyFightData constructor reads its own fields and advances index by ref,
                // so the two ints that follow are read from where it stopped.
                int index = 1;
                pageFamilyFight.ms_data = new FamilyFightData(dataList, ref index);
                pageFamilyFight.getmoney = (int)dataList[index++].mValue;
                pageFamilyFight.getcredit = (int)dataList[index++].mValue;
                pageFamilyFight.bOver = false;
                pageFamilyFight.ms_infoArrived = true;
            }
            else if (optype == "nedGold")
            {
                // Sets ms_msgOk before m_needGold; both are static fields on pageFamilyFight.
                int index = 1;
                pageFamilyFight.ms_msgOk = true;
                pageFamilyFight.m_needGold = (int)dataList[index++].mValue;
            }
            else if (optype == "over")
            {
                // The end-of-fight message reuses the money and credit fields from "info" but sets
                // bOver to true.
                int index = 1;
                pageFamilyFight.getmoney = (int)dataList[index++].mValue;
                pageFamilyFight.getcredit = (int)dataList[index++].mValue;
                pageFamilyFight.bOver = true;
                pageFamilyFight.ms_infoArrived = true;
            }
            else if (optype == "topinfp")
            {
                // Layout is a count followed by that many pairs of name and number. The ms_topList
                // flag is set before the text is built, and a count of zero or less shows only a
                // fixed message.
                int index = 1;
                int count = (int)dataList[index++].mValue;
                pageFamilyFight.ms_topList = true;
                if (count <= 0)
                {
                    pageFamilyFight.m_TopInfo = "没有祭血";
                }
                else
                {
                    string playerName = string.Empty;
                    int num = 0;
                    // Dictionary.Add throws on a repeated player name, which would end the parse
                    // partway through.
                    var dictClone = new Dictionary<string, int>();
                    for (int i = 0; i < count; i++)
                    {
                        playerName = (string)dataList[index++].mValue;
                        num = (int)dataList[index++].mValue;
                        dictClone.Add(playerName, num);
                    }
                    // Sorts ascending by number, then the loop below prepends each line while
                    // counting j down from the total. For values A=5, B=2, C=9: B is written as
                    // rank 3, A is prepended as rank 2, and C as rank 1, so the finished text
                    // lists the highest number first as rank 1.
                    var resultList = new List<KeyValuePair<string, int>>(dictClone);
                    resultList.Sort(delegate(KeyValuePair<string, int> s1, KeyValuePair<string, int> s2)
                    {
                        return s1.Value.CompareTo(s2.Value);
                    });

                    dictClone.Clear();

                    string tempInfo = string.Empty;
                    int j = resultList.Count;
                    foreach (var s in resultList)
                    {
                        // Entries with a value of 0 are skipped, but j still decreases, so they
                        // keep their rank number without a line. With non-negative numbers, zeros
                        // sort first, so they only use up the highest rank numbers.
                        if (s.Value != 0)
                            tempInfo = "第" + j.ToString() + "名  " + s.Key + "  祭血" + s.Value.ToString() + "次\n" + tempInfo;
                        j--;
                    }
                    pageFamilyFight.m_TopInfo = tempInfo;
                }
            }
            else//战斗
            {
                // Any other operation name is treated as a boss-fight message. The BossFight
                // object is created on first use and then reused for later messages.
                if (m_curBossFight == null)
                {
                    m_curBossFight = new BossFight();
                }
                m_curBossFight.TextFamilyProtocol(optype, dataList);
            }
        }

        /// <summary>
        /// Sends the reply with the names stored by onFamilyNotice; isClickOk alone chooses accept
        /// or decline, and isSelect is not used.
        /// </summary>
        void ProcessInviteFamliyCallBack(bool isClickOk, bool isSelect)
        {
            if (isClickOk)
            {
                replyInviteJoinFamily(true, mInviteFamliyPlayerName, mInviteFamliyName);
            }
            else
            {
                replyInviteJoinFamily(false, mInviteFamliyPlayerName, mInviteFamliyName);
            }
        }

        /// <summary>
        /// Turns a family operation result into user feedback: each error shows a red label through
        /// MessageBoxManager and writes a debug log. FOR_Ok, and any value not listed, shows
        /// nothing.
        /// </summary>
        private void handleFamilyOperationResult(FamilyOperationResult result)
        {
            switch (result)
            {
                case FamilyOperationResult.FOR_AnnouncementInvalid:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]宣言无效[-]");
                    Global.DebugLog("宣言无效！");
                    break;
                case FamilyOperationResult.FOR_ApplicationAlreadyExists:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]已经申请过了[-]");
                    Global.DebugLog("已经申请过了！");
                    break;
                case FamilyOperationResult.FOR_CannotDismissMaster:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]不能开除团长[-]");
                    Global.DebugLog("不能开除族长！");
                    break;
                case FamilyOperationResult.FOR_CannotDismissSelf:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]无法开除自己[-]");
                    Global.DebugLog("不能开除自己！");
                    break;
                case FamilyOperationResult.FOR_FamilyNameInvalid:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]军团名无效[-]");
                    Global.DebugLog("军团名无效！");
                    break;
                case FamilyOperationResult.FOR_FamilyNotExists:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]军团不存在[-]");
                    Global.DebugLog("军团不存在！");
                    break;
                case FamilyOperationResult.FOR_HasFamily:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]已经有军团了[-]");
                    Global.DebugLog("已经有军团了！");
                    break;
                // Besides the message, this case clears mCanGetMoney on the cached family info,
                // the same state a successful claim sets.
                case FamilyOperationResult.FOR_HasGotFamilyMoney:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]已经领取过赏金了[-]");
                    Global.DebugLog("已经领取了赏金！");
                    pageFamilyInfo.ms_info.mCanGetMoney = false;
                    break;
                case FamilyOperationResult.FOR_InviteAlreadyExists:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]已经邀请过了[-]");
                    Global.DebugLog("已经邀请了！");
                    break;
                case FamilyOperationResult.FOR_LevelLimitation:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]等级不够[-]");
                    Global.DebugLog("等级不够！");
                    break;
                case FamilyOperationResult.FOR_MasterCannotQuit:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]团长不能退出[-]");
                    Global.DebugLog("族长不能退出！");
                    break;
                case FamilyOperationResult.FOR_MaxApplicationNum:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]不能继续申请了[-]");
                    Global.DebugLog("已经最大申请数了！");
                    break;
                case FamilyOperationResult.FOR_MaxFamilyMemberNum:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]军团成员已经满了[-]");
                    Global.DebugLog("已经最大成员数量了！");
                    break;
                case FamilyOperationResult.FOR_MaxFamilyNameLength:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]军团名太长了[-]");
                    Global.DebugLog("军团名超长了！");
                    break;
                case FamilyOperationResult.FOR_NoEnoughGoldMoney:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]钻石不足[-]");
                    Global.DebugLog("钻石不足！");
                    break;
                case FamilyOperationResult.FOR_NoEnoughMoney:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]金币不足[-]");
                    Global.DebugLog("金币不足！");
                    break;
                case FamilyOperationResult.FOR_NoFamily:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]没有军团[-]");
                    Global.DebugLog("没有军团！");
                    break;
                case FamilyOperationResult.FOR_NoMember:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]没有成员[-]");
                    Global.DebugLog("没有成员！");
                    break;
                // Success falls through silently; each caller runs its own follow-up when the
                // result equals FOR_Ok.
                case FamilyOperationResult.FOR_Ok:
                    break;
                case FamilyOperationResult.FOR_PermissionLimitation:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]权限不够[-]");
                    Global.DebugLog("权限不够！");
                    break;
                case FamilyOperationResult.FOR_TargetNotExists:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]目标不存在[-]");
                    Global.DebugLog("目标不存在！");
                    break;
                case FamilyOperationResult.FOR_Unknown:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]未知错误[-]");
                    Global.DebugLog("系统错误！");
                    break;
                case FamilyOperationResult.FOR_FamilyNameExists:
                    MessageBoxManager.Instance.MessageLabel("[ff0000]军团名已经存在[-]");
                    Global.DebugLog("军团名已经存在！");
                    break;
            }
        }
        #endregion
        #region 宝石相关
        /// <summary>
        /// Delivers the gem bag to one window only, checked in order: the recast window, then the
        /// combine window, then the main gem window. The first two also reset mSetedSpaceNumber to
        /// 0 and set m_bCanOperate again; the main window only gets the items.
        /// </summary>
        public void onGetStoneBagData(List<Item> items)
        {
            if (UIManager.Instance.isVisible("MobStoneRecastUI"))
            {
                MobStoneRecastUI ui = UIManager.Instance.getwindowui("MobStoneRecastUI") as MobStoneRecastUI;

                ui.mItems = items;
                ui.mSetedSpaceNumber = 0;
                ui.m_bCanOperate = true;
            }
            else if (UIManager.Instance.isVisible("MobStoneCombineUI"))
            {
                MobStoneCombineUI ui = UIManager.Instance.getwindowui("MobStoneCombineUI") as MobStoneCombineUI;

                ui.mItems = items;
                ui.mSetedSpaceNumber = 0;
                ui.m_bCanOperate = true;
            }
            else if (UIManager.Instance.isVisible("MobStoneUI"))
            {
                MobStoneUI ui = UIManager.Instance.getwindowui("MobStoneUI") as MobStoneUI;

                ui.mItems = items;
            }
        }

        /// <summary>
        /// Pushes equipped-gem info to MobStoneUI and redraws it, but only when that window is
        /// visible; otherwise the data is dropped.
        /// </summary>
        void onGetEquipStoneInfo(EquipStoneInfo info)
        {
            if (UIManager.Instance.isVisible("MobStoneUI"))
            {
                MobStoneUI ui = UIManager.Instance.getwindowui("MobStoneUI") as MobStoneUI;
                ui.mCurEquipInfo = info;
                ui.DisplayCurEquip();
            }
        }

        /// <summary>
        /// On ESR_Ok, calls getStoneBagData and getEquipStoneInfo for the target item so the bag
        /// and slots are reloaded. Each error code shows its own label, and values not listed show
        /// nothing.
        /// </summary>
        void onEquipStone(int targetItemIndex, EquipStoneResult result)
        {
            switch (result)
            {
                case EquipStoneResult.ESR_Ok:
                    getStoneBagData();
                    getEquipStoneInfo(targetItemIndex);
                    if (UIManager.Instance.isVisible("MobStoneUI"))
                    {
                        MobStoneUI ui = UIManager.Instance.getwindowui("MobStoneUI") as MobStoneUI;
                        // Refreshes the detail of the role on the current page (mRoles indexed by
                        // mCurRolePage), since its stats change with its gems; this assumes
                        // mCurRolePage is a valid index.
                        getRoleDetailInfo(ui.mRoles[ui.mCurRolePage].mRoleIndex, true);
                    }
                    break;
                case EquipStoneResult.ESR_ItemTypeError:
                    MessageBoxManager.Instance.MessageLabel("道具类型错误");
                    break;
                case EquipStoneResult.ESR_MagicAttributeError:
                    MessageBoxManager.Instance.MessageLabel("道具属性错误");
                    break;
                case EquipStoneResult.ESR_NotItemOwner:
                    MessageBoxManager.Instance.MessageLabel("无法装备不属于你的道具");
                    break;
                case EquipStoneResult.ESR_SlotInvalid:
                    MessageBoxManager.Instance.MessageLabel("插槽错误");
                    break;
                case EquipStoneResult.ESR_StoneNotInBag:
                    MessageBoxManager.Instance.MessageLabel("宝石不存在");
                    break;
                case EquipStoneResult.ESR_TargetNotEquiped:
                    MessageBoxManager.Instance.MessageLabel("无法镶嵌没有装备的道具");
                    break;
                case EquipStoneResult.ESR_Unknown:
                    MessageBoxManager.Instance.MessageLabel("系统错误");
                    break;
            }
        }

        /// <summary>
        /// Handles unequip results in the same way as onEquipStone, including the same messages for
        /// each error code.
        /// </summary>
        void onUnequipStone(int targetItemIndex, EquipStoneResult result)
        {
            switch (result)
            {
                case EquipStoneResult.ESR_Ok:
                    getStoneBagData();
                    getEquipStoneInfo(targetItemIndex);
                    if (UIManager.Instance.isVisible("MobStoneUI"))
                    {
                        MobStoneUI ui = UIManager.Instance.getwindowui("MobStoneUI") as MobStoneUI;
                        getRoleDetailInfo(ui.mRoles[ui.mCurRolePage].mRoleIndex, true);
                    }
                    break;
                case EquipStoneResult.ESR_ItemTypeError:
                    MessageBoxManager.Instance.MessageLabel("道具类型错误");
                    break;
                case EquipStoneResult.ESR_MagicAttributeError:
                    MessageBoxManager.Instance.MessageLabel("道具属性错误");
                    break;
                case EquipStoneResult.ESR_NotItemOwner:
                    MessageBoxManager.Instance.MessageLabel("无法装备不属于你的道具");
                    break;
                case EquipStoneResult.ESR_SlotInvalid:
                    MessageBoxManager.Instance.MessageLabel("插槽错误");
                    break;
                case EquipStoneResult.ESR_StoneNotInBag:
                    MessageBoxManager.Instance.MessageLabel("宝石不存在");
                    break;
                case EquipStoneResult.ESR_TargetNotEquiped:
                    MessageBoxManager.Instance.MessageLabel("无法镶嵌没有装备的道具");
                    break;
                case EquipStoneResult.ESR_Unknown:
                    MessageBoxManager.Instance.MessageLabel("系统错误");
                    break;
            }
        }

        /// <summary>
        /// Delivers recasting info to MobStoneRecastUI and redraws it only while that window is
        /// visible.
        /// </summary>
        void onGetStoneRecastingInfo(StoneRecastingInfo info)
        {
            if (UIManager.Instance.isVisible("MobStoneRecastUI"))
            {
                MobStoneRecastUI ui = UIManager.Instance.getwindowui("MobStoneRecastUI") as MobStoneRecastUI;
                ui.mCurRecastingInfo = info;
                ui.DisplayCurRecastingInfo();
            }
        }

        /// <summary>
        /// On success, passes the new type, ID and index of the recast gem to the recast window if
        /// it is visible; each failure shows its own label.
        /// </summary>
        void onRecastingStone(StoneRecastingResult result, int itemIndex, int itemType, int itemID)
        {
            switch (result)
            {
                case StoneRecastingResult.SRR_Ok:
                    if (UIManager.Instance.isVisible("MobStoneRecastUI"))
                    {
                        MobStoneRecastUI ui = UIManager.Instance.getwindowui("MobStoneRecastUI") as MobStoneRecastUI;
                        ui.UpdateRecastStone(itemType, itemID, itemIndex);
                    }
                    break;
                case StoneRecastingResult.SRR_NotEnoughGoldMoney:
                    MessageBoxManager.Instance.MessageLabel("钻石不足");
                    break;
                case StoneRecastingResult.SRR_NotEnoughMoney:
                    MessageBoxManager.Instance.MessageLabel("金币不足");
                    break;
                case StoneRecastingResult.SRR_NotOwner:
                    MessageBoxManager.Instance.MessageLabel("道具不属于你");
                    break;
                case StoneRecastingResult.SRR_Unknown:
                    MessageBoxManager.Instance.MessageLabel("系统错误");
                    break;
                case StoneRecastingResult.SRR_VipLimitation:
                    MessageBoxManager.Instance.MessageLabel("VIP等级不足");
                    break;
                case StoneRecastingResult.SRR_CanNotEquip:
                    MessageBoxManager.Instance.MessageLabel("无法重铸已镶嵌的宝石");
                    break;
            }
        }

        /// <summary>
        /// Hands compose info to the combine window only while it is visible.
        /// </summary>
        void onGetStoneComposeInfo(StoneComposeInfo info)
        {
            if (UIManager.Instance.isVisible("MobStoneCombineUI"))
            {
                MobStoneCombineUI ui = UIManager.Instance.getwindowui("MobStoneCombineUI") as MobStoneCombineUI;
                ui.DisplayCombineInfo(info);
            }
        }

        /// <summary>
        /// Calls getStoneBagData to reload the bag, shows a success label, and clears the selection
        /// in the combine window if it is open.
        /// </summary>
        void OnSellStone( )
        {
            getStoneBagData();
            MessageBoxManager.Instance.MessageLabel("出售成功");

            if( UIManager.Instance.isVisible("MobStoneCombineUI") )
            {
                MobStoneCombineUI ui = UIManager.Instance.getwindowui( "MobStoneCombineUI" ) as MobStoneCombineUI;
                ui.clearSelect();
            }
        }

        /// <summary>
        /// On success, reloads the bag and passes the resulting gem's index, type and ID to the
        /// combine window; each failure shows its own label.
        /// </summary>
        void onComposeStone(StoneComposeResult result, int itemIndex, int itemType, int itemID)
        {
            switch (result)
            {
                case StoneComposeResult.SCR_Ok: 
                    getStoneBagData();
                    if (UIManager.Instance.isVisible("MobStoneCombineUI"))
                    {
                        MobStoneCombineUI ui = UIManager.Instance.getwindowui("MobStoneCombineUI") as MobStoneCombineUI;
                        ui.OnCombineSuccess(itemIndex, itemType, itemID);
                    }
                    break;
                case StoneComposeResult.SCR_HasMaxLevelStone:
                    MessageBoxManager.Instance.MessageLabel("合成宝石已到最高级，无法继续合成");
                    break;
                case StoneComposeResult.SCR_NotEnoughMoney:
                    MessageBoxManager.Instance.MessageLabel("金币不足，无法合成");
                    break;
                case StoneComposeResult.SCR_Unknown:
                    MessageBoxManager.Instance.MessageLabel("系统错误");
                    break;
            }
        }

        #endregion


        #region 副本相关
        /// <summary>
        /// Plays fight-result replays one at a time. Each result gets a new ID and a
        /// ShowFightResultHandler stored in mShowFightResultHandlers. If no replay is running, it
        /// hides all open UI, marks one as running and starts the render with the handler's
        /// callback. If one is already running, the handler is added to
        /// mWaitingShowFightResultHandlers instead. This method only sets mIsShowingFightResult;
        /// clearing it is not done here.
        /// </summary>
        public void onShowFightResult(ShowFightResult result)
        {
            // Pre-increment means the first result gets ID 1, and every call gets a new key for
            // the handler table.
            ulong id = ++mShowFightResultID;

            // Queued replays all keep the map ID saved when the first replay started, not the
            // current map, so each handler records the map that was in use before any replay
            // began.
            int oldMapID = SceneManager.Instance.CurMapID;

            if (mIsShowingFightResult)
            {
                oldMapID = mShowwingFightResultOldMapID;
            }
            else
            {
                mShowwingFightResultOldMapID = oldMapID;
            }

            ShowFightResultHandler processer = new ShowFightResultHandler();
            processer.mResult = result;
            processer.mID = id;
            processer.mOldMapID = oldMapID;

            // Indexer assignment, so a reused ID would replace the earlier handler rather than
            // throw.
            mShowFightResultHandlers[id] = processer;

            if (mIsShowingFightResult)
            {
                mWaitingShowFightResultHandlers.Add(processer);
            }
            else
            {
                // UI is hidden only for a replay that starts immediately; queued ones skip this
                // step.
                UIManager.Instance.HideAllOpenedUi();

                mIsShowingFightResult = true;
                GameClient.Instance.MyDungeon.m_FightRender.mShowingFightResult = result;

                GameClient.Instance.MyDungeon.m_FightRender.StartPlay(result.mFightResult, processer.onCallback, result.mMapID, eFightType.T_Show);

            }
        }

        /// <summary>
        /// Fills the cache that getDungeonRewardInfo reads, replacing any earlier entry for the
        /// same dungeon, then shows the info in MobYXFBUI if it is visible.
        /// </summary>
        public void onGetDungeonRewardInfo(DungeonRewardInfo info)
        {
            mDungeonRewardInfos[info.mDungeonID] = info;

            if (UIManager.Instance.isVisible("MobYXFBUI"))
            {
                MobYXFBUI ui = UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;
                ui.ShowDungeonInfo(info);
            }
        }
        #endregion


        #region 排名相关
        void onGetTopSystemType(Dictionary<TopSystemType, List<TopType> > info)
        {
        }

        /// <summary>
        /// Stores ranking data in a two-level map, by system type and then by top type, creating
        /// the inner dictionary the first time a system type appears. New data for the same pair
        /// replaces the old.
        /// </summary>
        void onGetTopSystemData(TopSystemData data)
        {
            if (mTopSystems.ContainsKey(data.mSystemType))
            {
                mTopSystems[data.mSystemType][data.mType] = data;
            }
            else
            {
                Dictionary<TopType, TopSystemData> topSystemData = new Dictionary<TopType,TopSystemData>();
                topSystemData[data.mType] = data;

                mTopSystems[data.mSystemType] = topSystemData;
            }

            // The ranking window is refreshed whenever getwindowui returns it, without a
            // visibility check like other handlers use.
            MobRankingUI ui = UIManager.Instance.getwindowui("MobRankingUI") as MobRankingUI;
            if (ui != null)
            {
                ui.DisplayTopSystem(data.mSystemType, data.mType);
            }
        }
        #endregion


        /// <summary>
        /// Only ID 100 is handled, opening "MobEmployUI"; any other ID is ignored.
        /// </summary>
        void onOpenUI(OpenUIData data)
        {
            if (data.mId == 100)
            {
                UIManager.Instance.OpenUi("MobEmployUI", false);
            }
        }

        /// <summary>
        /// Stores the cooldown and count, and computes an absolute end time in seconds so the
        /// remaining time can be worked out later by comparison, then updates the dungeon window if
        /// it is visible.
        /// </summary>
        void onGetDungeonColdDown(OnGetDungeonColdDownData data)
        {
            DungeonTime = data.colddown;
            DungeonCount = data.point;
            // Subtracts a fixed tick offset from DateTime.Now.Ticks, divides by 10,000,000 ticks
            // per second to get whole seconds, and adds the cooldown. It uses local time, so the
            // end time follows the device clock.
            DungeonOverTime = (int)((DateTime.Now.Ticks - 621355968000000000L) / 10000000L + DungeonTime);

            if (UIManager.Instance.isVisible("MobDungeonSao"))
            {
                InitMobDungeonSao ui = UIManager.Instance.getwindowui("MobDungeonSao") as InitMobDungeonSao;
                if (ui != null)
                {
                    ui.setDungeonCount();
                    ui.UpdateTili();
                }
            }
        }
	}
}
