using System.Collections.Generic;
using UnityEngine;
using ObneTra;

/// <summary>
/// Newbie guide. Game code posts what happens (windows opened, buttons clicked, items equipped)
/// and TriggerEvent starts the guides of the guidtrigger table on a level-up or a task state. A
/// running guide waits for each step's event in turn and points at that step's target. Other code
/// can also wait for single events with WaitingGuidEvent.
/// </summary>
public class GuidProcesser
{
    public enum GuidEventType
    {
        ui_opened,
        ui_openfinish,
        ui_closed,
        button_clicked,
        page_switched,
        map_entered,
        icon_droped,
        format_droped,
        equipment_equiped,
        star_equiped,
        star_lvluped,
        star_converted,
        peiyang_okbtnshowed,
    }

    public delegate void GuidEventHandler(string eParam, GameObject sender);

    static GuidProcesser m_self = null;
    public static GuidProcesser instance
    {
        get
        {
            if (m_self == null)
            {
                m_self = new GuidProcesser();
            }
            return m_self;
        }
    }

    Dictionary<GuidEventType, List<GuidEventHandler>> mWaiting = new Dictionary<GuidEventType, List<GuidEventHandler>>();
    /// <summary>
    /// Guides triggered while another one runs; they start in order when it finishes.
    /// </summary>
    List<GuidTriggerTable.TGuid> mPending = new List<GuidTriggerTable.TGuid>();
    GuidTriggerTable.TGuid mGuid;
    /// <summary>
    /// Index of the step whose event the running guide waits for.
    /// </summary>
    int mStep;
    GuidElement mElement;
    GameObject mMarker;
    GameObject mWalker;

    public void WaitingGuidEvent(GuidEventType type, GuidEventHandler handler)
    {
        List<GuidEventHandler> list;
        if (!mWaiting.TryGetValue(type, out list))
        {
            list = new List<GuidEventHandler>();
            mWaiting[type] = list;
        }
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void GuidEventProcessed(GuidEventType type, GuidEventHandler handler)
    {
        List<GuidEventHandler> list;
        if (mWaiting.TryGetValue(type, out list))
        {
            list.Remove(handler);
        }
    }

    public void PostEvent(GuidEventType type, string eParam, GameObject sender)
    {
        // A copy is walked because handlers unregister themselves while being called.
        List<GuidEventHandler> list;
        if (mWaiting.TryGetValue(type, out list) && list.Count > 0)
        {
            foreach (GuidEventHandler handler in list.ToArray())
            {
                handler(eParam, sender);
            }
        }

        // Clicking the object pointed at completes the pointer.
        if (mElement != null && type == GuidEventType.button_clicked && sender != null && sender == mElement.mTarget)
        {
            RemoveElement();
            if (mGuid != null && mStep >= mGuid.mSteps.Count)
            {
                FinishGuid();
            }
        }

        if (mGuid == null || mStep >= mGuid.mSteps.Count)
        {
            return;
        }
        GuidTriggerTable.TGuidStep step = mGuid.mSteps[mStep];
        if (step.mEvent != type || (step.mParam != string.Empty && step.mParam != eParam))
        {
            return;
        }
        RemoveElement();
        ShowStep(step, sender);
        ++mStep;
        if (mStep >= mGuid.mSteps.Count && mElement == null)
        {
            FinishGuid();
        }
    }

    /// <summary>
    /// Shows the level-up or task notice of the uinotice table, then starts the guides triggered
    /// by it. taskId is -1 for a level-up; state is 0 on accept, 1 on complete and 2 on hand-in.
    /// </summary>
    public void TriggerEvent(int level, int taskId, int state)
    {
        if (taskId == -1)
        {
            MobNoticeUI.PostEvent(TUINotice.enNoticeReason.enr_level_up, level, state, null);
        }
        else
        {
            MobNoticeUI.PostEvent(TUINotice.enNoticeReason.enr_task_state, taskId, state, null);
        }

        foreach (GuidTriggerTable.TGuid guid in GuidTriggerTable.Instance.GetTriggered(level, taskId, state))
        {
            if (mGuid == null)
            {
                mGuid = guid;
                mStep = 0;
            }
            else if (mGuid != guid && !mPending.Contains(guid))
            {
                mPending.Add(guid);
            }
        }
    }

    /// <summary>
    /// Drops the running guide, the queued ones, the pointer and every waiting handler.
    /// </summary>
    public void Clear()
    {
        RemoveElement();
        mGuid = null;
        mStep = 0;
        mPending.Clear();
        mWaiting.Clear();
    }

    /// <summary>
    /// Called when the pointed object went away before the guided action: the pointer is
    /// forgotten and its step waits for its event again.
    /// </summary>
    public void Recover(GuidElement element)
    {
        if (element != mElement)
        {
            return;
        }
        mElement = null;
        mMarker = null;
        mWalker = null;
        if (mGuid != null)
        {
            mStep = element.mStep;
        }
    }

    void ShowStep(GuidTriggerTable.TGuidStep step, GameObject sender)
    {
        if (step.mTarget == string.Empty)
        {
            return;
        }
        GameObject target = FindTarget(step.mTarget, sender);
        if (target == null)
        {
            Global.DebugLogWarning("guide " + mGuid.mID + ": target not found " + step.mTarget);
            return;
        }
        mElement = new GuidElement(target, step.mLock, mStep);

        // The marker under the target notices when the target's window closes.
        mMarker = new GameObject("GuidMarker");
        mMarker.layer = target.layer;
        mMarker.transform.parent = target.transform;
        mMarker.transform.localPosition = Vector3.zero;
        mMarker.AddComponent<DestroyWhenUnActive>().m_element = mElement;

        mWalker = new GameObject("GuidWalker");
        GameObject root = UIManager.Instance.roleNameRoot;
        if (root != null)
        {
            mWalker.layer = root.layer;
            mWalker.transform.parent = root.transform;
        }
        mWalker.transform.localScale = Vector3.one;
        mWalker.AddComponent<UiGuiderWalker>().Init(mElement, step.mText);
    }

    static GameObject FindTarget(string path, GameObject sender)
    {
        if (sender != null)
        {
            if (sender.name == path)
            {
                return sender;
            }
            Transform child = sender.transform.Find(path);
            if (child != null)
            {
                return child.gameObject;
            }
        }
        return GameObject.Find(path);
    }

    void RemoveElement()
    {
        if (mMarker != null)
        {
            // Unhooked first: the marker is disabled when destroyed and must not end the guide.
            DestroyWhenUnActive watcher = mMarker.GetComponent<DestroyWhenUnActive>();
            if (watcher != null)
            {
                watcher.m_element = null;
            }
            GameObject.Destroy(mMarker);
        }
        if (mWalker != null)
        {
            mWalker.GetComponent<UiGuiderWalker>().EndGuid();
            GameObject.Destroy(mWalker);
        }
        mElement = null;
        mMarker = null;
        mWalker = null;
    }

    void FinishGuid()
    {
        mGuid = null;
        mStep = 0;
        if (mPending.Count > 0)
        {
            mGuid = mPending[0];
            mPending.RemoveAt(0);
        }
    }
}
