/*
 * Formation screen: OpenWindow asks the client for formation data, UpdateFormation lays out the
 * field and bench slots of the current formation, and UpdateFormationData fills the name, level,
 * priority and bonus labels and then refreshes the formation buttons. Each method reads the
 * player's CurFormation, so it reflects whatever the client holds when called. Each slot's
 * MobClickFormatHero is rewritten with its lock, filled, bench, role and formation fields, which
 * its drag and drop handlers read. ChangePlaceOk only raises a flag that makes the next
 * UpdateFormation post an extra guide event.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class MobFormationUI : UiBase
{
	public const int ROLE_IN_FORMATION_SIZE = 9;
	public UILabel mMidForName;
	public UILabel mMidForFirstNum;
	public UILabel mMidForLv;
	
	/// <summary>
	/// Formation buttons, field slots and bench slots, assigned outside this class;
	/// UpdateCanSelFormation indexes 8 formation entries and UpdateFormation one field slot per
	/// entry of mLocked.
	/// </summary>
	public List<GameObject> mAllFormationObj;
	public List<GameObject> mAllHeroObj;
	public List<GameObject> mAllBenchObj;

	/// <summary>
	/// Set by ChangePlaceOk and cleared once UpdateFormation has posted format_droped.
	/// </summary>
	private bool mIsUpdateByChangePlace = false;

	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] Labels = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel t in Labels)
		{
			t.font = mFont;
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		
		GameClient.Instance.getFormation();
	}
	
	public void ChangePlaceOk()
	{
		mIsUpdateByChangePlace = true;
	}
	
	public void UpdateFormation()
	{
		foreach(FormationInfo formationInfo in GameClient.Instance.MyPlayer.CurFormation.mFormations)
		{
			// Only the formation matching mCurFormationID is laid out; if none matches, no slot
			// changes but the guide events are still posted.
			if(formationInfo.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
			{
				for(int i = 0; i < formationInfo.mLocked.Length; ++i)
				{
					UISprite[] sprites = mAllHeroObj[i].GetComponentsInChildren<UISprite>();
					MobClickFormatHero MobClickFormat = mAllHeroObj[i].GetComponentInChildren<MobClickFormatHero>();
					// Each field slot takes one of three looks: locked (lock background, no
					// picture), empty (role -1, eye or board background), or filled with the
					// role's head icon and effect.
					if(formationInfo.mLocked[i] == true)// locked
					{
						foreach(UISprite t in sprites)
						{
							if(t.name == "pic")
							{
								t.enabled = false;
							}
							else if(t.name == "bg")
							{
								t.spriteName = "lock";
								t.MakePixelPerfect();
								t.enabled = true;
							}
							else if(t.name == "effect")
							{
								t.enabled = false;
							}
						}
						MobClickFormat.mIsLocked = true;
						MobClickFormat.mIsActive = false;
						MobClickFormat.mRoleIndex = -1;
						MobClickFormat.mIsBench = false;
						MobClickFormat.mCurFormationId = formationInfo.mFormationID;
					}
					else if(formationInfo.mRoles[i] == -1) // null
					{
						foreach(UISprite t in sprites)
						{
							if(t.name == "pic")
							{
								t.enabled = false;
							}
							else if(t.name == "bg")
							{
								// mEye picks the formationpoint background over the plain board.
								if(formationInfo.mEye[i] == true)
								{
									t.spriteName = "formationpoint";
								}
								else
								{
									t.spriteName = "Mob_SpaceBoard";
								}
								t.MakePixelPerfect();
								t.enabled = true;
							}
							else if(t.name == "effect")
							{
								t.enabled = false;
							}
						}
						MobClickFormat.mIsLocked = false;
						MobClickFormat.mIsActive = false;
						MobClickFormat.mRoleIndex = -1;
						MobClickFormat.mIsBench = false;
						MobClickFormat.mCurFormationId = formationInfo.mFormationID;
					}
					else // role
					{
						Role CurRole = null;
						// The role is matched by mRoleIndex; with several matches the last one
						// wins.
						foreach(Role role in GameClient.Instance.MyPlayer.mRoles)
						{
							if(role.mRoleIndex == formationInfo.mRoles[i])
							{
								CurRole = role;
							}
						}

						foreach(UISprite t in sprites)
						{
							if(t.name == "pic")
							{
								// An existing DungeonIcon is reused, else one is added; it is
								// pointed at the formation head icon table for the role ID.
								DungeonIcon icon = t.gameObject.GetComponent<DungeonIcon>();
								if(icon == null)
								{
									icon = t.gameObject.AddComponent<DungeonIcon>();
								}
								icon.icon = t;
								icon.mDungeonID = CurRole.mRoleID;
								icon.TableID = CurRole.mRoleID.ToString();
								icon.mAdjustSize = false;
								icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
								t.enabled = true;
							}
							else if(t.name == "bg")
							{
								if(formationInfo.mEye[i] == true)
								{
									t.spriteName = "formationpoint";
								}
								else
								{
									t.spriteName = "Mob_SpaceBoard";
								}
								t.MakePixelPerfect();
								t.enabled = true;
							}
							else if(t.name == "effect")
							{
								t.enabled = true;
							}
						}
						MobClickFormat.mIsLocked = false;
						MobClickFormat.mIsActive = true;
						MobClickFormat.mRoleIndex = CurRole.mRoleIndex;
						MobClickFormat.mIsBench = false;
						MobClickFormat.mCurFormationId = formationInfo.mFormationID;
					}
				}

				// All bench slots are first reset to empty, so any slot not refilled below stays
				// blank.
				foreach(GameObject benchItem in mAllBenchObj)
				{
					UISprite[] sprites = benchItem.GetComponentsInChildren<UISprite>();
					MobClickFormatHero MobClickFormat = benchItem.GetComponentInChildren<MobClickFormatHero>();
					MobClickFormat.mIsLocked = false;
					MobClickFormat.mIsActive = false;
					MobClickFormat.mRoleIndex = -1;
					MobClickFormat.mIsBench = true;
					MobClickFormat.mCurFormationId = formationInfo.mFormationID;
					foreach(UISprite t in sprites)
					{
						if(t.name == "pic")
						{
							t.enabled = false;
						}
						else if(t.name == "effect")
						{
							t.enabled = false;
						}
					}
				}

				// Roles not placed in this formation fill bench slots in list order; j counts
				// filled slots, so mAllBenchObj needs at least as many entries as there are
				// unplaced roles.
				int j = 0;
				foreach(FormationRoleInfo forRoleInfo in GameClient.Instance.MyPlayer.CurFormation.mFormationRoles)
				{
					if(!formationInfo.mRoleInFormation.ContainsKey(forRoleInfo.mIndex))
					{
						UISprite[] sprites = mAllBenchObj[j].GetComponentsInChildren<UISprite>();
						MobClickFormatHero MobClickFormat = mAllBenchObj[j].GetComponentInChildren<MobClickFormatHero>();
						foreach(UISprite t in sprites)
						{
							if(t.name == "pic")
							{
								DungeonIcon icon = t.gameObject.GetComponent<DungeonIcon>();
								if(icon == null)
								{
									icon = t.gameObject.AddComponent<DungeonIcon>();
								}
								icon.icon = t;
								icon.mDungeonID = forRoleInfo.mID;
								icon.TableID = forRoleInfo.mID.ToString();
								icon.mAdjustSize = false;
								icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
								t.enabled = true;
							}
							else if(t.name == "effect")
							{
								t.enabled = true;
							}
						}
						MobClickFormat.mIsLocked = false;
						MobClickFormat.mIsActive = true;
						MobClickFormat.mRoleIndex = forRoleInfo.mIndex;
						MobClickFormat.mIsBench = true;
						MobClickFormat.mCurFormationId = formationInfo.mFormationID;
						j++;
					}
				}
			}
		}

        // ui_openfinish is posted on every call; format_droped only after ChangePlaceOk, and
        // clearing the flag makes it fire once per change.
        GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, this.name, this.gameObject);
		if(mIsUpdateByChangePlace)
		{
			GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.format_droped, this.name, this.gameObject);
			mIsUpdateByChangePlace = false;
		}
	}

	public void UpdateFormationData()
	{
		TFormation currentFormation = FormationTable.Instance.mFormations[GameClient.Instance.MyPlayer.CurFormation.mCurFormationID];
        foreach (FormationInfo formationInfo in GameClient.Instance.MyPlayer.CurFormation.mFormations)
        {
            if (formationInfo.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
            {
                // NGUI color tags wrap the text: [rrggbb] starts a color and [-] ends it.
                mMidForFirstNum.text = "[e5f3f2]先手值 [-][ffd130]" + formationInfo.mAttackPriority + "[-]";
                mMidForFirstNum.enabled = true;
                mMidForFirstNum.MakePixelPerfect();
            }
        }
        mMidForLv.text = "[e5f3f2]阵型等级 [-][ffd130]" + currentFormation.mLevel + "[-]";
        mMidForLv.enabled = true;
        mMidForLv.MakePixelPerfect();
		TPassiveSkill tPassiveSkill = PassiveSkillTable.Instance.mPassiveSkills[currentFormation.mPassiveSkillID];
        string raw = "[ffd130]" + currentFormation.mName + " [-]";
        raw += "[e5f3f2]";
		string mString = string.Empty;
		float mVal = 0;
		// Each attribute except MA_Unknown adds a line; stored values are hundredths, so 1500
		// shows as 15.
		foreach(var t in tPassiveSkill.mAttributes.Keys)
		{
			if(t == MagicAttribute.MA_Unknown)
				continue;
			mString = MagicAttributeConverter.convertex((int)t) + "增加";
			mVal = (float)tPassiveSkill.mAttributes[t] / 100.0f;
            raw += mString + "[ffd130]" + mVal.ToString() + "％[-]" + "\n";
		}
		// From main role level 15 a captain line is added with the last attribute's name and twice
		// its value, so 15 becomes 30; with no usable attribute the name is empty and the value 0.
		if(GameClient.Instance.MyMainRole.mLevel >= 15)
		{
            raw += "[-][FF00FF]队长 [-][e5f3f2]" + mString + "[-]" + "[FF00FF]" + (mVal * 2.0f).ToString() + "%[-]";
		}
        mMidForName.text = raw;
        mMidForName.enabled = true;
        mMidForName.MakePixelPerfect();
		UpdateCanSelFormation();
	}

	/// <summary>
	/// Fills up to 8 formation buttons, one per formation in list order, then hides the rest.
	/// </summary>
	public void UpdateCanSelFormation()
	{
		int i = 0;
		foreach(FormationInfo formationinfo in GameClient.Instance.MyPlayer.CurFormation.mFormations)
		{
			if(i>=8)
				break;
			MobUIClickButton btn = mAllFormationObj[i].GetComponentInChildren<MobUIClickButton>();
			// i still advances, so a slot without a button takes a formation without showing it.
			if(btn == null)
			{
				++i;
				continue;
			}

			UILabel label = mAllFormationObj[i].GetComponentInChildren<UILabel>();
			UISprite[] sprites = mAllFormationObj[i].GetComponentsInChildren<UISprite>();
			foreach(UISprite t in sprites)
			{
				if(t.name == "setup" || t.name == "sel")
				{
					// The setup and sel sprites appear only on the current formation's button.
					if(formationinfo.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
					{
						t.enabled = true;
					}
					else
					{
						t.enabled = false;
					}
				}
			}
			TFormation tInfo = FormationTable.Instance.mFormations[formationinfo.mFormationID];
			label.text = tInfo.mName;
			label.enabled = true;
			label.MakePixelPerfect();
			btn.transform.parent.gameObject.SetActiveRecursively(true);
			// mNumber carries the formation ID that OnGetChildrenMessage passes to
			// setCurFormation.
			btn.mNumber = formationinfo.mFormationID;
			++i;
		}

		// Slots up to index 7 are hidden, so mAllFormationObj needs 8 entries.
		while(i<8)
		{
			MobUIClickButton btn = mAllFormationObj[i].GetComponentInChildren<MobUIClickButton>();
			++i;
			if(btn != null)
				btn.transform.parent.gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnGetChildrenMessage(GameObject childObj)
	{
		if(childObj.name == "formatbg") //改变阵型
		{
			// The flag is cleared before the request, so further clicks do nothing while it stays
			// false.
			if(UIManager.Instance.mCanChangeFormation)
			{
				UIManager.Instance.mCanChangeFormation = false;
				MobUIClickButton btn = childObj.GetComponent<MobUIClickButton>();
				GameClient.Instance.setCurFormation(btn.mNumber);
			}
		}
		else if(childObj.name == "closeBtn")
		{
			UIManager.Instance.CloseUi(this.name);
		}
	}
	
	void Update()
	{
		
	}
}
