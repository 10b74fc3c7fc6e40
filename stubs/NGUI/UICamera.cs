// Stand-in for NGUI's UICamera (project-modified: g_MouseMessageProcessed): turns mouse input into OnPress/OnDrag/OnClick/OnSelect messages.
using UnityEngine;

/// <summary>
/// Sits on a camera. Each Update reads the left mouse button: a press raycasts into the scene
/// (colliders on layers the camera renders) and sends OnSelect and OnPress(true) to the object
/// hit; movement while held sends OnDrag(delta) to it; the release sends OnPress(false), then
/// OnClick if the pointer is still over the same object.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static Camera lastCamera;
    public static RaycastHit lastHit;
    public static Vector2 lastTouchPosition = Vector2.zero;

    /// <summary>
    /// Set by a drag handler that consumed the current drag; cleared at each new press.
    /// </summary>
    public static bool g_MouseMessageProcessed = false;

    Camera mCam;
    GameObject mPressed;
    GameObject mSelected;
    Vector2 mLastPos;

    void Update()
    {
        if (mCam == null) mCam = GetComponent<Camera>();
        if (mCam == null || !mCam.enabled) return;

        Vector2 pos = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            lastCamera = mCam;
            lastTouchPosition = pos;
            mLastPos = pos;
            g_MouseMessageProcessed = false;
            mPressed = Raycast(pos);

            if (mSelected != mPressed)
            {
                if (mSelected != null) mSelected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                mSelected = mPressed;
                if (mSelected != null) mSelected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
            if (mPressed != null) mPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (mPressed != null && Input.GetMouseButton(0))
        {
            Vector2 delta = pos - mLastPos;
            if (delta.x != 0f || delta.y != 0f)
            {
                lastCamera = mCam;
                lastTouchPosition = pos;
                mLastPos = pos;
                mPressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (mPressed != null && Input.GetMouseButtonUp(0))
        {
            lastCamera = mCam;
            lastTouchPosition = pos;
            GameObject go = mPressed;
            mPressed = null;
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (Raycast(pos) == go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Object whose collider is hit first under the screen position; the hit is kept in lastHit.
    /// </summary>
    GameObject Raycast(Vector2 pos)
    {
        Ray ray = mCam.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, mCam.farClipPlane - mCam.nearClipPlane, mCam.cullingMask))
        {
            lastHit = hit;
            return hit.collider.gameObject;
        }
        return null;
    }
}
