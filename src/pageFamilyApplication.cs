/*
 * Paged list of applications to join the family, three per page, with approve and reject actions
 * for one row or the whole page. Requests go out at offset page times CountPerPage. The reply
 * arrives through the public static ms_beginIndex, ms_MaxNum, ms_infoList and ms_infoarrived,
 * which Update polls to rebuild rows named by absolute index. Click handlers turn a row's name
 * back into an applicant name by way of ms_beginIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class pageFamilyApplication : UIPage {

    /// <summary>
    /// Rows per page; it is static, so a change affects both request offsets and page counting.
    /// </summary>
    public static int CountPerPage = 3;
    public static bool ms_infoarrived = false;
    public static bool ms_infochanged = false;
    public static int ms_beginIndex;
    public static int ms_MaxNum;
    public static List<FamilyApplicationInfo> ms_infoList;
    public UIGrid mListGrid;
    public TongUIOperation operateUI;
    public MobUITauch mTouch;
    public GameObject listtemplate;
    public MobUIClickButton btnAgreeAll;
    public MobUIClickButton btnAgreePage;
    public MobUIClickButton btnUnAgreeAll;
    public MobUIClickButton btnUnAgreePage;
    int mCurPageIndex = 0;

    // Use this for initialization
    void Start()
    {
        UILabel[] allLabels = gameObject.GetComponentsInChildren<UILabel>();

        for (int n = 0; n < allLabels.Length; ++n)
        {
            allLabels[n].font = UIManager.Instance.MyFont;
        }
        listtemplate.SetActiveRecursively(false);
        mListGrid.AutoHideUnVisible = true;
        // Starts with one page until the first drawn reply sets the real count.
        mTouch.PageCount = 1;
    }
    void OnEnable()
    {
        listtemplate.SetActiveRecursively(false);
    }
    void OnPageChanged()
    {
        ms_infoarrived = false;
        if (mTouch.CurPage >= 0 && mTouch.CurPage != mCurPageIndex)
        {
            mCurPageIndex = mTouch.CurPage;
            GameClient.Instance.getFamilyApplicationList(mCurPageIndex * CountPerPage);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Refetches on a change notice only while the page is active, and drops any reply not yet
        // drawn.
        if (ms_infochanged == true && gameObject.active)
        {
            GameClient.Instance.getFamilyApplicationList(mCurPageIndex * CountPerPage);
            ms_infochanged = false;
            ms_infoarrived = false;
        }

        if (ms_infoarrived)
        {
            ms_infochanged = false;
            ms_infoarrived = false;
            // Only a reply matching the current page offset is drawn; the cache cleanup below runs
            // in either case.
            if (ms_beginIndex == mCurPageIndex * CountPerPage)
            {
               

                for (int n = 0; n < ms_infoList.Count && (ms_beginIndex + n) < ms_MaxNum; ++n)
                {
                    GameObject itemObj = mListGrid.AddChildFromTemplate(listtemplate, (ms_beginIndex + n).ToString(), false);

                    itemObj.transform.FindChild("memberline").GetComponent<UILabel>().text = ms_infoList[n].ToString();

                    itemObj.transform.FindChild("words").GetComponent<UILabel>().text = ms_infoList[n].mMessage;
                }
                mListGrid.Reposition();
                mListGrid.UpdateVisibleGameObject(mTouch.GetComponent<UIPanel>());
                // Rounds up: 7 applications give (7 + 2) / 3 = 3 pages.
                int nPageCount = (ms_MaxNum + CountPerPage - 1) / CountPerPage;
                mTouch.PageCount = nPageCount;
                mTouch.CurPage = mCurPageIndex;
           
            }

            // Removes rows named from ms_MaxNum upward until a name is missing, clearing rows left
            // from a longer earlier list.
            int nDelNum = ms_MaxNum;
            //clear cache
            while (mListGrid.DelChildrenWithName(nDelNum.ToString()))
            {
                ++nDelNum;
            }
        }
    }

    /// <summary>
    /// Each showing clears pending flags and requests the current page.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        ms_infoarrived = false;
        ms_infochanged = false;
        GameClient.Instance.getFamilyApplicationList(mCurPageIndex * CountPerPage);
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Converts an absolute row name into an ms_infoList position; on a page starting at 6, row 7
    /// is ms_infoList[1].
    /// </summary>
    string getPlayerNameByControlName(string ctrlName)
    {
        int n = int.Parse(ctrlName);
        return ms_infoList[n - ms_beginIndex].mName;
    }
    void OnGetChildrenMessage(GameObject obj)
    {
        switch(obj.name)
        {
            // The page actions send one approval or rejection for each applicant in the current
            // list.
            case "agreepage":
                //agree page
                foreach (FamilyApplicationInfo f in ms_infoList)
                {
                   GameClient.Instance.approvalFamilyApplication(f.mName, true);
                }
                break;
            case "unagreepage":
                //disagree page
                foreach (FamilyApplicationInfo f in ms_infoList)
                {
                    GameClient.Instance.approvalFamilyApplication(f.mName, false);
                }
                break;
            case "agree":
                {
                    // The button sits three levels below the row object, whose name is the
                    // absolute index.
                    string name = getPlayerNameByControlName(obj.transform.parent.parent.parent.name);
                    GameClient.Instance.approvalFamilyApplication(name, true);
                }
                break;
            case "disagree":
                {
                    string name = getPlayerNameByControlName(obj.transform.parent.parent.parent.name);
                    GameClient.Instance.approvalFamilyApplication(name, false);
                }
                break;
        }
    }
}
