/*
 * Draws the task-trace panel, a scrollable list in one of two tabs: traced current tasks or tasks
 * that can be accepted, rendered as labels and links through the shared layout owned by the
 * TasktraceMsg singleton. Awake registers the panel with that singleton, and Start sets the layout
 * area and text colour, selects the current-task tab and forces a first draw through CheckUpdate.
 * Later redraws happen when something sets mbAcceptChange and calls CheckUpdate, or when a child
 * button reports a click. The hide, tab and scroll state lives partly here and partly on
 * TasktraceMsg.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;



public class InitTaskTraceUi:UiBase
{
    public GameObject mUIObject;
    public UISprite mAcceptBtn;
    public UISprite mCanAcceptBtn;
    public UISprite mHideBtn;
    public UISprite mBackGround;
    public UISprite mForeGround;
    public GameObject mSlider;
    public UISprite mUpBtn;
    public UISprite mDownBtn;

    /// <summary>
    /// Sprite on the slider knob, cached in Start; the slider methods need Start to have run.
    /// </summary>
    private UISprite mSliderBtn;
    /// <summary>
    /// Knob position captured in Start; every slider move keeps its x and z and changes only y.
    /// </summary>
    private Vector3 mSliderPos;
    /// <summary>
    /// The knob's y always stays within mSliderStart to mSliderEnd, a span of 90 units.
    /// </summary>
    private int mSliderStart = -45;
    private int mSliderEnd = 45;

    /// <summary>
    /// Name of the selected tab's button, compared against mAcceptBtn.name and mCanAcceptBtn.name
    /// to pick what to draw; empty until Start selects the current-task tab.
    /// </summary>
    private string mCurSelLabelName=string.Empty;

	/// <summary>
	/// Colour tag passed with every plain label and link; Start overwrites it based on isGame3D.
	/// </summary>
	public string mBaseColor = "[000000]";
    void Awake()
    {
        TasktraceMsg.Instance.mTasktraceui = this;
    }

    // Use this for initialization
    void Start () 
    {
        // The 3D and 2D clients get different layout rectangles and a different base text colour.
        if (GameClient.Instance.isGame3D)
        {
            TasktraceMsg.Instance.InitTraceLayout(mUIObject, new Rect(-90, 110, 175, 100));
			mBaseColor = "[000000]";
        }
        else
        {
            TasktraceMsg.Instance.InitTraceLayout(mUIObject, new Rect(-100, 51, 175, 100));
			mBaseColor = "[FFFFFF]";
        }
        TasktraceMsg.Instance.tasktraceLayout.SetDownToward();
        TasktraceMsg.Instance.mbUIHide = false;
        // A selected tab shows its button name plus "_S" as its sprite, and the other tab goes
        // back to its plain name.
        mAcceptBtn.spriteName = mAcceptBtn.name + "_S";
        mCurSelLabelName = mAcceptBtn.name;
        mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
        // Setting the flag first makes the following CheckUpdate redraw the list rather than skip
        // it.
        TasktraceMsg.Instance.mbAcceptChange = true;
        CheckUpdate();

        mSliderBtn = mSlider.GetComponent<UISprite>();
        mSliderPos = mSliderBtn.transform.localPosition;

        // With percent 0, SetSliderPos puts the knob at mSliderEnd.
        SetSliderPos(0);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public void ChangeToCurTask()
    {
        mCurSelLabelName = mAcceptBtn.name;
        mAcceptBtn.spriteName = mAcceptBtn.name + "_S";
        mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
        TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
        DisPlayCurTask();
    }

    /// <summary>
    /// Switches to the can-accept tab only when mCurTaskDict is empty, and otherwise leaves the tab
    /// and layout as they are.
    /// </summary>
    public void AutoChangeToCanAccTask()
    {
        if (TasktraceMsg.Instance.mCurTaskDict.Count < 1)
        {
            mCurSelLabelName = mCanAcceptBtn.name;
            mCanAcceptBtn.spriteName = mCanAcceptBtn.name + "_S";
            mAcceptBtn.spriteName = mAcceptBtn.name;
            TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
            DisPlayCanAcceptTask();
        }
    }

    /// <summary>
    /// Returns false when the panel is hidden or mTraceDic is null or empty, so that CheckUpdate
    /// can fall back to the other tab. Otherwise tasks whose message contains 【主线】 are drawn first,
    /// then the rest. Each message is split on newlines and only its first two lines are drawn,
    /// each in its own 17-unit row.
    /// </summary>
    private bool DisPlayCurTask()
    {
        if (TasktraceMsg.Instance.mbUIHide) return false;
        if (TasktraceMsg.Instance.mTraceDic == null || TasktraceMsg.Instance.mTraceDic.Count < 1) return false;

        List<TaskNotify> mMainTaskList = new List<TaskNotify>();
        List<TaskNotify> mSupportTaskList = new List<TaskNotify>();
        foreach (TaskNotify task in TasktraceMsg.Instance.mTraceDic.Values)
        {
            if (task.mMessage.Contains("【主线】"))
		    {
			    mMainTaskList.Add(task);
		    }else
            {
                mSupportTaskList.Add(task);
            }
        }
        if (mMainTaskList.Count > 0)
        {
            foreach (TaskNotify task in mMainTaskList)
            {
                // Split always returns at least one element, so tempList[0] exists even for an
                // empty message.
                string[] tempList = task.mMessage.Split('\n');
                // A line containing "{" goes through Link so its brace markup can be handled; any
                // other line is a plain Label.
                if (tempList[0].Contains("{"))
                {
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                    TasktraceMsg.Instance.tasktraceLayout.Link(tempList[0], mBaseColor, mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }else
                {
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17);
                    TasktraceMsg.Instance.tasktraceLayout.Label(tempList[0], mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }
               

                // Single-line messages draw only one row, and lines after the second are dropped.
                if (tempList.Length > 1)
                {
                    if (tempList[1].Contains("{"))
                    {
                        TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17f);
                        TasktraceMsg.Instance.tasktraceLayout.Link(tempList[1], mBaseColor, mBaseColor);
                        TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                    }else
                    {
                        TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17f);
                        TasktraceMsg.Instance.tasktraceLayout.Label(tempList[1], mBaseColor);
                        TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                    }
                    
                }
            }
        }
        if (mSupportTaskList.Count > 0)
        {
            foreach (TaskNotify task in mSupportTaskList)
            {
                string[] tempList = task.mMessage.Split('\n');
                if (tempList[0].Contains("{"))
                {
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                    TasktraceMsg.Instance.tasktraceLayout.Link(tempList[0], mBaseColor, mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }else
                {
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17);
                    TasktraceMsg.Instance.tasktraceLayout.Label(tempList[0], mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }

                if (tempList.Length > 1)
                {
                    if (tempList[1].Contains("{"))
                    {
                        TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17f);
                        TasktraceMsg.Instance.tasktraceLayout.Link(tempList[1], mBaseColor, mBaseColor);
                        TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                    }else
                    {
                        TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17f);
                        TasktraceMsg.Instance.tasktraceLayout.Label(tempList[1], mBaseColor);
                        TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                    }
                    
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false when hidden or when mCanAcceptDict is null or empty. Each task lands in
    /// exactly one group, checked in order: name contains 已完成, level limit above the main role's
    /// level, task type 1, or anything else. The groups are drawn in that order, so a finished main
    /// task appears with the finished ones, not under the main marker.
    /// </summary>
    private bool DisPlayCanAcceptTask()
    {
        if (TasktraceMsg.Instance.mbUIHide) return false;
        if (TasktraceMsg.Instance.mCanAcceptDict == null || TasktraceMsg.Instance.mCanAcceptDict.Count < 1) return false;

        List<TaskCanAcceptInfo> acceptedList = new List<TaskCanAcceptInfo>();
        List<TaskCanAcceptInfo> mainTaskList = new List<TaskCanAcceptInfo>();
        List<TaskCanAcceptInfo> supportTaskList = new List<TaskCanAcceptInfo>();
        List<TaskCanAcceptInfo> notAcceptableList = new List<TaskCanAcceptInfo>();

        foreach (TaskCanAcceptInfo task in TasktraceMsg.Instance.mCanAcceptDict.Values)
        {
            if (task.mName.Contains("已完成"))
            {
                acceptedList.Add(task);
            }
            else if (task.mLevelLimitation > GameClient.Instance.MyMainRole.mLevel)
            {
                notAcceptableList.Add(task);
            }
            else if (task.mTaskType == 1)
            {
                mainTaskList.Add(task);
            }else
            {
                supportTaskList.Add(task);
            }
        }

        if (acceptedList.Count > 0)
        {
            foreach (TaskCanAcceptInfo task in acceptedList)
            {
                TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                // Finished tasks use their own fixed colour tag, not mBaseColor.
                TasktraceMsg.Instance.tasktraceLayout.Label(task.mName, "[32CD32]");
                TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
            }
        }
        if (mainTaskList.Count > 0)
        {
            foreach (TaskCanAcceptInfo task in mainTaskList)
            {
                string mainTaskMsg = "【主】" + task.mName;
                TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                TasktraceMsg.Instance.tasktraceLayout.Label(mainTaskMsg, mBaseColor);
                TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                // mStartNpc of -1 means no NPC row; any other value is used as a key into
                // TalkNpcTable.Instance.mTalkNpc.
                if (task.mStartNpc != -1)
                {
                    string taskMissionMsg = " 发布任务NPC：";
                    taskMissionMsg += TalkNpcTable.Instance.mTalkNpc[task.mStartNpc].mName;
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                    // The row is wrapped as "{Npc:id}text{-}" so Link receives the NPC id in brace
                    // markup, as in "{Npc:12}" followed by the name text.
                    TasktraceMsg.Instance.tasktraceLayout.Link("{Npc:" + task.mStartNpc.ToString() + "}" + taskMissionMsg + "{-}", mBaseColor, mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }
            }
        }
        if (supportTaskList.Count > 0)
        {
            foreach (TaskCanAcceptInfo task in supportTaskList)
            {
                string supportTaskMsg = "【支】" + task.mName;
                TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                TasktraceMsg.Instance.tasktraceLayout.Label(supportTaskMsg, mBaseColor);
                TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                if (task.mStartNpc != -1)
                {
                    string taskMissionMsg = " 发布任务NPC：";
                    taskMissionMsg += TalkNpcTable.Instance.mTalkNpc[task.mStartNpc].mName;
                    TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                    TasktraceMsg.Instance.tasktraceLayout.Link("{Npc:" + task.mStartNpc.ToString() + "}" + taskMissionMsg + "{-}", mBaseColor, mBaseColor);
                    TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
                }
            }
        }
        if (notAcceptableList.Count > 0)
        {
            foreach (TaskCanAcceptInfo task in notAcceptableList)
            {
                // The marker follows mTaskType here because these tasks skipped the type split
                // above.
                string taskMsg = string.Empty;
                if (task.mTaskType == 1)
                {
                    taskMsg += "【主】";
                }else
                {
                    taskMsg += "【支】";
                }
                taskMsg += task.mName;
                TasktraceMsg.Instance.tasktraceLayout.BeginHorizontal(17.0f);
                TasktraceMsg.Instance.tasktraceLayout.Label(taskMsg, mBaseColor);
                // The level requirement goes in a second red label on the same row; a limit of 30
                // renders as "(30级可接)".
                TasktraceMsg.Instance.tasktraceLayout.Label("(" + task.mLevelLimitation.ToString() + "级可接)", "[FF0000]");
                TasktraceMsg.Instance.tasktraceLayout.EndHorizontal();
            }
        }
        return true;
    }

    /// <summary>
    /// Does nothing unless mbAcceptChange is set. The flag is cleared only when mCurSelLabelName
    /// matches one of the two tab names, so with an unmatched name the layout is cleared on every
    /// call and the flag stays set.
    /// </summary>
    public void CheckUpdate()
    {
        if (TasktraceMsg.Instance.mbAcceptChange)
        {
            TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
            if (mCurSelLabelName == mAcceptBtn.name)
            {
                // An empty current-task list can move the panel to the can-accept tab, but only
                // when mCurTaskDict is also empty.
                if (!DisPlayCurTask())
                {
                    AutoChangeToCanAccTask();
                }
                TasktraceMsg.Instance.mbAcceptChange = false;
            }
            else if (mCurSelLabelName == mCanAcceptBtn.name)
            {
                DisPlayCanAcceptTask();
                TasktraceMsg.Instance.mbAcceptChange = false;
            }
        }
    }

    /// <summary>
    /// Places the knob at an absolute position. Percent 1 or more puts it at mSliderStart, and 0 or
    /// less puts it at mSliderEnd. In between, y = -45 + 90 * percent, so 0.5 gives 0.
    /// </summary>
    public void SetSliderPos(float percent)
    {
        if (percent >= 1.0f)
        {
            mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, mSliderStart, mSliderPos.z);
        }else if (percent <= 0)
        {
            mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, mSliderEnd, mSliderPos.z);
        }else
        {
            float newpos = (float)mSliderStart + ((float)(mSliderEnd - mSliderStart)) * percent;
            if (newpos <= mSliderStart) newpos = mSliderStart;
            if (newpos >= mSliderEnd) newpos = mSliderEnd;
            mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, newpos, mSliderPos.z);
        }             
    }

    /// <summary>
    /// Moves the knob relative to its current y by a fraction of the 90-unit span, clamped to the
    /// range. From y 0, a percent of 0.1 gives 9.
    /// </summary>
    public void ChangeSliderPos(float percent)
    {
        float newpos = mSliderBtn.transform.localPosition.y + ((float)(mSliderEnd - mSliderStart)) * percent;
        if (newpos <= mSliderStart) newpos = mSliderStart;
        if (newpos >= mSliderEnd) newpos = mSliderEnd;
        mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, newpos, mSliderPos.z);
    }

    public void OnChangeSlider(float val)
    {
        // The wheel value is negated before being passed to the layout. An exact result of 0 or 1
        // snaps the knob to an end, and any other result is treated as a relative step.
        float percent = TasktraceMsg.Instance.tasktraceLayout.OnLayoutScroll(-val);
        if (percent == 0)
        {
            SetSliderPos(0);
        }else if (percent == 1.0f)
        {
            SetSliderPos(1.0f);
        }else
        {
            ChangeSliderPos(percent);
        }
    }

    /// <summary>
    /// Handles clicks reported by child objects, dispatching on the clicked object's name: "hide",
    /// "curtask", "canaccept" or "taskBtn".
    /// </summary>
    void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj.name == "hide")
        {
            // The hide state lives on the singleton, so the display methods also read it and draw
            // nothing while it is set.
            TasktraceMsg.Instance.mbUIHide = !TasktraceMsg.Instance.mbUIHide;
            if (TasktraceMsg.Instance.mbUIHide)
            {
                childObj.GetComponent<UISprite>().spriteName = "show";
                // Only the background is null-checked; the foreground, buttons and slider must be
                // assigned.
                if (mBackGround != null) mBackGround.enabled = false;
                mForeGround.enabled = false;
                mUpBtn.enabled = false;
                mDownBtn.enabled = false;
                UISprite[] mSliderSps = mSlider.GetComponentsInChildren<UISprite>();
                foreach (UISprite sp in mSliderSps)
                {
                    sp.enabled = false;
                }
                // Clearing here means the redraw on show needs no clear of its own, because
                // nothing is drawn while hidden.
                TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
            }else
            {
                childObj.GetComponent<UISprite>().spriteName = "hide";
                if (mBackGround != null) mBackGround.enabled = true;
                mForeGround.enabled = true;
                mUpBtn.enabled = true;
                mDownBtn.enabled = true;
                UISprite[] mSliderSps = mSlider.GetComponentsInChildren<UISprite>();
                foreach (UISprite sp in mSliderSps)
                {
                    sp.enabled = true;
                }
                if (mCurSelLabelName == mAcceptBtn.name)
                {
                    DisPlayCurTask();
                }
                else if (mCurSelLabelName == mCanAcceptBtn.name)
                {
                    DisPlayCanAcceptTask();
                }
            }
        }else if (childObj.name == "curtask")
        {
            // Clicking the tab that is already selected does nothing, as long as the clicked
            // child's name equals the stored button name.
            if (mCurSelLabelName != childObj.name)
            {
                mCurSelLabelName = mAcceptBtn.name;
                mAcceptBtn.spriteName = mAcceptBtn.name + "_S";
                mCanAcceptBtn.spriteName = mCanAcceptBtn.name;
                TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
                DisPlayCurTask();
            }
        }else if (childObj.name == "canaccept")
        {
            if (mCurSelLabelName != childObj.name)
            {
                mCurSelLabelName = mCanAcceptBtn.name;
                mCanAcceptBtn.spriteName = mCanAcceptBtn.name + "_S";
                mAcceptBtn.spriteName = mAcceptBtn.name;
                TasktraceMsg.Instance.tasktraceLayout.ClearLayout();
                DisPlayCanAcceptTask();
            }
        }else if (childObj.name == "taskBtn")
        {
            // The task button opens the UI registered as "TaskUI" and does not change this panel's
            // state.
            UIManager.Instance.OpenUi("TaskUI", true);
        }
    }
}
