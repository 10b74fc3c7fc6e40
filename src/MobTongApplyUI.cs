/*
 * Shows a paged list of families the player can apply to join, plus a panel for creating a new
 * one. Opening the window or turning a page asks GameClient for the list starting at page index
 * times CountPerPage. The reply is handed over through the public static ms_info and
 * ms_infoarrived, which Update polls each frame to build one row per family, set the page count
 * and fill the creation cost texts. Button clicks reach OnGetChildrenMessage by child name, and
 * confirmation boxes route back through the OnCreate and OnJoinTong callbacks, which send the
 * create or apply request.
 */
using UnityEngine;
using ObneTra;

public class MobTongApplyUI : UiBase {

    public UILabel mCreateTongLabel;
    public MobUITauch mTauch;
    public UIGrid mGrid;
    public GameObject mElementTemplate;
    public GameObject CreatePrompt;
    public GameObject CreateRoot;
    /// <summary>
    /// Rows per page; request offsets and the page count both derive from it, so page 2 starts at
    /// family index 12.
    /// </summary>
    private const int CountPerPage = 6;
    private UILabel lblReqSliver;
    private UILabel lblReqGold;

    /// <summary>
    /// Gives every child label the shared font and keeps the labels named reqgold and reqsliver for
    /// Update to fill with creation costs; if either name is absent, its field stays null. It then
    /// starts with the row template hidden and the create prompt shown instead of the creation
    /// form.
    /// </summary>
    private void Awake()
    {
        UILabel[] allLabels = gameObject.GetComponentsInChildren<UILabel>();

        for (int n = 0; n < allLabels.Length; ++n)
        {
            allLabels[n].font = UIManager.Instance.MyFont;
            if(allLabels[n].name == "reqgold")
            {
                lblReqGold = allLabels[n];
            }
            else if(allLabels[n].name == "reqsliver")
            {
                lblReqSliver = allLabels[n];
            }
        }

        mElementTemplate.SetActiveRecursively(false);
        CreatePrompt.SetActiveRecursively(true);
        CreateRoot.SetActiveRecursively(false);
    }

    /// <summary>
    /// Static hand-off to this window: ms_info holds the last reply, ms_infoarrived asks Update to
    /// redraw from it, and ms_infochanged asks Update to fetch again.
    /// </summary>
    public static bool ms_infoarrived = false;
    public static bool ms_infochanged = false;
    public static FamilyList ms_info;
    /// <summary>
    /// Zero-based page now shown; it starts at the first page and is kept across window openings.
    /// </summary>
    int mCurPageIndex = 0;

