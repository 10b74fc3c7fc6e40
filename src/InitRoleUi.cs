/*
 * Shows the player's roles as up to nine buttons, formation members first and bench roles after,
 * along with the stats of the selected one. SortRoles splits GameClient's role list by the current
 * formation, UpdateRoleUI fills the buttons and labels from those two lists, and m_nSelectNum
 * indexes their concatenation. Clicking a bookmark whose name contains "Bg" changes the selection
 * and refreshes both this window and the child IntiEquipUi, which reads the selection back through
 * GetSelRole.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitRoleUi : UiBase
{
	/// <summary>
	/// Filled in Awake in the order mBtn0..mBtn8; a button's position is the role's index in the
	/// combined list.
	/// </summary>
	private List<GameObject> mBtns = new List<GameObject> ();
	public bool	m_bOpen = false;
	private UILabel[] m_labels;
	public GameObject mSelectBookMark;
	public GameObject mBtn0;
	public GameObject mBtn1;
	public GameObject mBtn2;
	public GameObject mBtn3;
	public GameObject mBtn4;
	public GameObject mBtn5;
	public GameObject mBtn6;
	public GameObject mBtn7;
	public GameObject mBtn8;
	public GameObject mQuality;
	public UILabel mDestinyLabel;
	public UILabel mIntellectLabel;
	public UILabel mLifeLabel;
	public UILabel mMilitarypowLabel;
	public UILabel mPassiveLabel;
	public UILabel mSkillLabel;
	public UILabel mSpecial;
	public UILabel mStrength;
	public UILabel mType;
	public UISprite mTrainBtn;
	public UISprite mDismissBtn;
	public UISprite mCharacterImg;
	/// <summary>
	/// Index into formation roles followed by bench roles; 0 is the first formation role, which is
	/// shown with the player's name.
	/// </summary>
	public int m_nSelectNum = 0;
	private IntiEquipUi mEquipUi;
	public List<Role> mOnFormationRoles;
	/// <summary>
	/// Both lists are rebuilt on each SortRoles call.
	/// </summary>
	public List<Role> mBenchRoles;
	
	private void Awake ()
	{
		// The bookmark assigned in the scene starts as the selected one, matching m_nSelectNum 0.
		mSelectBookMark.GetComponentInChildren<UIClickButton>().m_bSelected = true;
		m_nSelectNum = 0;
		mFont = UIManager.Instance.MyFont;
		m_labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel temp in m_labels) {
			temp.font = mFont;
			temp.MakePixelPerfect();
		}
		// Equipment panel under this window, refreshed after every selection change.
		mEquipUi = this.gameObject.GetComponentInChildren<IntiEquipUi>();
		mBtns.Add (mBtn0);
		mBtns.Add (mBtn1);
		mBtns.Add (mBtn2);
		mBtns.Add (mBtn3);
		mBtns.Add (mBtn4);
		mBtns.Add (mBtn5);
		mBtns.Add (mBtn6);
		mBtns.Add (mBtn7);
		mBtns.Add (mBtn8);
	}

	/// <summary>
	/// Finds the current formation by id (a later duplicate id would win) and splits
	/// MyPlayer.mRoles into members and bench while keeping their order. A formation must match,
	/// since info is dereferenced for every role.
	/// </summary>
	public void SortRoles ()
	{
		mOnFormationRoles = new List<Role>();
		mBenchRoles = new List<Role>();
		FormationInfo info = null;
		foreach (FormationInfo temp in GameClient.Instance.MyPlayer.CurFormation.mFormations) {
			if(temp.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
			{
				info = temp;
			}
		}
		foreach (Role role in GameClient.Instance.MyPlayer.mRoles) {
			if(info.mRoleInFormation.ContainsKey(role.mRoleIndex))
			{
				mOnFormationRoles.Add(role);
			}
			else
			{
				mBenchRoles.Add(role);
			}
		}
	}
	
	/// <summary>
	/// Fills the buttons in combined order and hides the rest; the total number of roles must not
	/// exceed mBtns.Count (nine), or mBtns[index] throws. With three formation roles and
	/// m_nSelectNum 4, for example, the details show mBenchRoles[1].
	/// </summary>
	public void UpdateRoleUI ()
	{
		Dictionary<string,Role>roles = new Dictionary<string, Role> ();
		//role update
		int index = 0;
		foreach (Role role in mOnFormationRoles) {
			string btnname = "btn" + index.ToString();
			roles[btnname] = role;
			mBtns[index].SetActiveRecursively(true);
			// Slot 0 shows the player's own name rather than the role table name.
			if(index == 0)
			{
				mBtns[index].GetComponentInChildren<UILabel>().text = "[662112]" + GameClient.Instance.MyPlayer.mName + "[-]";
			}
			else
			{
				TRole record = RoleTable.Instance.mRoleInfo[role.mRoleID];
				mBtns[index].GetComponentInChildren<UILabel>().text = "[662112]" + record.mName + "[-]";
			}
			mBtns[index].GetComponentInChildren<UILabel>().enabled = true;
			mBtns[index].GetComponentInChildren<UISprite>().MakePixelPerfect();
			mBtns[index].GetComponentInChildren<UISprite>().enabled = true;
			index++;
		}
		foreach (Role role in mBenchRoles) {
			string btnname = "btn" + index.ToString();
			roles[btnname] = role;
			mBtns[index].SetActiveRecursively(true);
			mBtns[index].GetComponentInChildren<UISprite>().enabled = true;
			TRole record = RoleTable.Instance.mRoleInfo[role.mRoleID];
			// Bench names use a different colour from formation names.
			mBtns[index].GetComponentInChildren<UILabel>().text = "[696969]" + record.mName + "[-]";
			mBtns[index].GetComponentInChildren<UILabel>().enabled = true;
			index++;
		}
		//btn set
		for (; index < mBtns.Count; index++) {
			mBtns[index].SetActiveRecursively(false);
		}
		
		Role info;
		if (m_nSelectNum < mOnFormationRoles.Count) {
			info = mOnFormationRoles[m_nSelectNum];
		} else {
			info = mBenchRoles[m_nSelectNum - mOnFormationRoles.Count];
		}
		
		// Slot 0 has no dismiss button, so the train button moves to x -30; the portrait sprite
		// name joins the gender and the main role's job.
		if (m_nSelectNum == 0) {
			mDismissBtn.gameObject.active = false;
			mTrainBtn.gameObject.transform.localPosition = new Vector3(-30f, mTrainBtn.gameObject.transform.localPosition.y, -1f);
			mCharacterImg.spriteName = GameClient.Instance.MyPlayer.mGender.ToString() + GameClient.Instance.MyMainRole.mJob.ToString();
		} else {
			mDismissBtn.gameObject.active = true;
			mTrainBtn.gameObject.transform.localPosition = new Vector3(-95f, mTrainBtn.gameObject.transform.localPosition.y, -1f);
			mDismissBtn.gameObject.transform.localPosition = new Vector3(30f, mDismissBtn.gameObject.transform.localPosition.y, -1f);
		}
		
		mDestinyLabel.text = "[662112]命运:[-][0a5fa5]" + info.mDestinyNum.ToString() + "[-]";
		mIntellectLabel.text = "[662112]睿智:[-][eb2e2e]" + info.mWise.ToString() + "[-]";
		mLifeLabel.text = "[662112]生命:[-][eb2e2e]" + info.mLife.ToString() + "[-]";
		// Battle power comes from the account, so it is the same for every selected role.
		mMilitarypowLabel.text = "[662112]战力:[-][0a5fa5]" + GameClient.Instance.MyAccount.mBattlePoint.ToString() + "[-]";
		mPassiveLabel.text = string.Empty;
		mQuality.GetComponentInChildren<UILabel>().text = "[662112]品质:[-]";
		mSkillLabel.text = "[662112]技术:[-][eb2e2e]" + info.mSkillID.ToString() + "[-]";
		mSpecial.text = "[662112]热血:[-][eb2e2e]" + info.mBlood.ToString() + "[-]";
		mStrength.text = "[662112]统帅:[-][eb2e2e]" + info.mCommand.ToString() + "[-]";
		// info.mJob indexes the ship type name array directly.
		string job = LoadData.Instance.m_sShipTypeName[info.mJob];
		mType.text = "[662112]类型:[-][eb2e2e]" + job + "[-]";
	}
	
	public override void OpenWindow ()
	{
		base.OpenWindow ();
		// Sorting the client's role list first fixes the order that SortRoles copies.
		GameClient.Instance.sortPlayerRoles ();
		SortRoles ();
		UpdateRoleUI ();
	}
	
	public void OnChangeSelLabel ()
	{
		// Routes through the click handler as if that child had been clicked.
		OnGetChildrenMessage (mBtn0.GetComponentInChildren<UIClickButton>().gameObject);
	}
	
	public void OnUpdataRoleIncludeEquip ()
	{
		SortRoles ();
		UpdateRoleUI ();
		mEquipUi.GetRoleItems ();
		mEquipUi.UpdateItemData ();
	}

	/// <summary>
	/// Same combined-index mapping as in UpdateRoleUI; SortRoles must have run first.
	/// </summary>
	public Role GetSelRole ()
	{
		Role info;
		if (m_nSelectNum < mOnFormationRoles.Count) {
			info = mOnFormationRoles[m_nSelectNum];
		} else {
			info = mBenchRoles[m_nSelectNum - mOnFormationRoles.Count];
		}
		return info;
	}

	private void OnGetChildrenMessage(GameObject childObj)
	{
		if (childObj.name == "CloseBtn") {
			UIManager.Instance.CloseUi(this.name);
		} else if (childObj.name.Contains ("Bg")) {
			if(childObj == mSelectBookMark)return;
			// The number left after removing "Bg" is the role index, so "Bg3" selects the fourth
			// role; any other leftover text makes int.Parse throw FormatException.
			int selection = int.Parse (childObj.name.Replace ("Bg", string.Empty));
			if (selection != m_nSelectNum) {
				m_nSelectNum = selection;
				UISprite sprite = childObj.GetComponent<UISprite>();
				UIClickButton btn = childObj.GetComponent<UIClickButton>();
				btn.m_bSelected = true;
				sprite.spriteName = "barselected";
				sprite.MakePixelPerfect();
				UILabel label = childObj.transform.parent.gameObject.GetComponentInChildren<UILabel>();
				label.transform.localPosition = new Vector3(0f,label.transform.localPosition.y,label.transform.localPosition.z);
				// The previous bookmark returns to the unselected sprite before the new one is
				// stored.
				if(mSelectBookMark != null)
				{
					UISprite unsel = mSelectBookMark.GetComponent<UISprite>();
					UIClickButton unbtn = mSelectBookMark.GetComponent<UIClickButton>();
					unbtn.m_bSelected = false;
					unsel.spriteName = "barunselected";
					unsel.MakePixelPerfect();
					UILabel unla = mSelectBookMark.transform.parent.gameObject.GetComponentInChildren<UILabel>();
					unla.transform.localPosition = new Vector3(0f,unla.transform.localPosition.y,unla.transform.localPosition.z);
				}
				mSelectBookMark = childObj;
				// The roles are re-sorted and the equipment panel reloads for the new selection.
				SortRoles();
				UpdateRoleUI ();
				mEquipUi.GetRoleItems ();
				mEquipUi.UpdateItemData ();
			}
		} else if (childObj.name == "DismissBtn") {
			// Asks the client to dismiss the selected role by its mRoleID.
			Role info = GetSelRole();
			GameClient.Instance.dismissRole (info.mRoleID);
		}
	}
}
