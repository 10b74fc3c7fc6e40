/*
 * Handles server replies for the trade and escort feature and for action notices, and sends notice
 * requests through the shared Instance. Each handler receives a list of TextProtocolData and reads
 * a status or payload at fixed positions. It then shows a message label and updates a window only
 * when UIManager reports that window visible and the lookup returns it. State shared across calls
 * lives on UIManager: ApplyEscortorName carries an inviter's name from the invite box to its
 * callback. mActionNoticeList holds the notices newest first, with mNumber kept in step with the
 * list length.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

namespace ObneTra
{
    public partial class GameClient
    {
        /// <summary>
        /// Element 0 is skipped, and BuddhistSutraInfo reads from index 1 onward. The parsed info
        /// is dropped when MobBuddhistUI is not visible.
        /// </summary>
        private void onGetBuddhistSutraInfo(string name, List<TextProtocolData> dataList)
        {
            int offset = 1;
            BuddhistSutraInfo buddhiInfo = new BuddhistSutraInfo(dataList, ref offset);

            if (UIManager.Instance.isVisible("MobBuddhistUI"))
            {
                MobBuddhistUI mobui = UIManager.Instance.getwindowui("MobBuddhistUI") as MobBuddhistUI;
                if (mobui)
                {
                    mobui.mInfo = buddhiInfo;
                    mobui.DisplayInfo();
                }
            }
        }

        private void onStartBuddhistSutra(string name, List<TextProtocolData> dataList)
        {
            // Each known status gets its own label. Only status 1 also swaps windows, closing
            // MobGoToWestUI and opening MobBuddhistUI. Unlisted codes show nothing.
            int status = (int)dataList[1].mValue;
            if (status == -1) MessageBoxManager.Instance.MessageLabel("系统错误");
            else if (status == 3) MessageBoxManager.Instance.MessageLabel("今日的贸易次数已用尽");
            else if (status == 0) MessageBoxManager.Instance.MessageLabel("等级不足");
            else if (status == 2) MessageBoxManager.Instance.MessageLabel("贸易中......");
            else if (status == 1)
            {
                MessageBoxManager.Instance.MessageLabel("贸易开始");
                UIManager.Instance.CloseUi("MobGoToWestUI");
                UIManager.Instance.OpenUi("MobBuddhistUI", true);
            }
            else if (status == 14)
            {
                MessageBoxManager.Instance.MessageLabel("护送开始");
            }
        }

        private void onRobBuddhistSutra(string name, List<TextProtocolData> dataList)
        {
            int status = (int)dataList[1].mValue;
            // The status is cast to BuddhistSutraProtocol. Only the six results listed get a
            // label, so any other result, BSP_Ok included, shows nothing here.
            BuddhistSutraProtocol result = (BuddhistSutraProtocol)status;
            if (result == BuddhistSutraProtocol.BSP_Unknown) MessageBoxManager.Instance.MessageLabel("系统错误");
            else if (result == BuddhistSutraProtocol.BSP_RobTimeOver) MessageBoxManager.Instance.MessageLabel("今天的拦截次数已用尽");
            else if (result == BuddhistSutraProtocol.BSP_TargetRobOver) MessageBoxManager.Instance.MessageLabel("目标已被抢光了");
            else if (result == BuddhistSutraProtocol.BSP_RobColdDown) MessageBoxManager.Instance.MessageLabel("冷却中，请稍后再拦截吧");
            else if (result == BuddhistSutraProtocol.BSP_NotNeed) MessageBoxManager.Instance.MessageLabel("无法拦截自己");
            else if (result == BuddhistSutraProtocol.BSP_EscortorCancel) MessageBoxManager.Instance.MessageLabel("无法拦截你护送的玩家");
        }

        private void onApplyToEscort(string name, List<TextProtocolData> dataList)
        {
            // Element 0 tells the two message kinds apart. "Apply" carries the status of an invite
            // this player sent. "Invite" carries, at index 1, the name of a player asking this one
            // to escort.
            string type = (string)dataList[0].mValue;
            if (type == "Apply" )
            {
                int status = (int)dataList[1].mValue;
                if (status == -1) MessageBoxManager.Instance.MessageLabel("系统错误");
                else if (status == 2) MessageBoxManager.Instance.MessageLabel("贸易中，无法邀请");
                else if (status == 1) MessageBoxManager.Instance.MessageLabel("邀请已发送");
                else if (status == 11)
                {
                    MessageBoxManager.Instance.MessageLabel("已有护送者，无法再邀请另外的护送者");
                }
                else if (status == 7)
                {
                    MessageBoxManager.Instance.MessageLabel("好友不在线，无法接受邀请");
                }
                else if (status == 6)
                {
                    MessageBoxManager.Instance.MessageLabel("好友今天的护送次数已用尽，无法接受邀请");
                }          
      
            }
            else if (type == "Invite")
            {
                string name_ = (string)dataList[1].mValue;
                // The name is stored on UIManager because the box callback receives no name. The
                // callback reads it when clicked, so it answers for whichever invite was stored
                // last.
                UIManager.Instance.ApplyEscortorName = name_;

                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = name_ + "邀请你护送贸易，是否接受邀请？";
                info.callback = ProcessBoxCallBackByEscortor;
                info.type = MessageBoxType.MB_BothWithoutSel;
                MessageBoxManager.Instance.MessageBox(info);
            }
        }

        /// <summary>
        /// Passes the stored inviter name and whether OK was pressed to agreeEscortor. The isSelect
        /// argument is ignored.
        /// </summary>
        public void ProcessBoxCallBackByEscortor(bool IsClickOk, bool isSelect)
        {
            if (IsClickOk)
            {
                agreeEscortor(UIManager.Instance.ApplyEscortorName, true);
            }
            else
            {
                agreeEscortor(UIManager.Instance.ApplyEscortorName, false);
            }
        }

        private void onAgreeToEscort(string name, List<TextProtocolData> dataList)
        {
            // The status is at index 1. For codes 9, 1 and 10 the other player's name follows at
            // index 2, while -1 carries no name.
            int status = (int)dataList[1].mValue;
            if (status == -1) MessageBoxManager.Instance.MessageLabel("系统错误");
            else if (status == 9)
            {
                string sendername_ = (string)dataList[2].mValue;
                MessageBoxManager.Instance.MessageLabel("你接受了" + sendername_ + "的邀请");
            }
            else if (status == 1)
            {
                string sendername_ = (string)dataList[2].mValue;
                MessageBoxManager.Instance.MessageLabel(sendername_ + "接受了你的邀请");
            }
            else if (status == 10)
            {
                string sendername_ = (string)dataList[2].mValue;
                MessageBoxManager.Instance.MessageLabel(sendername_ + "拒绝了你的邀请");
            }
        }

        private void onClearRobColdDown(string name, List<TextProtocolData> dataList)
        {
            // Unlike the other replies, the result sits at index 0.
            int status = (int)dataList[0].mValue;
            BuddhistSutraProtocol result = (BuddhistSutraProtocol)status;
            if (result == BuddhistSutraProtocol.BSP_NotEnoughGoldMoney) MessageBoxManager.Instance.MessageLabel("钻石不足");
            else if (result == BuddhistSutraProtocol.BSP_NotNeed) MessageBoxManager.Instance.MessageLabel("当前可以拦截，不需要清除冷却时间");
            else if (result == BuddhistSutraProtocol.BSP_Ok)
            {
                MessageBoxManager.Instance.MessageLabel("清除拦截冷却时间成功");
                // On success only the cached cooldown is zeroed, and only if MobBuddhistUI is
                // visible. The window is not redrawn here.
                if (UIManager.Instance.isVisible("MobBuddhistUI"))
                {
                    MobBuddhistUI mobui = UIManager.Instance.getwindowui("MobBuddhistUI") as MobBuddhistUI;
                    if (mobui)
                    {
                        mobui.mInfo.mRobColdDown = 0;
                    }
                }
            }
        }

        private void onBuddhistSpeedUp(string name, List<TextProtocolData> dataList)
        {
            
           
        }

        private void onRefreshEnvoy(string name, List<TextProtocolData> dataList)
        {
            // On result 1, index 2 is the new envoy type, used directly as an index into
            // EnvoyInfo.g_envoyname. Index 3 goes to mNextNeedGoldMoney.
            int result = (int)dataList[1].mValue;
            if (result == 12) MessageBoxManager.Instance.MessageLabel("钻石不足，无法刷新");
            else if (result == 13) MessageBoxManager.Instance.MessageLabel("使者已经是唐僧了，无法继续刷新");
            else if (result == 1)
            {
                int type = (int)dataList[2].mValue;
                int nextneedGoldMoney = (int)dataList[3].mValue;
                MessageBoxManager.Instance.MessageLabel("你刷新了使者-" + EnvoyInfo.g_envoyname[type]);

                if (UIManager.Instance.isVisible("MobGoToWestUI"))
                {
                    MobGoToWestUI mobui = UIManager.Instance.getwindowui("MobGoToWestUI") as MobGoToWestUI;
                    if (mobui)
                    {
                        // Only the type and the next cost change; the other cached envoy fields
                        // keep their values.
                        mobui.mEnvoyInfo.mType = type;
                        mobui.mEnvoyInfo.mNextNeedGoldMoney = nextneedGoldMoney;
                        mobui.DisplayEnvoy();
                    }
                }
            }
        }

        private void onGetRobPlayerList(string name, List<TextProtocolData> dataList)
        {
            int status = (int)dataList[1].mValue;
            if (status == -1) MessageBoxManager.Instance.MessageLabel("系统错误");
            else if (status == 15) MessageBoxManager.Instance.MessageLabel("目标贸易已结束");
            else if (status == 1 && UIManager.Instance.isVisible("MobBuddhistUI"))
            {
                // Reached only when status is 1 and MobBuddhistUI is visible. The list starts at
                // index 2, right after the status.
                int offset = 2;
                MobBuddhistUI mobui = UIManager.Instance.getwindowui("MobBuddhistUI") as MobBuddhistUI;

                RobPlayerList robList = new RobPlayerList(dataList, ref offset);
                if (mobui)
                {
                    mobui.mRobList = robList;
                    mobui.OpenChildUI();
                }
            }
        }

        private void onGetEnvoyInfo(string name, List<TextProtocolData> dataList)
        {
            int offset = 1;
            // Parsing starts at index 1, skipping element 0. The result is kept only when
            // MobGoToWestUI is visible.
            EnvoyInfo envoyInfo = new EnvoyInfo(dataList, ref offset);

            if (UIManager.Instance.isVisible("MobGoToWestUI"))
            {
                 MobGoToWestUI mobui = UIManager.Instance.getwindowui("MobGoToWestUI") as MobGoToWestUI;
                if (mobui)
                {
                    mobui.mEnvoyInfo = envoyInfo;
                    mobui.DisplayEnvoy();
                }
            }
        }

        private void onGetEscortorList(string name, List<TextProtocolData> dataList)
        {
            // The status is at index 0 and the friend list starts at index 1. No other status
            // shows anything.
            int status = (int)dataList[0].mValue;
            if (status == 1)
            {
                int offset = 1;
                EscortorFriendList friendList = new EscortorFriendList(dataList, ref offset);

                // Unlike the other window updates, there is no visibility check here; the lookup
                // alone decides whether the list is shown.
                MobGoToWestUI mobui = UIManager.Instance.getwindowui("MobGoToWestUI") as MobGoToWestUI;
                if (mobui)
                {
                    mobui.mFriendList = friendList;
                    mobui.DisplayFriend();
                }
            }
        }
        public void getActionNoticeInfo()
        {
            // Sends a bare request with no arguments; the stored notice list is not changed here.
            TextProtocol protocol = new TextProtocol("C2S_GetActionNoticeInfo");
            Instance.sendTextProtocol(protocol);
        }
        public void readActionNoticeInfo(int nIndex)
        {
            TextProtocol protocol = new TextProtocol("C2S_ReadActionNoticeInfo");
            protocol.push((int)(nIndex));
            Instance.sendTextProtocol(protocol);
        }
        public void deleteActionNoticeInfo(int nIndex)
        {
            TextProtocol protocol = new TextProtocol("C2S_DeleteActionNoticeInfo");
            protocol.push((int)(nIndex));
            Instance.sendTextProtocol(protocol);
        }
        private void onGetActionNoticeInfo(string name, List<TextProtocolData> dataList)
        {
            // Replaces the whole stored notice list with the one parsed from index 0. It then lets
            // the main window recheck for new notices.
            int offset = 0;
            ActionNoticeList noticelist = new ActionNoticeList(dataList, ref offset);

            UIManager.Instance.mActionNoticeList = noticelist;
            checkNewActionNoticeInfo();
        }
        private void onReadActionNoticeInfo(string name, List<TextProtocolData> dataList)
        {
            // The index is used directly as a position in mList, so it must match the order the
            // client holds. The entry is flagged read in place.
            int nIndex = (int)dataList[0].mValue;
            UIManager.Instance.mActionNoticeList.mList[nIndex].mIsRead = true;
            checkNewActionNoticeInfo();
        }
        private void onUpdateActionNoticeInfo(string name, List<TextProtocolData> dataList)
        {
            int offset = 0;
            ActionNoticeInfo noticeinfo = new ActionNoticeInfo(dataList, ref offset);
            // New notices go in at index 0, so index 9 holds the oldest. At ten or more, the
            // oldest is dropped and mNumber stays the same; otherwise mNumber grows by one. With
            // ten notices held, a new one evicts the tenth and the list stays at ten.
            if (UIManager.Instance.mActionNoticeList.mNumber >= 10)
               UIManager.Instance.mActionNoticeList.mList.RemoveAt(9);
            else
               UIManager.Instance.mActionNoticeList.mNumber++;

            UIManager.Instance.mActionNoticeList.mList.Insert(0, noticeinfo);
            checkNewActionNoticeInfo();
        }
        private void onDeleteActionNoticeInfo(string name, List<TextProtocolData> dataList)
        {
            int nIndex = (int)dataList[0].mValue;
            // mNumber is decremented along with the RemoveAt so it stays equal to the list length.
            // The offline message window is redrawn only when it is visible.
            UIManager.Instance.mActionNoticeList.mNumber--;
            UIManager.Instance.mActionNoticeList.mList.RemoveAt(nIndex);

            if (UIManager.Instance.isVisible("MobOfflineMsgUI"))
            {
                MobOfflineMsgUI mobui = UIManager.Instance.getwindowui("MobOfflineMsgUI") as MobOfflineMsgUI;
                if (mobui) mobui.DisplayWindow();
            }

            checkNewActionNoticeInfo();
        }
        /// <summary>
        /// Every notice handler ends here. It asks MobMainUI to recheck only when that window is
        /// visible.
        /// </summary>
        private void checkNewActionNoticeInfo()
        {
            if (UIManager.Instance.isVisible("MobMainUI"))
            {
                MobMainUi mobui = UIManager.Instance.getwindowui("MobMainUI") as MobMainUi;
                if (mobui) mobui.CheckNewNoticeMail();
            }
        }

        public delegate bool POnShowFightResultCallback(string param);
    }
}
