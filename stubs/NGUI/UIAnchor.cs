// Stand-in for NGUI's UIAnchor: keeps an object on a side or corner of the UI camera's screen rectangle.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        TopRight,
        Bottom,
        Center,
    }

    public Camera uiCamera;
    public Side side = Side.Center;

    /// <summary>
    /// Moves the object to the anchored screen point at its current depth in front of the camera.
    /// </summary>
    void Update()
    {
        if (uiCamera == null) return;

        Rect rect = uiCamera.pixelRect;
        Vector3 v = new Vector3((rect.xMin + rect.xMax) * 0.5f, (rect.yMin + rect.yMax) * 0.5f, 0f);

        if (side == Side.TopRight) v.x = rect.xMax;
        else if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft) v.x = rect.xMin;

        if (side == Side.TopRight || side == Side.TopLeft) v.y = rect.yMax;
        else if (side == Side.Bottom || side == Side.BottomLeft) v.y = rect.yMin;

        v.x = Mathf.Round(v.x);
        v.y = Mathf.Round(v.y);

        Transform t = transform;
        v.z = uiCamera.WorldToScreenPoint(t.position).z;
        v = uiCamera.ScreenToWorldPoint(v);
        if (t.position != v) t.position = v;
    }
}
