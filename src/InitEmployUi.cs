///////////////////////////////////////////////////////////////////////////////
//InitEmployUi.cs
//游戏酒馆系统界面脚本，负责对游戏酒馆系统界面的显示和销毁，以及用户输入逻辑处理
///////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

/// <summary>
/// Tavern recruiting window that lists hireable roles four per page under seven tabs (all, five
/// jobs, recommended). The per-tab lists are created only by GetCharacterNumByJob, so it has to run
/// on the current tavern data before DisplayEmploy shows tabs 1 to 6. Page and tab state live in
/// EmployManager rather than in this component.
/// </summary>
public class InitEmployUi : UiBase
{
	public UISprite mTip0;
	public UISprite mTip1;
	public UISprite mTip2;
	public UISprite mTip3;
	public UISprite mTip4;
	public UISprite mTip5;
	public UISprite mTip6;
	/// <summary>
	/// Filled in Awake in tab order, so a position in this list equals the tab value stored in
	/// mCurSelTip (0 to 6).
	/// </summary>
	List<UISprite> mTips = new List<UISprite>();
	
	public GameObject mEmploy0;
	public GameObject mEmploy1;	
	public GameObject mEmploy2;
	public GameObject mEmploy3;
	
	/// <summary>
	/// The four on-screen slots of one page, in display order.
	/// </summary>
	List<GameObject> mEmploys = new List<GameObject>();

	public UILabel mCreditLabel;
	public UILabel mTeamLabel;
	public UILabel mNumber;
	public UISprite mPreBtn;
	public UISprite mNextBtn;
	
	List<TavernRole> mFighters;
	List<TavernRole> mFencers;
	List<TavernRole> mHackbuteers;
	List<TavernRole> mAlchemists;
	List<TavernRole> mMissionarys;
	List<TavernRole> mRecommends;
	
