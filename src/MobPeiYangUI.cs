/*
 * Drives a panel that shows each role's three attribute values, lets the player pick a role page
 * and press a cost button to request a change, and then accept or reject the proposed values. A
 * cost button sends cTrain and locks further clicks through UIManager.mCanTrain.
 * DisplayTrainResult unlocks them and, on success, previews the differences with ok/cancel buttons
 * moved into the clicked button's place. Ok sends applyCTrainResult, and DisplayTrainApplyResult
 * then stores the new values. The shared state is mTrainInfo, mCurSelPage, mLastClickBtn and
 * mOkBtns. Awake must fill mBtnDict and mOkBtns, and DisplayTrainInfo must set mTrainInfo, before
 * any page or preview call runs.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobPeiYangUI : UiBase
{

    public UILabel    mLabelYueLi;
    public UILabel    mLabelGold;
    public UILabel    mLabelRoleName;
    public UILabel    mLabelLv;
    public UISprite   mRoleHead;

    public GameObject mDownBtns;
    public GameObject mObj0;
    public GameObject mObj1;
    public GameObject mObj2;

    public UILabel    mAttr0;
    public UILabel    mAttr1;
    public UILabel    mAttr2;
    public UILabel    mAttrAdd0;
    public UILabel    mAttrAdd1;

    public MobUIClickButton mBtnLeft;
    public MobUIClickButton mBtnRight;
    
    public MobUITauch mTauch;
    public GameObject mElement;
    public UIGrid mGrid;
    public UISprite mClipBoard;
    /// <summary>
    /// Parent object holding both btnok and btncancel, found in Awake. It is shown only while a
    /// previewed result waits for accept or cancel.
    /// </summary>
    private GameObject mOkBtns;
    /// <summary>
    /// Cost button whose request is pending or previewed. It is hidden while the ok/cancel pair
    /// stands in its place, and DisableOkBtn reactivates it.
    /// </summary>
    private GameObject mLastClickBtn;

    public GameObject vipLv3;
    public GameObject vipLv6;
    public GameObject vipLv5;
    /// <summary>
    /// Layout positions the VIP badges take when checkedVIP shows them.
    /// </summary>
    Vector3 vipLv3Pos = new Vector3(50f, -213f, 0f);
    Vector3 vipLv5Pos = new Vector3(-250f, -293f,0f);
    Vector3 vipLv6Pos = new Vector3(-50f, -293f, 0f);

    /// <summary>
    /// Cost buttons keyed by the integer after "btn" in their name, so "btn2" is stored under 2.
    /// Key 0 is the money option, and key k &gt; 0 is gold option k - 1.
    /// </summary>
    Dictionary<int, GameObject> mBtnDict = new Dictionary<int,GameObject>();
    /// <summary>
    /// The three attribute panels, in the order attribute index 0, 1, 2 used by DisplayCurRoleInfo.
    /// </summary>
    List<GameObject> mObjsList = new List<GameObject>();
    int m_curRoleIndex;
    /// <summary>
    /// Index into mTrainInfo.mCTrainInfo of the role page currently shown.
    /// </summary>
    int mCurSelPage;
    CTrainInfo mTrainInfo;
        
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] arr = base.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in arr)
        {
            label.font = mFont;
        }
        // Sorts the sprites under mDownBtns by their parent's name. Every parent other than
        // btnok/btncancel must be "btn" followed by an integer, or int.Parse throws. Several
        // sprites under one button just rewrite the same key.
        UISprite[] arr2 = mDownBtns.GetComponentsInChildren<UISprite>();
        foreach (UISprite btn in arr2)
        {
            if (btn.transform.parent.name == "btncancel" || btn.transform.parent.name == "btnok")
            {
                // The sprite's grandparent is the container that holds both ok and cancel.
                mOkBtns = btn.transform.parent.transform.parent.gameObject;
            }
            else
            {
                int cost = int.Parse(btn.transform.parent.name.Replace("btn", string.Empty));
                mBtnDict[cost] = btn.transform.parent.gameObject;
            }
        }
        mGrid.arrangement = UIGrid.Arrangement.Vertical;
        mCurSelPage = 0;
        mObjsList.Add(mObj0);
        mObjsList.Add(mObj1);
        mObjsList.Add(mObj2);
    }

    public void UpdateLabelText()
    {
        // NGUI colour tags: [rrggbb] starts a colour and [-] ends it. mLabelYueLi shows mMoney,
        // while mLabelGold shows mGoldMoney after the currency name at g_AttributeName[2].
        mLabelYueLi.text = "[e5f3f2]金币[-] " + "[ffd130]" + GameClient.Instance.MyAccount.mMoney;
        mLabelGold.text = "[ff7f32]" + AttributeName.g_AttributeName[2] +" [-]" +  "[ff7f32]" + GameClient.Instance.MyAccount.mGoldMoney;
    }
    
    public override void OpenWindow()
    {
        base.OpenWindow();
        // Allows one cost request. The "btn" click handler clears this flag, and
        // DisplayTrainResult sets it again.
        UIManager.Instance.mCanTrain = true;
        // The clip board stays enabled until DisplayTrainInfo has built the grid and disables it.
        mClipBoard.enabled = true;
        // mElement is only the template for grid entries, so it stays hidden.
        mElement.SetActiveRecursively(false);
        if (mLastClickBtn != null)
        {
            mLastClickBtn.SetActiveRecursively(true);
            mLastClickBtn = null;
        }
        CheckTipsShow();
        mOkBtns.SetActiveRecursively(false);
        // Asks for the role data that DisplayTrainInfo renders.
        GameClient.Instance.getCTrainInfo(-1);
        UpdateLabelText();
        checkedVIP();
    }

    public void checkedVIP()
    {

        // Level 0 moves all badges to (2000, 2000), away from their layout positions. Levels 1–2
        // show vipLv3; levels 3–4 also show vipLv5; 5 and above show all three.
        if (GameClient.Instance.MyAccount.mVipLevel == 0)
        {
            vipLv3.transform.localPosition = new Vector3(2000, 2000, 0);
            vipLv5.transform.localPosition = new Vector3(2000, 2000, 0);
            vipLv6.transform.localPosition = new Vector3(2000, 2000, 0);
        }
        else if (GameClient.Instance.MyAccount.mVipLevel < 3)
        {
            vipLv3.transform.localPosition = vipLv3Pos;
            vipLv5.transform.localPosition = new Vector3(2000, 2000, 0);
            vipLv6.transform.localPosition = new Vector3(2000, 2000, 0);
        }
        else if (GameClient.Instance.MyAccount.mVipLevel < 5)
        {
            vipLv3.transform.localPosition = vipLv3Pos;
            vipLv5.transform.localPosition = vipLv5Pos;
            vipLv6.transform.localPosition = new Vector3(2000, 2000, 0);
        }
        else
        {
            vipLv3.transform.localPosition = vipLv3Pos;
            vipLv5.transform.localPosition = vipLv5Pos;
            vipLv6.transform.localPosition = vipLv6Pos;
        }
        
    }

    public void CheckTipsShow()
    {
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "strengthBtn":
                UIManager.Instance.CloseUi(base.name);
                UIManager.Instance.OpenUi("MobStrengthUI", true);
                break;
            case "roleBtn":
                UIManager.Instance.CloseUi(base.name);
                UIManager.Instance.OpenUi("MobRoleUI", true);
                break;
            case "destinyBtn":
                UIManager.Instance.CloseUi(base.name);
                UIManager.Instance.OpenUi("MobDestinyBagUI", true);
                break;
            case "btnok":
                GameClient.Instance.applyCTrainResult();
                DisableOkBtn();
                break;
            case "btncancel":
                DisableOkBtn();
                DisplayCurRoleInfo();
                break;
            case "close":
                UIManager.Instance.CloseUi(base.name);
                break;
            // Reached by the child named "btn" inside a cost button. The parent name gives the
            // option: "btn0" calls cTrain(index, false, -1), and "btn2" calls cTrain(index, true,
            // 1), matching mGoldMoneyOption[cost - 1] in DisplayTrainInfo.
            case "btn":
                {
                    if (UIManager.Instance.mCanTrain)
                    {
                        // Cleared before sending, so repeated clicks make no second request until
                        // a result arrives.
                        UIManager.Instance.mCanTrain = false;
                        int index = int.Parse(obj.transform.parent.name.Replace("btn", string.Empty));
                        GameClient.Instance.cTrain(mTrainInfo.mCTrainInfo[mCurSelPage].mRoleServerIndex, (index > 0), index - 1);
                        mLastClickBtn = obj.transform.parent.gameObject;
                    }
                }
                break;
            case "left":
                {
                    if (mCurSelPage > 0)
                    {
                        mCurSelPage--;
                        // Left passes +1 and right passes -1 to SwitchToNextPage, so the touch
                        // component's page index can be negative; OnPageChanged takes its absolute
                        // value.
                        mTauch.SwitchToNextPage(1, true);
                        DisableOkBtn();
                        DisplayCurRoleInfo();
                    }
                    // Recomputed even when the page did not move. With three roles on page 2,
                    // right is disabled and left is enabled.
                    mBtnLeft.clickEnabled = (mCurSelPage > 0);
                    mBtnRight.clickEnabled = (mCurSelPage < mTrainInfo.mCTrainInfo.Count - 1);
                }
                break;
            case "right":
                {
                    if (mCurSelPage < mTrainInfo.mCTrainInfo.Count - 1)
                    {
                        mCurSelPage++;
                        mTauch.SwitchToNextPage(-1, true);
                        DisableOkBtn();
                        DisplayCurRoleInfo();
                    }
                    mBtnLeft.clickEnabled = (mCurSelPage > 0);
                    mBtnRight.clickEnabled = (mCurSelPage < mTrainInfo.mCTrainInfo.Count - 1);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Drops a pending preview: it hides the ok/cancel pair and brings back the cost button it
    /// replaced.
    /// </summary>
    void DisableOkBtn()
    {
        mOkBtns.SetActiveRecursively(false);
        if (mLastClickBtn != null)
        {
            mLastClickBtn.SetActiveRecursively(true);
            mLastClickBtn = null;
        }
    }

    /// <summary>
    /// Walks to the m_curRoleIndex-th role. Role id 0 stands for the main player, whose name comes
    /// from MyPlayer and whose head uses id 1 in the main-role table. Other roles use the formation
    /// head table and the role table name, or "error" if the id is absent. Nothing changes if
    /// mRoleHead has no DungeonIcon.
    /// </summary>
    void ShowCurRoleHead()
    {
        int index = 0;
        foreach (RoleCTrainInfo role in mTrainInfo.mCTrainInfo)
        {
            if (index++ == m_curRoleIndex)
            {
                DungeonIcon icon = mRoleHead.gameObject.GetComponent<DungeonIcon>();
                if (icon != null)
                {
                    icon.mAdjustSize = false;
                    if (role.mRoleID == 0)
                    {
                        mLabelRoleName.text = GameClient.Instance.MyPlayer.mName;
                        icon.DungeonID = 1;
                        icon.TableType = DungeonIcon.enTableType.ett_MainRoleHeadIcon;
                    }
                    else
                    {
                        icon.DungeonID = role.mRoleID;
                        icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
                        Dictionary<int, TRole> dict = RoleTable.Instance.mRoleInfo;
                        if (dict.ContainsKey(role.mRoleID))
                        {
                            mLabelRoleName.text = dict[role.mRoleID].mName;
                        }
                        else
                        {
                            mLabelRoleName.text = "error";
                        }
                    }
                }
                break;
            }
        }
    }
    public void OnPageChanged(GameObject childObj) 
    {
        MobUITauch tauch = childObj.GetComponent<MobUITauch>();
        // Abs maps a negative page index such as -2 to list index 2.
        mCurSelPage = Mathf.Abs(tauch.CurPage);
        DisableOkBtn();
        DisplayCurRoleInfo();
    }
    /// <summary>
    /// Stores info as mTrainInfo, labels and hides the cost buttons, builds one grid entry per
    /// role, then resets to page 0 and draws it.
    /// </summary>
    public void DisplayTrainInfo(CTrainInfo info)
    {
        mTrainInfo = info;
        foreach (int cost in mBtnDict.Keys)
        {
            UILabel[] labelarr = mBtnDict[cost].GetComponentsInChildren<UILabel>();
            UILabel namelabel = null;
            UILabel numlabel = null;
            foreach (UILabel l in labelarr)
            {
                if (l.name == "btnname") namelabel = l;
                if (l.name == "costlabel") numlabel = l;
            }
            // Cost 0 shows the first role's mNeedMoney. Any other cost shows the VIP level and
            // gold of option cost - 1.
            namelabel.text = AttributeName.g_MoneyGradeName[cost];
            if (cost == 0)
            {
                numlabel.text = "[ffd130]" + info.mCTrainInfo[0].mNeedMoney + "[-][e5f3f2]" + "金币";
            }
            else
            {
                // A button with no matching option is hidden. With two options, btn3 is
                // deactivated.
                if (info.mGoldMoneyOption.Count < cost)
                {
                    mBtnDict[cost].SetActiveRecursively(false);
                    continue;
                }
                RoleCTrainOption option = info.mGoldMoneyOption[cost - 1];
                numlabel.text = "[ff7f32]" + "VIP" + option.mNeedVipLevel + "[-] [e5f3f2]" + option.mNeedGoldMoney + AttributeName.g_AttributeName[2];
            }
        }
        mClipBoard.enabled = false;
        mGrid.ClearActivedChild();
        int i = 0;
        foreach (RoleCTrainInfo role in mTrainInfo.mCTrainInfo)
        {
            // The entry name "<i>grid" is how DisplayCurRoleInfo later finds the entry at the same
            // list position.
            GameObject go = mGrid.AddChildFromTemplate(mElement, i.ToString() + "grid",true);
            UISprite[] spritearr = go.GetComponentsInChildren<UISprite>();
            UILabel[] labelarr = go.GetComponentsInChildren<UILabel>();
            foreach (UISprite s in spritearr)
            {
                if (s.name == "HeadImg")
                {
                    DungeonIcon icon = s.gameObject.GetComponent<DungeonIcon>();
                    if (icon == null)
                    {
                        icon = s.gameObject.AddComponent<DungeonIcon>();
                    }
                    icon.icon = s;
                    icon.mDungeonID = role.mRoleID;
                    icon.TableID = role.mRoleID.ToString();
                    icon.mAdjustSize = false;
                    icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
                }
            }
            foreach (UILabel l in labelarr)
            {
                if (l.name == "Name")
                {
                    l.text = "[e5f3f2]";
                    if (role.mRoleID == 0)
                    {
                        l.text += GameClient.Instance.MyPlayer.mName;
                    }
                    else
                    {
                        TRole trole = RoleTable.Instance.mRoleInfo[role.mRoleID];
                        l.text += trole.mName;
                    }
                }
                else if (l.name == "Lv")
                {
                    l.text = "[ffd130]" + GameClient.Instance.MyMainRole.mLevel + "级";
                }
                else if (l.name == "left0label")
                {
                    l.text = "[e5f3f2]力量 [-][ffd130]" + (role.mBaseValue[0] + role.mPrePlusValue[0]);
                }
                else if (l.name == "left1label")
                {
                    l.text = "[e5f3f2]绝技 [-][ffd130]" + (role.mBaseValue[1] + role.mPrePlusValue[1]);
                }
                else if (l.name == "left2label")
                {
                    l.text = "[e5f3f2]智力 [-][ffd130]" + (role.mBaseValue[2] + role.mPrePlusValue[2]);
                }
                else if (l.name == "right0label")
                {
                    // Integer percentage of the maximum plus value: 30 * 100 / 120 gives 25%.
                    l.text = "[ffd130]" + (role.mPrePlusValue[0] * 100 / role.mMaxPlusValue[0]) + "%";
                }
                else if (l.name == "right1label")
                {
                    l.text = "[ffd130]" + (role.mPrePlusValue[1] * 100 / role.mMaxPlusValue[1]) + "%";
                }
                else if (l.name == "right2label")
                {
                    l.text = "[ffd130]" + (role.mPrePlusValue[2] * 100 / role.mMaxPlusValue[2]) + "%";
                }
            }
            ++i;
        }
        mGrid.Reposition();
        mTauch.PageCount = mTrainInfo.mCTrainInfo.Count;
        mTauch.CurPage = 0;
        mCurSelPage = 0;
        mTauch.SwitchToNextPage(0, false);
        // After the reset to page 0, left is always disabled, and right is disabled when there is
        // only one role (Count - 1 = 0).
        mBtnLeft.clickEnabled = true;
        mBtnRight.clickEnabled = true;
        if (mTrainInfo != null)
        {
            if (mCurSelPage >= (mTrainInfo.mCTrainInfo.Count - 1))
            {
                mBtnRight.clickEnabled = false;
            }
            if (mCurSelPage <= 0)
            {
                mBtnLeft.clickEnabled = false;
            }
        }
        DisplayCurRoleInfo();
        // Posts ui_openfinish only after the grid and the first page are drawn.
        GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, name, gameObject);
    }

    void DisplayCurRoleInfo()
    {
        DisplayCurRoleInfo(mTrainInfo.mCTrainInfo[mCurSelPage].mRoleServerIndex, mTrainInfo.mCTrainInfo[mCurSelPage].mPrePlusValue, false);
    }

    /// <summary>
    /// Finds the role with this server index and redraws the three attribute panels and its grid
    /// entry. count tracks the role's list position for the grid name. With bTempDisplay it
    /// previews newvalue as differences without changing stored values, and it swaps the clicked
    /// button for the ok/cancel pair.
    /// </summary>
    public void DisplayCurRoleInfo(int ServerIndex, int[] newvalue, bool bTempDisplay)
    {
        int count = 0;
        foreach (RoleCTrainInfo role in mTrainInfo.mCTrainInfo)
        {
            if (role.mRoleServerIndex == ServerIndex)
            {
                // The pair goes where the clicked button was, and that button is hidden until
                // DisableOkBtn reactivates it.
                if (bTempDisplay && mLastClickBtn != null)
                {
                    Vector3 pos = mLastClickBtn.transform.localPosition;
                    mLastClickBtn.SetActiveRecursively(false);
                    mOkBtns.transform.localPosition = pos;
                    mOkBtns.SetActiveRecursively(true);
                    GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.peiyang_okbtnshowed, name, gameObject);
                }
                for (int i = 0; i < 3; ++i)
                {
                    UIFilledSprite fill = mObjsList[i].GetComponentInChildren<UIFilledSprite>();
                    UILabel[] labelarr = mObjsList[i].GetComponentsInChildren<UILabel>();
                    foreach (UILabel l in labelarr)
                    {
                        if (l.name == "name")
                        {
                            l.text = "[e5f3f2]";
                            if (i == 0)
                            {
                                l.text += "力量";
                            }
                            else if (i == 1)
                            {
                                l.text += "绝技";
                            }
                            else
                            {
                                l.text += "智力";
                            }
                        }
                        else if (l.name == "beginnum")
                        {
                            // beginnum is the base value, curnum is base plus current plus value,
                            // and endnum is base plus maximum plus value.
                            l.text = "[ffd130]" + role.mBaseValue[i];
                        }
                        else if (l.name == "curnum")
                        {
                            l.text = "[ffd130]" + (role.mBaseValue[i] + role.mPrePlusValue[i]);
                            if (bTempDisplay)
                            {
                                // Difference between the proposed and stored plus values. 45
                                // against 30 shows "+15" in green, a drop shows the negative
                                // number in red, and no change adds nothing.
                                int change = newvalue[i] - role.mPrePlusValue[i];
                                if (change > 0)
                                {
                                    l.text += "[-]  [15f158]+" + change;
                                }
                                else if (change < 0)
                                {
                                    l.text += "[-]  [f3390d]" + change;
                                }
                            }
                        }
                        else if (l.name == "endnum")
                        {
                            l.text = "[ffd130]" + (role.mMaxPlusValue[i] + role.mBaseValue[i]);
                        }
                    }
                    // Bar fill is the current share of the maximum plus value: 30 / 120 fills
                    // 0.25.
                    float percent = (float)(role.mPrePlusValue[i]) / (float)(role.mMaxPlusValue[i]);
                    fill.fillAmount = percent;
                }
                Transform go = mGrid.transform.FindChild(count.ToString() + "grid");
                if (go)
                {
                    GameObject childgo = go.gameObject;
                    UILabel[] labelarr = childgo.GetComponentsInChildren<UILabel>();
                    foreach (UILabel l in labelarr)
                    {
                        if (l.name == "Name")
                        {
                            l.text = "[e5f3f2]";
                            if (role.mRoleID == 0)
                            {
                                l.text += GameClient.Instance.MyPlayer.mName;
                            }
                            else
                            {
                                TRole trole = RoleTable.Instance.mRoleInfo[role.mRoleID];
                                l.text += trole.mName;
                            }
                        }
                        else if (l.name == "Lv")
                        {
                            l.text = "[ffd130]" + GameClient.Instance.MyMainRole.mLevel + "级";
                        }
                        else if (l.name == "left0label")
						{
							l.text = "[e5f3f2]力量 [-][ffd130]" + (role.mBaseValue[0] + role.mPrePlusValue[0]);
						}
						else if (l.name == "left1label")
						{
							l.text = "[e5f3f2]绝技 [-][ffd130]" + (role.mBaseValue[1] + role.mPrePlusValue[1]);
						}
						else if (l.name == "left2label")
						{
							l.text = "[e5f3f2]智力 [-][ffd130]" + (role.mBaseValue[2] + role.mPrePlusValue[2]);
						}
						else if (l.name == "right0label")
						{
							l.text = "[ffd130]" + (role.mPrePlusValue[0] * 100 / role.mMaxPlusValue[0]) + "%";
						}
						else if (l.name == "right1label")
						{
							l.text = "[ffd130]" + (role.mPrePlusValue[1] * 100 / role.mMaxPlusValue[1]) + "%";
						}
						else if (l.name == "right2label")
						{
							l.text = "[ffd130]" + (role.mPrePlusValue[2] * 100 / role.mMaxPlusValue[2]) + "%";
						}
                    }
                }
            }
            ++count;
        }
    }
    /// <summary>
    /// Copies the accepted values into the matching role's mPrePlusValue, so later redraws use
    /// them. It then sets all three mLastPlusValue entries to -1 and redraws the selected page.
    /// </summary>
    public void DisplayTrainApplyResult(CTrainApplyResult info)
    {
        foreach (RoleCTrainInfo role in mTrainInfo.mCTrainInfo)
        {
            if (role.mRoleServerIndex == info.mRoleServerIndex)
            {
                info.mNewPlusValue.CopyTo(role.mPrePlusValue, 0);
                for (int i = 0; i < 3; ++i)
                {
                    role.mLastPlusValue[i] = -1;
                }
                DisplayCurRoleInfo();
                break;
            }
        }
    }
    public void DisplayTrainResult(CTrainResult info)
    {
        // Every result, success or failure, allows the next cost request.
        UIManager.Instance.mCanTrain = true;
        switch (info.mResult)
        {
            case RoleCTrainResult.RCTR_NotEnoughSophisticate:
                // On failures no preview was shown, so the clicked button is still active and is
                // just forgotten.
                mLastClickBtn = null;
                // Main account level 21 and above posts enu_money with mGoldMoneyUsed; lower
                // levels post enu_buy with 0.
                if (GameClient.Instance.MyAccount.mLevel >= 21)
                {
                    ObneTra.GameClientAssist.Instance().PostEvent(ObneTra.GameClientAssist.BtnFlag.enu_money, GameClient.Instance.mGoldMoneyUsed);
                }
                else
                {
                    ObneTra.GameClientAssist.Instance().PostEvent(ObneTra.GameClientAssist.BtnFlag.enu_buy, 0);
                }
                break;
            case RoleCTrainResult.RCTR_NotEnoughGoldMoney:
                mLastClickBtn = null;
                ObneTra.GameClientAssist.Instance().PostEvent(ObneTra.GameClientAssist.BtnFlag.enu_goldmoney, 0);
                break;
            case RoleCTrainResult.RCTR_VipLevelLimitation:
                mLastClickBtn = null;
                MessageBoxManager.Instance.MessageLabel("VIP等级不足");
                break;
            case RoleCTrainResult.RCTR_Max:
                mLastClickBtn = null;
                MessageBoxManager.Instance.MessageLabel("已经最高");
                break;
            default:
                // Any other result previews the returned values for that role and refreshes both
                // currency labels.
                DisplayCurRoleInfo(info.mRoleServerIndex, info.mNewPlusValue, true);
                UpdateLabelText();
                break;
        }
    }
}