    /// <summary>
    /// Runs when the pager moves. Clearing both flags drops any reply not yet drawn, and a request
    /// goes out only for a valid page that differs from the current one, at offset page times 6.
    /// </summary>
    void OnPageChanged()
    {
        ms_infoarrived = false;
        ms_infochanged = false;
        if (mTauch.CurPage >= 0 && mTauch.CurPage != mCurPageIndex)
        {
            mCurPageIndex = mTauch.CurPage;

            GameClient.Instance.getFamilyList(mCurPageIndex * CountPerPage);
        }
    }
    public override void OpenWindow()
    {
        base.OpenWindow();

        // Requests the current page again on every opening and resets the panels to the prompt
        // state.
        GameClient.Instance.getFamilyList(mCurPageIndex * CountPerPage);
        mElementTemplate.SetActiveRecursively(false);
        CreatePrompt.SetActiveRecursively(true);
        CreateRoot.SetActiveRecursively(false);
    }
    void Update()
    {
        // The arrival flag is consumed at once, so each reply is drawn a single time.
        if (ms_infoarrived == true)
        {
            ms_infoarrived = false;
            ms_infochanged = false;

            {
                // A reply for another page is not drawn, e.g. a late reply beginning at 0 after
                // the user moved to page 1, which expects 6.
                if (ms_info.mBeginIndex == mCurPageIndex * CountPerPage)
                {
                    // Stops at the end of the reply or at mMaxNum, whichever comes first. Each row
                    // is named by its absolute index so OnGetChildrenMessage can map a click back
                    // to mFamilies.
                    for (int n = 0; n < ms_info.mFamilies.Count && (ms_info.mBeginIndex + n) < ms_info.mMaxNum; ++n)
                    {
                        GameObject itemObj = mGrid.AddChildFromTemplate(mElementTemplate.gameObject, (ms_info.mBeginIndex + n).ToString(), false);

                        itemObj.transform.FindChild("memberline").GetComponent<UILabel>().text
                            = ms_info.mFamilies[n].ToString();

                        TongUIMemberInfo tongUIMemberInfo = itemObj.GetComponent<TongUIMemberInfo>();
                        tongUIMemberInfo.playername = ms_info.mFamilies[n].mFamilyName;

                        // For a family already applied to, the apply button is disabled and
                        // relabelled as pending; otherwise it is enabled with the apply caption,
                        // so the state is set explicitly both ways.
                        if (ms_info.mFamilies[n].mHasApplied)
                        {
                            Transform applyInBtn = itemObj.transform.FindChild("applyInBtn");
                            applyInBtn.GetComponentInChildren<MobUIClickButton>().clickEnabled = false;
                            applyInBtn.GetComponentInChildren<UILabel>().text = "申请中";
                        }
                        else
                        {
                            Transform applyInBtn = itemObj.transform.FindChild("applyInBtn");
                            applyInBtn.GetComponentInChildren<MobUIClickButton>().clickEnabled = true;
                            applyInBtn.GetComponentInChildren<UILabel>().text = "申请入会";
                        }
                        
                    }
                    mGrid.Reposition();
                    mGrid.UpdateVisibleGameObject(mTauch.GetComponent<UIPanel>());

                    // Rounds up: 14 families give (14 + 5) / 6 = 3 pages, and 0 families give 0.
                    int nPageCount = (ms_info.mMaxNum + CountPerPage - 1) / CountPerPage;
                    mTauch.PageCount = nPageCount;
                    mTauch.CurPage = mCurPageIndex;

                    // Each drawn reply resets the panel to the create prompt and refreshes the
                    // cost labels and the description from the level limit and both prices.
                    CreatePrompt.SetActiveRecursively(true);
                    CreateRoot.SetActiveRecursively(false);

                    lblReqSliver.text = ms_info.mCreateMoney.ToString() + "金币";
                    lblReqGold.text = ms_info.mCreateGoldMoney.ToString() + "钻石";

                    CreatePrompt.transform.FindChild("desc").GetComponent<UILabel>().text =
                        "需要等级达到[ffff00]" + ms_info.mCreateLevelLimitation.ToString() + "[-]级\n" +
                        "消耗[ffff00]" + ms_info.mCreateMoney.ToString() + "金币[-]或[ffff00]" + ms_info.mCreateGoldMoney.ToString() + "钻石[-]";
                }
            }

            {
                // Deletes rows named mMaxNum, mMaxNum + 1 and so on until a name is missing,
                // removing rows left from a longer earlier list. With 14 families, leftover rows
                // 14 and 15 go and the loop stops at 16. This runs even when the reply was for
                // another page.
                int nDelNum = ms_info.mMaxNum;
                //clear cache
                while(mGrid.DelChildrenWithName(nDelNum.ToString()))
                {
                    ++nDelNum;
                }

            }
        }

        // A change notice sends a fresh request for the current page; the redraw waits for the
        // next arrival.
        if (ms_infochanged == true)
        {
            GameClient.Instance.getFamilyList(mCurPageIndex * CountPerPage);
            ms_infochanged = false;
        }
    }

    /// <summary>
    /// Confirmation callback: createFamily is sent only for the confirm result with a non-empty
    /// name. The bool picks the currency, false here and true in OnCreateByGlod.
    /// </summary>
    void OnCreateBySliver(bool ok, bool sel)
    {
        if (ok)
        {
            if (mCreateTongLabel.text.Length > 0)
            {
                GameClient.Instance.createFamily(mCreateTongLabel.text, false);
            }
        }
    }

    void OnCreateByGlod(bool ok, bool sel)
    {
        if (ok)
        {
            if (mCreateTongLabel.text.Length > 0)
            {
                GameClient.Instance.createFamily(mCreateTongLabel.text, true);
            }
        }
    }