	UISprite mSelectSpr;
	/// <summary>
	/// Original depth of the tab sprite currently raised to depth 10, kept so it can be put back
	/// when another tab is clicked.
	/// </summary>
	int mUnSelectDepth = 9;
	/// <summary>
	/// Gives every child label the shared font and clears its text, then fills the slot and tab
	/// lists in index order. In 3D mode each tab caption is the label found under the parent of its
	/// tip sprite.
	/// </summary>
	void Awake() {
		mFont = ObneTra.UIManager.Instance.MyFont;
		
		UILabel[] label_list = this.gameObject.GetComponentsInChildren<UILabel> ();
		foreach(UILabel label in label_list) {
			label.font = mFont;
			label.text = string.Empty;
			label.MakePixelPerfect ();
		}
		
		mEmploys.Add (mEmploy0);
		mEmploys.Add (mEmploy1);
		mEmploys.Add (mEmploy2);
		mEmploys.Add (mEmploy3);
		
		
		if(GameClient.Instance.isGame3D) {
			mTip0.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]全部[-]";
			mTip1.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]格斗家[-]";
			mTip2.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]剑术师[-]";
			mTip3.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]火枪手[-]";
			mTip4.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]炼金师[-]";
			mTip5.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]传教士[-]";
			mTip6.transform.parent.GetComponentInChildren<UILabel> ().text = "[8B4513]推荐[-]";
		}
		
		mTips.Add (mTip0);
		mTips.Add (mTip1);
		mTips.Add (mTip2);
		mTips.Add (mTip3);
		mTips.Add (mTip4);
		mTips.Add (mTip5);
		mTips.Add (mTip6);
	}
	
	public override void OpenWindow ()
	{
		base.OpenWindow();
		
		// Pages are 1-based and tab 0 is "all", so opening always starts on the first page of
		// every role.
		EmployManager.Instance.mCurSelPage = 1;
		EmployManager.Instance.mCurSelTip = 0;
		// Only requests the tavern data; the job lists and slots are not rebuilt in this method.
		GameClient.Instance.getTavernInfo();
	}
	
	
	public void GetCharacterNumByJob()
	{
		mFighters = new List<TavernRole>();
		mFencers = new List<TavernRole>();
		mHackbuteers = new List<TavernRole>();
		mAlchemists = new List<TavernRole>();
		mMissionarys = new List<TavernRole>();
		mRecommends = new List<TavernRole>();

		// A recommended role goes into mRecommends and also into its job list. A job outside the
		// five cases appears only under tab 0 and, if recommended, tab 6.
		foreach(TavernRole role in EmployManager.Instance.mTavernInfo.mTavernRoles ) {
			if(role.mIsRecommended) {
				mRecommends.Add (role);	
			}
			
			switch(role.mJob) {
			case RoleJob.RJ_Frigate:
				mFighters.Add(role);
				break;
			case RoleJob.RJ_Assault:
				mFencers.Add(role);
				break;
			case RoleJob.RJ_Sniper:
				mHackbuteers.Add(role);
				break;
			case RoleJob.RJ_Ghost:
				mAlchemists.Add (role);
				break;
			case RoleJob.RJ_Oracle:
				mMissionarys.Add (role);
				break;
			}
		}
	}
	
	
	
	
	public  void DisplayEmploy()
	{
		// In 2D the "_S" suffix is stripped before it is added back, so repeated refreshes toggle
		// the name without stacking suffixes, e.g. "x_S" becomes "x" when unselected and "x_S"
		// again when selected.
		for(int i = 0; i < mTips.Count; i ++) {
			if(i == EmployManager.Instance.mCurSelTip) {
				if(GameClient.Instance.isGame3D) {
					mTips[i].spriteName = "tagLabel_S";
				} else {
					string temp_str = mTips[i].spriteName.Replace("_S",string.Empty);
					mTips[i].spriteName = temp_str + "_S";
				}
			} else {
				if(GameClient.Instance.isGame3D) {
					mTips[i].spriteName = "tagLabel";
				} else {
					string temp_str = mTips[i].spriteName.Replace("_S",string.Empty);
					mTips[i].spriteName = temp_str;
				}
			}
			
			mTips[i].MakePixelPerfect();
		}
		

		
		
		mCreditLabel.text = "[32CD32]我的声望：[-]" + "[FF8C00]" + EmployManager.Instance.mTavernInfo.mCredit.ToString() + "[-]";
		mCreditLabel.enabled = true;
		mTeamLabel.text = "[32CD32]队伍人数：[-]" + "[FAA460]" 
			+ EmployManager.Instance.mTavernInfo.mCurRoleNum.ToString() + "/" 
			+EmployManager.Instance.mTavernInfo.mMaxRoleNum.ToString() + "，最大任务将随着等级提升而增加";
		mTeamLabel.enabled = true;

		List<TavernRole> tavernroles = new List<TavernRole> ();
		// A tab value outside 0 to 6 leaves the new empty list, so all four slots are blanked.
		switch(EmployManager.Instance.mCurSelTip) {
		case 0:
			tavernroles = EmployManager.Instance.mTavernInfo.mTavernRoles;
			break;
		case 1:
			tavernroles = mFighters;
			break;
		case 2:
			tavernroles = mFencers;
			break;
		case 3:
			tavernroles = mHackbuteers;
			break;
		case 4:
			tavernroles = mAlchemists;
			break;
		case 5:
			tavernroles = mMissionarys;
			break;
		case 6:
			tavernroles = mRecommends;
			break;
		}
		
		// Page count is Count / 4 + 1 with integer division, e.g. 5 roles give "1/2" and 0 roles
		// give "1/1".
		mNumber.text = "[FF8C00]" +
			EmployManager.Instance.mCurSelPage.ToString() + "/" +
				(tavernroles.Count / 4 + 1).ToString() + 
			"[-]";

		
		// First role index of the page: page 1 starts at 0, page 3 at 8.
		int start_index = EmployManager.Instance.mCurSelPage * 4 - 4;
		
		for(int i = 0; i < 4; i ++) {

			InitEmployInfo info = mEmploys[i].GetComponent<InitEmployInfo>();
			if(start_index < tavernroles.Count) {
				TavernRole role = tavernroles[start_index];
				
				//招募条件
				info.mOfferInfo.text = "[FF0000]招募条件：[-]" + "\n[1E90FF]金币：[-]";
				// Each cost is red when the player's gold (or tavern credit below) is lower than
				// the role's requirement, green otherwise.
				if(GameClient.Instance.MyAccount.mMoney < role.mMoney) {
					info.mOfferInfo.text  += "[FF0000]";
				} else {
					info.mOfferInfo.text += "[32CD32]";
				}
				info.mOfferInfo.text += role.mMoney.ToString() + "[-]" + "\n[1E90FF]声望：[-]";
				if(EmployManager.Instance.mTavernInfo.mCredit < role.mCredit) {
					info.mOfferInfo.text  += "[FF0000]";
				} else {
					info.mOfferInfo.text += "[32CD32]";
				}
				info.mOfferInfo.text += role.mCredit.ToString() + "[-]";
				
				info.mOfferInfo.enabled = true;
				
				
				TRole role_info = RoleTable.Instance.mRoleInfo[role.mRoleID];
				info.mInfo.text = "[8B4513]" + role_info.mName + "[-]" + "\n[1E90FF]等级：[-][32CD32]" + role_info.mLevel.ToString() + "[-]";
				info.mInfo.enabled = true;
				if(role.mIsRecommended) {
					info.mRecommend.enabled = true;
				} else {
					info.mRecommend.enabled = false;
				}
				
				// Stored so a click on this slot's "employBtn" knows which role to recruit.
				info.mRoleID = role.mRoleID;
				
				info.mCharacter.enabled = true;
				if(info.mJobImg != null) {
					info.mJobImg.enabled = true;
				}
				
			} else {
				// Empty slot: -1 makes the employ click a no-op. Only the sprites named
				// "foreground" and "employBtn" stay visible; every other sprite and label is
				// hidden.
				UISprite[] roleinfo_spr_list = mEmploys[i].GetComponentsInChildren<UISprite> ();
				UILabel[] roleinfo_label_list = mEmploys[i].GetComponentsInChildren<UILabel> ();
				info.mRoleID = -1;
				foreach(UISprite spr in roleinfo_spr_list) {
					if(spr.name == "foreground" || spr.name == "employBtn")	{
						spr.enabled = true;	
					} else {
						spr.enabled = false;
					}	
				}
				
				foreach(UILabel l in roleinfo_label_list) {
					l.enabled = false;
				}
			}
			
			// Advances for every slot, filled or not, so slot i always shows role start_index + i.
			start_index ++;
		}
	}
	
	
	
	
	/*****************************触屏操作回调函数************************************/
	void OnGetChildrenMessage(GameObject childObj)
	{
		// Nothing to handle when no child was reported.
		if(childObj == null) {
			return ;	
		}
		switch(childObj.name) {
		case "closeBtn":
			UIManager.Instance.CloseUi(this.gameObject.name);
			break;
		case "employBtn":
			// The employ button sits directly under the slot object that carries InitEmployInfo.
			InitEmployInfo info = childObj.transform.parent.GetComponent<InitEmployInfo>();
			
			
			if(info.mRoleID != -1) {
				GameClient.Instance.recruitRole(info.mRoleID, 0);
			}
			
			break;
		case "tip":
			// The tab index is the last character of the parent's name, e.g. a parent ending in
			// "3" selects tab 3. Only tabs 0 to 9 can be encoded, and a name not ending in a digit
			// makes int.Parse throw.
			EmployManager.Instance.mCurSelTip = int.Parse(childObj.transform.parent.name.Substring(childObj.transform.parent.name.Length - 1, 1));
			// Puts the previously raised tab back at its saved depth, saves this tab's depth, then
			// raises it to 10 so it draws above the others.
			if(mSelectSpr != null) {
				mSelectSpr.depth = mUnSelectDepth;
				
			}
			mUnSelectDepth = childObj.GetComponent<UISprite>().depth;
			childObj.GetComponent<UISprite>().depth = 10;
			mSelectSpr = childObj.GetComponent<UISprite>();
			
			// The current page is kept, so switching tabs shows that same page number of the new
			// tab.
			DisplayEmploy();
			
			break;
		}
	}
	
}
