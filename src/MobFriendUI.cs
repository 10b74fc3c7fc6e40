/*
 * Shows the player's friend list and acts on clicks inside it. OpenWindow hides the row template
 * and asks the game client for the list. DisplayUI expects mFriendList, mOnlineList and
 * mMaxFriendNum to be filled before it runs; it rebuilds the grid rows and selects the first one.
 * Every click comes through OnGetChildrenMessage and is routed by the clicked object's name, and
 * row buttons get the friend's index back from the row's name. mCurSelNum and mCurSelDeleteNum
 * carry that index to the dialog callbacks, and Update reads the on-screen keyboard into mSzText,
 * which the add button sends.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobFriendUI : UiBase {
	public UILabel mAddTextLabel;
	public UILabel mListInfoLabel;
	public UILabel mSelNameLabel;
	public UILabel mSelLevelLabel;
	public UILabel mSelJobLabel;
	public UILabel mSelStateLabel;
	public UILabel mSelMapLabel;
	public UIGrid mGrid;
	public MobUITauch mTauch;
	public GameObject mElement;
	
	public List<ObneTra.PlayerFriendInfo> mOnlineList;
	public List<ObneTra.PlayerFriendInfo> mFriendList;

	public UISprite headSpr;
	public GameObject selObj;
	
	private TouchScreenKeyboard keyboard;
    private bool isClickDone;

    public int mMaxFriendNum = -1;
	private int mCurSelNum = -1;
	private int mCurSelDeleteNum = -1;
	/// <summary>
	/// Limit on a weighted character count: Update counts characters above 128 as 3 and all others
	/// as 1, so 18 fits six such characters or 18 ASCII ones.
	/// </summary>
	private int mMaxLength = 18;
	private string mSzText = string.Empty;
	private void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] labels = base.gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel lab in labels)
		{
			lab.font = mFont;
		}
		mTauch.mSendMsgObj = base.gameObject;
	}
	
	public void OnTauchPressDown(){}
	
	public override void OpenWindow()
	{		
		base.OpenWindow();
		// The template is turned off so that only its clones appear as rows.
		mElement.SetActiveRecursively(false);
		GameClient.Instance.getFriendList();
	}
	
	public override void CloseWindow()
	{	
		base.CloseWindow();
	}

	public void DisplayUI()
	{
		selObj.SetActive(false);
		mGrid.ClearActivedChild();
        string text = "[e5f3f2]好友列表\n";
        text += "(上限[-][ffd130]" + mFriendList.Count.ToString() + "/" + mMaxFriendNum.ToString() + ", [-][e5f3f2]在线[-][ffd130]" + mOnlineList.Count.ToString() + "[-][e5f3f2])";
        mListInfoLabel.text = text;

        GameObject checkObj = null;
		for (int i = 0; i < mFriendList.Count; i++)
		{
			PlayerFriendInfo info = mFriendList[i]; 
			// Each row is named by its list index. OnGetChildrenMessage parses that name back into
			// an index into mFriendList, so row names must match list positions.
			GameObject child = mGrid.AddChildFromTemplate(mElement,i.ToString(),true);
			UILabel[] labels = child.GetComponentsInChildren<UILabel>();
			foreach(UILabel lab in labels)
			{
                if (lab.name == "NameLabel")
                {
                    lab.text = info.mName;
                }
			}
			
			UISprite[] sprites = child.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprs in sprites)
			{
				if(sprs.name == "head")
				{
					DungeonIcon dunblogicon = sprs.gameObject.GetComponent<DungeonIcon>();
					if(dunblogicon == null)
					{
						dunblogicon = sprs.gameObject.AddComponent<DungeonIcon>();
					}
						
					dunblogicon.icon = sprs;
					// The icon key is the job number, an underscore, then mGender as text.
					dunblogicon.TableID = ((int)info.mJob).ToString() + "_" + info.mGender;				
					dunblogicon.mAdjustSize = false;						
					dunblogicon.TableType = DungeonIcon.enTableType.ett_normalnpc;
				}
			}
			if (i == 0)
            	checkObj = child;
			
		}
		mGrid.Reposition();
		// There are four rows per page: 0 to 4 friends give 1 page, and 5 friends give (5-1)/4+1 =
		// 2.
		mTauch.mPageCount = (mFriendList.Count - 1) / 4 + 1;

		if (mFriendList.Count > 0 && checkObj != null)
        {
			headSpr.enabled = true;
			// Sends the first row's "bg" child through the click handler, so the detail panel and
			// the highlight show friend 0.
			OnGetChildrenMessage(checkObj.transform.FindChild("bg").gameObject);
        }
        else
        {
			headSpr.enabled = false;
			mSelNameLabel.text = string.Empty;
			mSelJobLabel.text = string.Empty ;
			mSelLevelLabel.text = string.Empty;
			mSelMapLabel.text = string.Empty;
			mSelStateLabel.text = string.Empty;
        }
        
	}

	public void OnGetChildrenMessage(GameObject childObj)
	{
		if(null == childObj)
		{
			return;
		}
		
		string childName = childObj.name;
		
		switch(childName)
		{
		case "closeBtn":
			UIManager.Instance.CloseUi(base.name);
			break;
		case "close":
			break;
		case "btn":
			break;
		case "bg":
			// "bg" sits directly under the row, so its parent's name is the index. The row buttons
			// below sit two levels down.
			mCurSelNum = int.Parse(childObj.transform.parent.name);
			PlayerFriendInfo info = mFriendList[mCurSelNum]; 
			
			mSelNameLabel.text = info.mName;
			mSelJobLabel.text = "职业: [ffd130]" + LoadData.Instance.m_sShipTypeName[(int)info.mJob];
			mSelLevelLabel.text = "等级: [ffd130]" + info.mLevel.ToString() + "[-][e5f3f2]级";
			// An unknown map ID shows "未知" instead of failing the dictionary lookup.
			if(MapTable.Instance.mMaps.ContainsKey((int)info.mMapID))
				mSelMapLabel.text = "所在地图: " + MapTable.Instance.mMaps[(int)info.mMapID].mName;
			else
				mSelMapLabel.text = "所在地图: 未知";
			if(info.mIsOnline == true)
				mSelStateLabel.text = "[e5f3f2]状态: [-][ffd130]在线";
			else
				mSelStateLabel.text = "[e5f3f2]状态: [-][ffd130]离线";
			
			{
					DungeonIcon dunblogicon = headSpr.gameObject.GetComponent<DungeonIcon>();
					if(dunblogicon == null)
					{
						dunblogicon = headSpr.gameObject.AddComponent<DungeonIcon>();
					}
						
					dunblogicon.icon = headSpr;
					dunblogicon.TableID = ((int)info.mJob).ToString() + "_" + info.mGender;				
					dunblogicon.mAdjustSize = false;						
					dunblogicon.TableType = DungeonIcon.enTableType.ett_normalnpc;
			}

			selObj.SetActive(true);
			// The highlight moves to the clicked row's position.
			selObj.transform.localPosition = childObj.transform.parent.transform.localPosition;

			break;
		case "deleteBtn":
			mCurSelNum = int.Parse(childObj.transform.parent.transform.parent.name);
			// The delete index is kept apart because mCurSelNum can change before the dialog is
			// confirmed.
			mCurSelDeleteNum = mCurSelNum;
			sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();	
			msgBoxInfo.btnText = string.Empty;
			msgBoxInfo.anotherBtnText = "取消";
			msgBoxInfo.text = "您是否取消对[ffd130]" + mFriendList[mCurSelDeleteNum].mName + "[-]的关注？";
			msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
			msgBoxInfo.callback = ProcessBoxCallBack;
			MessageBoxManager.Instance.MessageBox(msgBoxInfo);
			break;
		case "chatBtn":
			//聊天
			mCurSelNum = int.Parse(childObj.transform.parent.transform.parent.name);
			MobChatManager.Instance.mCurPrivateChatPlayer = mFriendList[mCurSelNum].mName;
			MobChatManager.Instance.isFromFriendUI = true;
			UIManager.Instance.OpenUi("MobChatUI",true);
			UIManager.Instance.CloseUi(base.name);
			break;
		case "textbg":
			// Any earlier keyboard is closed first. Clearing isClickDone lets Update handle this
			// keyboard's result once.
			if (keyboard != null) keyboard.active = false;
			keyboard = TouchScreenKeyboard.Open("",TouchScreenKeyboardType.Default);
			isClickDone = false;
			break;
		case "addBtn":
			// With no name entered, nothing is sent.
			if (mSzText == string.Empty)
				return;
			GameClient.Instance.addFriend(mSzText);
			break;
		case "gardenBtn":
			// With an empty list, mCurSelNum would not point at a friend. Otherwise it holds the
			// last selected row, which DisplayUI sets to row 0.
			if (mFriendList.Count == 0)
				break;
			// The garden opens only when both the player and the selected friend are at least
			// level 30.
			if(GameClient.Instance.MyAccount.mLevel < 30)
            {
				MessageBoxManager.Instance.MessageLabel("等级不足，您的庄园尚未开启");
				return;
			}
			if(mFriendList[mCurSelNum].mLevel < 30)
            {
				MessageBoxManager.Instance.MessageLabel("[ffd130]" + mFriendList[mCurSelNum].mName + "[-][e5f3f2]的庄园还未开启");
				return;
			}
			UIManager.Instance.mEnterGardenPlayerIndex = mFriendList[mCurSelNum].mIndex;
			UIManager.Instance.OpenUi("MobGardenUI",true);
			break;
		case "pkBtn":
			if (mFriendList.Count == 0)
				break;
			if (SceneManager.Instance.IsCurPlayerInCity())
            {
				int nlevel = ObneTra.GameClient.Instance.MyMainRole.mLevel;
				// The cost grows with level: level 10 costs 10*25+100 = 350.
				int pkreq = nlevel*25+100;

				sMessageBoxInfo msgBoxInfo2 = new sMessageBoxInfo();
				msgBoxInfo2.btnText = "确定";
				msgBoxInfo2.anotherBtnText = "取消";
				msgBoxInfo2.text = "您是否确定花费[ff7f32]"+pkreq.ToString()+"点功勋[-]进行切磋？";
				msgBoxInfo2.type = MessageBoxType.MB_BothWithoutSel;
				msgBoxInfo2.callback = ProcessPKFriend;
				MessageBoxManager.Instance.MessageBox(msgBoxInfo2);
			}else
            {
				MessageBoxManager.Instance.MessageLabel("对不起，在主城中才能切磋！");
			}
			break;
		case "infoBtn":
			ObneTra.MessageBoxManager.Instance.MessageLabel("该功能暂未开放，敬请期待");
			break;
		case "slaveBtn":
			ObneTra.MessageBoxManager.Instance.MessageLabel("该功能暂未开放，敬请期待");
			break;
		}
	}

	
	
	void ProcessPKFriend(bool IsClickOk,bool isSelect)
	{
		if(IsClickOk)
		{
			// Uses whichever row is selected when the dialog is confirmed.
			ObneTra.GameClient.Instance.SendPKFriend(mFriendList[mCurSelNum].mName);
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		if(keyboard != null && keyboard.done == true)
        {
			// isClickDone, together with clearing keyboard below, makes sure a finished input is
			// handled only once.
			if (!isClickDone)
			{
				isClickDone = true;
				keyboard.active = false;
				mSzText = keyboard.text;
				//计算字符数
				int nCount = 0;
				int nPos = 0;
				// nPos counts the characters kept. If a character pushes the count past the limit,
				// it is dropped. Example: 17 ASCII characters reach 17; a following wide character
				// makes 20 > 18, so nPos goes back to 17. With 18 ASCII characters the loop stops
				// at exactly 18, keeping all of them.
				foreach (char s in mSzText)
				{
					if (s > 128)
					{
						nCount = nCount + 3;
					}
					else
					{
						nCount = nCount + 1;
					}
					++nPos;
					if (nCount > mMaxLength)
					{
						--nPos;
						break;
					}
					else if (nCount == mMaxLength)
					{
						break;
					}
				}
				// nPos never exceeds the string's length, so this cut is always in range.
				mSzText = mSzText.Substring(0, nPos);
				mAddTextLabel.text = mSzText;
				
				keyboard = null;
			}
		}
	
	}
	
	void ProcessBoxCallBack(bool IsClickOk,bool isSelect)
	{
		if(IsClickOk)
		{
			// Uses the index stored when the delete dialog was opened, not the current selection.
			ObneTra.GameClient.Instance.removeFriend(mFriendList[mCurSelDeleteNum].mName);
		}
	}
}
