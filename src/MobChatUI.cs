/*
 * Runs a chat window with five channel tabs, a text field filled from the touch keyboard, a
 * player-info popup and a friend-list popup. Awake builds parallel lists of tab sprites and tab
 * names, and creates the chat layout on MobChatManager; SetChannel records the chosen tab on that
 * manager and asks it to refill the layout. Child clicks arrive by object name in
 * OnGetChildrenMessage, which opens the keyboard, sends text through GameClient, switches tabs or
 * shows popups. Update picks up finished keyboard input, trims it and stores it in mSzText for the
 * enter button. The player selected through ActivePlayerInfoUI feeds the popup's chat, follow and
 * invite buttons.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ObneTra;

public class MobChatUI : UiBase
{
    public GameObject mTextField;
    public GameObject mChat;
    public UILabel mChannelLabel;
    public UILabel mPlayerInfoLabel;
    public UISprite mWorldChannel;
    public UISprite mFriendChannel;
    public UISprite mTongChannel;
    public UISprite mSystemChannel;
    public UISprite mActChannel;
    public GameObject mPlayerInfoUI;
    public GameObject mFriendUI;
    public UILabel mFriendInfoLabel;
    public GameObject mFriendElement;
    public UIGrid mGrid;
    public MobUITauch mTauch;
    
    /// <summary>
    /// Found in Awake by the child name "text"; shows the pending message and also seeds the
    /// keyboard when it opens.
    /// </summary>
    private UILabel mTextLabel;
    private string mSzText = string.Empty;
    /// <summary>
    /// Budget in weighted units counted by Update, where a character above 128 costs 3 and any
    /// other costs 1, so 40 such characters fill it.
    /// </summary>
    private int mMaxLength = 120;
    
    private Vector3 mUpPos = new Vector3(0.0f, 340.0f, -300.0f);               //弹出窗口
    private Vector3 mOrgPos = new Vector3(0.0f, 0.0f, -300.0f);			 	//初始位置

    private string mSelPlayerName = string.Empty;                                   //选中好友名称
    private int mSelPlayerIndex = -1;                                               //选中好友索引
    private int mSelPlayerLevel = -1;                                               //选中好友等级
    private int mSelPlayerVipLevel = -1;                                            //选中好友vip等级
    /// <summary>
    /// Parallel lists indexed by tab number, so SetChannel uses one index for both the sprite and
    /// the caption.
    /// </summary>
    private List<UISprite> mChannelSprite = new List<UISprite>();
    private List<string> mChannelString = new List<string>();
    
    /// <summary>
    /// Filled from outside this class; ActiveFriendUI reads both lists, so they must be set before
    /// it runs.
    /// </summary>
    public List<PlayerFriendInfo> mOnlineList;                                      //在线好友列表
    public List<PlayerFriendInfo> mFriendList;                                      //好友列表
    public int mMaxFriendNum = -1;                                                  //好友最大数量

    /// <summary>
    /// Non-null only while a keyboard session is waiting; Update sets it back to null once the text
    /// is taken.
    /// </summary>
    private TouchScreenKeyboard keyboard;
    /// <summary>
    /// Makes sure Update processes a finished keyboard only once.
    /// </summary>
    private bool isClickDone = false;
    /// <summary>
    /// Row index into mFriendList, parsed from the grid row's name.
    /// </summary>
    private int mCurSelNum = -1;

    /// <summary>
    /// A selected tab sits 4 units higher in y than an unselected one.
    /// </summary>
    private Vector3 mSelPos = new Vector3(-2.0f, 6.0f, -1.0f);
    private Vector3 mUnSelPos = new Vector3(-2.0f, 2.0f, -1.0f);

    /// <summary>
    /// Sets the shared font on every child label and locates mTextLabel, which OpenWindow needs.
    /// </summary>
    private void Awake()
    {
        //---init label
        mFont = UIManager.Instance.MyFont;

        UILabel[] labels = base.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if (label.name == "text")
            {
                mTextLabel = label;
            }
        }

        // The insertion order sets the tab indices: 0 world, 1 private, 2 tong, 3 system, 4
        // activity; the ChatChannelGC values passed to SetChannel are used as indices into these
        // lists.
        mChannelSprite.Add(mWorldChannel);
        mChannelSprite.Add(mFriendChannel);
        mChannelSprite.Add(mTongChannel);
        mChannelSprite.Add(mSystemChannel);
        mChannelSprite.Add(mActChannel);

        mChannelString.Add("世界频道");
        mChannelString.Add("密聊频道");
        mChannelString.Add("军团频道");
        mChannelString.Add("系统频道");
        mChannelString.Add("活动频道");

        // The layout is stored on the singleton so MobChatManager can fill it; CloseWindow clears
        // it and SetChannel refills it through updateTotalChatUiChat.
        MobChatManager.Instance.mChatUiChatLayout = new NGUILayout(mChat, new Rect(0, 10, 640, 360));
        MobChatManager.Instance.mChatUiChatLayout.SetMaxSize(30);
        MobChatManager.Instance.mChatUiChatLayout.SetDownToward();
        MobChatManager.Instance.mChatUiChatLayout.SetAutoScroll();
		MobChatManager.Instance.mChatUiChatLayout.isChatUI = true;
    }

    /// <summary>
    /// nChannel must be 0 to 4, since it indexes mChannelString; for example, SetChannel(2) gives
    /// tab 2 the "pagetitle_sel" sprite at y 6, resets the other tabs to y 2 and captions the third
    /// name.
    /// </summary>
    public void SetChannel(int nChannel)
    {
        MobChatManager.Instance.mCurSelChannel = nChannel;
        for (int i = 0; i < mChannelSprite.Count; i++)
        {
            if (i == MobChatManager.Instance.mCurSelChannel)
            {
                mChannelSprite[i].spriteName = "pagetitle_sel";
                mChannelSprite[i].gameObject.transform.localPosition = mSelPos;
            }
            else
            {
                mChannelSprite[i].spriteName = "pagetitle";
                mChannelSprite[i].gameObject.transform.localPosition = mUnSelPos;

            }
            // Resizes each sprite to fit the frame it was just given.
            mChannelSprite[i].MakePixelPerfect();
        }
        
		// The private tab shows its target player's name, or a prompt when none is chosen.
		if(nChannel == 1)
		{
			if(MobChatManager.Instance.mCurPrivateChatPlayer == string.Empty)
			{
				mChannelLabel.text = "[e5f3f2]选择密聊玩家";
			}
			else
			{
				mChannelLabel.text = MobChatManager.Instance.mCurPrivateChatPlayer;
			}
		}
		else
		{
	        mChannelLabel.text = "[e5f3f2]当前:[-][ffd130]" + mChannelString[nChannel];
		}
		
        MobChatManager.Instance.updateTotalChatUiChat();
    }

    /// <summary>
    /// Clears pending text each time the window opens.
    /// </summary>
    public override void OpenWindow()
    {
        mSzText = string.Empty;
        mTextLabel.text = string.Empty;

        base.OpenWindow();

        // The friend UI flag opens the private tab once and is reset, so the next plain open
        // starts on tab 0.
        if (!MobChatManager.Instance.isFromFriendUI)
        {
            SetChannel(0);
        }
        else
        {
            //私聊啊
            MobChatManager.Instance.isFromFriendUI = false;
            SetChannel(1);
        }

        // Both popups start hidden on every open.
        mPlayerInfoUI.SetActiveRecursively(false);
        mFriendUI.SetActiveRecursively(false);
    }

    public override void CloseWindow()
    {
        // Empties the shared layout; the next OpenWindow refills it through SetChannel.
        MobChatManager.Instance.mChatUiChatLayout.ClearLayout();

        base.CloseWindow();
    }

    //--------------------------------------------------
    // 激活联系人信息界面
    //--------------------------------------------------
    public void ActivePlayerInfoUI(string playerName, int playerIndex, int nLevel, int nVipLevel, float posy)
    {
        // Hidden while its content and position are replaced, then shown again at the end, so an
        // open popup switches to the new player.
        mPlayerInfoUI.SetActiveRecursively(false);
        mSelPlayerIndex = playerIndex;
        mSelPlayerLevel = nLevel;
        mSelPlayerVipLevel = nVipLevel;
        // Angle brackets are stripped, so "<abc>" becomes "abc"; this stripped name is what the
        // chat, follow and invite buttons use later.
        playerName = playerName.Replace("<", string.Empty);
        playerName = playerName.Replace(">", string.Empty);

        string info = "[ffd130]" + playerName + "[-]\n[ffd130]" + nLevel.ToString() + "[-][e5f3f2]级[-]";
        // The VIP tag is added only for a positive level; for example, level 3 appends "<VIP3>".
        if (nVipLevel > 0)
        {
            info = info + "[ff7f32]<VIP" + nVipLevel.ToString() + ">";
        }

        mSelPlayerName = playerName;
        mPlayerInfoLabel.text = info;

        // Only y moves to posy; z keeps its current value.
        mPlayerInfoUI.transform.localPosition = new Vector3(0, posy, mPlayerInfoUI.transform.localPosition.z);
        mPlayerInfoUI.SetActiveRecursively(true);
    }

    /// <summary>
    /// Rebuilds the grid with one row per friend, copied from the hidden template, and names each
    /// row by its list index.
    /// </summary>
    public void ActiveFriendUI()
    {
        mFriendUI.SetActiveRecursively(true);
        mFriendElement.SetActiveRecursively(false);
        mGrid.ClearActivedChild();

        string info = "好友列表\n";
        info = info + "在线: [ff0000]" + mOnlineList.Count.ToString() + "[-]";
        mFriendInfoLabel.text = info;

        for (int i = 0; i < mFriendList.Count; i++)
        {
            PlayerFriendInfo element = mFriendList[i];
            GameObject child = mGrid.AddChildFromTemplate(mFriendElement, i.ToString(), true);
            UILabel[] labels = child.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels)
            {
                if (label.name == "NameLabel")
                {
                    label.text = element.mName;
                }
                else if (label.name == "Joblabel")
                {
                    // mJob cast to int is used as an index into the ship type names.
                    label.text = "[ffd130]" + LoadData.Instance.m_sShipTypeName[(int)element.mJob];
                }
                else if (label.name == "LvLabel")
                {
                    label.text = "[ffd130]" + element.mLevel.ToString() + "[-][e5f3f2]级";
                }
                else if (label.name == "StateLabel")
                {
                    if (element.mIsOnline)
                    {
                        label.text = "[e5f3f2]状态:[-][ffd130]在线";
                    }
                    else
                    {
                        label.text = "[e5f3f2]状态:[-][ffd130]离线";
                    }
                }
            }
        }

        mGrid.Reposition();

        // Four rows per page plus one: 7 friends give 2 pages and 8 give 3, so an exact multiple
        // of 4 adds an extra page.
        mTauch.mPageCount = mFriendList.Count / 4 + 1;
    }
	
    /// <summary>
    /// Handles child clicks, routed by object name; null is ignored.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (null == childObj)
        {
            return;
        }
        else
        {
            String objname = childObj.name;
            switch(objname)
            {
                case "closeBtn":
                    UIManager.Instance.CloseUi(this.name);
                    break;

                case "textbg":
                    int nCurChannel = MobChatManager.Instance.mCurSelChannel;
                    // On the system tab the keyboard never opens, so no text can be entered there.
                    if (nCurChannel == (int)ChatChannelGC.CCGC_System)
                    {
                        return;
                    }

                    // Any earlier keyboard is closed before a new one opens, and isClickDone is
                    // reset so Update will take the new result.
                    if (keyboard != null)
                    {
                        keyboard.active = false;
                    }
                    keyboard= TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
                    keyboard.text = mTextLabel.text;
                    isClickDone = false;
                    break;

                case "enterBtn":
                    {
                        // Maps the tab to the outgoing ChatChannel; tab 3 and any other value keep
                        // -1, so nothing is sent.
                        int nChannelIndex = -1;
                        int nChannel = MobChatManager.Instance.mCurSelChannel;
						if(nChannel == 0)
						{
							nChannelIndex = (int)ChatChannel.CC_World;
						}
						else if(nChannel == 1)
						{
							nChannelIndex = (int)ChatChannel.CC_World;
						}
						else if(nChannel == 2)
						{
							nChannelIndex = (int)ChatChannel.CC_Family;
						}
						else if(nChannel == 4)
						{
							nChannelIndex = (int)ChatChannel.CC_Activity;
						}
						
                        if (nChannelIndex > -1)
                        {
                            // Empty text is not sent.
                            if (mSzText == string.Empty)
                            {
                                return;
                            }
							
							// Private text is sent with the target in front: target "abc" and text
							// "hi" become "/abc hi"; with no target, nothing is sent and the text
							// stays.
							if(nChannel == 1)
							{
								if(MobChatManager.Instance.mCurPrivateChatPlayer != string.Empty)
								{
									mSzText = "/" + MobChatManager.Instance.mCurPrivateChatPlayer + " " + mSzText;
								}
								else
								{
									return;
								}
							}		
                            GameClient.Instance.chat(nChannelIndex, mSzText);

                            // After sending, the keyboard text, the pending text and the label are
                            // all cleared.
                            if (keyboard != null)
                            {
                                keyboard.text = string.Empty;
                            }
                            mSzText = string.Empty;
                            mTextLabel.text = string.Empty;
                        }
                    }
                    break;

                case "worldchannel":
                    SetChannel((int)ChatChannelGC.CCGC_World);
                    break;

                case "friendchannel":
                    SetChannel((int)ChatChannelGC.CCGC_Private);
                    break;

                case "tongchannel":
                    SetChannel((int)ChatChannelGC.CCGC_Tong);
                    break;

                case "systemchannel":
                    SetChannel((int)ChatChannelGC.CCGC_System);
                    break;

                case "actchannel":
                    SetChannel((int)ChatChannelGC.CCGC_Activity);
                    break;

                case "childUIbg":
                    mPlayerInfoUI.SetActiveRecursively(false);
                    break;

                case "chatBtn":
                    // Makes the popup's selected player the private chat target.
                    MobChatManager.Instance.mCurPrivateChatPlayer = mSelPlayerName;
                    SetChannel((int)ChatChannelGC.CCGC_Private);
                    mPlayerInfoUI.SetActiveRecursively(false);
                    break;

                case "addFriendBtn":
					
					// Asks for confirmation; ProcessBoxCallBack reads mSelPlayerName when the box
					// answers, not when it opened.
					sMessageBoxInfo msgBox = new sMessageBoxInfo();
					msgBox.text = "您是否关注[ffd130]" + mSelPlayerName + "[-]？";
					msgBox.btnText = string.Empty;
					msgBox.anotherBtnText = "取消";
					msgBox.type = MessageBoxType.MB_BothWithoutSel;
					msgBox.callback = ProcessBoxCallBack;
					
					MessageBoxManager.Instance.MessageBox(msgBox);
                    mPlayerInfoUI.SetActiveRecursively(false);
                    break;

                case "infoBtn":
                    mPlayerInfoUI.SetActiveRecursively(false);
                    break;

                case "addTongBtn":
                    GameClient.Instance.inviteJoinFamily(mSelPlayerName);
                    mPlayerInfoUI.SetActiveRecursively(false);
                    break;

                case "FriendBtn":
                    GameClient.Instance.getFriendList();
                    break;

                case "FriendUICloseBtn":
                    mFriendUI.SetActiveRecursively(false);
                    break;

                case "FriendChatBtn":
                    // The row name set in ActiveFriendUI is read from the button's grandparent, so
                    // mFriendList must not change between building the rows and this click.
                    mCurSelNum = int.Parse(childObj.transform.parent.transform.parent.name);
                    mFriendUI.SetActiveRecursively(false);
                    MobChatManager.Instance.mCurPrivateChatPlayer = mFriendList[mCurSelNum].mName;
                    SetChannel((int)ChatChannelGC.CCGC_Private);
                    break;
            }
        }
    }


    /// <summary>
    /// Sends the friend request only when OK is pressed; isSelect is ignored.
    /// </summary>
    private void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.addFriend(mSelPlayerName);
        }
    }
		
    /// <summary>
    /// Polls the keyboard each frame until it reports done.
    /// </summary>
    private void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.done && !isClickDone)
            {
                isClickDone = true;
                keyboard.active = false;
                mSzText = keyboard.text;

                // Counts how many characters fit the weighted budget. For example, 39 characters
                // above 128 (117 units) followed by plain letters stop at exactly 120 with 42
                // kept, while 119 plain letters followed by a wide one reach 122, so that
                // character is dropped and 119 are kept.
                int lenght = 0;
                int count = 0;
                
                foreach(char c in mSzText)
                {
                    if (c > 128)
                    {
                        lenght += 3;
                    }
                    else
                    {
                        lenght++;
                    }

                    count++;
                    if (lenght > mMaxLength)
                    {
                        count--;
                        break;
                    }
                    else if (lenght == mMaxLength)
                    {
                        break;
                    }
                }
                mSzText = mSzText.Substring(0, count);
                mTextLabel.text = mSzText;

                // Cleared so the next tap on the text field opens a fresh keyboard.
                keyboard = null;
            }
        }
    }
}
