// Stand-in for NGUI's UIWidget: base of every drawable element (colour, depth, pivot, owning panel).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Material mMat;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mDepth = 0;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected bool mChanged = true;
    int mVisibleFlag = 1;

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; mChanged = true; } }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { if (mPivot != value) { mPivot = value; mChanged = true; } }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; mChanged = true; } }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { if (mMat != value) { mMat = value; mChanged = true; } }
    }

    /// <summary>
    /// 1 draws the widget, 0 hides it: a hidden widget leaves its panel's widget list and is never
    /// visible. UIPanel.HideWidgets sets this on whole hierarchies.
    /// </summary>
    public int visibleFlag
    {
        get { return mVisibleFlag; }
        set
        {
            if (mVisibleFlag == value) return;
            mVisibleFlag = value;
            if (value == 0)
            {
                if (mPanel != null) mPanel.RemoveWidget(this);
                mPanel = null;
            }
            else
            {
                MarkAsChanged();
            }
        }
    }

    public Transform cachedTransform
    {
        get { if (mTrans == null) mTrans = transform; return mTrans; }
    }

    /// <summary>
    /// Nearest UIPanel on this object or above it; null when there is none.
    /// </summary>
    public UIPanel panel
    {
        get { if (mPanel == null) CreatePanel(); return mPanel; }
    }

    /// <summary>
    /// Size of the widget in its own (scaled) space: 1 x 1 for sprites, textures are stretched by
    /// their transform's scale.
    /// </summary>
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    /// <summary>
    /// Offset of the widget's rectangle from its pivot, as fractions of its size: x is 0 (left
    /// pivot), -0.5 or -1 (right pivot); y is 0 (top pivot), 0.5 or 1 (bottom pivot).
    /// </summary>
    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;
            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
            return v;
        }
    }

    /// <summary>
    /// Flags the widget for a rebuild and registers it again with its panel.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        mChanged = true;
        if (mPanel != null)
        {
            if (mVisibleFlag != 0 && enabled && gameObject.activeInHierarchy) mPanel.AddWidget(this);
        }
        else
        {
            CreatePanel();
        }
    }

    /// <summary>
    /// Moves the widget to another panel when its parents changed.
    /// </summary>
    public void CheckParent()
    {
        UIPanel p = UIPanel.Find(cachedTransform, false);
        if (mPanel != p)
        {
            if (mPanel != null) mPanel.RemoveWidget(this);
            mPanel = null;
            CreatePanel();
        }
    }

    protected void CreatePanel()
    {
        if (mPanel != null || mVisibleFlag == 0 || !enabled || !gameObject.activeInHierarchy) return;
        mPanel = UIPanel.Find(cachedTransform, false);
        if (mPanel != null)
        {
            mPanel.AddWidget(this);
            mChanged = true;
        }
    }

    /// <summary>
    /// Rounds the scale to whole pixels and puts the position on a pixel (or half pixel for odd
    /// sizes with a centred pivot).
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 scale = cachedTransform.localScale;
        int width = Mathf.RoundToInt(scale.x);
        int height = Mathf.RoundToInt(scale.y);
        scale.x = width;
        scale.y = height;
        scale.z = 1f;

        Vector3 pos = cachedTransform.localPosition;
        pos.z = Mathf.RoundToInt(pos.z);

        if (width % 2 == 1 && (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom))
            pos.x = Mathf.Floor(pos.x) + 0.5f;
        else
            pos.x = Mathf.Round(pos.x);

        if (height % 2 == 1 && (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right))
            pos.y = Mathf.Ceil(pos.y) - 0.5f;
        else
            pos.y = Mathf.Round(pos.y);

        cachedTransform.localPosition = pos;
        cachedTransform.localScale = scale;
    }

    protected virtual void OnEnable()
    {
        mChanged = true;
    }

    protected virtual void Start()
    {
        CreatePanel();
    }

    protected virtual void Update()
    {
        if (mPanel == null) CreatePanel();
    }

    protected virtual void OnDisable()
    {
        if (mPanel != null) mPanel.RemoveWidget(this);
        mPanel = null;
    }

    protected virtual void OnDestroy()
    {
        if (mPanel != null) mPanel.RemoveWidget(this);
        mPanel = null;
    }
}
