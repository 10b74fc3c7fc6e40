/*
 * A singleton that stores chat messages and draws them into NGUI layouts. onChat trims every list
 * to its cap, stores the message, and, if the main or chat window is visible and its layout is
 * set, appends a rendered row at once. updateTotalMainUiChat and updateTotalChatUiChat redraw
 * those layouts from the stored lists. Channel numbers select lists: 1 friend or private, 2 tong,
 * 3 system, 4 act, while every message also enters mWorldMessage, so channel 0 works as the
 * all-messages view. Player names are drawn as link markup of the form
 * {Player:name;index;level;vip}name{-}. The layout fields must be assigned from outside before any
 * drawing; onChat checks them for null, the redraw methods do not.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using ObneTra;

namespace ObneTra
{
    public class MobChatManager
    {
        /// <summary>
        /// Created on first access, with no locking, and never reset by this class.
        /// </summary>
        static MobChatManager m_self = null;
        public static MobChatManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new MobChatManager();
                }
                return m_self;
            }
        }

        /// <summary>
        /// One stored message. Being a struct, every list holds its own copy, so changing an entry
        /// in one list does not change the others.
        /// </summary>
        public struct mChatInfo
        {
            public int mChannel;
            public string mChannelName;
            public string mPlayerName;
            /// <summary>
            /// isLink draws mPlayerName as a clickable player link. isChannelLink means the
            /// channel-name field holds the player name and is drawn as the link instead.
            /// </summary>
            public bool isLink;
            public bool isChannelLink;
            public int mPlayerIndex;
            public int mPlayerLevel;
            public int mPlayerVipLevel;
            public string mMessage;
            public bool isPrivate;
        }
        /// <summary>
        /// Points at whichever channel list updateTotalChatUiChat last selected, and stays null
        /// until that method picks one.
        /// </summary>
        public List<mChatInfo> mChatMessage;
        public List<mChatInfo> mMainUiChatMessage = new List<mChatInfo>();
        public List<mChatInfo> mWorldMessage = new List<mChatInfo>();
        public List<mChatInfo> mFriendMessage = new List<mChatInfo>();
        public List<mChatInfo> mTongMessage = new List<mChatInfo>();
        public List<mChatInfo> mSystemMessage = new List<mChatInfo>();
        public List<mChatInfo> mActMessage = new List<mChatInfo>();
        /// <summary>
        /// Row targets for the main window, the chat window and the raid log; onRaid draws into
        /// mDungeonRaidLayout without a null check.
        /// </summary>
        public NGUILayout mMainUiChatLayout;
        public NGUILayout mChatUiChatLayout;
        public NGUILayout mDungeonRaidLayout;
        public int mCurSelChannel;
        public bool isFromFriendUI = false;
        /// <summary>
        /// Caps used by onChat's trimming: the main window list keeps 3 messages and each chat
        /// channel list keeps 30.
        /// </summary>
        public int mMaxNumberInMainUiChat = 3;
        public int mMaxNumberInChatUiChat = 30;
        /// <summary>
        /// Empty until the first private message arrives. onChat then stores that sender and does
        /// not overwrite it while it is non-empty.
        /// </summary>
        public string mCurPrivateChatPlayer = string.Empty;

        /// <summary>
        /// Adds one row per stored main-window message without clearing the layout first, unlike
        /// updateTotalChatUiChat.
        /// </summary>
        public void updateTotalMainUiChat()
        {
            foreach (mChatInfo mMessage in mMainUiChatMessage)
            {
                mMainUiChatLayout.BeginHorizontal(25);
                // System rows show channel and text only. Other rows add the player name in
                // [ffd130] colour.
                if (mMessage.mChannel == 3)
                {
                    mMainUiChatLayout.Label(mMessage.mChannelName + mMessage.mMessage, "[e5f3f2]", -5);
                }
                else
                {
                    // The VIP tag appears only at level 5 or above. For example, level 4, or the
                    // -1 used by the short onChat overload, shows no tag.
                    if (5 <= mMessage.mPlayerVipLevel)
                    {
                        mMainUiChatLayout.Label(mMessage.mChannelName + "[ffd130]" + mMessage.mPlayerName + "[ff7f32]<VIP" + mMessage.mPlayerVipLevel.ToString() + ">[-][-]" + mMessage.mMessage, "[e5f3f2]", -5);
                    }
                    else
                    {
                        mMainUiChatLayout.Label(mMessage.mChannelName + "[ffd130]" + mMessage.mPlayerName + "[-]" + mMessage.mMessage, "[e5f3f2]", -5);
                    }
                }
                mMainUiChatLayout.EndHorizontal();
            }
        }

        public void updateTotalChatUiChat()
        {
            // Maps the selected tab to a list. An unknown value keeps whatever list was selected
            // before.
            switch (mCurSelChannel)
            {
                // Tab 0 shows mWorldMessage, which holds messages from every channel.
                case 0:
                    {
                        mChatMessage = mWorldMessage;
                    }
                    break;
                case 1:
                    {
                        mChatMessage = mFriendMessage;
                    }
                    break;
                case 2:
                    {
                        mChatMessage = mTongMessage;
                    }
                    break;
                case 3:
                    {
                        mChatMessage = mSystemMessage;
                    }
                    break;
                case 4:
                    {
                        mChatMessage = mActMessage;
                    }
                    break;
                default:
                    break;
            }
            // The chat window is cleared and rebuilt from the selected list.
            mChatUiChatLayout.ClearLayout();
            foreach (mChatInfo mMessage in mChatMessage)
            {
                // Rows are 45 high with 30-high lines here, against 25 in the main window.
                mChatUiChatLayout.BeginHorizontal(45);
                mChatUiChatLayout.SetLineHeight(30);
                if (mMessage.mChannel == 3)
                {
                    if (mMessage.mPlayerName != string.Empty)
                    {
                        mChatUiChatLayout.Label(mMessage.mChannelName, "[EE82EE]", -5);
                        // System text is split on each case-insensitive occurrence of the player
                        // name. Regex.Escape makes the name match literally. For example, "Bob
                        // won, congrats Bob" with name "Bob" splits into "", " won, congrats ", ""
                        // and draws link, text, link.
                        string[] result = Regex.Split(mMessage.mMessage, Regex.Escape(mMessage.mPlayerName), RegexOptions.IgnoreCase);
                        for (int i = 0; i < result.Length; i++)
                        {
                            // A bare colour-close piece is skipped along with its link. An empty
                            // piece (a name at the very start) adds no text but keeps its link.
                            if (result[i] != "[-]")
                            {
                                if (result[i] != string.Empty)
                                {
                                    mChatUiChatLayout.Label(result[i], string.Empty, -5);
                                }
                                // A link goes after every piece except the last, so a name
                                // occurring k times yields k links.
                                if (i != result.Length - 1)
                                {
                                    string message = "{Player:" + mMessage.mPlayerName + ";" + mMessage.mPlayerIndex.ToString() + ";" + mMessage.mPlayerLevel.ToString() + ";" + mMessage.mPlayerVipLevel.ToString() + "}" + mMessage.mPlayerName + "{-}";
                                    mChatUiChatLayout.Link(message, "[ffd130]", -5);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A system row with no player name is drawn as one plain label.
                        mChatUiChatLayout.Label(mMessage.mChannelName + mMessage.mPlayerName + " " + mMessage.mMessage, "[e5f3f2]", -5);
                    }
                }
                else
                {
                    // Here the channel name is the clickable player name, and the player-name
                    // field is shown as plain text after it.
                    if (mMessage.isChannelLink == true)
                    {
                        string linkString = "{Player:" + mMessage.mChannelName + ";" + mMessage.mPlayerIndex.ToString() + ";" + mMessage.mPlayerLevel.ToString() + ";" + mMessage.mPlayerVipLevel.ToString() + "}" + mMessage.mChannelName + "{-}";
                        mChatUiChatLayout.Link(linkString, "[ffd130]", -5);
                        if (5 <= mMessage.mPlayerVipLevel)
                        {
                            mChatUiChatLayout.Label( "[ff7f32]<VIP" + mMessage.mPlayerVipLevel.ToString() + ">[-] " +  mMessage.mPlayerName + " " + mMessage.mMessage, "[EE82EE]", -5);
                        }
                        else
                        {
                            mChatUiChatLayout.Label(" " + mMessage.mPlayerName + " " + mMessage.mMessage, "[EE82EE]", -5);
                        }
                    }
                    else
                    {
                        if (mMessage.isLink == true)
                        {
                            // Private rows draw the channel and message in [EE82EE]. Other linked
                            // rows leave the channel uncoloured and the message in [e5f3f2].
                            if (mMessage.isPrivate)
                            {
                                mChatUiChatLayout.Label(mMessage.mChannelName, "[EE82EE]", -5);
                                string message = "{Player:" + mMessage.mPlayerName + ";" + mMessage.mPlayerIndex.ToString() + ";" + mMessage.mPlayerLevel.ToString() + ";" + mMessage.mPlayerVipLevel.ToString() + "}" + mMessage.mPlayerName + "{-}";
                                mChatUiChatLayout.Link(message, "[ffd130]", -5);
                                if (5 <= mMessage.mPlayerVipLevel)
                                {
                                    mChatUiChatLayout.Label("[ff7f32]<VIP" + mMessage.mPlayerVipLevel.ToString() + ">[-] " + mMessage.mMessage, "[EE82EE]", -5);
                                }
                                else
                                {
                                    mChatUiChatLayout.Label(" " + mMessage.mMessage, "[EE82EE]", -5);
                                }
                            }
                            else
                            {
                                mChatUiChatLayout.Label(mMessage.mChannelName, string.Empty, -5);
                                string message = "{Player:" + mMessage.mPlayerName + ";" + mMessage.mPlayerIndex.ToString() + ";" + mMessage.mPlayerLevel.ToString() + ";" + mMessage.mPlayerVipLevel.ToString() + "}" + mMessage.mPlayerName + "{-}";
                                mChatUiChatLayout.Link(message, "[ffd130]", -5);
                                if (5 <= mMessage.mPlayerVipLevel)
                                {
                                    mChatUiChatLayout.Label("[ff7f32]<VIP" + mMessage.mPlayerVipLevel.ToString() + ">[-] " + mMessage.mMessage, "[e5f3f2]", -5);
                                }
                                else
                                {
                                    mChatUiChatLayout.Label( " " + mMessage.mMessage, "[e5f3f2]", -5);
                                }
                            }
                        }
                        else
                        {
                            // Without links, channel, name and message are joined into one label.
                            mChatUiChatLayout.Label(mMessage.mChannelName + mMessage.mPlayerName + " " + mMessage.mMessage, "[e5f3f2]", -5);
                        }
                    }
                }
                mChatUiChatLayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Raid text is appended as one uncoloured row and is not stored in any list, so neither
        /// redraw method shows it.
        /// </summary>
        public void onRaid(string text)
        {
            mDungeonRaidLayout.BeginHorizontal(25);
            mDungeonRaidLayout.Label(text, string.Empty, -5);
            mDungeonRaidLayout.EndHorizontal();
        }

        /// <summary>
        /// The short form sends no links and -1 for index, level and VIP, so no VIP tag is ever
        /// drawn for these messages.
        /// </summary>
        public void onChat(int nChannel, string channelname, string name, string message)
        {
            onChat(nChannel, channelname, name, message, false, false, -1, -1, -1);
        }

        /// <summary>
        /// The same as the full form, with isChannelLink false.
        /// </summary>
        public void onChat(int nChannel, string channelname, string name, string message, bool isLink, int index, int nLevel, int nVipLevel)
        {
            onChat(nChannel, channelname, name, message, isLink, false, index, nLevel, nVipLevel);
        }
        public void onChat(int nChannel, string channelname, string name, string message, bool isLink, bool isChannelLink, int index, int nLevel, int nVipLevel)
        {
            // Each list is trimmed by one oldest entry once it reaches its cap, whether or not
            // this message goes into it. Lists therefore stay within the cap after the add. For
            // example, 30 world messages become 29, then 30 again after the add.
            if (mMainUiChatMessage.Count >= mMaxNumberInMainUiChat)
            {
                mMainUiChatMessage.RemoveAt(0);
            }

            if (mWorldMessage.Count >= mMaxNumberInChatUiChat)
            {
                mWorldMessage.RemoveAt(0);
            }

            if (mFriendMessage.Count >= mMaxNumberInChatUiChat)
            {
                mFriendMessage.RemoveAt(0);
            }

            if (mTongMessage.Count >= mMaxNumberInChatUiChat)
            {
                mTongMessage.RemoveAt(0);
            }

            if (mSystemMessage.Count >= mMaxNumberInChatUiChat)
            {
                mSystemMessage.RemoveAt(0);
            }

            if (mActMessage.Count >= mMaxNumberInChatUiChat)
            {
                mActMessage.RemoveAt(0);
            }
            mChatInfo info;
            info = new mChatInfo();
            info.mChannel = nChannel;
            info.isLink = isLink;
            info.isChannelLink = isChannelLink;
            info.mChannelName = channelname;
            info.mPlayerName = name;
            info.mMessage = message;
            info.mPlayerIndex = index;
            info.mPlayerLevel = nLevel;
            info.mPlayerVipLevel = nVipLevel;
            // isPrivate just mirrors channel 1, which the redraw method uses in place of the
            // channel number.
            if(nChannel == 1)
            {
                info.isPrivate = true;
            }
            else
            {
                info.isPrivate = false;
            }
            // Every message enters the world list whatever its channel, which is what makes tab 0
            // an all-channel view.
            mWorldMessage.Add(info);
            switch (nChannel)
            {
                case 1:
                    {
                        mFriendMessage.Add(info);
                        // Only the first private partner is recorded. With isChannelLink the
                        // sender's name is in channelname, so that field is stored instead of
                        // name.
                        if (mCurPrivateChatPlayer == string.Empty)
                        {
                            if (isChannelLink)
                            {
                                mCurPrivateChatPlayer = channelname;
                            }
                            else
                            {
                                mCurPrivateChatPlayer = name;
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        mTongMessage.Add(info);
                    }
                    break;
                case 3:
                    {
                        mSystemMessage.Add(info);
                    }
                    break;
                case 4:
                    {
                        mActMessage.Add(info);
                    }
                    break;
                // Channel 0 and any other unlisted value are stored only in the world and
                // main-window lists.
                default:
                    {
                    }
                    break;
            }
            // The main window list gets every message, trimmed to 3 above.
            mMainUiChatMessage.Add(info);
            // Live drawing happens only when the window is shown and its layout is set. Otherwise
            // the message waits in the lists for a full redraw.
            if (true == UIManager.Instance.isVisible("MobMainUI"))
            {
                MobMainUi mainUi = UIManager.Instance.getwindowui("MobMainUI") as MobMainUi;
                if (null != mainUi && null != mMainUiChatLayout)
                {
                    mMainUiChatLayout.BeginHorizontal(25);
                    // Live main-window rows give channel 1 a separate [EE82EE] format, while
                    // updateTotalMainUiChat draws channel 1 like other player rows. A redrawn row
                    // can therefore differ from the live one.
                    if (nChannel == 1 )
                    {
                        if (5 <= nVipLevel)
                        {
                            mMainUiChatLayout.Label(channelname + "[ff7f32]<VIP" + nVipLevel.ToString() + ">[-] " + name + message, "[EE82EE]", -5);
                        }
                        else
                        {
                            mMainUiChatLayout.Label(channelname + " " + name + message, "[EE82EE]", -5);
                        }
                       
                    }
                    else if (nChannel == 3)
                    {
                        mMainUiChatLayout.Label(channelname + message, "[e5f3f2]", -5);
                    }
                    else
                    {
                        if (5 <= nVipLevel)
                        {
                            mMainUiChatLayout.Label(channelname + "[ffd130]" + name + "[ff7f32]<VIP" + nVipLevel.ToString() + ">[-][-] " + message, "[e5f3f2]", -5);
                        }
                        else
                        {
                            mMainUiChatLayout.Label(channelname + "[ffd130]" + name + "[-] " + message, "[e5f3f2]", -5);
                        }                      
                    }
                    mMainUiChatLayout.EndHorizontal();
                }
            }
            // The row is appended live only if the open tab is this message's channel or tab 0,
            // matching which lists received it.
            if (mCurSelChannel == nChannel || mCurSelChannel == 0)
            {
                if (true == UIManager.Instance.isVisible("MobChatUI"))
                {
                    MobChatUI chatUi = UIManager.Instance.getwindowui("MobChatUI") as MobChatUI;
                    if (null != chatUi && null != mChatUiChatLayout)
                    {
                        mChatUiChatLayout.BeginHorizontal(45);
                        mChatUiChatLayout.SetLineHeight(30);
                        if (nChannel == 3)
                        {
                            if (name != string.Empty)
                            {
                                mChatUiChatLayout.Label(channelname, "[EE82EE]", -5);
                                // The same split-and-link drawing as in updateTotalChatUiChat,
                                // using the call arguments instead of a stored entry.
                                string[] result = Regex.Split(message, Regex.Escape(name), RegexOptions.IgnoreCase);
                                for (int i = 0; i < result.Length; i++)
                                {
                                    if (result[i] != "[-]")
                                    {
                                        if (result[i] != string.Empty)
                                        {
                                            mChatUiChatLayout.Label(result[i], string.Empty, -5);
                                        }
                                        if (i != result.Length - 1)
                                        {
                                            // This local is the link markup string, not a stored
                                            // message.
                                            string mMessage = "{Player:" + name + ";" + index.ToString() + ";" + nLevel.ToString() + ";" + nVipLevel.ToString() + "}" + name + "{-}";
                                            mChatUiChatLayout.Link(mMessage, "[ffd130]", -5);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                mChatUiChatLayout.Label(channelname + name + " " + message, "[e5f3f2]", -5);
                            }
                        }
                        else
                        {
                            if (isChannelLink == true)
                            {
                                string linkString = "{Player:" + channelname + ";" + index.ToString() + ";" + nLevel.ToString() + ";" + nVipLevel.ToString() + "}" + channelname + "{-}";
                                mChatUiChatLayout.Link(linkString, "[ffd130]", -5);
                                if (5 <= nVipLevel)
                                {
                                    mChatUiChatLayout.Label("[ff7f32]<VIP" + nVipLevel.ToString() + ">[-] " + name + " " + message, "[EE82EE]", -5);
                                }
                                else
                                {
                                    mChatUiChatLayout.Label(name + " " + message, "[EE82EE]", -5);
                                }
                            }
                            else
                            {
                                if (isLink == true)
                                {
                                    // Channel 1 here plays the role of isPrivate in the redraw
                                    // path, so live and redrawn private rows get the same colours.
                                    if (nChannel == 1)
                                    {
                                        mChatUiChatLayout.Label(channelname, "[EE82EE]", -5);
                                        string linkString = "{Player:" + name + ";" + index.ToString() + ";" + nLevel.ToString() + ";" + nVipLevel.ToString() + "}" + name + "{-}";
                                        mChatUiChatLayout.Link(linkString, "[ffd130]", -5);
                                        if (5 <= nVipLevel)
                                        {
                                            mChatUiChatLayout.Label("[ff7f32]<VIP" + nVipLevel.ToString() + ">[-] " + message, "[EE82EE]", -5);
                                        }
                                        else
                                        {
                                            mChatUiChatLayout.Label(" " + message, "[EE82EE]", -5);
                                        }
                                    }
                                    else
                                    {
                                        mChatUiChatLayout.Label(channelname, string.Empty, -5);
                                        string linkString = "{Player:" + name + ";" + index.ToString() + ";" + nLevel.ToString() + ";" + nVipLevel.ToString() + "}" + name + "{-}";
                                        mChatUiChatLayout.Link(linkString, "[ffd130]", -5);
                                        if (5 <= nVipLevel)
                                        {
                                            mChatUiChatLayout.Label("[ff7f32]<VIP" + nVipLevel.ToString() + ">[-] " + message, "[e5f3f2]", -5);
                                        }
                                        else
                                        {
                                            mChatUiChatLayout.Label(" " + message, "[e5f3f2]", -5);
                                        }
                                    }
                                }
                                else
                                {
                                    mChatUiChatLayout.Label(channelname + name + " " + message, "[e5f3f2]", -5);
                                }
                            }
                        }
                        mChatUiChatLayout.EndHorizontal();
                    }
                }
            }
        }
    }
}
