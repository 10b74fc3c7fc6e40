/*
 * Task list entry that shows the Menu cursor while hovered. On release, it sends
 * OnGetChildrenMessage with itself to mSendMessageObj when one is set. Scene rotation stays off
 * between press and release.
 */
using UnityEngine;
using ObneTra;
public class UIClickTaskUiLabel : MonoBehaviour {
    public int m_nTaskID=-1;
    public int m_nTaskType = -1;
    public GameObject mSendMessageObj;
    public UILabel mLabel;

    void Start()
    {
        // Takes the first UILabel on this object or its children.
        mLabel = gameObject.GetComponentInChildren<UILabel>();
    }


    void OnHover(bool isHover)
    {
        if (isHover)
        {
            UICursor.Instance.ShowCursor("Menu");
        }
        else
        {
            UICursor.Instance.ShowCursor("Normal");
            
        }
    }

    //过滤选择时不中旋转视角
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            ObneTra.UIManager.Instance.m_bSceneWhirl = false;
            if (!mLabel.enabled) return;
        }
        else
        {
            if(mSendMessageObj)mSendMessageObj.SendMessage("OnGetChildrenMessage",gameObject);
            ObneTra.UIManager.Instance.m_bSceneWhirl = true;
        }
    }
}