    /// <summary>
    /// InOutParam carries the family name stored in OnGetChildrenMessage, and mInfo.text is sent as
    /// the message. MobTongUIAlterAnnounce's ok and cancel handlers copy their edit field into that
    /// field before invoking the callback.
    /// </summary>
    void OnJoinTong(bool ok, bool sel)
    {
        if (ok)
        {
            GameClient.Instance.applyJoinFamily(
                MessageBoxManager.Instance.mInfo.InOutParam,
                MessageBoxManager.Instance.mInfo.text);
        }
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        switch(obj.name)
        {
            case "goldmoneyCreateBtn":
                // Both create buttons accept a name of 1 to 24 characters by Length before showing
                // a cost confirmation built from ms_info, so ms_info must already hold a reply.
                if (mCreateTongLabel.text.Length <= 0 || mCreateTongLabel.text.Length > 24)
                {
                    MessageBoxManager.Instance.MessageLabel("要求军团名长度为[ffff00]1-12个汉字[-]");
                }
                else
                {
                    sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                    msgBoxInfo.btnText = "确定";
                    msgBoxInfo.anotherBtnText = "取消";
                    msgBoxInfo.maxTextLen = 50;
                    msgBoxInfo.text = "是否花费[ffff00]" + ms_info.mCreateGoldMoney.ToString() + "[-]钻石创建军团";
                    msgBoxInfo.callback = OnCreateByGlod;
                    msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                    MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                }
                break;
            case "applyInBtn":
                {
                    // The button's grandparent is the row, named by absolute index. Subtracting
                    // mBeginIndex gives the position in mFamilies; for example, row 8 on a page
                    // starting at 6 is mFamilies[2]. Indexes outside the current reply are
                    // ignored.
                    int nIndex = int.Parse(obj.transform.parent.parent.name);
                    if (nIndex - ms_info.mBeginIndex < 0 || nIndex - ms_info.mBeginIndex >= ms_info.mFamilies.Count)
                        break;
                    sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                    msgBoxInfo.btnText = "申请";
                    msgBoxInfo.anotherBtnText = "取消";
                    msgBoxInfo.text = "申请入会";
                    msgBoxInfo.maxTextLen = 50;

                    msgBoxInfo.prompt = "加入军团:[80f080]" + ms_info.mFamilies[nIndex - ms_info.mBeginIndex].mFamilyName + "[-]"
                                                + " 等级:" + ms_info.mFamilies[nIndex - ms_info.mBeginIndex].mLevel.ToString() + "\n请输入留言：";
                    msgBoxInfo.callback = OnJoinTong;
                    msgBoxInfo.InOutParam = ms_info.mFamilies[nIndex - ms_info.mBeginIndex].mFamilyName;
                    msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                    // Uses the input variant of the message box so the player can type a message
                    // to go with the application.
                    MessageBoxManager.Instance.MessageBoxInput(msgBoxInfo);
                }
                break;
            case "moneyCreateBtn":
                if (mCreateTongLabel.text.Length <= 0 || mCreateTongLabel.text.Length > 24)
                {
                    MessageBoxManager.Instance.MessageLabel("要求军团名长度为[ffff00]1-8个汉字或1-24个字符[-]");
                }
                else
                {
                    sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                    msgBoxInfo.btnText = "创建";
                    msgBoxInfo.anotherBtnText = "取消";
                    msgBoxInfo.text = "是否花费[ffff00]" + ms_info.mCreateMoney.ToString() + "金币[-]创建军团";
                    msgBoxInfo.callback = OnCreateBySliver;
                    msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                    MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                }
                break;
            // createBtn and createcancelBtn swap between the prompt and the creation form.
            case "createcancelBtn":
                CreatePrompt.SetActiveRecursively(true);
                CreateRoot.SetActiveRecursively(false);
                break;
            case "createBtn":
                CreatePrompt.SetActiveRecursively(false);
                CreateRoot.SetActiveRecursively(true);
                break;
            case "closeBtn":
                UIManager.Instance.CloseUi(this.name);
                break;
            // Clicking the name field's background clears the typed name.
            case "createtextbg":
                mCreateTongLabel.text = string.Empty;
                break;
        }
    }
}
