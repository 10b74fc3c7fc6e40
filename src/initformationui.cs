/*
 * Drives the formation screen: up to eight selectable formations, a nine-slot grid for the
 * selected formation's heroes, eight bench slots for roles left out, and a panel describing the
 * selected formation. OpenWindow asks GameClient for formation data. Picking a formation sets
 * mCurSelFormationId, then UpdateFormation redraws grid and bench from mFormations, and
 * UpdateFormationData reloads mFormations, fills the description and rebuilds the formation list.
 * Each slot's UIClickFormatHero records whether the slot is locked, the role index, bench status
 * and formation, so later clicks on it carry that state. Child button clicks arrive in
 * OnGetChildrenMessage and become GameClient requests or a toggle of the attack-order badges.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class InitFormationUi : UiBase
{
    public UILabel mMidForName;
    public UILabel mMidForFirstNum;
    public UILabel mMidForDesc;

    /// <summary>
    /// The label for the upgrade cost is only given the font, blanked and disabled in Awake.
    /// </summary>
    public UILabel mLvUpCostLabel;

    public UISprite mLevelUpBtn;
    public UISprite mSetupBtn;

    /// <summary>
    /// Tick image of the order checkbox. Its enabled state is flipped together with mIsShowOrder.
    /// </summary>
    public UISprite mTickImg;

    public UILabel mShowNumLabel;

    /// <summary>
    /// 阵型
    /// </summary>
    public GameObject mFormation0;
    public GameObject mFormation1;
    public GameObject mFormation2;
    public GameObject mFormation3;
    public GameObject mFormation4;
    public GameObject mFormation5;
    public GameObject mFormation6;
    public GameObject mFormation7; 
    /// <summary>
    /// Index i here pairs with the i-th entry of mFormations.mFormations in UpdateCanSelFormation.
    /// </summary>
    List<GameObject> mAllFormationObj;

    /// <summary>
    /// 阵型里的人物
    /// </summary>
    public GameObject mHero0;
    public GameObject mHero1;
    public GameObject mHero2;
    public GameObject mHero3;
    public GameObject mHero4;
    public GameObject mHero5;
    public GameObject mHero6;
    public GameObject mHero7;
    public GameObject mHero8;
    /// <summary>
    /// Indexed by grid position, the same index used for info.mLocked and info.mRoles in
    /// UpdateFormation and for the positions from mOrderDict in ShowOrders.
    /// </summary>
    List<GameObject> mAllHeroObj;

    /// <summary>
    /// 替补的obj
    /// </summary>
    public GameObject mBench0;
    public GameObject mBench1;
    public GameObject mBench2;
    public GameObject mBench3;
    public GameObject mBench4;
    public GameObject mBench5;
    public GameObject mBench6;
    public GameObject mBench7;
    /// <summary>
    /// Filled in order with roles that are not placed in the selected formation. Slot j takes the
    /// j-th such role.
    /// </summary>
    List<GameObject> mAllBenchObj;
    
/// <summary>
/// 玩家的所有阵形
/// </summary>
    Formation mFormations;

/// <summary>
/// 顺序是否打开
/// </summary>
    bool mIsShowOrder;
/// <summary>
/// 当前设置的阵型ID
/// </summary>
    public int mCurSetupFormationId = -1;
    /// <summary>
    /// 当前选择的阵型ID
    /// </summary>
    public int mCurSelFormationId = -1;

    /// <summary>
    /// Number of grid positions walked by ShowOrders. It matches the nine hero slots.
    /// </summary>
    public const int ROLE_IN_FORMATION_SIZE = 9;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] tLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel tLabel in tLabels)
        {
            tLabel.font = mFont;
            // Every label is given a fixed 12 by 12 local scale along with the shared font, then
            // hidden until data arrives.
            tLabel.transform.localScale = new Vector3(12f, 12f, 1f);
            tLabel.text = string.Empty;
            tLabel.enabled = false;
        }

        UISprite[] tSprites = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite tSprite in tSprites)
        {
            if (tSprite.name == "hero")
            {
                // Hero portraits are moved to z -2 and order badges to z -3, so the two layers sit
                // at different depths.
                tSprite.transform.localPosition = new Vector3(tSprite.transform.localPosition.x,
                                                              tSprite.transform.localPosition.y, -2f);
            }
            else if (tSprite.name == "order")
            {
                tSprite.transform.localPosition = new Vector3(tSprite.transform.localPosition.x,
                                                              tSprite.transform.localPosition.y, -3f);
            }
        }

        // The tick image and mIsShowOrder start off together. The checkbox flips each separately,
        // so they must begin in the same state.
        mTickImg.enabled = false;
        mIsShowOrder = false;

        // The caption label is turned back on here because the label loop above disabled every
        // label.
        mShowNumLabel.text = "[000000]显示出手顺序[-]";
        mShowNumLabel.enabled = true;

        // The order of the adds below defines slot indices for all three lists.
        mAllFormationObj = new List<GameObject>();
        mAllFormationObj.Add(mFormation0);
        mAllFormationObj.Add(mFormation1);
        mAllFormationObj.Add(mFormation2);
        mAllFormationObj.Add(mFormation3);
        mAllFormationObj.Add(mFormation4);
        mAllFormationObj.Add(mFormation5);
        mAllFormationObj.Add(mFormation6);
        mAllFormationObj.Add(mFormation7);

        mAllHeroObj = new List<GameObject>();
        mAllHeroObj.Add(mHero0);
        mAllHeroObj.Add(mHero1);
        mAllHeroObj.Add(mHero2);
        mAllHeroObj.Add(mHero3);
        mAllHeroObj.Add(mHero4);
        mAllHeroObj.Add(mHero5);
        mAllHeroObj.Add(mHero6);
        mAllHeroObj.Add(mHero7);
        mAllHeroObj.Add(mHero8);

        mAllBenchObj = new List<GameObject>();
        mAllBenchObj.Add(mBench0);
        mAllBenchObj.Add(mBench1);
        mAllBenchObj.Add(mBench2);
        mAllBenchObj.Add(mBench3);
        mAllBenchObj.Add(mBench4);
        mAllBenchObj.Add(mBench5);
        mAllBenchObj.Add(mBench6);
        mAllBenchObj.Add(mBench7);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        // Only requests data. The screen is drawn later, when the formation calls in this class
        // are made.
        GameClient.Instance.getFormation();
    }

    /// <summary>
    /// 获得阵形信息时调用
    /// 设置阵形内英雄的空间信息
    /// </summary>
    public void UpdateFormation()
    {
        // mFormations must already be assigned, by UpdateFormationData or SetupOtherFormation.
        // OnSelectFormation calls this method before UpdateFormationData reloads it. Only the
        // formation whose id equals mCurSelFormationId is drawn; if none matches, nothing changes.
        foreach(FormationInfo info in mFormations.mFormations)
        {
            if(info.mFormationID == mCurSelFormationId) 
            {
                //大阵的人物
                for(int i = 0; i < info.mLocked.Length; i++)           
                {
                    // Each grid slot falls into one of three states: locked, empty (role -1), or
                    // occupied by a role index.
                    UISprite[] tSprites = mAllHeroObj[i].GetComponentsInChildren<UISprite>();
                    UILabel tLabel = mAllHeroObj[i].GetComponentInChildren<UILabel>();
                    UIClickFormatHero tClickHero = mAllHeroObj[i].GetComponentInChildren<UIClickFormatHero>();

                    // A locked slot shows the lock background, hides portrait, order badge and
                    // name, and marks its click handler locked with no role.
                    if (info.mLocked[i])
                    {
                        foreach (UISprite sprite in tSprites)
                        {
                            if (sprite.name == "hero")
                            {
                                sprite.enabled = false;
                            }
                            else if (sprite.name == "heroBG")
                            {
                                sprite.spriteName = "herolock";
                                sprite.enabled = true;
                            }
                            else if (sprite.name == "order")
                            {
                                sprite.enabled = false;
                            }
                        }
                        
                        tLabel.text = string.Empty;
                        tLabel.enabled = false;

                        tClickHero.mIsLocked = true;
                        tClickHero.mIsActive = false;
                        tClickHero.mRoleIndex = -1;
                        tClickHero.mIsBench = false;
                        tClickHero.mCurFormationId = info.mFormationID;
                    }
                    else if (info.mRoles[i] == -1)
                    {
                        // An empty, unlocked slot shows the plain background and registers as
                        // inactive with role -1.
                        foreach (UISprite sprite in tSprites)
                        {
                            if (sprite.name == "heroBG")
                            {
                                sprite.spriteName = "hero";
                                sprite.enabled = true;
                            }
                            else if (sprite.name == "hero")
                            {
                                sprite.enabled = false;
                            }
                            else if (sprite.name == "order")
                            {
                                sprite.enabled = false;
                            }
                        }

                        tLabel.text = string.Empty;
                        tLabel.enabled = false;

                        tClickHero.mIsLocked = false;
                        tClickHero.mIsActive = false;
                        tClickHero.mRoleIndex = -1;
                        tClickHero.mIsBench = false;
                        tClickHero.mCurFormationId = info.mFormationID;
                    }
                    else
                    {
                        // Finds the player's role whose mRoleIndex equals the slot's value. If
                        // several match, the last one is kept.
                        Role tRole = null;
                        foreach (Role role in GameClient.Instance.MyPlayer.mRoles)
                        {
                            if (role.mRoleIndex == info.mRoles[i])
                            {
                                tRole = role;
                            }
                        }

                        foreach (UISprite sprite in tSprites)
                        {
                            if (sprite.name == "hero")
                            {
                                // Role id 0 is drawn from the heroatlas atlas. Its sprite name is
                                // the player's gender string followed by the main role's job
                                // string, and its label is the player's name. Other ids take
                                // atlas, sprite and name from RoleTable.
                                if (tRole.mRoleID == 0)
                                {
                                    sprite.atlas = LoadData.Instance.GetAtlasByName("heroatlas");
                                    sprite.spriteName = GameClient.Instance.MyPlayer.mGender.ToString()
                                                            + GameClient.Instance.MyMainRole.mJob.ToString();
                                    tLabel.text = "[000000]" + GameClient.Instance.MyPlayer.mName + "[-]";
                                }
                                else
                                {
                                    sprite.atlas =
                                        LoadData.Instance.GetAtlasByName(
                                            (RoleTable.Instance.mRoleInfo[tRole.mRoleID].mRoleAtlasName));
                                    sprite.spriteName = RoleTable.Instance.mRoleInfo[tRole.mRoleID].mRoleSpriteName;

                                    tLabel.text =
                                        "[000000]" + RoleTable.Instance.mRoleInfo[tRole.mRoleID].mName + "[-]";
                                }
                                sprite.enabled = true;
                            }
                            else if (sprite.name == "heroBG")
                            {
                                sprite.spriteName = "hero";
                                sprite.enabled = true;
                            }
                            else if (sprite.name == "order")
                            {
                                // Order badges are hidden on every redraw. ShowOrders turns them
                                // back on when the checkbox is ticked.
                                sprite.enabled = false;
                            }

                        }

                        tLabel.enabled = true;

                        // The handler of an occupied slot carries the role index so a later click
                        // knows which role it holds.
                        tClickHero.mIsLocked = false;
                        tClickHero.mIsActive = true;
                        tClickHero.mRoleIndex = tRole.mRoleIndex;
                        tClickHero.mIsBench = false;
                        tClickHero.mCurFormationId = info.mFormationID;
                    }
                }

                //还原替补的obj
                foreach (GameObject obj in mAllBenchObj)
                {
                    // Every bench slot is cleared first, so roles benched under a previously
                    // selected formation do not linger.
                    UISprite[] tSprites = obj.GetComponentsInChildren<UISprite>();
                    UIClickFormatHero tClickHero = obj.GetComponentInChildren<UIClickFormatHero>();

                    tClickHero.mIsLocked = false;
                    tClickHero.mIsActive = false;
                    tClickHero.mRoleIndex = -1;
                    tClickHero.mIsBench = true;
                    tClickHero.mCurFormationId = info.mFormationID;

                    foreach (UISprite sprite in tSprites)
                    {
                        if (sprite.name == "bench")
                        {
                            sprite.enabled = false;
                        }
                    }

                    UILabel tLabel = obj.GetComponentInChildren<UILabel>();
                    tLabel.enabled = false;
                }


                //替补的人物
                int j = 0;
                // j counts only benched roles. With twelve formation roles and nine placed in the
                // formation, bench slots 0 to 2 are filled and the rest stay cleared.
                foreach (FormationRoleInfo role in mFormations.mFormationRoles)
                {
                    if (!info.mRoleInFormation.ContainsKey(role.mIndex))
                    {
                        UISprite[] tSprites = mAllBenchObj[j].GetComponentsInChildren<UISprite>();
                        UIClickFormatHero tClickHero = mAllBenchObj[j].GetComponentInChildren<UIClickFormatHero>();

                        foreach (UISprite sprite in tSprites)
                        {
                            if (sprite.name == "bench")
                            {
                                // Bench roles always take atlas, sprite and name from RoleTable by
                                // role.mID.
                                sprite.atlas =
                                    LoadData.Instance.GetAtlasByName(
                                        (RoleTable.Instance.mRoleInfo[role.mID].mRoleAtlasName));
                                sprite.spriteName = (RoleTable.Instance.mRoleInfo[role.mID].mRoleSpriteName).ToString();
                                sprite.enabled = true;
                            }
                        }

                        tClickHero.mIsLocked = false;
                        tClickHero.mIsActive = true;
                        tClickHero.mRoleIndex = role.mIndex;
                        tClickHero.mIsBench = true;
                        tClickHero.mCurFormationId = info.mFormationID;

                        UILabel tLabel = mAllBenchObj[j].GetComponentInChildren<UILabel>();
                        tLabel.text = "[000000]" + RoleTable.Instance.mRoleInfo[role.mID].mName + "[-]";
                        tLabel.enabled = true;

                        j++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示或隐藏出手顺序
    /// </summary>
    public void ShowOrders()
    {
        // Badges are numbered in the order given by FormationManager.mOrderDict. Step i looks at
        // grid position mOrderDict[i], and only occupied positions take a number.
        foreach (FormationInfo info in mFormations.mFormations)
        {
            if (info.mFormationID == mCurSelFormationId)
            {
                // Empty positions do not use up a number. If the first position in the order is
                // empty and the second occupied, the second gets order1.
                int curIndex = 1;
                for (int i = 0; i < ROLE_IN_FORMATION_SIZE; i++)
                {
                    if (info.mRoles[FormationManager.Instance.mOrderDict[i]] != -1)
                    {
                        UISprite[] tSprites =
                            mAllHeroObj[FormationManager.Instance.mOrderDict[i]].GetComponentsInChildren<UISprite>();
                        foreach (UISprite tSprite in tSprites)
                        {
                            if (tSprite.name == "order")
                            {
                                // When hidden, occupied positions' badges are disabled. Empty
                                // positions are left as UpdateFormation set them.
                                if (!mIsShowOrder)
                                {
                                    tSprite.enabled = false;
                                }
                                else
                                {
                                    tSprite.spriteName = "order" + curIndex.ToString();
                                    curIndex++;
                                    tSprite.enabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void SetupOtherFormation()
    {
        // Points mFormations at the player's current formation data.
        mFormations = GameClient.Instance.MyPlayer.CurFormation;
    }

    public void UpdateFormationData()
    {
        // Reloads mFormations before anything else reads it. The rest of this method and
        // UpdateCanSelFormation depend on it.
        mFormations = GameClient.Instance.MyPlayer.CurFormation;
        SetupOtherFormation();

        // mCurSelFormationId must be a valid key. It stays -1 until a formation is picked in
        // OnSelectFormation.
        TFormation tFormation = FormationTable.Instance.mFormations[mCurSelFormationId];

        mMidForName.text = "[000000]" + tFormation.mName + "[-]";
        mMidForName.enabled = true;

        mMidForFirstNum.text = "[000000]先手值[-] [000000]" + tFormation.mAttackPriority.ToString() + "[-]";
        mMidForFirstNum.enabled = true;

        Global.DebugLog(tFormation.mPassiveSkillID);
        // The description lists the attributes of the formation's passive skill.
        TPassiveSkill ttPassiveSkill = PassiveSkillTable.Instance.mPassiveSkills[tFormation.mPassiveSkillID];

        // Each attribute except MA_Unknown appends its converted name and the increase word, then
        // its value. The closing tag is added after the loop.
        mMidForDesc.text = "[000000]属性：";
        foreach (MagicAttribute ma in ttPassiveSkill.mAttributes.Keys)
        {
            if (ma != MagicAttribute.MA_Unknown)
            {
                mMidForDesc.text += MagicAttributeConverter.convertex((int)ma) + "增加";

                // Rate and percentage attributes, including the per-cent bonuses, share the scaled
                // branch. Every other attribute is printed as a raw integer, so a stored 30 shows
                // as 30.
                switch (ma)
                {
                    case MagicAttribute.MA_Critical:
                    case MagicAttribute.MA_Dodge:
                    case MagicAttribute.MA_Parry:
                    case MagicAttribute.MA_Durable:
                    case MagicAttribute.MA_RobustRate:
                    case MagicAttribute.MA_StormRate:
                    case MagicAttribute.MA_HitRate:
                    case MagicAttribute.MA_AntiDefenseRate:
                    case MagicAttribute.MA_KillRate:

                    case MagicAttribute.MA_AddCritical:
                    case MagicAttribute.MA_AddDodge:
                    case MagicAttribute.MA_AddParry:
                    case MagicAttribute.MA_AddDurable:
                    case MagicAttribute.MA_AddRobustRate:
                    case MagicAttribute.MA_AddStormRate:
                    case MagicAttribute.MA_AddHitRate:
                    case MagicAttribute.MA_AddAntiDefenseRate:
                    case MagicAttribute.MA_AddKillRate:

                    case MagicAttribute.MA_AddMaxLifePer:
                    case MagicAttribute.MA_AddInitMoralePer:
                    case MagicAttribute.MA_AddAttackPsyPer:
                    case MagicAttribute.MA_AddAttackSkiPer:
                    case MagicAttribute.MA_AddAttackMagPer:
                    case MagicAttribute.MA_AddDefensePsyPer:
                    case MagicAttribute.MA_AddDefenseSkiPer:
                    case MagicAttribute.MA_AddDefenseMagPer:

                        // These attributes are stored in ten-thousandths: a stored 500 shows as
                        // 5 followed by the full-width percent sign.
                        float value = ttPassiveSkill.mAttributes[ma] / 100f;
                        mMidForDesc.text += value.ToString() + "％";

                        break;
                    default:
                        int value1 = ttPassiveSkill.mAttributes[ma];
                        mMidForDesc.text += value1.ToString();
                        break;
                }
            }
        }

        // Closes the colour tag opened with the description prefix.
        mMidForDesc.text += "[-]";
        mMidForDesc.enabled = true;

        // Rebuilds the formation list so the highlight follows the player's current formation.
        UpdateCanSelFormation();
    }

    /// <summary>
    /// 初始化全部阵型
    /// </summary>
    public void UpdateCanSelFormation()
    {
        // i pairs each formation with a formation object in order. Objects without an InitFormat
        // are skipped but still use up their index.
        int i = 0;
        foreach (FormationInfo info in mFormations.mFormations)
        {
            InitFormat format = mAllFormationObj[i].GetComponentInChildren<InitFormat>();
            if(format == null)
            {
                i++;
                continue;
            }
            // The InitFormat's parent object is what gets shown or hidden.
            format.transform.parent.gameObject.SetActiveRecursively(true);
            format.mFormatInfo = info;
            // Only the formation whose id equals the player's mCurFormationID is shown with
            // ShowFormat(true).
            if (info.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
            {
                format.ShowFormat(true);
            }
            else
            {
                format.ShowFormat(false);
            }

            i++;
        }

        // Remaining objects up to eight are hidden. With three formations, objects 3 to 7 are
        // switched off.
        while(i < 8)
        {
            InitFormat format = mAllFormationObj[i].GetComponentInChildren<InitFormat>();
            i++;
            if(format == null)
            {
                continue;
            }
            format.transform.parent.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// 点击阵型一种的一个
    /// </summary>
    /// <param name="childFormat"></param>
    void OnSelectFormation(InitFormat childFormat)
    {
        // A null child is ignored. Otherwise the grid is redrawn before the data panel reloads
        // mFormations.
        if (childFormat == null)
        {
            return;
        }

        //更新阵型
        mCurSelFormationId = childFormat.mFormatInfo.mFormationID;
        UpdateFormation();

        //更新左边的数据
        UpdateFormationData();
    }

    void OnGetChildrenMessage(GameObject childObj)
    {
        // The close button closes the window under this GameObject's own name.
        if (childObj.name == "CloseBtn")
        {
            UIManager.Instance.CloseUi(name);
        }
        else if (childObj.name == "setupBtn")
        {
            // Sends the selected id, not mCurSetupFormationId, as the formation to set up.
            GameClient.Instance.setCurFormation(mCurSelFormationId);            
        }
        else if (childObj.name == "upgradeBtn")
        {
            int tFormationID = mCurSelFormationId;

            // Upgrades go through the upgrade table entry keyed by formation id. Ids missing from
            // the table send nothing.
            if (FormationUpgradeTable.Instance.mFormationUpgrade.ContainsKey(tFormationID))
            {
                TFormationUpgrade tTFormationUpgrade = FormationUpgradeTable.Instance.mFormationUpgrade[tFormationID];

                GameClient.Instance.upgradeFormation(tTFormationUpgrade.mID);

            }
        }
        else if (childObj.name == "CheckBox")
        {
            // The tick image and the order flag flip together, then badges are redrawn for the new
            // state.
            mTickImg.enabled = !mTickImg.enabled;

            mIsShowOrder = !mIsShowOrder;
            ShowOrders();
        }
    }
}
