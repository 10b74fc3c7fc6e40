/*
 * Forwards NGUI press events from a role sprite to mSendMsgObj and passes drags up to parents that
 * carry a BoxCollider.
 */
using UnityEngine;

public class MobCreateSelRole : MonoBehaviour {

    public GameObject mSendMsgObj;

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            // IsPress is sent before OnSelectRole, and a release sends IsPress false.
            mSendMsgObj.SendMessage("IsPress", true);
            mSendMsgObj.SendMessage("OnSelectRole", gameObject);
        }
        else
        {
            mSendMsgObj.SendMessage("IsPress", false);
        }
    }

    void OnDrag(Vector2 delta)
    {
        for (Transform parent = transform.parent; parent; parent = parent.parent)
        {
            if (parent.gameObject.GetComponent<BoxCollider>() != null)
            {
                parent.gameObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                
                // Once a parent reports the mouse message as handled, the press is released and no
                // further parents receive the drag.
                if (UICamera.g_MouseMessageProcessed == true)
                {
                    OnPress(false);
                    break;
                }
            }
        }
    }
}
