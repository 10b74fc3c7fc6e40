/*
 * Drives a role training panel where five slots show the main role and roles in the current
 * formation, one of three stats (command, blood, wise) is picked, and its costs are shown with a
 * train button. OpenWindow sorts the player's roles, collects the formation members, fills the
 * slots and requests train info for the main role. DisplayTrainInfo renders a given RoleTrainInfo,
 * picks a trainable stat in InitHook and refreshes the cost and description labels. mAttriState is
 * shared by InitHook, the click handler and DisplayCostInfo, and a stat whose hook sprite reads
 * "unsel" cannot be chosen. Hovering a slot reaches OnSelectRole, which changes mCurSelRoleIndex
 * and requests that role's info.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitCultureUi : UiBase
{
    /// <summary>
    /// Each stat label's parent also holds that stat's selection hook sprite, which GetHook finds
    /// by name.
    /// </summary>
    public UILabel mCommandLabel;
    public UILabel mBloodLabel;
    public UILabel mWiseLabel;
    public UILabel mCostSophLabel;
    public UILabel mRadLabel;
    public UILabel mIBLabel;
    public UILabel mCurSophLabel;

    public GameObject mRole0;
    public GameObject mRole1;
    public GameObject mRole2;
    public GameObject mRole3;
    public GameObject mRole4;
    /// <summary>
    /// The five slot objects in fixed order; slot 0 is always given to the main role by
    /// UpdateCultureRole.
    /// </summary>
    private List<GameObject> mRoles;

    public UILabel mAfter;
    public UILabel mNow;
    public UILabel mCommandAfter;
    public UILabel mCommandNow;
    public UILabel mBloodAfter;
    public UILabel mBloodNow;
    public UILabel mWiseAfter;
    public UILabel mWiseNow;

    public UILabel mOrder;
    public UILabel mDescribe;
    public UISprite mRelifeBtn;
    public UILabel mReLifeCostSophLabel;

    /// <summary>
    /// Roles whose index is a key in the current formation's mRoleInFormation, in the order of
    /// MyPlayer.mRoles; rebuilt by SortRoles.
    /// </summary>
    List<Role> mOnFormationRoles;

    /// <summary>
    /// Last info passed to DisplayTrainInfo; the cost, hook and description methods read it, so
    /// they must run after it is set.
    /// </summary>
    public RoleTrainInfo mRoleTrainInfo;

    /// <summary>
    /// Currently chosen stat to train; becomes TPT_Unknown when all three stats are full, and then
    /// DisplayCostInfo leaves the cost texts unchanged.
    /// </summary>
    private TrainPropertyType mAttriState;
    UISprite mCommandHook;
    UISprite mBloodHook;
    UISprite mWiseHook;
    UISprite mIBHook;

    /// <summary>
    /// Role index sent with the train request; -1 means no role, and culBtn then sends nothing.
    /// </summary>
    private int mCurSelRoleIndex;

    /// <summary>
    /// Sophisticate value at the previous refresh, compared with the account's current value to
    /// decide whether to flash the label.
    /// </summary>
    private int mLastestSoph;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        // Every child label is cleared and hidden here; each display method re-enables only the
        // labels it fills.
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            label.text = string.Empty;
            label.enabled = false;
        }

        mRoles = new List<GameObject>();
        mRoles.Add(mRole0);
        mRoles.Add(mRole1);
        mRoles.Add(mRole2);
        mRoles.Add(mRole3);
        mRoles.Add(mRole4);

        GetHook();
    }

    public void SortRoles()
    {
        mOnFormationRoles = new List<Role>();

        // Takes the formation whose ID equals mCurFormationID; if several match, the last one
        // wins.
        FormationInfo curFormation = null;
        foreach (FormationInfo formationInfo in GameClient.Instance.MyPlayer.CurFormation.mFormations)
        {
            if (formationInfo.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
            {
                curFormation = formationInfo;
            }
        }

        foreach (Role role in GameClient.Instance.MyPlayer.mRoles)
        {
            if (curFormation.mRoleInFormation.ContainsKey(role.mRoleIndex))
            {
                mOnFormationRoles.Add(role);
            }
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        GameClient.Instance.sortPlayerRoles();

        mAttriState = TrainPropertyType.TPT_Command;
        SortRoles();
        UpdateCultureRole();
        GameClient.Instance.getSingleTrainInfo(GameClient.Instance.MyMainRole.mRoleIndex);
        mIBHook.enabled = false;
        mLastestSoph = GameClient.Instance.MyAccount.mSophisticate;
    }

    /// <summary>
    /// Slot i shows mOnFormationRoles[i] for i from 1, so the list entry at index 0 never appears
    /// in a slot; slot 0 is always filled from MyMainRole and selected. Slots beyond the list's
    /// count get role index -1 and are inactive. Example: three formation roles fill slots 1 and 2
    /// from entries 1 and 2, and slots 3 and 4 are hidden.
    /// </summary>
    public void UpdateCultureRole()
    {
        for (int i = 0; i < mRoles.Count; i++)
        {
            UISprite[] heads = mRoles[i].GetComponentsInChildren<UISprite>();
            UILabel label = mRoles[i].GetComponentInChildren<UILabel>();
            UIClickCulture script = mRoles[i].GetComponentInChildren<UIClickCulture>();
            foreach (UISprite head in heads)
            {
                if (head.name == "head")
                {
                    head.atlas = LoadData.Instance.GetAtlasByName("heroatlas");
                    if (i == 0)
                    {
                        // The main role's head sprite name is the gender and job joined as text.
                        head.spriteName = GameClient.Instance.MyPlayer.mGender.ToString() + GameClient.Instance.MyMainRole.mJob.ToString();
                        head.enabled = true;
                        head.MakePixelPerfect();
                        label.text = "[ffff00]" + GameClient.Instance.MyPlayer.mName + "[-]";
                        label.enabled = true;

                        script.mRoleIndex = GameClient.Instance.MyMainRole.mRoleIndex;
                        // Opening resets the selection to the main role, matching the train info
                        // request made in OpenWindow.
                        mCurSelRoleIndex = GameClient.Instance.MyMainRole.mRoleIndex;
                        script.mIsActive = true;
                        script.mIsSel = true;
                    }
                    else if (i < mOnFormationRoles.Count)
                    {
                        TRole trole = RoleTable.Instance.mRoleInfo[mOnFormationRoles[i].mRoleID];
                        head.spriteName = trole.mRoleSpriteName;
                        head.enabled = true;
                        head.MakePixelPerfect();
                        label.text = "[ffff00]" + trole.mName + "[-]";
                        // Only the selected slot shows its name; UIClickCulture.OnSelect toggles
                        // it later.
                        label.enabled = false;

                        script.mRoleIndex = mOnFormationRoles[i].mRoleIndex;
                        script.mIsActive = true;
                        script.mIsSel = false;
                    }
                    else
                    {
                        head.enabled = false;
                        script.mRoleIndex = -1;
                        script.mIsActive = false;
                        script.mIsSel = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds each hook sprite by its name among the sprites under the stat label's parent; if no
    /// sprite has that name, the field stays null.
    /// </summary>
    private void GetHook()
    {
        UISprite[] commands = mCommandLabel.transform.parent.GetComponentsInChildren<UISprite>();
        UISprite[] bloods = mBloodLabel.transform.parent.GetComponentsInChildren<UISprite>();
        UISprite[] wises = mWiseLabel.transform.parent.GetComponentsInChildren<UISprite>();
        UISprite[] IBs = mIBLabel.transform.parent.GetComponentsInChildren<UISprite>();

        foreach (UISprite command in commands)
        {
            if (command.name == "commandsel")
            {
                mCommandHook = command;
            }
        }

        foreach (UISprite blood in bloods)
        {
            if (blood.name == "bloodsel")
            {
                mBloodHook = blood;
            }
        }

        foreach (UISprite wise in wises)
        {
            if (wise.name == "wisesel")
            {
                mWiseHook = wise;
            }
        }

        foreach (UISprite IB in IBs)
        {
            if (IB.name == "IBsel")
            {
                mIBHook = IB;
            }
        }
    }

    public void DisplayTrainInfo(RoleTrainInfo info)
    {
        // Stored first because InitHook, DisplayCostInfo and DisplayReincarnation all read
        // mRoleTrainInfo.
        mRoleTrainInfo = info;

        // Each line shows base value, cultured bonus, a red full marker when capped, and the
        // shared mPropertyMax cap.
        mCommandLabel.text = "[ffdd8b]统帅 " + info.mCommand.ToString() + "[-]" + "[00ff00]" + "+" + info.mCulturedCommand.ToString();
        if (info.mIsCulturedCommandMax)
        {
            mCommandLabel.text += "[-][FF0000]（满）";
        }
        mCommandLabel.text += "[-]" + "    [ffdd8b]当前培养上限 " + info.mPropertyMax.ToString() + "[-]";
        mCommandLabel.enabled = true;

        mBloodLabel.text = "[ffdd8b]热血 " + info.mBlood.ToString() + "[-]" + "[00ff00]" + "+" + info.mCulturedBlood.ToString();
        if (info.mIsCulturedBloodMax)
        {
            mBloodLabel.text += "[-][FF0000]（满）";
        }
        mBloodLabel.text += "[-]" + "    [ffdd8b]当前培养上限 " + info.mPropertyMax.ToString() + "[-]";
        mBloodLabel.enabled = true;

        mWiseLabel.text = "[ffdd8b]睿智 " + info.mWise.ToString() + "[-]" + "[00ff00]" + "+" + info.mCulturedWise.ToString();
        if (info.mIsCulturedWiseMax)
        {
            mWiseLabel.text += "[-][FF0000]（满）";
        }
        mWiseLabel.text += "[-]" + "    [ffdd8b]当前培养上限 " + info.mPropertyMax.ToString() + "[-]";
        mWiseLabel.enabled = true;

        // InitHook must run before DisplayCostInfo because it may change mAttriState, which
        // selects which costs are shown.
        InitHook();
        DisplayCostInfo();
        DisplayReincarnation();
    }

    void DisplayCostInfo()
    {
        mCurSophLabel.enabled = true;
        // Equal values show plain text; otherwise the label flashes red for a drop and green for a
        // rise. Example: 500 stored and 450 now flashes red, then 450 is stored as the new
        // baseline.
        if (mLastestSoph == GameClient.Instance.MyAccount.mSophisticate)
        {
            mCurSophLabel.text = "[ffdd8b]" + GameClient.Instance.MyAccount.mSophisticate.ToString() + "[-]";
        }
        else
        {
            if (mLastestSoph > GameClient.Instance.MyAccount.mSophisticate)
            {
                UIAnimManger.Instance.FlashLabel(mCurSophLabel.gameObject, GameClient.Instance.MyAccount.mSophisticate.ToString(), Color.red, new Color32(255, 221, 139, 225));
            }
            else
            {
                UIAnimManger.Instance.FlashLabel(mCurSophLabel.gameObject, GameClient.Instance.MyAccount.mSophisticate.ToString(), Color.green, new Color32(255, 221, 139, 255));
            }
        }
        mLastestSoph = GameClient.Instance.MyAccount.mSophisticate;

        // Only the branch for the current stat runs; with TPT_Unknown all three labels are still
        // enabled, but with their previous text.
        if (mAttriState == TrainPropertyType.TPT_Command)
        {
            mCostSophLabel.text = "[ffdd8b]" + mRoleTrainInfo.mSophisticateNeedForCommand.ToString() + "[-]";
            mRadLabel.text = "[ffdd8b]" + (mRoleTrainInfo.mPercentForCommand / 100).ToString() + "%    （每失败一次提升1%成功率）";
            mIBLabel.text = "[ffff00]花费[-][ffdd8b] " + mRoleTrainInfo.mGoldMoneyNeedForCommand.ToString() + " [-][ffff00]钻石  [-][ffdd8b]100%[-][ffff00]培养成功[-]";
        }
        else if (mAttriState == TrainPropertyType.TPT_Blood)
        {
            mCostSophLabel.text = "[ffdd8b]" + mRoleTrainInfo.mSophisticateNeedForBlood.ToString() + "[-]";
            mRadLabel.text = "[ffdd8b]" + (mRoleTrainInfo.mPercentForBlood / 100).ToString() + "%    （每失败一次提升1%成功率）";
            mIBLabel.text = "[ffff00]花费[-][ffdd8b] " + mRoleTrainInfo.mGoldMoneyNeedForBlood.ToString() + " [-][ffff00]钻石  [-][ffdd8b]100%[-][ffff00]培养成功[-]";
        }
        else if (mAttriState == TrainPropertyType.TPT_Wise)
        {
            mCostSophLabel.text = "[ffdd8b]" + mRoleTrainInfo.mSophisticateNeedForWise.ToString() + "[-]";
            mRadLabel.text = "[ffdd8b]" + (mRoleTrainInfo.mPercentForWise / 100).ToString() + "%    （每失败一次提升1%成功率）";
            mIBLabel.text = "[ffff00]花费[-][ffdd8b] " + mRoleTrainInfo.mGoldMoneyNeedForWise.ToString() + " [-][ffff00]钻石  [-][ffdd8b]100%[-][ffff00]培养成功[-]";
        }
        mCostSophLabel.enabled = true;
        mRadLabel.enabled = true;
        mIBLabel.enabled = true;

    }

    void DisplayReincarnation()
    {
        // At main role level 80 or above nothing here changes, so the description keeps whatever
        // it showed before.
        if (GameClient.Instance.MyMainRole.mLevel < 80)
        {
            UISprite[] icons = mDescribe.transform.parent.GetComponentsInChildren<UISprite>();
            foreach (UISprite icon in icons)
            {
                icon.enabled = false;
            }

            string profession = string.Empty;
            // A role ID of 0 stands for the main role, whose job comes from MyMainRole; other IDs
            // are looked up in RoleTable.
            if (mRoleTrainInfo.mRoleID == 0)
            {
                profession = LoadData.Instance.m_sShipTypeName[GameClient.Instance.MyMainRole.mJob];
            }
            else
            {
                TRole trole = RoleTable.Instance.mRoleInfo[mRoleTrainInfo.mRoleID];
                profession = LoadData.Instance.m_sShipTypeName[trole.mJob];
            }

            string font = string.Empty;
            font += "[ffdd8b]" + profession + "\n\n";
            font += "每次成功培养属性+2\n\n" +
                    "统帅 可以增加普通攻击和普通防御\n" +
                    "热血 可以增加技能攻击和技能防御\n" +
                    "睿智 可以增加魔法攻击和魔法防御" +
                    "[-]";

            mDescribe.text = font;
            mDescribe.enabled = true;
            mRelifeBtn.gameObject.active = false;
        }

    }

    /// <summary>
    /// Resets all three hooks to selectable and visible, then marks full stats "unsel" and moves
    /// mAttriState off a full stat. Command full, blood open, wise open with previous state Wise
    /// keeps Wise and hides blood's hook; with previous state Command it becomes Blood and hides
    /// wise's hook.
    /// </summary>
    void InitHook()
    {
        mCommandHook.spriteName = "sel";
        mBloodHook.spriteName = "sel";
        mWiseHook.spriteName = "sel";

        mCommandHook.enabled = true;
        mBloodHook.enabled = true;
        mWiseHook.enabled = true;

        // Command, blood and wise all full ends in TPT_Unknown; command and blood full leaves wise
        // as the only choice.
        if (mRoleTrainInfo.mIsCulturedCommandMax)
        {
            mCommandHook.spriteName = "unsel";
            if (mRoleTrainInfo.mIsCulturedBloodMax)
            {
                mBloodHook.spriteName = "unsel";
                if (mRoleTrainInfo.mIsCulturedWiseMax)
                {
                    mWiseHook.spriteName = "unsel";
                    mAttriState = TrainPropertyType.TPT_Unknown;
                }
                else
                {
                    mAttriState = TrainPropertyType.TPT_Wise;
                }
            }
            else
            {
                // With command full and blood open, a previous wise choice is kept while wise is
                // open, and blood's mark is hidden.
                if (mRoleTrainInfo.mIsCulturedWiseMax)
                    mWiseHook.spriteName = "unsel";
                if (mAttriState != TrainPropertyType.TPT_Wise || mRoleTrainInfo.mIsCulturedWiseMax)
                    mAttriState = TrainPropertyType.TPT_Blood;
                if (mAttriState == TrainPropertyType.TPT_Blood)
                    mWiseHook.enabled = false;
                else
                    mBloodHook.enabled = false;
            }
        }
        else
        {
            // Command still open: a full blood or wise that was selected falls back to command.
            if (mRoleTrainInfo.mIsCulturedBloodMax)
            {
                mBloodHook.spriteName = "unsel";
                if (mAttriState == TrainPropertyType.TPT_Blood)
                    mAttriState = TrainPropertyType.TPT_Command;
            }
            if (mRoleTrainInfo.mIsCulturedWiseMax)
            {
                mWiseHook.spriteName = "unsel";
                if (mAttriState == TrainPropertyType.TPT_Wise)
                    mAttriState = TrainPropertyType.TPT_Command;
            }
            // In the command case the command hook stays enabled from the reset above.
            if (mAttriState == TrainPropertyType.TPT_Command)
            {
                mBloodHook.enabled = false;
                mWiseHook.enabled = false;
            }
            else if (mAttriState == TrainPropertyType.TPT_Blood)
            {
                mBloodHook.enabled = true;
                mWiseHook.enabled = false;
                mCommandHook.enabled = false;
            }
            else if (mAttriState == TrainPropertyType.TPT_Wise)
            {
                mBloodHook.enabled = false;
                mWiseHook.enabled = true;
                mCommandHook.enabled = false;
            }
        }

    }

    /// <summary>
    /// Handles clicks forwarded from child buttons, keyed by the clicked object's name.
    /// </summary>
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        switch (obj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUi(gameObject.name);
                break;
            case "commandsel":
                {
                    // A hook marked "unsel" by InitHook belongs to a full stat, so the click is
                    // ignored and the state stays as it was.
                    if (obj.GetComponent<UISprite>().spriteName == "unsel")
                    {
                        break;
                    }

                    mAttriState = TrainPropertyType.TPT_Command;

                    mCommandHook.enabled = true;
                    mBloodHook.enabled = false;
                    mWiseHook.enabled = false;
                    DisplayCostInfo();
                    break;
                }
            case "bloodsel":
                {
                    if (obj.GetComponent<UISprite>().spriteName == "unsel")
                    {
                        break;
                    }

                    mAttriState = TrainPropertyType.TPT_Blood;

                    mCommandHook.enabled = false;
                    mBloodHook.enabled = true;
                    mWiseHook.enabled = false;
                    DisplayCostInfo();
                    break;
                }
            case "wisesel":
                {
                    if (obj.GetComponent<UISprite>().spriteName == "unsel")
                    {
                        break;
                    }

                    mAttriState = TrainPropertyType.TPT_Wise;

                    mCommandHook.enabled = false;
                    mBloodHook.enabled = false;
                    mWiseHook.enabled = true;
                    DisplayCostInfo();
                    break;
                }
            case "IBsel":
                {
                    // Toggles the diamond option; its enabled state is the flag passed with the
                    // train request, and OpenWindow turns it off.
                    mIBHook.enabled = !mIBHook.enabled;
                    break;
                }
            case "culBtn":
                {
                    if (mCurSelRoleIndex != -1)
                    {
                        GameClient.Instance.train(mCurSelRoleIndex, mAttriState, mIBHook.enabled);
                    }

                    break;
                }

            default:
                break;
        }
    }

    /// <summary>
    /// Called by a slot's UIClickCulture on hover. Slots that are inactive or have role index -1
    /// are ignored. The slot whose name equals the sender's parent name is selected and its role's
    /// train info requested; every other slot is unselected.
    /// </summary>
    void OnSelectRole(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        if (!obj.GetComponentInChildren<UIClickCulture>().mIsActive)
        {
            return;
        }

        if (obj.GetComponentInChildren<UIClickCulture>().mRoleIndex == -1)
        {
            return;
        }

        for (int i = 0; i < mRoles.Count; i++)
        {
            UIClickCulture script = mRoles[i].GetComponentInChildren<UIClickCulture>();
            if (mRoles[i].name == obj.transform.parent.name)
            {
                script.OnSelect(true);

                mCurSelRoleIndex = script.mRoleIndex;
                GameClient.Instance.getSingleTrainInfo(script.mRoleIndex);
            }
            else
            {
                script.OnSelect(false);
            }
        }
    }

    /// <summary>
    /// Only clears the selection on the given script; mCurSelRoleIndex is left as it was.
    /// </summary>
    void OnUnSelectRole(UIClickCulture script)
    {
        if (script == null)
        {
            return;
        }

        script.OnSelect(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
