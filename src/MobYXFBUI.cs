/*
 * Shows the hero dungeon map as swipeable pages and handles its buttons. Opening the window asks
 * GameClient for the dungeon list and the reset price. UpdateHeroDungeonInfo then groups the
 * returned dungeons by dungeon group and builds one page object per group. Icons are created once
 * per dungeon, cached, and refreshed on later updates. The MobUITauch on m_PagePanel reports page
 * swipes to OnPageChanged, and every icon and button sends its clicks to OnGetChildrenMessage,
 * which picks the action by the clicked object's name. mCurPage links both paths: it is the page
 * index used to look up titles in mHeroTitleDict.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobYXFBUI : UiBase 
{
	#region frondend_props
	
	public GameObject	mBtnPrefab;
	public GameObject	m_prePageRoot;
	public GameObject	m_PagePanel;
	public GameObject	m_preFather;
	public UILabel	 	m_mapName;
	public UILabel	 	m_tili;
	public UILabel		m_onekeytili;
	public UILabel		m_replace;
	#endregion
	#region frontend_code
	private UIFontSet m_Font;
	private MobUITauch mTauchScript;
	private List<GameObject> m_PageList;	
	public int mCurPage;
	/// <summary>
	/// Both start at -1 and are not assigned in this class. While mLeftResetTime is negative,
	/// UpdateResetDungeonLabel leaves the text as it is, and the reset button refuses to act
	/// because the count is not above zero.
	/// </summary>
	public int mResetIBNum = -1;
	public int mLeftResetTime = -1;
	private GameObject mOneKey;
	#endregion
	
	#region backend_code
	private UILabel mBuyTiliTime;
	private GameObject mTisi;
	/// <summary>
	/// Maps dungeon group ID to the dungeons received for that group, keyed by dungeon ID. It is
	/// cleared and rebuilt on every UpdateHeroDungeonInfo call.
	/// </summary>
	private Dictionary<int, Dictionary<int, HeroDungeonInfo>> m_HeroDungeonDict = new Dictionary<int, Dictionary<int, HeroDungeonInfo>>();
	/// <summary>
	/// Maps page index to title. Index 0 is group 100, index 1 is group 101, and so on, in the
	/// order the build loop visits the groups.
	/// </summary>
	private Dictionary<int, string> mHeroTitleDict = new Dictionary<int, string>();
	/// <summary>
	/// Horizontal gap between group pages. Layer n sits at x = 740*(n-1), so group 102 (layer 3) is
	/// placed at x = 1480.
	/// </summary>
	private int mEquipWidth = 740;	
	/// <summary>
	/// These two caches are never cleared, so page objects and icons survive between list updates
	/// and are only re-styled.
	/// </summary>
	private Dictionary<int, GameObject> mParentObjDict = new Dictionary<int, GameObject>();
	private Dictionary<int, Dictionary<int, GameObject>> mIconObjDict = new Dictionary<int, Dictionary<int, GameObject>>();
	/// <summary>
	/// Local positions of the "effect" sprite for small and big dungeons.
	/// </summary>
	private Vector3 mSmallPos = new Vector3(0, 0, -3);
	private Vector3 mBigPos = new Vector3(18, 11, -3);
	
	void Awake(){
		// InitFont must run before OpenWindow, which dereferences the mOneKey and mTisi references
		// that InitFont finds.
		InitFont();
		mTauchScript = m_PagePanel.GetComponent<MobUITauch>();
		mTauchScript.mSendMsgObj = this.gameObject;
		mCurPage = 0;
	}
	
	private void InitFont()
    {
	    m_Font = UIManager.Instance.MyFont;
		// The plain GetComponentsInChildren call skips inactive children. Each label looked up by
		// name must therefore be active at Awake, or its cached reference stays null.
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel l in labels)
		{
			l.font = m_Font;
			if(l.name=="txt_onekey")
			{
				l.text=string.Empty;
			}
			else if(l.name=="btn_onekeyname")
			{
				mOneKey = l.transform.parent.gameObject;
			}
			else if(l.name=="buytilitime")
			{
				mBuyTiliTime = l;
			}
			else if(l.name == "ts_font"){
				mTisi = l.transform.parent.gameObject;
			}
		}
    }
	
	private void DisableOneKeyBtn()
	{
		mOneKey.GetComponentInChildren<UISprite>().enabled = false;
		mOneKey.GetComponentInChildren<UILabel>().enabled = false;
		mOneKey.SetActiveRecursively(false);
	}
	public override void OpenWindow()
	{
		base.OpenWindow();
		DisableOneKeyBtn();
		// The vitality handler has an empty body, so this call changes nothing.
		UI_VitalityChanged(string.Empty);
		GameClient.Instance.GetHeroDungeonList();
		GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_ResetHeroDungeon, 0, 0);
		UIManager.Instance.mCanBuyVitality = true;
		mTisi.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// A purchase count of zero or less shows only "0 left". Otherwise the label shows the diamond
	/// price for 40 vitality and the number of purchases left.
	/// </summary>
	public void UpdateIBTili(int nTime, int nMoney){
		if(nTime<=0){
			mBuyTiliTime.text = "[e5f3f2]剩余购买次数 0次";
		}else {
			mBuyTiliTime.text = "[e5f3f2]消耗[-][ff7f32]"+nMoney.ToString()+"钻石[-][e5f3f2]购买40点体力\n剩余购买次数 [-][ffd130]"+nTime.ToString()+"次";
		}
	}
	
	public override void CloseWindow()
	{
		// Clears the preselected dungeon, so the next list update neither jumps to a page nor
		// shows a "sel" highlight from this visit.
		UIManager.Instance.m_nYXDungeonNum=-1;
		base.CloseWindow();
	}
	
	public void UpdateResetDungeonLabel()
	{
		if (mLeftResetTime > 0)
		{
			m_replace.text = "本次重置需要消耗 " + mResetIBNum.ToString() + "钻石\n剩余重置次数 " + mLeftResetTime.ToString()+"次";
		}
		else if(mLeftResetTime == 0)
		{
			m_replace.text = "今天已无法再重置副本";
		}
	}
	
	private void UpdateGroupName()
	{
		int groupid = mTauchScript.CurPage+1;
		if (DungeonGroupTable.Instance.mGroups.ContainsKey(groupid))
		{
			TDungeonGroup dg = DungeonGroupTable.Instance.mGroups[groupid];
			m_mapName.text = dg.mBackgroundTitleName;
		}
	}
		
	public void UpdateHeroDungeonInfo(List<HeroDungeonInfo> dungeonList)
	{
		m_HeroDungeonDict.Clear();
		mHeroTitleDict.Clear();
		//生成好先熟表数据
		foreach (HeroDungeonInfo hinfo in dungeonList)
		{
			int dungeonID = hinfo.mDungeonID;
			if (DungeonTable.Instance.mDungeons.ContainsKey(dungeonID))
			{
				TDungeon td = DungeonTable.Instance.mDungeons[dungeonID];
				if (!m_HeroDungeonDict.ContainsKey(td.mDungeonGroupID))
				{
					m_HeroDungeonDict[td.mDungeonGroupID] = new Dictionary<int, HeroDungeonInfo>();
				}
				m_HeroDungeonDict[td.mDungeonGroupID][hinfo.mDungeonID] = hinfo;
				// When a dungeon is preselected, the page is its group ID minus 100. A dungeon in
				// group 102 opens on page 2.
				if(UIManager.Instance.m_nYXDungeonNum!=-1){
					if(UIManager.Instance.m_nYXDungeonNum == hinfo.mDungeonID){
						mCurPage = td.mDungeonGroupID-100;
					}
				}
			}
		}
		//添加具体数据			摆放并缩放
		int groupID = 100;
		int layerID = 1;
		float xpos = 0f;
		int pagecount = m_HeroDungeonDict.Count;
		Dictionary<int, TDungeonGroup> gtable = DungeonGroupTable.Instance.mGroups;
		int index = 0;
		while (m_HeroDungeonDict.ContainsKey(groupID))
		{
			
			if(gtable.ContainsKey(groupID)){
				mHeroTitleDict[index]=gtable[groupID].mBackgroundTitleName;
			}
			// The index advances even when the group has no table entry, which keeps titles
			// aligned with page positions.
			index++;
			
			if (!mIconObjDict.ContainsKey(groupID))
			{
				xpos = mEquipWidth * (layerID - 1);
				Vector3 layerpos = new Vector3(xpos, 0, 0);
				string layername = groupID.ToString();
				GameObject layerobj = new GameObject();
				layerobj.name = layername;
				layerobj.transform.parent = m_preFather.transform;
				layerobj.transform.localScale = new Vector3(1, 1, 1);
				layerobj.transform.localPosition = layerpos;

				mIconObjDict[groupID] = new Dictionary<int, GameObject>();
				mParentObjDict[groupID] = layerobj;
			}
			
			// Every received group must also have an entry in mDungeonGroups, because the indexer
			// throws for a missing key. Icons are made for all dungeons in the table group, not
			// just the received ones.
			List<TDungeon> tlist = DungeonTable.Instance.mDungeonGroups[groupID];
			foreach (TDungeon dt in tlist)
			{
				if (!mIconObjDict[groupID].ContainsKey(dt.mID))
				{
					int xOffset = dt.mIconX;
					int yOffset = dt.mIconY;
					
					Vector3 iconpos = new Vector3(xOffset, yOffset, 0);
					GameObject obj = Instantiate(mBtnPrefab, iconpos, Quaternion.identity) as GameObject;
					Transform trans = obj.transform;
					// The local scale and position are set again after parenting, so the icon
					// keeps its table offset relative to its page.
					trans.parent = mParentObjDict[groupID].transform;
					trans.localScale = new Vector3(1, 1, 1);
					trans.localPosition = iconpos;
					
					obj.layer = 8;
					obj.name= "Dungeon_"+dt.mID.ToString();
					
					mIconObjDict[groupID][dt.mID] = obj;
				}
				//添加副本名字
				UILabel tlabel = mIconObjDict[groupID][dt.mID].GetComponentInChildren<UILabel>();
				if(tlabel != null) {
					// Only received dungeons show a name. Big dungeons get an outline and a purple
					// tag, and the others get a yellow tag with no outline.
					if(m_HeroDungeonDict[groupID].ContainsKey(dt.mID))
					{
						tlabel.font = UIManager.Instance.MyFont;
						if(dt.mIsBigDungeon)
						{
							tlabel.effectStyle = UILabel.Effect.Outline;

							tlabel.text="[9d51e5]" + dt.mName + "[-]";
						}
						else 
						{
							tlabel.effectStyle = UILabel.Effect.None;

							tlabel.text="[ddc800]" + dt.mName + "[-]";

						}
						tlabel.MakePixelPerfect();
						tlabel.enabled = true;
					}
					else
					{
						tlabel.enabled = false;
					}
				}
				
				MobUIClickButton[] btnArray = mIconObjDict[groupID][dt.mID].GetComponentsInChildren<MobUIClickButton>();
				foreach (MobUIClickButton mb in btnArray)
				{
					// Redirects every click button in the icon to this window, so the clicks
					// arrive at OnGetChildrenMessage.
					mb.mSendMessageObj = this.gameObject;
				}
				//为icon增加“副本开启状态”
				UISprite[] iconArray = mIconObjDict[groupID][dt.mID].GetComponentsInChildren<UISprite>();
				foreach (UISprite icon in iconArray)
				{
					if (icon.name == "sel")
					{
						// The "sel" sprite highlights only the preselected dungeon. With no
						// preselection (-1), no icon is highlighted.
						if (UIManager.Instance.m_nYXDungeonNum == dt.mID)
						{
							icon.enabled = true;
						}
						else
						{
							icon.enabled = false;
						}
					}
					else if (icon.name == "IconBorad")
					{
						if (m_HeroDungeonDict[groupID].ContainsKey(dt.mID))
						{
						}
					}else if(icon.name=="effect"){
						if(m_HeroDungeonDict[groupID].ContainsKey(dt.mID)){
							if(dt.mIsBigDungeon){
								icon.spriteName = "Mob_YXBoard";
								icon.transform.localPosition = mBigPos;
								icon.MakePixelPerfect();
							}else{
								icon.spriteName = "boardeffect";
								icon.transform.localPosition = mSmallPos;
								icon.MakePixelPerfect();
							}
						}
					}
					else if (icon.name == "Icon" || icon.name.Contains("Icon_"))
					{
						if (m_HeroDungeonDict[groupID].ContainsKey(dt.mID))
						{
							// Renaming the sprite to "Icon_<id>" is what OnGetChildrenMessage
							// later parses to find the clicked dungeon. After the rename, the name
							// still matches the Contains("Icon_") test on later updates.
							icon.gameObject.name = "Icon_"+dt.mID;
							DungeonIcon di = icon.gameObject.GetComponent<DungeonIcon>();
							if(di == null)
								di = icon.gameObject.AddComponent<DungeonIcon>();
							if(di)
							{
								di.icon = icon;
								di.DungeonID = dt.mID;
								
								// Opened dungeons (mOk) are drawn white and get a collider, so
								// they can be clicked. Locked ones are darkened and lose any
								// collider.
								if(m_HeroDungeonDict[groupID][dt.mID].mOk)
								{
									di.mColor = Color.white;
									BoxCollider bc = icon.GetComponent<BoxCollider>();
									if(bc==null)
										bc = icon.gameObject.AddComponent<BoxCollider>();
								}
								else
								{
									di.mColor = new Color(0.2f,0.2f,0.2f);
									BoxCollider bc = icon.GetComponent<BoxCollider>();
									if(bc!=null)
										Destroy(bc);
								}
								di.TableType = DungeonIcon.enTableType.ett_dungeon;
							}
						}
						else
						{
							DungeonIcon di = icon.gameObject.GetComponent<DungeonIcon>();
							if(di == null)
								di = icon.gameObject.AddComponent<DungeonIcon>();
							if(di)
							{
								di.icon = icon;
								// Dungeons that are in the table but not received get ID -1 and no
								// collider, so they cannot be clicked.
								di.DungeonID = -1;
								di.TableType = DungeonIcon.enTableType.ett_dungeon;
							}
							BoxCollider bc = icon.GetComponent<BoxCollider>();
							if(bc!=null)
								Destroy(bc);
						}
					}
				}
			}
			
			groupID++;
			layerID++;
		}
		mTauchScript.PageCount = pagecount; 
		// The touch script is reset to page 0 and then moved by -mCurPage. Negative steps move
		// forward, as arrow_right's -1 shows. The flag here is false, while arrow clicks pass
		// true.
		mTauchScript.CurPage = 0;
		mTauchScript.SwitchToNextPage(-mCurPage, false);
		UpdateTitle();
	}
	
	public void OnPageChanged(GameObject childObj){
		MobUITauch mut = childObj.GetComponent<MobUITauch>();
		// Abs is used because the touch script counts pages with negative numbers when moving
		// forward.
		mCurPage = Mathf.Abs(mut.CurPage);
		UpdateTitle();
	}
	
	public void UpdateTitle()
	{
		if(mHeroTitleDict.ContainsKey(mCurPage)){
			m_mapName.text = mHeroTitleDict[mCurPage];
		}
	}
	
	public void UI_VitalityChanged(string newval = "")
	{
	}
	
	void OnGetChildrenMessage(GameObject childObj) {
		string wn = childObj.name;//window name	
		
		if (wn == "btn_close") {
			UIManager.Instance.CloseUi(gameObject.name);
		}
		else if (wn == "btn_replace") {
			// This also blocks a reset while the count is still unknown (-1).
			if (mLeftResetTime <= 0) {
				MessageBoxManager.Instance.MessageLabel("没有重置次数，无法重置");
				return;
			}
			
			sMessageBoxInfo msgBox = new sMessageBoxInfo();
			msgBox.btnText=string.Empty;
			msgBox.anotherBtnText = "取消";
			msgBox.text = "您确定要花费" + mResetIBNum.ToString() + "钻石重置英雄副本？";
			msgBox.type = MessageBoxType.MB_BothWithoutSel;
			msgBox.callback = ProcessBoxCallBack;
			MessageBoxManager.Instance.MessageBox(msgBox);
			// The reset request is sent only from ProcessBoxCallBack, after the player confirms
			// the box.
			mTisi.SetActiveRecursively(false);
		}
		else if (wn == "btn_add") {
			Account account = GameClient.Instance.MyAccount;
			if (account != null)
			{
				if(account.mBuyVitalityNum > 0)
				{
					if (UIManager.Instance.mCanBuyVitality) {
						// The flag is cleared before the request, so repeated taps send one
						// purchase. Within this class, only OpenWindow sets it back to true.
						UIManager.Instance.mCanBuyVitality = false;
						GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
					}
				}
				else
				{
					GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0);
				}
			}
		}
		else if (wn == "btn_onekey") {
		
		}
		else if (wn.Contains("Icon_")) 
		{			
			// With no vitality, no details are shown. The posted event depends on whether
			// purchases remain.
			if (GameClient.Instance.MyAccount.mVitality <= 0) 
			{
				if (GameClient.Instance.MyAccount.mBuyVitalityNum > 0)
				{
					GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality, GameClient.Instance.mGoldMoneyUsed);
				}
				else
				{
					GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, GameClient.Instance.mGoldMoneyUsed);
				}
				return ;
			}
			
			// Takes the text after the first underscore, so "Icon_205" gives 205. Any other suffix
			// makes int.Parse throw.
			int id = int.Parse(wn.Split('_')[1]);
			DungeonRewardInfo dri = GameClient.Instance.getDungeonRewardInfo(id);
			if (dri != null)
			{
				ShowDungeonInfo(dri);
			}
		}
		else if(wn == "arrow_right")
		{
			mTauchScript.SwitchToNextPage(-1, true);
		}
		else if(wn == "arrow_left")
		{
			mTauchScript.SwitchToNextPage(1, true);
		} 
	}
	
	public void ShowDungeonInfo(DungeonRewardInfo info)
	{
		UiBase ui = UIManager.Instance.getwindowui("MobTipsUI");
		if (ui != null)
		{
			MobTipsUI mt = ui as MobTipsUI;
			mt.mDungeonRewardInfo = info;
			// The dungeon ID is repeated around an underscore, giving "205_205" for dungeon 205.
			mt.TipId = info.mDungeonID.ToString()+"_"+info.mDungeonID.ToString();
			mt.TipType = MobTipsUI.enToolTipType.enTT_DunGeonRewardInfo;
			mt.mTipItemRoom = MobTipsUI.ItemRoom.IR_DUNGEON_REWARD;
			UIManager.Instance.OpenUi("MobTipsUI", true);
		}		
	}
	
	private void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
	{
		// Cancel does nothing. Only OK sends the paid reset request.
		if (IsClickOk)
		{
			GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ResetHeroDungeon, 0, 0);
		}
	}
	
	#endregion
}
