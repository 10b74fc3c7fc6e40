/*
 * Builds and runs a tavern recruit window. InitInfo takes a Tavern record, clones one row per
 * TavernRole from a hidden template into a grid, and selects the first row. Clicks routed through
 * OnGetChildrenMessage either change the selection or send recruit requests through GameClient.
 * Awake must run before InitInfo, because it binds the labels, the row template and the grid by
 * child name; OpenWindow calls it directly and then requests tavern data. InitInfo, updateSel and
 * ClearInfo share three pieces of state: the selected role, the cached credit value and the
 * spawned preview object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class InitMobEmployUI : UiBase {

    public void UpdateMoney()
    {
        // The whole label is rebuilt from the account's current money, so this can be called on
        // its own without InitInfo. The bracket codes are NGUI color tags.
        mMoney.text = "[e5f3f2]金币 [-][ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString();
    }

	public void InitInfo(Tavern info)
    {
        // The touch pager is looked up once and cached, and later calls reuse it.
        if (mCurTouch == null)
        {
            mCurTouch = GetComponentInChildren<MobUITauch>();
            mCurTouch.AutoHideUnVisible = true;
        }

        mCredit.text = "[e5f3f2]声望 [-][ffd130]" + info.mCredit.ToString();
        UpdateMoney();

        // The previous selection is cleared and the highlight hidden before the rows are rebuilt;
        // the first row is selected again at the end.
        selTavern = null;
        selObj.SetActive(false);
        // Cached so that updateSel can compare each role's credit requirement without the Tavern
        // record.
        nCredit = info.mCredit;

        GameObject center = null;

        if (info.mTavernRoleNum > 0 && mOneRoleInfo != null && mMoveObj != null)
        {
            if (mCurTouch != null)
            {
                // Four rows per page, rounded up: 9 roles give (9-1)/4+1 = 3 pages, and 4 roles
                // give 1.
                mCurTouch.PageCount = (info.mTavernRoleNum - 1) / 4 + 1;
                // Passes minus the page count, a step as large as the whole list, so the view
                // leaves whatever page the previous list was on.
                mCurTouch.SwitchToNextPage(-mCurTouch.PageCount, false);
            }

            int i = 0;

            foreach (TavernRole role in info.mTavernRoles)
            {
                // Each row is named by its index, "0", "1" and so on, so leftover rows can be
                // found and removed by name after the loop.
                GameObject task = mMoveObjGrid.AddChildFromTemplate(mOneRoleInfo, i.ToString(), false);

                task.name = i.ToString();
                UIManager.SetParentNoPositionScale(task.transform, mMoveObjGrid.transform);
                task.SetActiveRecursively(true);
                task.layer = mMoveObj.layer;
                // The role is stored on the row so that a later click on its sBg child can read
                // which role was picked.
                TavernInfo ti = task.GetComponent<TavernInfo>();
                ti.Taverninfo = role;

                // The first row built becomes the initial selection.
                if (center == null)
                {
                    center = task;
                }

                // GetComponentsInChildren includes the row's own transform, so the row itself is
                // also moved to layer 8 and scanned.
                foreach (Transform c in task.GetComponentsInChildren<Transform>())
                {
                    c.gameObject.layer = 8;

                    UILabel iLabel = c.GetComponentInChildren<UILabel>();
                    if (iLabel != null)
                    {
                        iLabel.font = mFont;
                    }

                    // Any button whose name starts with Ok, except OkBtn, gets its sibling label
                    // set and is renamed Ok_<roleID>; continue skips the name switch.
                    // OnGetChildrenMessage keys on the text before the underscore, so these
                    // buttons still reach its Ok case, which recruits selTavern rather than the id
                    // in the name.
                    if (c.name.StartsWith("Ok")&&c.name!= "OkBtn")
                    {
                        c.transform.parent.GetComponentInChildren<UILabel>().text = "招 募";
                        c.name = "Ok_" + role.mRoleID.ToString();
                        continue;
                    }
                    switch (c.name)
                    {
                        case "joblabel":
                            iLabel.text = "[e5f3f2]职业 ";
                            break;
                        case "Tui":
                            // The recommendation marker stays visible only for recommended roles.
                            if (!role.mIsRecommended)
                            {
                                c.gameObject.SetActiveRecursively(false);
                            }
                            break;
                        case "has":
                            // Shown only when the role's status is 1 and hidden for any other
                            // status.
                            if(role.mStatus==1)
                                c.gameObject.SetActiveRecursively(true);
                            else
                                c.gameObject.SetActiveRecursively(false);
                            break;
                        case "Name":
                            // The role id is used as a direct index here, unlike updateSel, which
                            // checks ContainsKey first.
                            TRole t = RoleTable.Instance.mRoleInfo[role.mRoleID];
                            iLabel.text = "[ffd130]"+t.mName;
                            iLabel.MakePixelPerfect();
                            break;
                        case "Job":
                            // The job enum is cast to int and used as an index into the type-name
                            // array.
                            iLabel.text = "[ffd130]" + LoadData.Instance.m_sShipTypeName[(int)role.mJob];
                            iLabel.MakePixelPerfect();
                            break;
                    }
                }

                // Incremented after the row is filled, so after the loop i equals the number of
                // rows built.
                i++;

                DungeonIcon di2 = task.GetComponentInChildren<DungeonIcon>();
                if (di2 != null)
                {
                    // The icon uses the role id both as its numeric id and as its table key.
                    di2.DungeonID = role.mRoleID;
                    di2.TableID = role.mRoleID.ToString();
                    di2.mAdjustSize = false;
                    di2.TableType = DungeonIcon.enTableType.ett_formationheadicon;
                    di2.transform.localScale = new Vector3(82, 82, 1);
                    di2.transform.localPosition += Vector3.forward * (-3.2f);
                }
             
            }
            // Removes rows left over from a longer earlier list. With 7 old rows and 5 roles, i
            // starts at 5, deletes "5" and "6", and stops at "7" when the call returns false.
            while (mMoveObjGrid.DelChildrenWithName(i.ToString()))
                i++;
            // Visibility is refreshed against the pager's panel before Reposition lays out the
            // grid.
            mMoveObjGrid.UpdateVisibleGameObject(mCurTouch.GetComponent<UIPanel>());
            mMoveObjGrid.Reposition();



        }
        else
        {
            // With no roles, or a missing template or grid, every row from index 0 upward is
            // removed.
            int i = 0;
            while (mMoveObjGrid.DelChildrenWithName(i.ToString()))
                i++;
        }


        // Raised here by hand once the rows exist, since canPostOpenEvent returns false for this
        // window.
        PostOpenEvent();

        if (center != null)
        {
            // Selects the first row as if its sBg child had been clicked, which fills the detail
            // labels and the preview.
            OnGetChildrenMessage(center.transform.FindChild("sBg").gameObject);
        }
        else
        {
            // With no rows, the detail labels and the preview are emptied instead.
            ClearInfo();
        }
	}
    public override void OpenWindow()
    {

        base.OpenWindow();
        // Awake is called again to rebind the labels, the template and the grid by name, and then
        // tavern data is requested from the client.
        Awake();
        GameClient.Instance.getTavernInfo();
         
        // The preview template stays hidden; updateSel shows clones of it.
        showRole.SetActive(false);

    }
    void ClearData()
    {
        m_lstEmploys.Clear();
    }
    public override void CloseWindow()
    {
        ClearData();  
        base.CloseWindow();
    }
    public override bool canPostOpenEvent()
    {
        return false;
    }

    void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
            return;

        // A child name carries an action before the first underscore and an optional argument
        // after it; for example, Hand_12 gives the action Hand and the argument 12.
        string[] st = childObj.name.Split('_');
        switch( st[0] )
        {
            case "exit":
                if (tmpShow != null)
                {
                    // The object is unparented first because Destroy takes effect only at the end
                    // of the frame; detaching removes it from the hierarchy at once.
                    tmpShow.transform.parent = null;
                    Destroy(tmpShow);
                }
                UIManager.Instance.CloseUi(base.gameObject.name);
                
                SceneManager.Instance.UnLoadResource();

                break;
            case "Hand":
                // The number after the underscore is passed to recruitRole as the role id, with a
                // second argument of 10000, whereas the Ok case passes 0.
                int index_Char = int.Parse(st[1]);
                GameClient.Instance.recruitRole(index_Char,10000);
                break;
            case "Ok":
                // Does nothing when no row is selected.
                if (selTavern != null)
                {
                    int index_Char1 = selTavern.mRoleID;
                   
                    GameClient.Instance.recruitRole(index_Char1,0);
                }
                break;
            case "sBg":
                // sBg is a child of the row, so the row's TavernInfo is read from its parent, and
                // the highlight moves to the row's local position.
                TavernInfo ti = childObj.transform.parent.gameObject.GetComponent<TavernInfo>();
                selTavern = ti.Taverninfo;
                selObj.SetActive(true);
                selObj.transform.localPosition = childObj.transform.parent.gameObject.transform.localPosition;
                updateSel();
                break;
            case "Tou":
                // The tip window is fetched first. It is opened only when it exists and the
                // clicked object holds an icon, whose DungeonID is the role id set in InitInfo.
                UiBase Item = UIManager.Instance.getwindowui("MobTipsUI");
                if (Item != null)
                {
                    DungeonIcon ic2 = childObj.GetComponentInChildren<DungeonIcon>();
                    if (ic2 != null)
                    {
                        MobTipsUI tip = Item as MobTipsUI;
                        UIManager.Instance.OpenUi("MobTipsUI", true);

                        tip.TipType = MobTipsUI.enToolTipType.enTT_Role_Desc;
                        tip.TipId = ic2.DungeonID.ToString();
                    }
                }
                break;
        }
    }
    void updateSel()
    {
        // Requires selTavern to be set, which every caller does first.
        mSelInfo.text = selTavern.mDescription + "\n";

        // If the role is in the table, its description is appended, with literal backslash-n
        // sequences turned into real line breaks.
        if(RoleTable.Instance.mRoleInfo.ContainsKey(selTavern.mRoleID))
            mSelInfo.text += RoleTable.Instance.mRoleInfo[selTavern.mRoleID].mRoleDesc.Replace("\\n","\n");
        // The price shows in yellow when affordable and in red otherwise; equal money counts as
        // affordable.
        if (GameClient.Instance.MyAccount.mMoney >= selTavern.mMoney)
            mNeedMoney.text = "金币:[ffd130]" + selTavern.mMoney;
        else
            mNeedMoney.text = "金币:[DC143C]" + selTavern.mMoney;



        // When credit is short, the missing amount is appended: needing 500 with 320 on hand shows
        // 180.
        if (nCredit >= selTavern.mCredit)
            mNeedCredit.text = "声望:[ffd130]" + selTavern.mCredit.ToString();
        else
            mNeedCredit.text = "声望:[DC143C]" + selTavern.mCredit.ToString()+"[-](还需"+(selTavern.mCredit-nCredit) + "声望)";


        // A fresh clone is made on every call and the previous clone destroyed, so only one
        // preview exists at a time.
        GameObject ga = Instantiate(showRole) as GameObject;
        if (tmpShow != null)
        {
            tmpShow.transform.parent = null;
            Destroy(tmpShow);
        }
        tmpShow = ga;
        tmpShow.transform.parent = showRole.transform.parent;
        tmpShow.SetActive(true);
        DungeonIcon di = tmpShow.GetComponent<DungeonIcon>();
        // Adds an icon component when the template lacks one.
        if (di == null)
        {
            di = tmpShow.AddComponent<DungeonIcon>();

        }
        // Role id 0 maps to icon id -1; any other id is used unchanged.
        if (selTavern.mRoleID == 0)
        {
            di.DungeonID = -1;
        }
        else
        {
            di.DungeonID = selTavern.mRoleID;
        }
        di.TableType = DungeonIcon.enTableType.eet_role_ex2d;
    }
    void ClearInfo()
    {
        // Removes the preview and blanks the three detail labels.
        if (tmpShow != null)
        {
            Destroy(tmpShow);
        }

        mSelInfo.text = string.Empty;
        mNeedMoney.text = string.Empty;
        mNeedCredit.text = string.Empty;
    }

    UILabel mCredit;
    UILabel mMoney;

    GameObject mMoveObj;
    UIGrid mMoveObjGrid;
    GameObject mOneRoleInfo;

    MobUITauch mCurTouch;
    List<GameObject> m_lstEmploys = new List<GameObject>();
    public UILabel mSelInfo;
    public UILabel mNeedMoney;
    public UILabel mNeedCredit;
    public GameObject showRole;
    TavernRole selTavern;
    public GameObject selObj;
    GameObject tmpShow;
    int nCredit;

    const float m_fLeft = -334.5f;
    const int m_nDis = 220;

    void Awake()
    {
        // Applies the shared font to every label, then binds the credit and money labels by name
        // and clears their text.
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] iTxt = gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel txt in iTxt)
        {
            txt.font = mFont;
            switch (txt.name)
            {
                case "shengwang":
                    mCredit = txt;
                    mCredit.text = string.Empty;
                    break;
                case "money":
                    mMoney = txt;
                    mMoney.text = string.Empty;
                    break;
  
            }
            txt.MakePixelPerfect();
        }

        // Finds the row template and the scrolling grid by child name; if a name repeats, the last
        // match wins.
        Transform[] iChild = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in iChild)
        {
            switch (child.name)
            {
                case "OneRoleInfo":
                    mOneRoleInfo = child.gameObject;
                    break;
                case "MoveObj":
                    mMoveObj = child.gameObject;
                    mMoveObjGrid = mMoveObj.GetComponent<UIGrid>();
                    break;

            }
        }
        if (mOneRoleInfo != null)
        {
            // The template is hidden so that only its clones show.
            mOneRoleInfo.SetActiveRecursively(false);
        }
    }
}

/// <summary>
/// Holds the role for one cloned row, so a click on the row can find it; its Start and Update are
/// empty.
/// </summary>
public class TavernInfo : MonoBehaviour
{
    public TavernRole Taverninfo;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
