/*
 * Forwards each scroll value to the task-trace window script, which is looked up by name on the
 * first scroll.
 */
using UnityEngine;

public class TaskTraceScroll : MonoBehaviour {
    public UISprite mSliderBtn = null;

	private InitTaskTraceUi mScript = null;


    void OnScroll(float val) {
        if (mScript == null) {
            mScript = ObneTra.UIManager.Instance.getwindowui("TaskTraceUI") as InitTaskTraceUi;
        }
        mScript.OnChangeSlider(val);
    }
}
