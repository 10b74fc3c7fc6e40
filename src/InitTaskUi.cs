/*
 * Drives the task window: a list of thirteen rows that shows either current tasks or acceptable
 * tasks under four foldable headings, plus a detail panel for the selected task. OpenWindow and
 * the two tab buttons choose which list is shown by setting mCurSelLabelName. The matching
 * Display*Title method then rewrites every row from TasktraceMsg's dictionaries. Clicks arrive
 * through OnGetChildrenMessage: a task row shows its details, requesting them from GameClient when
 * they are not cached yet, and a heading row flips a fold flag and redraws. Awake must run first,
 * since it builds the row list that every Display method indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitTaskUi : UiBase {
    public GameObject mUIObject = null;
    
    /// <summary>
    /// Tab sprites. Each one's GameObject name doubles as the key stored in mCurSelLabelName, and
    /// the selected tab uses that name with an "_S" suffix as its sprite.
    /// </summary>
    public UISprite mCurTaskBtn = null;
    public UISprite mCanAcceptBtn = null;
    public UISprite mCancelBtn = null;
    /// <summary>
    /// Detail panel labels, filled by DisplayExtraContent and emptied and hidden by
    /// ClearExtraContent.
    /// </summary>
    public UILabel mContentTitle = null;
    public UILabel mContent = null;
    public UILabel mContentAward = null;
    
    /// <summary>
    /// Thirteen row objects, each expected to hold a UISprite, a UILabel and a UIClickTaskUiLabel;
    /// Awake copies them into mLabels in this order, which sets the on-screen row order.
    /// </summary>
    public GameObject mLabel0 = null;
    public GameObject mLabel1 = null;
    public GameObject mLabel2 = null;
    public GameObject mLabel3 = null;
    public GameObject mLabel4 = null;
    public GameObject mLabel5 = null;
    public GameObject mLabel6 = null;
    public GameObject mLabel7 = null;
    public GameObject mLabel8 = null;
    public GameObject mLabel9 = null;
    public GameObject mLabel10 = null;
    public GameObject mLabel11 = null;
    public GameObject mLabel12 = null;
    private List<GameObject> mLabels = null;

    /// <summary>
    /// Name of the selected tab, equal to mCurTaskBtn.name or mCanAcceptBtn.name; it decides which
    /// list is redrawn and which dictionary DisplayExtraContent reads.
    /// </summary>
    private string mCurSelLabelName = string.Empty;

    /// <summary>
    /// Fold flags for the main, branch, bounty and loop headings; true hides that heading's task
    /// rows and shows the unfoldBtn sprite.
    /// </summary>
    private bool mbFoldMain = false;
    private bool mbFoldLateral = false;
    private bool mbFoldOffer = false;
    private bool mbFoldLoop = false;

    /// <summary>
    /// Task ID whose extra info was requested but is not cached yet, or -1 when nothing is pending.
    /// </summary>
    private int mNeedUpdateExtraContent = -1;

    // Use this for initialization
    void Awake() {
        // set font
        mFont = ObneTra.UIManager.Instance.MyFont;

		// disable the "LabelX"
		UILabel[] vLabels = this.gameObject.GetComponentsInChildren<UILabel>();
		// Every child label, detail labels and row labels alike, gets the shared font and a 12x
		// scale and starts hidden until a Display method enables it.
		foreach (UILabel label in vLabels) {
			label.font = mFont;
			label.font.verticalSpacing = 2;
			label.transform.localScale = new Vector3(12, 12, 1);
			label.MakePixelPerfect();
			label.enabled = false;
		}
        // Cancel is offered only once a cancellable current task is displayed.
        mCancelBtn.enabled = false;

        // 初始化
        mCurTaskBtn.spriteName = mCurTaskBtn.name + "_S";
        mCurTaskBtn.MakePixelPerfect();
        mCurSelLabelName = mCurTaskBtn.name;
        mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
        mCanAcceptBtn.MakePixelPerfect();

        mLabels = new List<GameObject>();
        mLabels.Add(mLabel0);
        mLabels.Add(mLabel1);
        mLabels.Add(mLabel2);
        mLabels.Add(mLabel3);
        mLabels.Add(mLabel4);
        mLabels.Add(mLabel5);
        mLabels.Add(mLabel6);
        mLabels.Add(mLabel7);
        mLabels.Add(mLabel8);
        mLabels.Add(mLabel9);
        mLabels.Add(mLabel10);
        mLabels.Add(mLabel11);
        mLabels.Add(mLabel12);
    }

    /// <summary>
    /// Each opening resets to the current-tasks tab and an empty detail panel, while the fold flags
    /// keep their previous values.
    /// </summary>
    public override void OpenWindow() {
        base.OpenWindow();

        //初始化
        mCurSelLabelName = mCurTaskBtn.name;
        mCurTaskBtn.spriteName = mCurTaskBtn.name + "_S";
        mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
        mCurTaskBtn.MakePixelPerfect();
        mCanAcceptBtn.MakePixelPerfect();

        DisplayCurTaskTitle();
        ClearExtraContent();
    }
    public override void CloseWindow() {
        base.CloseWindow();
        // Clearing the selected ID means a cancel press does nothing until a task row is clicked
        // again.
        TasktraceMsg.Instance.mCurSelTaskId = -1;
    }

    // 显示当前任务
    public void DisplayCurTaskTitle() {
        // Rewrites all rows top to bottom, with index as the next free row. The order is the main
        // heading, its type-1 tasks unless folded, the branch heading, its type-2 and type-3 tasks
        // unless folded, then the bounty and loop headings, which list no tasks. Leftover rows are
        // hidden.
        int index = 0;
        
        // 主线
        UISprite sprite1 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label1 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click1 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        // foldBtn marks an expanded heading and unfoldBtn a folded one.
        if (!mbFoldMain) {
            sprite1.spriteName = "foldBtn";
        } else {
            sprite1.spriteName = "unfoldBtn";
        }
        sprite1.enabled = true;
        sprite1.MakePixelPerfect();
        label1.text = "[FF0000]主线[-]";
        label1.enabled = true;
        // ID -1 marks a heading row; OnGetChildrenMessage then uses m_nTaskType to know which fold
        // flag to flip.
        click1.m_nTaskID = -1;
        click1.m_nTaskType = 1;
        index++;

        if (!mbFoldMain) {
            foreach (TaskInfo info in TasktraceMsg.Instance.mCurTaskDict.Values) {
                // Stopping at Count - 3 keeps three rows free for the remaining headings. With 13
                // rows, main tasks can use rows 1 to 9, so the branch heading lands at row 10 at
                // the latest.
                if (info.mTaskType == 1 && index < mLabels.Count - 3) {
                    UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
                    UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
                    UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

                    sprite_.enabled = false;
                    // Task rows hide the fold sprite and carry the real task ID, which a click
                    // uses to show details.
                    label_.text = "[8B4513] " + info.mName + "[-]";
                    label_.enabled = true;
                    click_.m_nTaskID = info.mTaskID;
                    click_.m_nTaskType = 1;
                    index++;
                }
            }
        }
        
        // 支线
        UISprite sprite2 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label2 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click2 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldLateral) {
            sprite2.spriteName = "foldBtn";
        } else {
            sprite2.spriteName = "unfoldBtn";
        }
        sprite2.enabled = true;
        sprite2.MakePixelPerfect();
        label2.text = "[32CD32]支线[-]";
        label2.enabled = true;
        click2.m_nTaskID = -1;
        click2.m_nTaskType = 2;
        index++;

        if (!mbFoldLateral) {
            foreach (TaskInfo info in TasktraceMsg.Instance.mCurTaskDict.Values) {
                // Types 2 and 3 are both listed here and tagged as type 2. The Count - 2 limit
                // leaves the last two rows for the bounty and loop headings; for example, with 13
                // rows branch tasks stop before row 11.
                if ((info.mTaskType == 2 || info.mTaskType == 3) && index < mLabels.Count - 2) {
                    UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
                    UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
                    UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

                    sprite_.enabled = false;
                    label_.text = "[8B4513] " + info.mName + "[-]";
                    label_.enabled = true;
                    click_.m_nTaskID = info.mTaskID;
                    click_.m_nTaskType = 2;
                    index++;
                }
            }
        }
        
        // 悬赏
        UISprite sprite3 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label3 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click3 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldOffer) {
            sprite3.spriteName = "foldBtn";
        } else {
            sprite3.spriteName = "unfoldBtn";
        }
        sprite3.enabled = true;
        sprite3.MakePixelPerfect();
        label3.text = "[FFD700]悬赏[-]";
        label3.enabled = true;
        click3.m_nTaskID = -1;
        click3.m_nTaskType = 3;
        index++;
        
        // 循环任务
        UISprite sprite4 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label4 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click4 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldLoop) {
            sprite4.spriteName = "foldBtn";
        } else {
            sprite4.spriteName = "unfoldBtn";
        }
        sprite4.enabled = true;
        sprite4.MakePixelPerfect();
        label4.text = "[1E90FF]循环[-]";
        label4.enabled = true;
        click4.m_nTaskID = -1;
        click4.m_nTaskType = 4;
        index++;


        // Hide the rows the lists did not use. When more tasks exist than fit, the order in which
        // the dictionary's Values are enumerated decides which ones are shown.
        for (; index < mLabels.Count; index++) {
            UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
            UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
            UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

            sprite_.enabled = false;
            label_.enabled = false;
            click_.m_nTaskID = -1;
            click_.m_nTaskType = 4;
        }
    }

    // 显示可接任务
    public void DisplayCanAcceptTitle() {
        // Same layout and row limits as DisplayCurTaskTitle, but filled from mCanAcceptDict.
        int index = 0;

        // 主线
        UISprite sprite1 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label1 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click1 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldMain) {
            sprite1.spriteName = "foldBtn";
        } else {
            sprite1.spriteName = "unfoldBtn";
        }
        sprite1.enabled = true;
        sprite1.MakePixelPerfect();
        label1.text = "[FF0000]主线[-]";
        label1.enabled = true;
        click1.m_nTaskID = -1;
        click1.m_nTaskType = 1;
        index++;

        if (!mbFoldMain) {
            foreach (TaskCanAcceptInfo info in TasktraceMsg.Instance.mCanAcceptDict.Values) {
                // Same Count - 3 reservation as the current-task list.
                if (info.mTaskType == 1 && index < mLabels.Count - 3) {
                    UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
                    UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
                    UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

                    sprite_.enabled = false;
                    label_.text = "[8B4513] " + info.mName + "[-]";
                    label_.enabled = true;
                    click_.m_nTaskID = info.mTaskID;
                    click_.m_nTaskType = 1;
                    index++;
                }
            }
        }

        // 支线
        UISprite sprite2 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label2 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click2 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldLateral) {
            sprite2.spriteName = "foldBtn";
        } else {
            sprite2.spriteName = "unfoldBtn";
        }
        sprite2.enabled = true;
        sprite2.MakePixelPerfect();
        label2.text = "[32CD32]支线[-]";
        label2.enabled = true;
        click2.m_nTaskID = -1;
        click2.m_nTaskType = 2;
        index++;

        if (!mbFoldLateral) {
            foreach (TaskCanAcceptInfo info in TasktraceMsg.Instance.mCanAcceptDict.Values) {
                // Types 2 and 3 share the branch heading; Count - 2 keeps the last two rows free.
                if ((info.mTaskType == 2 || info.mTaskType == 3) && index < mLabels.Count - 2) {
                    UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
                    UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
                    UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

                    sprite_.enabled = false;
                    label_.text = "[8B4513] " + info.mName + "[-]";
                    label_.enabled = true;
                    click_.m_nTaskID = info.mTaskID;
                    click_.m_nTaskType = 2;
                    index++;
                }
            }
        }

        //悬赏
        UISprite sprite3 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label3 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click3 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldOffer) {
            sprite3.spriteName = "foldBtn";
        } else {
            sprite3.spriteName = "unfoldBtn";
        }
        sprite3.enabled = true;
        sprite3.MakePixelPerfect();
        label3.text = "[FFD700]悬赏[-]";
        label3.enabled = true;
        click3.m_nTaskID = -1;
        click3.m_nTaskType = 3;
        index++;

        // 循环任务
        UISprite sprite4 = mLabels[index].GetComponentInChildren<UISprite>();
        UILabel label4 = mLabels[index].GetComponentInChildren<UILabel>();
        UIClickTaskUiLabel click4 = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();
        if (!mbFoldLoop) {
            sprite4.spriteName = "foldBtn";
        } else {
            sprite4.spriteName = "unfoldBtn";
        }
        sprite4.enabled = true;
        sprite4.MakePixelPerfect();
        label4.text = "[1E90FF]循环[-]";
        label4.enabled = true;
        click4.m_nTaskID = -1;
        click4.m_nTaskType = 4;
        index++;


        for (; index < mLabels.Count; index++) {
            UISprite sprite_ = mLabels[index].GetComponentInChildren<UISprite>();
            UILabel label_ = mLabels[index].GetComponentInChildren<UILabel>();
            UIClickTaskUiLabel click_ = mLabels[index].GetComponentInChildren<UIClickTaskUiLabel>();

            sprite_.enabled = false;
            label_.enabled = false;
            click_.m_nTaskID = -1;
            click_.m_nTaskType = 4;
        }
    }

    // 清空任务内容
    public void ClearExtraContent() {
        // Also hides the cancel button, so it can only come back through DisplayExtraContent.
        mContentTitle.text = string.Empty;
        mContent.text = string.Empty;
        mContentAward.text = string.Empty;
        mContentTitle.enabled = false;
        mContent.enabled = false;
        mContentAward.enabled = false;
        mCancelBtn.enabled = false;
    }
    // 显示任务内容
    public void DisplayExtraContent(TaskExtraInfo info) {
        // Builds three rich-text blocks from info: the title with its description, the start and
        // end NPCs with the details, and the rewards. The task name comes from whichever
        // dictionary matches the selected tab. If the task is not in that dictionary, the method
        // returns before touching the panel, so what was shown before stays.
        string contentTitle = "[FF0000]任务：";
        if (mCurSelLabelName == mCurTaskBtn.name) {
            if (!TasktraceMsg.Instance.mCurTaskDict.ContainsKey(info.mTaskID)) {
                return;
            }

            // 是否可以取消
            if (TasktraceMsg.Instance.mCurTaskDict[info.mTaskID].mTaskType == 1) {
                mCancelBtn.enabled = false;
            } else {
                mCancelBtn.enabled = true;
            }
            contentTitle += TasktraceMsg.Instance.mCurTaskDict[info.mTaskID].mName + "[-]\n";
        } else {
            if (!TasktraceMsg.Instance.mCanAcceptDict.ContainsKey(info.mTaskID)) {
                return;
            }
            mCancelBtn.enabled = false;
            contentTitle += TasktraceMsg.Instance.mCanAcceptDict[info.mTaskID].mName + "[-]\n";
        }
        contentTitle += "[8B4513]" + info.mDescription + "[-]";

        string content = "[FF0000]任务需求[-]\n";
        // Both NPC IDs are looked up in TalkNpcTable's mTalkNpc.
        content += "[8B4513]发布NPC：[-][1E90FF]" + TalkNpcTable.Instance.mTalkNpc[info.mStartNpc].mName
            + "[-]      [8B4513]完成：[-][1E90FF]" + TalkNpcTable.Instance.mTalkNpc[info.mEndNpc].mName + "[-]\n";
        content += "[8B4513]" + info.mDetail + "[-]";

        string contentAward = "[FF0000]任务奖励[-]\n";
        // Each reward appears only when positive. For example, experience 100 and money 0 give
        // just the experience entry, followed by a line break.
        if (info.mRewardExperience > 0) {
            contentAward += "[32CD32]经验：" + info.mRewardExperience + "[-]    ";
        }
        if (info.mRewardMoney > 0) {
            contentAward += "[32CD32]金币：" + info.mRewardMoney + "[-]    ";
        }
        if (info.mRewardCredit > 0) {
            contentAward += "[32CD32]声望：" + info.mRewardCredit + "[-]    ";
        }
        if (info.mRewardSophisticate > 0) {
            contentAward += "[32CD32]功勋：" + info.mRewardSophisticate + "[-]    ";
        }
        if (info.mRewardVitality > 0) {
            contentAward += "[32CD32]体力：" + info.mRewardVitality + "[-]    ";
        }
        contentAward += "\n";
        // The item line is added only when mRewardItemNum is positive.
        if (info.mRewardItemNum > 0) {
            contentAward += "[1E90FF]道具：";
            
            for (int d = 0; d < info.mRewardItemNum; d++) {
                Global.DebugLog(info.mRewardItems[d].mItemType + " :: " + info.mRewardItems[d].mItemID);
            }
            
            // Items with no entry in ItemTable are left out of the text; each item that is found
            // is written as its name, " X" and its count.
            foreach (TaskRewardItemInfo tInfo in info.mRewardItems) {
                TItem itemInfo = ObneTra.ItemTable.Instance.getItemInfo(tInfo.mItemType, tInfo.mItemID);
                if (itemInfo != null) {
                    contentAward += itemInfo.mName + " X" + tInfo.mItemNum + "    ";
                }
            }
            contentAward += "[-]";
        }

        mContentTitle.text = contentTitle;
        mContentTitle.enabled = true;
        mContent.text = content;
        mContent.enabled = true;
        mContentAward.text = contentAward;
        mContentAward.enabled = true;
    }

    // update the content
    public void CheckUpdate() {
        // Shows the pending task's details once its extra info is in mTaskExtraInfoDict, then
        // clears the pending ID. Either way it redraws the selected tab's list, which picks up
        // changes in the task dictionaries.
        if (mNeedUpdateExtraContent != -1 && TasktraceMsg.Instance.mTaskExtraInfoDict.ContainsKey(mNeedUpdateExtraContent)) {
            DisplayExtraContent(TasktraceMsg.Instance.mTaskExtraInfoDict[mNeedUpdateExtraContent]);
            mNeedUpdateExtraContent = -1;
        }

        if (mCurSelLabelName == mCurTaskBtn.name) {
            DisplayCurTaskTitle();
        } else if (mCurSelLabelName == mCanAcceptBtn.name) {
            DisplayCanAcceptTitle();
        }
    }

    // Widget message
    void OnGetChildrenMessage(GameObject childObj) {
        // Handles clicks relayed from child widgets. Objects carrying a UIClickTaskUiLabel are
        // list rows and return early; anything else is matched by GameObject name against the
        // close, tab and cancel buttons.
        if (childObj == null) {
            return;
        }

        UIClickTaskUiLabel scriptClick = childObj.GetComponentInChildren<UIClickTaskUiLabel>();
        if (scriptClick != null) {
            // A task row: remember it as the selected task, then show cached details or request
            // them.
            if (scriptClick.m_nTaskID != -1) {
                TasktraceMsg.Instance.mCurSelTaskId = scriptClick.m_nTaskID;

                // Dropping any earlier pending ID stops an older response from replacing this
                // task's details.
                mNeedUpdateExtraContent = -1;
                if (TasktraceMsg.Instance.mTaskExtraInfoDict.ContainsKey(scriptClick.m_nTaskID)) {
                    DisplayExtraContent(TasktraceMsg.Instance.mTaskExtraInfoDict[scriptClick.m_nTaskID]);
                } else {
                    // The request is not awaited. The ID is parked in mNeedUpdateExtraContent and
                    // shown by the first CheckUpdate call that finds it cached, which may be this
                    // immediate one.
                    GameClient.Instance.getTaskExtraInfo(scriptClick.m_nTaskID);
                    mNeedUpdateExtraContent = scriptClick.m_nTaskID;
                    CheckUpdate();
                }
            } else if (scriptClick.m_nTaskType != -1) {
                if (scriptClick.m_nTaskType != -1) {
                    // Heading row: the sprite is searched from the row's parent, then the matching
                    // flag is flipped and the sprite swapped between foldBtn and unfoldBtn.
                    UISprite sprite = childObj.transform.parent.GetComponentInChildren<UISprite>();
                    if (scriptClick.m_nTaskType == 1) {
                        mbFoldMain = !mbFoldMain;
                    } else if (scriptClick.m_nTaskType == 2) {
                        mbFoldLateral = !mbFoldLateral;
                    } else if (scriptClick.m_nTaskType == 3) {
                        mbFoldOffer = !mbFoldOffer;
                    } else if (scriptClick.m_nTaskType == 4) {
                        mbFoldLoop = !mbFoldLoop;
                    }

                    if (sprite.spriteName == "foldBtn") {
                        sprite.spriteName = "unfoldBtn";
                        sprite.MakePixelPerfect();
                    } else if (sprite.spriteName == "unfoldBtn") {
                        sprite.spriteName = "foldBtn";
                        sprite.MakePixelPerfect();
                    }
                }

                // Redraw so the heading's task rows appear or disappear; the redraw also sets the
                // sprite again from the flag.
                if (mCurSelLabelName == mCurTaskBtn.name) {
                    DisplayCurTaskTitle();
                } else if (mCurSelLabelName == mCanAcceptBtn.name) {
                    DisplayCanAcceptTitle();
                }
            }
            return;
        }

        switch (childObj.name) {
            case "closeBtn":
                UIManager.Instance.CloseUi(this.name);
                break;
            case "curtaskBtn":
                // Pressing the tab that is already active does nothing. Otherwise the tabs swap
                // sprites, the list is redrawn and the detail panel is cleared.
                if (mCurSelLabelName != childObj.name) {
                    mCurSelLabelName = mCurTaskBtn.name;
                    mCurTaskBtn.spriteName = mCurTaskBtn.name + "_S";
                    mCurTaskBtn.MakePixelPerfect();
                    mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
                    mCanAcceptBtn.MakePixelPerfect();

                    DisplayCurTaskTitle();
                    ClearExtraContent();
                }
                break;
            case "canacceptBtn":
                if (mCurSelLabelName != childObj.name) {
                    mCurSelLabelName = mCanAcceptBtn.name;
                    mCanAcceptBtn.spriteName = mCanAcceptBtn.name + "_S";
                    mCanAcceptBtn.MakePixelPerfect();
                    mCurTaskBtn.spriteName = mCurTaskBtn.name;
                    mCurTaskBtn.MakePixelPerfect();

                    DisplayCanAcceptTitle();
                    ClearExtraContent();
                }
                break;
            case "cancelBtn":
                // Cancel acts only while the button is enabled and a task is selected; the panel
                // is cleared right away, without waiting for any response.
                if (mCancelBtn.enabled) {
                    if (TasktraceMsg.Instance.mCurSelTaskId != -1) {
                        GameClient.Instance.cancelTask(TasktraceMsg.Instance.mCurSelTaskId);
                        ClearExtraContent();
                    }
                }
                break;
        }
    }

	
}
