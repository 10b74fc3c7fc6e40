/*
 * Runs an equipment strengthening screen. UpdateUI builds one grid page per role from a template,
 * fills up to six slots with icons, names and star levels, and ends by calling UpdateSelectInfo.
 * The selected role and slot live in m_CurRoleIndex and m_CurSelEquipIndex, which clicks, arrow
 * buttons and touch paging all change. UpdateSelectInfo works in two passes: with null it shows
 * current attributes and asks GameClient for strengthen info; with a StrengthenItemInfo for the
 * selected slot it adds the after-strengthen attributes and costs. Strengthen clicks disable the
 * buttons before sending the request, and Update keeps the role index in step with the touch page
 * and refreshes the cooldown label once per second.
 */
using System;
using UnityEngine;
using ObneTra;

public class MobStrengthUI : UiBase
{
    /// <summary>
    /// Slot count per role page: each page has child transforms named "0eq" to "5eq", and equipment
    /// positions outside 0..5 are only logged.
    /// </summary>
    private const int MAX_EQUIP_NUM = 6;

    public UILabel mLabel_RoleName;
    public UILabel mLabel_RoleMoney;
    public UISprite mSpr_SelEquip;
    public UILabel mLabel_SelEquipName;
    public UILabel mLabel_SelEquipDesc;
    public UILabel mLabel_StrengthCostDesc;
    public UILabel mLabel_StrengthCostDescEx;
    public GameObject mStrengthBtnEx;
    public UIGrid mGridEquipmentTemplate;
    public UIGrid mGridAllEquipments;

    public MobUITauch mTouch;
    public GameObject mUIEffectPrefab;

    /// <summary>
    /// Index into MyPlayer.mRoles; the touch page holds its negative (CurPage = -m_CurRoleIndex),
    /// which Update turns back with Mathf.Abs.
    /// </summary>
    private int m_CurRoleIndex;

    /// <summary>
    /// Selected slot; -1 makes UpdateSelectInfo pick the first slot 0..5 for which FindEquipByType
    /// returns equipment, and the value is also matched against equip.mPosition and a reply's
    /// mItemType.
    /// </summary>
    private int m_CurSelEquipIndex;
    /// <summary>
    /// The "sel" highlight sprite currently shown; UpdateUI leaves it as it is while resetting the
    /// others, and a "pic" click moves it to the clicked slot.
    /// </summary>
    private UISprite mSelectSprite;

    public MobUIClickButton mUpgradeScript;
    public MobUIClickButton mUpgradeScriptEx;
    public UILabel mLabel_StrengthCostDescExDesc;
    public UILabel mStrengthCDLabel;
    public bool m_CanClickUpdate = true;

    /// <summary>
    /// Seconds accumulated from Time.deltaTime; once it passes 1 it resets to 0 and the cooldown
    /// label is redrawn.
    /// </summary>
    private float checkTime = 0;
    public UIFilledSprite fillspr;

    /// <summary>
    /// Strengthen total per VIP level, used as the denominator of the fill bar; index 0..12 is the
    /// VIP level chosen in setStrengthCount.
    /// </summary>
    private int[] VipCount = new int[13] { 6, 6, 8, 8, 11, 16, 100, 100, 100, 100, 100, 100, 100 };

