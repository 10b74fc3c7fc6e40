/*
 * Builds and runs a skill upgrade panel with one cell for the role's active skill and one cell per
 * passive skill, each cloned from a template into a paged grid. OpenWindow clears two readiness
 * flags and asks GameClient for the passive skills, the role skill and the upgrade cooldown.
 * DisplaySkillInfo and OnRoleSkillInfo take in that data, and UpdateArrange rebuilds the grid only
 * once both have run. mTechs maps each live cell to its skill ID, and OnGetChildrenMessage uses it
 * to select a cell, open tips or send an upgrade request. canSend blocks further upgrade requests
 * until OnSkillCdInfo answers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobKejiUI : UiBase
{
    public UILabel mLabelYueLi;
    public UILabel mLabelCd;
    public UILabel mLabelCdGold;
    public UIGrid mGridObject;
    public UILabel mDesc1;
    public UILabel mDesc2;
    public UILabel mDesc3;
    public UnityEngine.GameObject mElementTemplate;
    public MobUITauch mTauchPanel;

    /// <summary>
    /// Maps each live grid cell to the skill ID it shows. Click handling finds a cell here through
    /// the clicked child's parent, so only cells built by UpdateRoleSkill or UpdateArrange respond
    /// to clicks.
    /// </summary>
    private Dictionary<UnityEngine.GameObject, int> mTechs = new Dictionary<UnityEngine.GameObject, int>();

    public GameObject mRoleSkill;
    public GameObject mEffectPrefab;
    /// <summary>
    /// Passive skills keyed by skill ID. DisplaySkillInfo fills it, and each entry becomes one grid
    /// cell.
    /// </summary>
    public Dictionary<int, PassiveSkillInfo> mPassiveSkillInfo = new Dictionary<int, PassiveSkillInfo>();
    /// <summary>
    /// Latest role skill stored by OnRoleSkillInfo. UpdateRoleSkill adjusts its mCanUpgrade, and
    /// selecting the role skill cell reads it.
    /// </summary>
    RoleSkillInfo m_RoleSkill;
    /// <summary>
    /// These flags record that the passive list and the role skill have arrived. UpdateArrange does
    /// nothing until both are true.
    /// </summary>
    bool m_PassiveSkillInfoReady = false;
    bool m_RoleSkillInfoReady = false;

    public MobUIClickButton UILvUp;
    public GameObject selObj;
    /// <summary>
    /// Name of the selected cell, which is its build index: "0" for the role skill and 1..n for
    /// passives. A rebuild uses it to find the same slot again.
    /// </summary>
    private string selSkillName = string.Empty;
    /// <summary>
    /// Pending-upgrade marker. It is -1 when no request is pending, 10000 after an active-skill
    /// request, or the passive cell's index after a passive request.
    /// </summary>
    int mUpdateIconNumber = -1;
    private GameObject mEffectObj = null;
    private Dictionary<int, GameObject> mEffectForObjDict;
    /// <summary>
    /// Set to true before each rebuild and cleared by any skill whose mSophisticateLimitation the
    /// account's mSophisticate reaches, so it stays true only when no skill qualifies.
    /// </summary>
    private bool mNeedNotice = false;
    private int selSkill = 0;

    private GameObject selSkillObj;
    /// <summary>
    /// Cleared when an upgrade is attempted and set again only in OnSkillCdInfo, so repeated clicks
    /// send nothing until that reply arrives.
    /// </summary>
    public bool canSend = true;


    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        // Applies the manager's font to the child labels found when the object wakes.
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel _label in labels)
            _label.font = mFont;

        mEffectForObjDict = new Dictionary<int, GameObject>();
    }
    // Use this for initialization
    void Start()
    {

    }

    float checkTime = 0;
    /// <summary>
    /// Accumulates frame time so the cooldown label is redrawn about once a second rather than
    /// every frame.
    /// </summary>
    void Update()
    {
        checkTime += Time.deltaTime;
        if (checkTime > 1f)
        {
            checkTime = 0;
            setCDTime();
        }
    }

    public UILabel mSkillCDLabel;

    private void setCDTime()
    {
        // While GameClient's SkillCDTime is positive, the label shows the countdown. Otherwise it
        // shows the fixed upgrade caption.
        if (GameClient.Instance.SkillCDTime > 0)
        {
            mSkillCDLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.SkillCDTime, true);
        }
        else
        {
            mSkillCDLabel.text = "升 级";
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // The template stays hidden; only its clones are shown.
        mElementTemplate.SetActiveRecursively(false);
        mUpdateIconNumber = -1;
        // Both flags are reset before the requests go out, so UpdateArrange waits until
        // DisplaySkillInfo and OnRoleSkillInfo have both run again.
        m_PassiveSkillInfoReady = false;
        m_RoleSkillInfoReady = false;
        GameClient.Instance.getPassiveSkillInfo();
        GameClient.Instance.getSkillInfo();
        GameClient.Instance.getUpgradeSkillColddown();
        mDesc1.text = string.Empty;
        mDesc2.text = string.Empty;
        mDesc3.text = string.Empty;
        selSkillName = string.Empty;
        selSkillObj = null;
        // Dropping the reference is enough here, because the old cells are still listed in mTechs
        // and the next rebuild destroys them.
        mRoleSkill = null;
        mTauchPanel.CurPage = 0;
        mTauchPanel.SwitchToNextPage(0, false);
        setCDTime();
    }

    public override void CloseWindow()
    {
        if (mEffectObj != null)
            Destroy(mEffectObj);
        base.CloseWindow();
    }

    /// <summary>
    /// Clones the template as cell "0" for m_RoleSkill, so it needs OnRoleSkillInfo to have stored
    /// a skill first. The skill is marked not upgradable when mSophisticate is below the
    /// requirement or the current level has reached mLevelLimitation; for example, level 5 with a
    /// limit of 5 disables it.
    /// </summary>
    private void UpdateRoleSkill()
    {
        GameObject item = UnityEngine.Object.Instantiate(mElementTemplate) as GameObject;
        mRoleSkill = item;
        item.name = "0";
        item.SetActiveRecursively(true);
        UIManager.SetParentNoPositionScale(item.transform, mGridObject.transform);

        int nCurLvl = SkillEffectTable.Instance.GetSkillLvl(m_RoleSkill.mSkillID);
        if (GameClient.Instance.MyAccount.mSophisticate < m_RoleSkill.mSophisticateLimitation
            || m_RoleSkill.mLevelLimitation <= nCurLvl)
            m_RoleSkill.mCanUpgrade = false;

        // Meeting this skill's requirement is enough to suppress the shortage notice.
        if (GameClient.Instance.MyAccount.mSophisticate >= m_RoleSkill.mSophisticateLimitation)
            mNeedNotice = false;

		item.transform.FindChild("name").gameObject.GetComponent<UILabel>().text = SkillEffectTable.Instance.GetSkillName(m_RoleSkill.mSkillID);
		item.transform.FindChild("lvl").gameObject.GetComponent<UILabel>().text = "[ffd130]" + nCurLvl.ToString() + "级[-]";
		item.transform.FindChild("desc").gameObject.GetComponent<UILabel>().text = "[ffd130]主动技能[-]";
        GameObject icon = item.transform.FindChild("icon").gameObject;
        DungeonIcon info = icon.AddComponent("DungeonIcon") as DungeonIcon;
        info.DungeonID = m_RoleSkill.mSkillID;
        info.TableType = DungeonIcon.enTableType.ett_tec;
        // Registering the cell lets its icon and bg children react through OnGetChildrenMessage.
        mTechs[item] = m_RoleSkill.mSkillID;

        mEffectForObjDict[0] = item;

        // Restores the selection after a rebuild when the role skill cell was the one selected.
        if (selSkillName == item.name)
            selSkillObj = item;
    }

    /// <summary>
    /// Rebuilds every cell from scratch. It destroys the old cells, then creates the role skill
    /// cell and one cell per passive skill in dictionary order. After repositioning the grid, it
    /// posts the guide event and shows the shortage notice if no skill's requirement is met.
    /// </summary>
    private void UpdateArrange()
    {
        // Needs both sets of data, so whichever of DisplaySkillInfo or OnRoleSkillInfo runs second
        // does the actual build.
        if (!m_PassiveSkillInfoReady || !m_RoleSkillInfoReady)
            return;

        int nlastPage = mTauchPanel.CurPage;

        int maxPerPage = mGridObject.maxPerLine * mGridObject.maxPerColumn;
        if (maxPerPage == 0)
            maxPerPage = mGridObject.maxPerLine;
        selObj.SetActive(false);

        // Four passives per page plus one: 0 to 3 passives give 1 page, and 9 give 3. The previous
        // page is kept only while it still exists.
        mTauchPanel.PageCount = mPassiveSkillInfo.Count / 4 + 1;
        if (nlastPage < mTauchPanel.PageCount)
            mTauchPanel.CurPage = nlastPage;

        // DestroyImmediate removes the old cells at once, before the new clones join the grid.
        // mRoleSkill is cleared when it is among the destroyed cells.
        foreach (GameObject key in mTechs.Keys)
        {
            if (key == mRoleSkill)
                mRoleSkill = null;
            UnityEngine.Object.DestroyImmediate(key);
        }

        mTechs.Clear();

        mGridObject.ClearActivedChild();

        // Assumed true until the loops below find a skill whose requirement is met.
        mNeedNotice = true;

        mEffectForObjDict.Clear();

        UpdateRoleSkill();
        // Passive cells are named 1, 2, and so on in enumeration order. selSkillName and
        // mUpdateIconNumber refer to these names.
        int nCount = 1;
        foreach (PassiveSkillInfo v in mPassiveSkillInfo.Values)
        {
            GameObject item = UnityEngine.Object.Instantiate(mElementTemplate) as GameObject;
            item.name = nCount.ToString();
            mEffectForObjDict[nCount] = item;
            ++nCount;
            item.SetActiveRecursively(true);
            mTechs[item] = v.mSkillID;
            UIManager.SetParentNoPositionScale(item.transform, mGridObject.transform);

            GameObject icon = item.transform.FindChild("icon").gameObject;
            DungeonIcon info = icon.AddComponent("DungeonIcon") as DungeonIcon;
            info.DungeonID = v.mSkillID;
            info.TableType = DungeonIcon.enTableType.ett_tec;

            // A passive is disabled when mSophisticate falls short of its requirement or its table
            // level has reached mLevelLimitation.
            TPassiveSkill kTPassiveSkill = PassiveSkillTable.Instance.mPassiveSkills[v.mSkillID];
            if (GameClient.Instance.MyAccount.mSophisticate < v.mSophisticateLimitation
            || kTPassiveSkill.mLevel >= v.mLevelLimitation)
                v.mCanUpgrade = false;

            if (GameClient.Instance.MyAccount.mSophisticate >= v.mSophisticateLimitation)
                mNeedNotice = false;

			item.transform.FindChild("name").gameObject.GetComponent<UILabel>().text = kTPassiveSkill.mName;
			item.transform.FindChild("lvl").gameObject.GetComponent<UILabel>().text = "[ffd130]" + kTPassiveSkill.mLevel.ToString() + "级[-]";
			string str = string.Empty;
            // Only the first attribute is used, because the loop breaks after one key. Text is
            // added only when the converter returns a non-empty name.
            foreach (MagicAttribute key in kTPassiveSkill.mAttributes.Keys)
            {
                string val = MagicAttributeConverter.convertex((int)key);
                if (val != string.Empty)
                    str += "[00ff00]" + val + " + " + kTPassiveSkill.mAttributes[key].ToString() + "点[-]";
                break;
            }
			item.transform.FindChild("desc").gameObject.GetComponent<UILabel>().text = str;

            if (selSkillName == item.name)
                selSkillObj = item;
        }

        mGridObject.Reposition();

        // Tells the guide system the window has finished opening, with the new cells already in
        // place.
        GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, name, gameObject);

        // A pending marker means this rebuild follows an upgrade request.
        if (mUpdateIconNumber != -1)
        {
            UpgradeSucessEffect();
        }

        if (mNeedNotice)
        {
            sMessageBoxInfo info = new sMessageBoxInfo();
            // From account level 19, a message box points to a way of getting more mSophisticate,
            // with different wording for VIP and non-VIP accounts. Below level 19, the assist
            // event is posted instead.
            if (GameClient.Instance.MyAccount.mLevel >= 19)
            {
                info.text = GameClient.Instance.MyAccount.mVipLevel > 0 ? "功勋不足可通过扫荡副本获得更多的功勋，点击确定前往。" : "功勋不足，首次充值100钻石即可马上升级到VIP1，开启大量vip特权的同时，还能额外领取VIP1首充礼包，内含大量功勋奖励，助你披荆斩棘，笑傲天下！";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = ProcessBoxCallBack;
                MessageBoxManager.Instance.MessageBox(info);
            }
            else
                GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_sophisticate, 0);
        }
    }

    /// <summary>
    /// On OK, VIP accounts flag the request as coming from this notice, ask for the dungeon list of
    /// the current map and close this window. Other accounts open MobActionUI. Cancel does nothing.
    /// </summary>
    void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            if (GameClient.Instance.MyAccount.mVipLevel > 0)
            {
                UIManager.Instance.mIsGetDungeonListFromNotice = true;
                GameClient.Instance.getDungeonList(GameClient.Instance.MyAccount.mMapID);
                UIManager.Instance.CloseUi(name);
            }
            else
            {
                UIManager.Instance.OpenUi("MobActionUI", true);
            }
        }
    }

    public void UpdateYueliLabel()
    {
		mLabelYueLi.text = "[e5f3f2]当前功勋:[-] [ffd130]" + GameClient.Instance.MyAccount.mSophisticate.ToString() + "[-]";
    }

    /// <summary>
    /// A one-element list is treated as an upgrade result: the cached entry whose mNextSkillID is
    /// that skill is swapped for it. For example, entry 101 with next skill 102 is replaced by
    /// entry 102. Any other count, including an empty list, replaces the whole cache. The grid is
    /// then rebuilt, and the previous selection or else the role skill cell is reselected by
    /// simulating a click on its bg child.
    /// </summary>
    public void DisplaySkillInfo(List<PassiveSkillInfo> skills)
    {
        UpdateYueliLabel();

        if (skills.Count == 1)
        {
            bool replaced = false;
            foreach (int key in mPassiveSkillInfo.Keys)
            {
                if (mPassiveSkillInfo[key].mNextSkillID == skills[0].mSkillID)
                {
                    // The loop breaks right after the swap, because the dictionary has been
                    // modified and further enumeration would throw.
                    mPassiveSkillInfo.Remove(key);
                    mPassiveSkillInfo[skills[0].mSkillID] = skills[0];
                    replaced = true;
                    break;
                }
            }
            // When no cached entry leads to it, the single skill is added or overwritten as it is.
            if (!replaced)
                mPassiveSkillInfo[skills[0].mSkillID] = skills[0];
        }
        else
        {
            mPassiveSkillInfo.Clear();
            for (int i = 0; i < skills.Count; ++i)
            {
                mPassiveSkillInfo[skills[i].mSkillID] = skills[i];
            }
        }
        m_PassiveSkillInfoReady = true;
        UpdateArrange();
        // UpdateArrange has already pointed selSkillObj at the rebuilt cell with the same name, so
        // the same slot's details are shown again.
        if (selSkillObj == null)
        {
            if (mRoleSkill != null)
                OnGetChildrenMessage(mRoleSkill.transform.FindChild("bg").gameObject);
        }
        else
            OnGetChildrenMessage(selSkillObj.transform.FindChild("bg").gameObject);
    }

    /// <summary>
    /// Stores the role skill, rebuilds once the passive list is also ready, and then reselects a
    /// cell the same way DisplaySkillInfo does.
    /// </summary>
    public void OnRoleSkillInfo(RoleSkillInfo skill)
    {
        m_RoleSkill = skill;
        m_RoleSkillInfoReady = true;
        UpdateArrange();
        UpdateYueliLabel();
        if (selSkillObj == null)
        {
            if (mRoleSkill != null)
                OnGetChildrenMessage(mRoleSkill.transform.FindChild("bg").gameObject);
        }
        else
            OnGetChildrenMessage(selSkillObj.transform.FindChild("bg").gameObject);
    }

    private void ProcessClearColddownCallBack(bool IsClickOk, bool isSelect)
    {
        // Spends gold to clear the skill upgrade cooldown, but only when the player confirms.
        if (IsClickOk)
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ClearUpgradeSkillColddown, 0, 0);
    }

    public void OnSkillCdInfo(UpgradeSkillColddown info)
    {
        // The countdown formatter receives the negation of mCanStrengthen as its flag.
        mLabelCd.text = UIManager.Instance.GetCountDownTime(info.mColddown, !info.mCanStrengthen);
        // Lifts the lock that an upgrade click set in OnGetChildrenMessage.
        canSend = true;
        setCDTime();
    }

    /// <summary>
    /// Only clears the pending marker that an upgrade request set.
    /// </summary>
    public void UpgradeSucessEffect()
    {
        if (mUpdateIconNumber != -1)
        {
            mUpdateIconNumber = -1;
        }
    }

    /// <summary>
    /// Dispatches clicks by the clicked child's name: close, btnlvlup, icon or bg. The icon and bg
    /// cases act on the parent cell, which they look up in mTechs.
    /// </summary>
    private void OnGetChildrenMessage(GameObject obj)
    {
        if (obj == null)
            return;
        if (obj.name == "close")
        {
            UIManager.Instance.CloseUi(name);
        }
        else if (obj.name == "btnlvlup")
        {
            // While the cooldown runs, the button offers to clear it for the price from
            // getClearTimeMoney instead of upgrading.
            if (GameClient.Instance.SkillCDTime > 0)
            {
                int mode = GameClient.Instance.getClearTimeMoney(GameClient.Instance.SkillCDTime);
                sMessageBoxInfo info1 = new sMessageBoxInfo();
                info1.text = "您确定要花费[ff7200]" + mode + "钻石[-]清除升级冷却时间？";
                info1.type = MessageBoxType.MB_BothWithoutSel;
                info1.callback = ProcessClearColddownCallBack;
                MessageBoxManager.Instance.MessageBox(info1);
            }
            else
            {
                // canSend is cleared here and restored only by OnSkillCdInfo.
                if (!canSend) return;
                canSend = false;
                // selSkill holds the ID chosen by the last bg click. If it matches the role skill
                // ID, the active upgrade is sent; any other ID sends a passive upgrade.
                if (selSkill == m_RoleSkill.mSkillID)
                {
                    if (UIManager.Instance.mCanUpgradeKeji)
                    {
                        GameClient.Instance.upgradeSkill();
                        mUpdateIconNumber = 10000; //技能固定动态iconid从"0"变成10000
                        UIManager.Instance.mCanUpgradeKeji = false;
                    }
                }
                else
                {
                    if (UIManager.Instance.mCanUpgradeKeji)
                    {
                        GameClient.Instance.upgradePassiveSkill(selSkill);
                        // The cell name is its build index, so the third passive cell gives 3.
                        mUpdateIconNumber = int.Parse(selSkillObj.name);
                        UIManager.Instance.mCanUpgradeKeji = false;
                    }
                }
            }
        }
        else if (obj.name == "icon")
        {
            // Role skill tips use the bare ID, while passive tips join the ID and the requirement;
            // for example, 205 with 1200 gives "205_1200". MobTipsUI is opened even when it
            // couldn't be fetched for setup.
            if (mTechs.ContainsKey(obj.transform.parent.gameObject))
            {
                int skillId = mTechs[obj.transform.parent.gameObject];
                UIManager.Instance.m_bSceneWhirl = false;
                UiBase ui = UIManager.Instance.getwindowui("MobTipsUI");
                if (skillId == m_RoleSkill.mSkillID)
                {
                    if (ui != null)
                    {
                        MobTipsUI _ui = ui as MobTipsUI;
                        _ui.TipType = MobTipsUI.enToolTipType.enTT_ROLE_SKILL;
                        _ui.TipId = skillId.ToString();
                    }
                }
                else
                {
                    if (ui != null)
                    {
                        MobTipsUI _ui = ui as MobTipsUI;
                        _ui.TipType = MobTipsUI.enToolTipType.enTT_PASSIVE_SKILL;
                        _ui.TipId = skillId.ToString() + "_" + mPassiveSkillInfo[skillId].mSophisticateLimitation.ToString();
                    }
                }
                UIManager.Instance.OpenUi("MobTipsUI", true);
            }
        }
        else if (obj.name == "clearcd")
        {

        }
        else if (obj.name == "bg")
        {
            // Moves the selObj highlight onto the cell and fills the three description labels. It
            // then enables the upgrade button from mCanUpgrade and stores the cell in selSkillObj
            // and selSkillName for the next rebuild.
            if (mTechs.ContainsKey(obj.transform.parent.gameObject))
            {
                int skillId = mTechs[obj.transform.parent.gameObject];
                selSkill = skillId;
                if (skillId == m_RoleSkill.mSkillID)
                {
                    selObj.SetActive(true);
                    int lvl = SkillEffectTable.Instance.GetSkillLvl(skillId);
                    string name = SkillEffectTable.Instance.GetSkillName(skillId);
                    string nextLvlInfo = String.Empty;
                    mDesc2.text = SkillEffectTable.Instance.GetSkillDes(skillId);
                    // The requirement text comes from UIManager's mRoleSkillInfo rather than
                    // m_RoleSkill. An mNextSkillID of -1 shows the max-level text; otherwise each
                    // requirement is yellow when met and red when not.
                    if (UIManager.Instance.mRoleSkillInfo != null)
                    {
                        RoleSkillInfo rolesi = UIManager.Instance.mRoleSkillInfo;
                        if (rolesi.mNextSkillID != -1)
                        {
                            nextLvlInfo += "[ffdd8b]升级需求\n";
                            if (GameClient.Instance.MyMainRole.mLevel >= rolesi.mLevelLimitation)
                                nextLvlInfo += "[ffff00]人物等级: " + rolesi.mLevelLimitation.ToString() + "级[-]" + "\n";
                            else
                                nextLvlInfo += "[e60011]人物等级: " + rolesi.mLevelLimitation.ToString() + "级[-]" + "\n";

                            if (GameClient.Instance.MyAccount.mSophisticate >= rolesi.mSophisticateLimitation)
                                nextLvlInfo += "[ffff00]所需功勋: " + rolesi.mSophisticateLimitation.ToString() + "[-]";
                            else
                                nextLvlInfo += "[e60011]所需功勋: " + rolesi.mSophisticateLimitation.ToString() + "[-]";
                        }
                        else
                        {
                            nextLvlInfo += "\n\n[ffff00]已满级";
                        }
                    }
                    mDesc1.text = "[ffdd8b]技能名称 " + name + "\n技能等级 " + lvl.ToString() + "[-]";
                    mDesc3.text = nextLvlInfo;
                    UILvUp.clickEnabled = m_RoleSkill.mCanUpgrade;
                    selObj.transform.localPosition = obj.transform.parent.gameObject.transform.localPosition;
                    selSkillObj = obj.transform.parent.gameObject;
                    selSkillName = obj.transform.parent.gameObject.name;
                }
                else
                {
                    selObj.SetActive(true);
                    TPassiveSkill kTPassiveSkill = PassiveSkillTable.Instance.mPassiveSkills[skillId];
                    string str = String.Empty;
                    mDesc1.text = "[ffdd8b]技能名称 " + kTPassiveSkill.mName + "\n技能等级 " + kTPassiveSkill.mLevel.ToString() + "[-]";
                    foreach (MagicAttribute key in kTPassiveSkill.mAttributes.Keys)
                    {
                        string val = MagicAttributeConverter.convertex((int)key);
                        if (val != string.Empty)
                            str += "[00ff00]" + val + " + " + kTPassiveSkill.mAttributes[key].ToString() + "点[-]" + "\n提升全体队员属性加成";
                        break;
                    }
                    mDesc2.text = str;
                    str = string.Empty;
                    str += "[ffdd8b]升级需求\n";
                    // The level shown and compared is mLevelLimitation plus one: a limitation of
                    // 29 shows 30 and turns yellow once the main role reaches level 30.
                    if (GameClient.Instance.MyMainRole.mLevel >= kTPassiveSkill.mLevelLimitation + 1)
                        str += "[ffff00]人物等级: " + (kTPassiveSkill.mLevelLimitation + 1).ToString() + "级[-]" + "\n";
                    else
                        str += "[e60011]人物等级: " + (kTPassiveSkill.mLevelLimitation + 1).ToString() + "级[-]" + "\n";

                    if (GameClient.Instance.MyAccount.mSophisticate >= mPassiveSkillInfo[skillId].mSophisticateLimitation)
                        str += "[ffff00]所需功勋: " + mPassiveSkillInfo[skillId].mSophisticateLimitation.ToString() + "[-]";
                    else
                        str += "[e60011]所需功勋: " + mPassiveSkillInfo[skillId].mSophisticateLimitation.ToString() + "[-]";
                    mDesc3.text = str;
                    if (mPassiveSkillInfo.ContainsKey(skillId))
                    {
                        UILvUp.clickEnabled = mPassiveSkillInfo[skillId].mCanUpgrade;
                    }
                    selObj.transform.localPosition = obj.transform.parent.gameObject.transform.localPosition;
                    selSkillObj = obj.transform.parent.gameObject;
                    selSkillName = obj.transform.parent.gameObject.name;
                }
            }
        }
    }
}
