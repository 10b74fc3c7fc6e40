/*
 * Shows the player's passive skills nine per page in nine fixed slot objects, with the player's
 * current merit value and a page counter. OpenWindow resets paging and asks the client for skill
 * data, and DisplaySkillInfo draws the current page from mSkills. DisplaySingleInfo swaps in one
 * changed entry and redraws. If the icon atlas is not loaded yet, DisplaySkillInfo requests it and
 * Update redraws once the atlas arrives. Child buttons report through OnGetChildrenMessage, which
 * closes the window, turns pages or requests an upgrade of the skill bound to the button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObneTra;

public class InitTechUi : UiBase
{
	public GameObject mTech0;
	public GameObject mTech1;
	public GameObject mTech2;
	public GameObject mTech3;
	public GameObject mTech4;
	public GameObject mTech5;
	public GameObject mTech6;
	public GameObject mTech7;
	public GameObject mTech8;
	/// <summary>
	/// The nine slots in page order, so slot k shows skill index (page - 1) * 9 + k.
	/// </summary>
	private List<GameObject> mTechs;
	public UILabel mCurSophLabel;
	public UILabel mPageNum;
	public List<PassiveSkillInfo> mSkills;
	private int mPage;
	public int mUpdatingSkill;
	public bool mbGetAllSkillInfo;
	public bool mStartQuestAtlas;
	
	public InitTechUi ()
	{
	}

	/// <summary>
	/// Blanks and hides every child label so no stale text shows before data is drawn. Then it
	/// collects the nine slots in order mTech0 to mTech8, which DisplaySkillInfo indexes by on-page
	/// position.
	/// </summary>
	void Awake ()
	{
		mFont = UIManager.Instance.MyFont;
		//所有的文字都设成此字体
		UILabel[] tempLabels = gameObject.GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in tempLabels) {
			label.font = mFont;
			label.text = string.Empty;
			label.enabled = false;
		}
		
		mTechs = new List<GameObject> ();
		mTechs.Add (mTech0);
		mTechs.Add (mTech1);
		mTechs.Add (mTech2);
		mTechs.Add (mTech3);
		mTechs.Add (mTech4);
		mTechs.Add (mTech5);
		mTechs.Add (mTech6);
		mTechs.Add (mTech7);
		mTechs.Add (mTech8);
	}
	/// <summary>
	/// Resets paging to page 1 and the updating marker to -1, then asks the client for passive
	/// skill info. mSkills must hold that data before DisplaySkillInfo runs.
	/// </summary>
	public override void OpenWindow ()
	{
		base.OpenWindow ();
		mUpdatingSkill = -1;
		mbGetAllSkillInfo = true;
		GameClient.Instance.getPassiveSkillInfo ();
		mPage = 1;
	}
	/// <summary>
	/// Replaces every entry whose ID equals oldSkillId with newInfo and redraws the current page
	/// once per match. If no entry matches, nothing changes and nothing is redrawn.
	/// </summary>
	public void DisplaySingleInfo (int oldSkillId, PassiveSkillInfo newInfo)
	{
		for (int i = 0; i < mSkills.Count; i++) {
			if (mSkills [i].mSkillID == oldSkillId) {
				mSkills [i] = newInfo;
				DisplaySkillInfo ();
			}
		}
	}
	public void DisplaySkillInfo ()
	{
		mCurSophLabel.text = "[ffff00]" + GameClient.Instance.MyAccount.mSophisticate.ToString () + "[-]";
		mCurSophLabel.enabled = true;
		// Example: page 2 gives startIndex 9, so the slots show mSkills[9] through mSkills[17].
		// With 20 skills, totalPage is 20 / 9 + 1 = 3.
		int startIndex = (mPage * 9 - 9);
		int totalPage = (mSkills.Count / 9) + 1;
		mPageNum.text = "[ffff00]" + mPage.ToString () + "/" + totalPage.ToString () + "[-]";
		mPageNum.enabled = true;
		int posIndex = 0;
		mUpdatingSkill = -1;
		
		// When the icon atlas is absent, this requests a download and sets mStartQuestAtlas so
		// Update redraws later. This pass still fills names and levels but leaves the icons unset.
		UIAtlas atlas = LoadData.Instance.GetAtlasByName ("techiconatlas");
		if (atlas == null) {
			//资源图集还没下载
			mStartQuestAtlas = true;
			LoadData.Instance.LoadSingleDataFromServer ("atlas/techiconatlas.unity3D", "techiconatlas", eDownloadResType.T_GameObject);
		}
		for (int i = startIndex; i < startIndex + 9; i++) {
			if (i < mSkills.Count) {
				mTechs [posIndex].SetActiveRecursively (true);
				UILabel[] labels = mTechs [posIndex].GetComponentsInChildren<UILabel> ();
				UISprite[] sprites = mTechs [posIndex].GetComponentsInChildren<UISprite> ();
				UIClickButton clickButton = mTechs [posIndex].GetComponentInChildren<UIClickButton> ();
				UIClickTech clickTech = mTechs [posIndex].GetComponentInChildren<UIClickTech> ();
				clickTech.mSkillInfo = mSkills [i];
				clickButton.mNumber = mSkills [i].mSkillID;
				foreach (UILabel label in labels) {
					TPassiveSkill skill = PassiveSkillTable.Instance.mPassiveSkills [mSkills [i].mSkillID];
					if (label.name == "nameLabel") {
						label.text = "[ffdd8b]" + skill.mName + "[-]";
						label.enabled = true;
					} else if (label.name == "levelLabel") {
						// The level text is red when the main role's level is below the skill's
						// level, and light gold otherwise.
						if (GameClient.Instance.MyMainRole.mLevel >= skill.mLevel) {
							label.text = "[ffff00]等级：[-]" + "[ffdd8b]" + skill.mLevel.ToString () + "级[-]";
						} else {
							label.text = "[ffff00]等级：[-]" + "[ff0000]" + skill.mLevel.ToString () + "级[-]";
						}
						label.enabled = true;
					}
				}
				if (atlas != null) {
					foreach (UISprite sprite in sprites) {
						//技能图片的头4位就是技能的图片名
						if (sprite.name == "techImg") {
							sprite.atlas = atlas;
							// The sprite name is the first four characters of the skill ID's
							// decimal text; for example, ID 10203 gives "1020".
							sprite.spriteName = mSkills [i].mSkillID.ToString ().Substring (0, 4);
						}
					}
				}
			} else {
				// Slots past the end of mSkills on the last page are hidden.
				mTechs [posIndex].SetActiveRecursively (false);
			}
			posIndex++;
		}
	}
	
	void Update ()
	{
		// Redraws only after an atlas request is pending, UIManager reports the atlas ready and
		// this window is visible. The flag is then cleared so the redraw happens once.
		if (mStartQuestAtlas && UIManager.Instance.mbTechIconAtlas && UIManager.Instance.isVisible (name)) {
			DisplaySkillInfo ();
			mStartQuestAtlas = false;
		}
	}
	//重载消息处理函数
	void OnGetChildrenMessage (GameObject obj)
	{
		if (obj == null)
			return;
		switch (obj.name) {
		case "closeBtn":
			{
				UIManager.Instance.CloseUi (name);
				break;
			}
		case "nextBtn":
			{
				//无下一页

				if (mPage * 9 < mSkills.Count) {
					mPage++;
					DisplaySkillInfo ();
				}
				break;
			}
		case "preBtn":
			{
				if (mPage > 1) {
					mPage--;
					DisplaySkillInfo ();
				}
				break;
			}
		case "upgradeBtn":
			UIClickButton clickButton = obj.GetComponent<UIClickButton> ();
			// mNumber stays -1 unless DisplaySkillInfo put a skill ID on this slot's button, so a
			// button with no skill sends no upgrade request.
			if (clickButton && clickButton.mNumber != -1)
            {
                GameClient.Instance.upgradePassiveSkill(clickButton.mNumber);
            }
            break;
        }
	}
}
