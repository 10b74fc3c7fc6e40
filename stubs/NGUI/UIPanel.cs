// Stand-in for NGUI's UIPanel (project-modified): collects its widgets and answers clipping and visibility questions.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Window layer of the panel; UIManager puts each layer 300 units further towards the camera.
    /// </summary>
    public enum UiLayer
    {
        layer_normal,
    }

    public UiLayer layer = UiLayer.layer_normal;

    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    List<UIWidget> mWidgets = new List<UIWidget>();
    Transform mTrans;

    public Transform cachedTransform
    {
        get { if (mTrans == null) mTrans = transform; return mTrans; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>
    /// Clip rectangle in the panel's local space: x, y = centre, z, w = width, height (0 means the
    /// screen's size).
    /// </summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>
    /// Widgets currently drawn by this panel.
    /// </summary>
    public List<UIWidget> widgets
    {
        get { return mWidgets; }
    }

    public void AddWidget(UIWidget w)
    {
        if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w);
    }

    public void RemoveWidget(UIWidget w)
    {
        if (w != null) mWidgets.Remove(w);
    }

    /// <summary>
    /// Visible part of the clip rectangle (softness taken off for soft clipping), in local space.
    /// </summary>
    void GetClipArea(out Vector2 min, out Vector2 max)
    {
        Vector2 size = new Vector2(mClipRange.z, mClipRange.w);
        if (size.x == 0f) size.x = Screen.width;
        if (size.y == 0f) size.y = Screen.height;
        size *= 0.5f;

        min = new Vector2(mClipRange.x - size.x, mClipRange.y - size.y);
        max = new Vector2(mClipRange.x + size.x, mClipRange.y + size.y);

        if (mClipping == UIDrawCall.Clipping.SoftClip)
        {
            min.x += mClipSoftness.x;
            min.y += mClipSoftness.y;
            max.x -= mClipSoftness.x;
            max.y -= mClipSoftness.y;
        }
    }

    /// <summary>
    /// Whether the quad with corners a, b, c, d (panel-local space) overlaps the clip area. Without
    /// clipping everything is visible.
    /// </summary>
    public bool IsVisibleLocal(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        if (mClipping == UIDrawCall.Clipping.None) return true;

        Vector2 min;
        Vector2 max;
        GetClipArea(out min, out max);

        float minX = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x));
        float maxX = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
        float minY = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y));
        float maxY = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));

        if (maxX < min.x) return false;
        if (maxY < min.y) return false;
        if (minX > max.x) return false;
        if (minY > max.y) return false;
        return true;
    }

    /// <summary>
    /// Same test for corners given in world space.
    /// </summary>
    public bool IsVisible(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        Transform t = cachedTransform;
        return IsVisibleLocal(t.InverseTransformPoint(a), t.InverseTransformPoint(b),
            t.InverseTransformPoint(c), t.InverseTransformPoint(d));
    }

    /// <summary>
    /// A widget is visible when it is enabled, active, not hidden, not fully transparent and its
    /// rectangle overlaps the clip area.
    /// </summary>
    public bool IsVisible(UIWidget w)
    {
        if (w == null || !w.enabled || !w.gameObject.activeInHierarchy || w.visibleFlag == 0) return false;
        if (w.color.a < 0.001f) return false;
        if (mClipping == UIDrawCall.Clipping.None) return true;

        Vector2 size = w.relativeSize;
        Vector2 a = Vector2.Scale(w.pivotOffset, size);
        Vector2 b = a;
        a.x += size.x;
        a.y -= size.y;

        Transform wt = w.cachedTransform;
        Vector3 v0 = wt.TransformPoint(a);
        Vector3 v1 = wt.TransformPoint(new Vector2(a.x, b.y));
        Vector3 v2 = wt.TransformPoint(new Vector2(b.x, a.y));
        Vector3 v3 = wt.TransformPoint(b);
        return IsVisible(v0, v1, v2, v3);
    }

    /// <summary>
    /// Offset that brings the rectangle (min, max), in panel space, inside the clip area.
    /// </summary>
    Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 minArea;
        Vector2 maxArea;
        GetClipArea(out minArea, out maxArea);
        return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
    }

    /// <summary>
    /// Moves target so that targetBounds (panel space) stays inside the clip area: at once, or by
    /// starting a SpringPosition. Returns whether a move was needed.
    /// </summary>
    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        Vector3 offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
        if (offset.magnitude <= 0f) return false;

        if (immediate)
        {
            target.localPosition += offset;
            targetBounds.center += offset;
            SpringPosition sp = target.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }
        else
        {
            SpringPosition sp = SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
            sp.ignoreTimeScale = true;
            sp.worldSpace = false;
        }
        return true;
    }

    /// <summary>
    /// Nearest panel on trans or one of its parents. With createIfMissing a panel is added to the
    /// top-most parent when none exists.
    /// </summary>
    public static UIPanel Find(Transform trans, bool createIfMissing)
    {
        Transform origin = trans;
        UIPanel panel = null;

        while (trans != null)
        {
            panel = trans.GetComponent<UIPanel>();
            if (panel != null || trans.parent == null) break;
            trans = trans.parent;
        }

        if (createIfMissing && panel == null && trans != null && trans != origin)
            panel = trans.gameObject.AddComponent<UIPanel>();
        return panel;
    }

    /// <summary>
    /// Hides (visibleFlag 0) or shows again (visibleFlag 1) every widget under go, active or not.
    /// </summary>
    public static void HideWidgets(GameObject go, bool hide)
    {
        if (go == null) return;
        UIWidget[] list = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget w in list)
        {
            w.visibleFlag = hide ? 0 : 1;
        }
    }
}