    /// <summary>
    /// Applies the UIManager font to every child label, starts on the first role and takes the
    /// click button found under mStrengthBtnEx, replacing any value set on the field.
    /// </summary>
    private void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
            label.font = mFont;
        m_CurRoleIndex = 0;
        mUpgradeScriptEx = mStrengthBtnEx.GetComponentInChildren<MobUIClickButton>();
    }
    public void RefreshRoleEquip()
    {
        // mRoleIndex is a role config id, not a list index; it is what getRoleDetailInfo is given.
        int roleConfigId = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mRoleIndex;
        GameClient.Instance.getRoleDetailInfo(roleConfigId, true);
    }
    public void PlayHammerEffect()
    {
        // Stop before Play restarts the clip from its start even if it is still playing; every
        // particle system under the effect is played too.
        Animation ani = mUIEffectPrefab.GetComponentInChildren<Animation>();
        if (ani != null)
        {
            ani.Stop();
            ani.Play();
        }
        ParticleSystem[] particles = mUIEffectPrefab.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
            particle.Play();
    }
    /// <summary>
    /// VIP 6 and above empties the bar. Below that the higher of temporary and real VIP level picks
    /// the total. For example, level 2 gives 8, and with StrengthCount 2 the fill is (8 - 2) / 8 =
    /// 0.75.
    /// </summary>
    public void setStrengthCount()
    {
        if (GameClient.Instance.MyAccount.mVipLevel >= 6)
        {
            fillspr.fillAmount = 0;
        }
        else
        {
            int viplevel = GameClient.Instance.MyAccount.mTempVipLevel > GameClient.Instance.MyAccount.mVipLevel ? GameClient.Instance.MyAccount.mTempVipLevel : GameClient.Instance.MyAccount.mVipLevel;
            float percent = (float)(VipCount[viplevel] - GameClient.Instance.StrengthCount) / (float)VipCount[viplevel];
            fillspr.fillAmount = percent;
        }
        // The cooldown label is redrawn together with the bar.
        setCDTime();
    }
    void setCDTime()
    {
        // With no strengthen count left the label counts down from StrengthTime; Update calls this
        // each second so the countdown advances, otherwise the fixed button text is shown.
        if (GameClient.Instance.StrengthCount <= 0)
        {
            mStrengthCDLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.StrengthTime, true);
        }
        else
        {
            mStrengthCDLabel.text = "强 化";
        }
    }
    //更改角色名字
    public void UpdateRoleName()
    {        
        // Role id 0 takes the player's own name, other ids come from RoleTable, and ids missing
        // there keep "NoName".
        int roleID = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mRoleID;
        string roleName = "NoName";
        if (roleID == 0)
            roleName = GameClient.Instance.MyPlayer.mName;
        else if (RoleTable.Instance.mRoleInfo.ContainsKey(roleID))
            roleName = RoleTable.Instance.mRoleInfo[roleID].mName;

        // NGUI colour markup: "[rrggbb]" starts a colour and "[-]" ends it.
        mLabel_RoleName.text = "[1be353]" + roleName + "[-]";
    }
    public void DisplayRoleMoney()
    {
        mLabel_RoleMoney.text = "[daeaee]金币：" + GameClient.Instance.MyAccount.mMoney.ToString() + "[-]";
    }
    /// <summary>
    /// Rebuilds every role page, then refreshes the selected-item panel; an out-of-range role index
    /// leaves everything untouched.
    /// </summary>
    public void UpdateUI()
    {
        if (m_CurRoleIndex < 0 || m_CurRoleIndex >= GameClient.Instance.MyPlayer.mRoleNum)
        {
            return;
        }
        UpdateRoleName();
        DisplayRoleMoney();
        // 角色装备
        UIGrid tempGrid = null;
        int nCount = 0;
        // nCount outlives the loop: after it, it equals the role count and is where the page
        // cleanup below starts.
        for (nCount = 0; nCount < GameClient.Instance.MyPlayer.mRoles.Count; ++nCount)
        {
            // Each page is named "<n>equipgrid"; the cleanup loop deletes pages by this name.
            GameObject go = mGridAllEquipments.AddChildFromTemplate(mGridEquipmentTemplate.gameObject, nCount + "equipgrid", false);			
            go.SetActiveRecursively(true);
            tempGrid = go.GetComponent<UIGrid>();

            // Blanks all six slots first so slots without equipment show no stale icon, collider,
            // effect, name or colour.
            for (int i = 0; i < MAX_EQUIP_NUM; i++)
            {
                Transform equip = tempGrid.transform.FindChild(i + "eq");
                equip.FindChild("pic").GetComponent<UISprite>().enabled = false;
                equip.FindChild("pic").GetComponent<BoxCollider>().enabled = false;
                equip.FindChild("effect").GetComponent<UISprite>().enabled = false;
                UISprite selsprite = equip.FindChild("sel").GetComponent<UISprite>();
                // The highlight that is already mSelectSprite is not turned off here; the slot
                // matching the current role and slot index is then lit and becomes mSelectSprite.
                if (selsprite != mSelectSprite)
                    selsprite.enabled = false;
                
                if (nCount == m_CurRoleIndex && i == m_CurSelEquipIndex)
                {
                    selsprite.enabled = true;
                    mSelectSprite = selsprite;
                }
                equip.FindChild("name").GetComponent<UILabel>().text = string.Empty;
                Transform tempTran = equip.FindChild("color");                
                if (tempTran != null)
                {                    
                    tempTran.GetComponent<UISprite>().enabled = false;
                }
            }
            // Fills only the slots that hold equipment; a bad position is logged but still used as
            // the slot number below.
            int equipNum = GameClient.Instance.MyPlayer.mRoles[nCount].mEquipmentNum;
            for (int i = 0; i < equipNum; ++i)
            {
                RoleEquipment equip = GameClient.Instance.MyPlayer.mRoles[nCount].mEquipments[i];
                if (equip.mPosition < 0 || equip.mPosition >= MAX_EQUIP_NUM)
                {
                    Global.DebugLogError("REquip.mPosition Error ==> " + equip.mPosition);
                }
                int pos = equip.mPosition;
                TItem item = ItemTable.Instance.getItemInfo(pos, equip.mID);
                if (item != null)
                {
                    Transform tran = tempGrid.transform.FindChild(pos + "eq");
                    DungeonIcon icon = tran.GetComponentInChildren<DungeonIcon>();
                    // TableID is "type_id"; the "pic" click handler reads the part before '_' as
                    // the new selected slot.
                    icon.DungeonID = equip.mItemIndex;
                    icon.TableID = equip.mType + "_" + equip.mID;
                    icon.TableType = DungeonIcon.enTableType.ett_item;
                    UISprite sprEquip = tran.FindChild("pic").GetComponent<UISprite>();
                    sprEquip.enabled = true;
                    BoxCollider boxCollider = sprEquip.GetComponent<BoxCollider>();
                    if (boxCollider != null)
                        boxCollider.enabled = true;

                    #region 展示强化等级
                    // Levels come in groups of ten. Strengthen count 10 gives group 0, star 10; 11
                    // gives group 1, star 1; 0 gives group 0, star 0.
                    int groupIndex = 0;
                    if (item.mStrengthenTime > 0)
                    {
                        groupIndex = (item.mStrengthenTime - 1) / 10;
                    }

                    int starLv = item.mStrengthenTime % 10;
                    if (starLv == 0 && item.mStrengthenTime > 0)
                        starLv = 10;

                    string strStrengthLevel = string.Empty;
                    // If the group has no entry in mStrengthIntToStrDict, the raw strengthen count
                    // is shown with the star suffix.
                    if (UIManager.Instance.mStrengthIntToStrDict.ContainsKey(groupIndex))
                        strStrengthLevel = UIManager.Instance.mStrengthIntToStrDict[groupIndex] + starLv.ToString() + "星[-]";
                    else
                        strStrengthLevel = item.mStrengthenTime + "星[-]";
                    #endregion

                    // Label is the quality colour prefix, the item name, a line break and the
                    // level text.
                    tran.FindChild("name").GetComponent<UILabel>().text = UIManager.Instance.mColorDict[item.mQuality] +
                        item.mName + "\n" + strStrengthLevel;
                    UIManager.Instance.OnCreateIconBackgroundColor(sprEquip, equip.mType, equip.mID);
                }
            }
        }
        // Deletes leftover pages "<n>equipgrid", "<n+1>equipgrid" and so on until a delete finds
        // nothing, so pages from an earlier, larger role count go away.
        while (true)
        {
            if (mGridAllEquipments.DelChildrenWithName(nCount + "equipgrid") == false)
                break;
            nCount++;
        }

        // One page per role, all on one line; CurPage is negative of the role index to match the
        // paging direction used by the arrows.
        mTouch.PageCount = GameClient.Instance.MyPlayer.mRoles.Count;
        mGridAllEquipments.maxPerLine = mTouch.PageCount;
        mTouch.CurPage = -m_CurRoleIndex;
        mGridAllEquipments.Reposition();
        UpdateSelectInfo(null);
    }

    /// <summary>
    /// Returns the current role's first equipment whose item-table type equals EquipType, skipping
    /// entries with mType or mID of -1; types outside 0..5 or no match give null.
    /// </summary>
    private RoleEquipment FindEquipByType(EquipmentPosition EquipType)
    {
        if ((int)EquipType < 0 || (int)EquipType > 5)
        {
            return null;
        }
        int equipNum = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mEquipmentNum;
        for (int i = 0; i < equipNum; ++i)
        {
            RoleEquipment equip = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mEquipments[i];
            if (equip.mType != -1 && equip.mID != -1)
            {
                TItem item = ItemTable.Instance.getItemInfo(equip.mType, equip.mID);
                if (item != null)
                {
                    if ((int)EquipType == item.mType)//别的装备类型不显示
                        return equip;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With null it shows current attributes and requests strengthen info; with a reply it also
    /// shows the result after strengthening and its costs.
    /// </summary>
    public void UpdateSelectInfo(StrengthenItemInfo targetInfo = null)
    {
        UpdateRoleName();
        // A reply for a slot other than the selected one is only logged and dropped, so an answer
        // arriving after the user changed slot does not overwrite the panel.
        if (targetInfo != null && targetInfo.mItemType != m_CurSelEquipIndex)
        {
            Global.DebugLog("targetInfo.mItemType-->" + targetInfo.mItemType);
            Global.DebugLog("m_CurSelEquipIndex-->" + m_CurSelEquipIndex);
            return;
        }

        // The icon is cleared first, so it stays hidden when no equipment is found.
        mSpr_SelEquip.atlas = null;
        mSpr_SelEquip.spriteName = string.Empty;
        mSpr_SelEquip.enabled = false;
        TItem item = null;
        RoleEquipment eqitem = null;
        // With no slot chosen, the first slot 0..5 holding equipment becomes the selection; if
        // none does, the index stays -1.
        if (m_CurSelEquipIndex == -1)
        {
            for (int i = 0; i <= 5; i++)
            {
                EquipmentPosition pos = (EquipmentPosition)i;
                eqitem = FindEquipByType(pos);
                if (eqitem != null)
                {
                    m_CurSelEquipIndex = i;
                    break;
                }
            }
        }
        else
        {
            eqitem = FindEquipByType((EquipmentPosition)m_CurSelEquipIndex);
        }

        if (eqitem != null)
        {
            item = ItemTable.Instance.getItemInfo(eqitem.mType, eqitem.mID);
            if (item != null)
            {
                DungeonIcon icon = mSpr_SelEquip.GetComponent<DungeonIcon>();
                icon.TableID = eqitem.mType + "_" + eqitem.mID;
                icon.TableType = DungeonIcon.enTableType.ett_item;
                UIManager.Instance.OnCreateIconBackgroundColor(mSpr_SelEquip, eqitem.mType, eqitem.mID);
                mSpr_SelEquip.enabled = true;

                #region 展示强化等级
                // Same group and star split as in UpdateUI; groupIndex is reused below for the
                // advanced-strengthen text.
                int groupIndex = 0;
                if (item.mStrengthenTime > 0)
                {
                    groupIndex = (item.mStrengthenTime - 1) / 10;
                }

                int starLv = item.mStrengthenTime % 10;
                if (starLv == 0 && item.mStrengthenTime > 0)
                    starLv = 10;

                string strStrengthLevel = string.Empty;
                if (UIManager.Instance.mStrengthIntToStrDict.ContainsKey(groupIndex))
                    strStrengthLevel = UIManager.Instance.mStrengthIntToStrDict[groupIndex] + starLv.ToString() + "星[-]";
                else
                    strStrengthLevel = item.mStrengthenTime + "星[-]";
                #endregion

                mLabel_SelEquipName.text = UIManager.Instance.mColorDict[item.mQuality] + item.mName;
                string strDesc = "[d1650e]当前属性[-]\n";
                // One line per attribute, shown as name and "+value".
                foreach (int key in item.mAttributes.Keys)
                {
                    int attributeType = key;
                    int attributeValue = item.mAttributes[key];
                    strDesc += "[daeaee]" + MagicAttributeConverter.convertex(attributeType) + "[-]"
                             + "[d4d532]+" + attributeValue.ToString() + "[-]\n";
                }
                if (targetInfo != null)
                {
                    // At maximum level only a notice is added; the cost labels keep whatever they
                    // showed before.
                    if (targetInfo.mResult == ItemStrengthenResult.ISR_Cannot)
                    {
                        strDesc += "已经强化到最高等级了！";
                    }
                    else
                    {
                        TItem targetItem = ItemTable.Instance.getItemInfo(targetInfo.mItemType, targetInfo.mItemID);
                        if (targetItem != null)
                        {                            
                            strDesc += "\n[d1650e]强化后属性[-]\n";
                            foreach (int key in targetItem.mAttributes.Keys)
                            {
                                int attributeType = key;
                                int attributeValue = targetItem.mAttributes[key];
                                int nAddAttribute = 0;
                                if (item.mAttributes.ContainsKey(key))
                                {
                                    // Difference from the current value. For example, 100 now and
                                    // 120 after gives "+120(+20)"; an attribute the current item
                                    // lacks shows "(+0)".
                                    nAddAttribute = attributeValue - item.mAttributes[key];
                                }
                                strDesc += "[daeaee]" + MagicAttributeConverter.convertex(attributeType) + "[-]"
                                         + "[d4d532]+" + attributeValue.ToString() + "(+" + nAddAttribute.ToString() + ")\n";
                            }
                        }
                        mLabel_StrengthCostDesc.text = "[e5f3f2]消耗 [-][ffd130]" + targetInfo.mMoney.ToString() + " 金币[-]";
                        mLabel_StrengthCostDesc.MakePixelPerfect();
                        mLabel_StrengthCostDesc.enabled = true;
                        //用钱提升一级
                        if (targetInfo.mResultEx == ItemStrengthenResult.ISR_LevelLimitation)
                            mLabel_StrengthCostDescEx.text = "[cd1926]等级不足，无法提升";
                        else if (targetInfo.mResultEx == ItemStrengthenResult.ISR_NotEnoughMoney)
                            mLabel_StrengthCostDescEx.text = "[cd1926]金币不足，无法提升";
                        else
                            mLabel_StrengthCostDescEx.text = "[e5f3f2]消耗 [-][ffd130]" + targetInfo.mMoneyEx.ToString() + " 金币[-]";
                        mLabel_StrengthCostDescEx.MakePixelPerfect();
                    }

                    // Names the next group's first star when that group exists. For example,
                    // strengthen count 15 is group 1, so the text names group 2 with "1星".
                    if (UIManager.Instance.mStrengthIntToStrDict.ContainsKey(groupIndex + 1))
                    {
                        mLabel_StrengthCostDescExDesc.text = "使用进阶强化可将装备直接提升到[ffd130]" + UIManager.Instance.mStrengthIntToStrDict[groupIndex + 1] + "1星[-]";
                        mLabel_StrengthCostDescExDesc.MakePixelPerfect();
                    }

                    mLabel_SelEquipDesc.text = strDesc;
                    mLabel_SelEquipDesc.MakePixelPerfect();
                    mLabel_SelEquipDesc.enabled = true;
                }
                else
                {
                    // First pass: asks the server for strengthen info on this item.
                    GameClient.Instance.getStrengthenItemInfo(eqitem.mItemIndex);
                }
            }
        }
        else
        {
            // No equipment in the role: name, description and cost are cleared, while the
            // advanced-cost labels are left as they are.
            mLabel_SelEquipName.text = string.Empty;
            mLabel_SelEquipDesc.text = string.Empty;
            mLabel_StrengthCostDesc.text = string.Empty;
        }
    }
    public override void OpenWindow()
    {
        // Resets the window: hides the template page, re-enables both strengthen buttons, hides
        // the advanced button and its labels, rebuilds pages, then requests the cooldown.
        base.OpenWindow();
       
        CheckTipsShow();
        
        mGridEquipmentTemplate.gameObject.SetActiveRecursively(false);
        if (mUpgradeScript != null)
            mUpgradeScript.clickEnabled = true;
        if (mUpgradeScriptEx != null)
            mUpgradeScriptEx.clickEnabled = true;
        mStrengthBtnEx.SetActiveRecursively(false);
        mLabel_StrengthCostDescEx.enabled = false;
        mLabel_StrengthCostDescExDesc.enabled = false;
        UpdateUI();
        //获取强化CD时间
        GameClient.Instance.getStrengthenItemColddown();
        //设置强化CD时间
        setCDTime();
    }
    public override void CloseWindow()
    {
        base.CloseWindow();        
    }
    public void CheckTipsShow()
    {
    }

    //--------------------------------------Upgrade Item-----------------------------------------
    void DoStrengthItem()
    {
        DoStrengthItem(false);
    }

    /// <summary>
    /// Sends a strengthen request for the current role's first equipment whose position equals the
    /// selected slot; if none matches, nothing is sent or disabled.
    /// </summary>
    void DoStrengthItem(bool strengthenEx)
    {
        if (m_CurRoleIndex < 0 || m_CurRoleIndex >= GameClient.Instance.MyPlayer.mRoleNum)
        {
            return;
        }
        int equipNum = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mEquipmentNum;
        for (int i = 0; i < equipNum; ++i)
        {
            RoleEquipment equip = GameClient.Instance.MyPlayer.mRoles[m_CurRoleIndex].mEquipments[i];
            if (m_CurSelEquipIndex == equip.mPosition)
            {
                // Both buttons and UIManager's flag are turned off before the request; in this
                // file the buttons come back on only in OpenWindow or, for mUpgradeScript, on a
                // "pic" click.
                if (mUpgradeScript != null)
                    mUpgradeScript.clickEnabled = false;
                if (mUpgradeScriptEx != null)
                    mUpgradeScriptEx.clickEnabled = false;
                UIManager.Instance.mCanStrengthItem = false;
                GameClient.Instance.strengthenItem(equip.mItemIndex, false, strengthenEx);
                break;
            }
        }
    }

    void ProcessClearColddownCallBack(bool IsClickOk, bool isSelect)
    {
        // Only a confirmed box spends gold to clear the strengthen cooldown.
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ClearColddown, 0, 0);
        }
    }
    //查找UI点击物件
    void OnGetChildrenMessage(GameObject childObj)
    {
        // Dispatches by the clicked child's name; names with no branch are ignored.
        string strName = childObj.name;
        if (strName == "btn_qianghua")
        {
            // With no strengthen count left, the click offers to clear the cooldown for the price
            // getClearTimeMoney computes instead of strengthening.
            if (GameClient.Instance.StrengthCount <= 0)
            {
                int money = GameClient.Instance.getClearTimeMoney(GameClient.Instance.StrengthTime);
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "您确定要花费[ff7200]" + money + "钻石[-]清除强化冷却时间？";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = new ProcessBoxCallBack(ProcessClearColddownCallBack);
                MessageBoxManager.Instance.MessageBox(info);
            }
            else
            {
                // The button is captured on first use so DoStrengthItem can disable it.
                if (mUpgradeScript == null)
                    mUpgradeScript = childObj.GetComponent<MobUIClickButton>();
                DoStrengthItem();
            }            
        }
        else if (strName == "btn_qianghuaex")
        {
            // Advanced strengthening needs a VIP level above 0; otherwise the click does nothing.
            if (GameClient.Instance.MyAccount.mVipLevel > 0)
            {
                DoStrengthItem(true);
            }
        }
        else if (strName == "destinyBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobDestinyBagUI");
        }
        else if (strName == "trainBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobPeiYangUI");
        }
        else if (strName == "roleBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobRoleUI");
        }
        else if (strName == "btn_close")
        {
            UIManager.Instance.CloseUi(this.name);
        }
        else if (strName == "arrow_left")
        {
            // Moving left pages with +1 and right with -1, matching the negative CurPage; the slot
            // selection resets so UpdateSelectInfo auto-picks.
            if (m_CurRoleIndex > 0)
            {
                m_CurRoleIndex--;
                m_CurSelEquipIndex = -1;
                mTouch.SwitchToNextPage(1);
                UpdateSelectInfo(null);
            }
        }
        else if (strName == "arrow_right")
        {
            if (m_CurRoleIndex < GameClient.Instance.MyPlayer.mRoleNum - 1)
            {
                m_CurRoleIndex++;
                m_CurSelEquipIndex = -1;
                mTouch.SwitchToNextPage(-1);
                UpdateSelectInfo(null);
            }
        }
        else if (strName == "pic")
        {            
            if (mUpgradeScript != null)
                mUpgradeScript.clickEnabled = true;
            
            // The highlight is the "sel" sibling of the clicked "pic" under the same slot.
            UISprite chosensprite = childObj.transform.parent.transform.FindChild("sel").GetComponent<UISprite>();
            if (mSelectSprite != null && mSelectSprite != chosensprite)
            {
                mSelectSprite.enabled = false;                
            }
            mSelectSprite = chosensprite;
            chosensprite.enabled = true;

            string tableID = childObj.GetComponent<DungeonIcon>().TableID;

            if (tableID != null)
            {
                string[] strs = tableID.Split('_');
                if (strs.Length < 2)
                    return;
                // int.Parse throws if the part before '_' is not a number; a TableID without '_'
                // leaves the selection index unchanged.
                m_CurSelEquipIndex = int.Parse(strs[0]);
                UpdateSelectInfo(null);
            }            
        }
    }
    public void OnCritical()
    {
        // Plays the "Shake" clip when an Animation component is present.
        Animation ani = ui.gameObject.GetComponent<Animation>();
        if (ani != null)
            ani.Play("Shake");
    }
    public void Update()
    {
        // Swiping changes the touch page; Abs turns it back into a role index, resets the slot
        // selection and refreshes the panel.
        int nCurSelectPage = Mathf.Abs(mTouch.CurPage);
        if (m_CurRoleIndex != nCurSelectPage)
        {
            Global.DebugLog("nTouchCurPage ----------->" + nCurSelectPage);
            m_CurRoleIndex = nCurSelectPage;
			m_CurSelEquipIndex = -1;
            UpdateSelectInfo(null);
        }
        checkTime += Time.deltaTime;
        // Redraws the cooldown label about once per second rather than every frame.
        if (checkTime > 1)
        {
            checkTime = 0;
            setCDTime();
        }
    }
}
