/*
 * Base window behaviour for UI panels. InitUI finds the panel under the first UIAnchor and records
 * a layer-based original position. OpenWindow or OpenForce activate the window and place it using
 * positions from UIManager, and CloseWindow deactivates it. Opening and closing are announced to
 * GuidProcesser. InitUI must run before anything reads ui or layer, since both go through panel.
 */
using UnityEngine;
using ObneTra;

public class UiBase : MonoBehaviour {
    private const float invalid_z = -999999.0f;
    public GameObject m_UIChild;

    private Vector3 mOriginalPos;
    private Vector3 mUnHidePos;
	public GameObject ui
	{
		get{ return panel.gameObject; }
	}

    /// <summary>
    /// 0 until opened, 1 after OpenForce, and 2 once OnOpenByScaleOut reaches full scale.
    /// </summary>
    public int mOpenState=0;
    public UIFontSet mFont;
    public UIPanel panel;
    public virtual bool CanOpenNow()
    {
        return true;
    }

    public virtual void OpenForce()
    {
        this.gameObject.SetActiveRecursively(true);
        // The manager supplies the target position by object name; which parts of it are used
        // depends on the mode and the window.
        Vector3 mvUIPos = UIManager.Instance.GetOpenUIPosition(this.gameObject.name);
 		if(GameClient.Instance.isGame3D == false)
        {
            // In non-3D mode the main and scene UIs keep their x and y; only panels whose parent
            // carries a UIAnchor receive the manager's z.
            if (this.gameObject.name == UIManager.MAINUI_NAME||
                this.gameObject.name == UIManager.SCEENUI_NAME)
            {
                UIPanel[] temppits = this.gameObject.GetComponentsInChildren<UIPanel>();
                foreach (UIPanel p in temppits)
                {
                    if (p.transform.parent.GetComponent<UIAnchor>() != null)
                    {
                        p.transform.localPosition = new Vector3(p.transform.localPosition.x, p.transform.localPosition.y, mvUIPos.z);
                    }
                }
            }
            else
            {
                // Windows that may not move keep the x and y recorded by InitUI and take only the
                // manager's z; other windows take the full position.
                if (UIManager.Instance.CheckCanChangeUIPosition(this.gameObject.name) == false)
                {
                    ui.transform.localPosition = new Vector3(mOriginalPos.x, mOriginalPos.y, mvUIPos.z);
                }
                else
                {
                    ui.transform.localPosition = mvUIPos;
                }
            }
		}
        else
        {
            if (UIManager.Instance.CheckCanChangeUIPosition(this.gameObject.name) == false)
            {
                ui.transform.localPosition = new Vector3(mOriginalPos.x, mOriginalPos.y, mvUIPos.z);
            }
            else
            {
                ui.transform.localPosition = mvUIPos;
            }
        }

        mOpenState = 1;

        // Subclasses can override canPostOpenEvent to suppress the ui_opened event.
        if(canPostOpenEvent())
            this.PostOpenEvent();
    }

    public void PostOpenEvent()
    {
         GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_opened, this.name, this.gameObject);
    }

    public virtual bool canPostOpenEvent() { return true; }

    public virtual void InitUI()
    {
        UIAnchor uianchor = this.gameObject.GetComponentInChildren<UIAnchor>();
        panel = uianchor.GetComponentInChildren<UIPanel>();
        if (panel == null)
        	Global.DebugLogWarning(this.gameObject.name + "没有panel");

        uianchor.uiCamera = UIManager.Instance.UICamera;
        mOriginalPos = ui.transform.localPosition;
        // The original z comes from the panel layer's start depth rather than the scene, so a
        // fixed window reopens at its own x and y but at the layer's depth.
        mOriginalPos.z = UIManager.Instance.getLayerStartZ(layer);
        mUnHidePos = ui.transform.localPosition;
        mUnHidePos.z = mOriginalPos.z;
    }
    public virtual void OpenWindow()
    {

        if (CanOpenNow())
        {
            OpenForce();
        }
    }

    public bool visible
    {
        get { return ui.active; }
    }

    /// <summary>
    /// Moves x and y only, keeping depth; the main UI ignores the call.
    /// </summary>
    public void ChangeWindowPosition(Vector3 pos)
    {
        if (this.gameObject.name == UIManager.MAINUI_NAME)
        {
            return;
        }
        ui.transform.localPosition = new Vector3(pos.x, pos.y, ui.transform.localPosition.z);
    }

    public virtual void CloseWindow()
    {
        // The close event is posted while the object is still active.
        GuidProcesser.instance.PostEvent( GuidProcesser.GuidEventType.ui_closed, this.name, this.gameObject );
        this.gameObject.SetActiveRecursively(false);
    }

    public UIPanel.UiLayer layer
    {
        get { return panel.layer; }
    }

    /// <summary>
    /// Acts only while mOpenState is 1. Each call adds 0.2 to every scale axis until x would reach
    /// 1, then snaps the scale to 1 and sets state 2. Starting from 0.2, the scale goes 0.4, 0.6,
    /// 0.8, then 1.
    /// </summary>
    public void OnOpenByScaleOut()
    {
        if (mOpenState == 1)
        {
            if (ui.transform.localScale.x + 0.2f >= 1.0f)
            {
                ui.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mOpenState = 2;
            }
            else
            {
                ui.transform.localScale = new Vector3(ui.transform.localScale.x + 0.2f, ui.transform.localScale.y + 0.2f, ui.transform.localScale.z + 0.2f);
            }
        }
    }



}
