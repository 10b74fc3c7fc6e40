using UnityEngine;
using ObneTra;

/// <summary>
/// Attaching this script to an object and linking it to a panel will allow you to drag it around.
/// Similar to UIDraggablePanel, but doesn't actually contain any scroll view-related logic.
/// </summary>

public class MobTextTouch : IgnoreTimeScale
{
    public enum DragEffect
    {
        None,       // Applied immediately
        Momentum,   // Momentum-based
        MomentumAndSpring,   // Spring physics applied
    }

    /// <summary>
    /// Arrow sprites that show whether more text lies above or below the visible page.
    /// </summary>
    public UISprite     mUp;
    public UISprite     mDown;
    float               mFactor = 0.02f;
    int                 mPageSize;
    float               mContentSize;
    float               mGauge;
    float               mPitch;
    /// <summary>
    /// Target transform that will be dragged.
    /// </summary>

    public Transform target;

    /// <summary>
    /// Scale value applied to the drag delta. Set X or Y to 0 to disallow dragging in that direction.
    /// </summary>

    public Vector3 scale = Vector3.one;

    /// <summary>
    /// Restrict the drag to be within the panel's bounds.
    /// </summary>

    public bool restrictWithinPanel = true;

    /// <summary>
    /// Effect to apply when dragging.
    /// </summary>

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;

    /// <summary>
    /// How strong is the momentum-based dragging. Higher values mean the object will slide further after the drag finishes.
    /// </summary>

    public float momentumAmount = 35f;

    // Whether we are currently being dragged by the mouse
    bool mPressed = false;
    Vector3 mMomentum = Vector3.zero;
    float mScroll = 0f;
    Bounds mBounds;
    UIPanel mPanel;
    Plane mPlane;

    // Position of the cursor on the surface of the plane
    Vector3 mLastPos;

    /// <summary>
    /// Sizes the collider to the panel's clip rectangle so the whole visible area catches drags,
    /// and allows vertical dragging only.
    /// </summary>
    public void    Awake()
    {
        BoxCollider hColider = gameObject.GetComponent<BoxCollider>();
        if (hColider == null)
        {
            hColider = gameObject.AddComponent<BoxCollider>();
        }
        FindPanel();
        if (mPanel != null)
        {
            hColider.center = new Vector3(mPanel.clipRange.x, mPanel.clipRange.y, 0);
            hColider.size = new Vector3(mPanel.clipRange.z, mPanel.clipRange.w);
        }       
        // Zeroing x and z leaves vertical scrolling only.
        scale.x = 0;
        scale.z = 0;
        if (mPanel != null)
        {
            mPageSize = (int)mPanel.clipRange.w;
            mBounds = NGUIMath.CalculateRelativeWidgetBounds(mPanel.cachedTransform, target);
            // The content's top edge at load is the reference for how far the text has scrolled.
            mGauge = mBounds.max.y;
        }
        if (mDown != null && mUp != null)
        {
            mDown.enabled =  false;
            mUp.enabled = false; 
        }
    }       
    /// <summary>
    /// Find the panel responsible for this object.
    /// </summary>

    void FindPanel()
    {
        mPanel = (target != null) ? UIPanel.Find(target.transform, false) : null;
        if (mPanel == null) restrictWithinPanel = false;
    }

    /// <summary>
    /// Drag the object along the plane.
    /// </summary>

    void OnPress(bool pressed)
    {
        if (enabled && gameObject.active && target != null)
        {
            mPressed = pressed;
            if (pressed)
            {
                // Turns scene rotation off while the text is held and back on when released, so a
                // drag does not also turn the scene.
                UIManager.Instance.m_bSceneWhirl = false;
                // Store the necessary information for proper dragging
                if (restrictWithinPanel && mPanel == null) FindPanel();              
                mMomentum = Vector3.zero;
                mScroll = 0;

                // Disable the spring movement
                SpringPosition sp = target.GetComponent<SpringPosition>();
                if (sp != null) sp.enabled = false;

                mLastPos = UICamera.lastHit.point;
                Transform trans = UICamera.lastCamera.transform;
                // Drag movement is measured on a plane facing the panel through the touch point.
                mPlane = new Plane((mPanel != null) ? mPanel.cachedTransform.rotation * Vector3.back : trans.rotation * Vector3.back, mLastPos);
            }
            else if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
            {
                mPanel.ConstrainTargetToBounds(target, ref mBounds, false);
            }
            if (!mPressed)
            {
                UIManager.Instance.m_bSceneWhirl = true;
            }     		
        }
    }

    /// <summary>
    /// Drag the object along the plane.
    /// </summary>

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.active && target != null)
        {
            Ray ray = UICamera.lastCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            float dist = 0f;

            if (mPlane.Raycast(ray, out dist))
            {
                Vector3 currentPos = ray.GetPoint(dist);
                Vector3 offset = currentPos - mLastPos;
                mLastPos = currentPos;

                if (offset.x != 0f || offset.y != 0f)
                {
                    offset = target.InverseTransformDirection(offset);
                    offset.Scale(scale);
                    offset = target.TransformDirection(offset);
                }

                // Adjust the momentum
                mMomentum = Vector3.Lerp(mMomentum, offset * (realTimeDelta * momentumAmount), 0.5f);

                // Move the target
                if (restrictWithinPanel)
                {
                    Vector3 before = target.localPosition;
                    target.position += offset;
                    // Keeps the cached bounds in step with the move so the constraint check sees
                    // the new position.
                    mBounds.center = mBounds.center + (target.localPosition - before);

                    if (dragEffect != DragEffect.MomentumAndSpring && mPanel.clipping != UIDrawCall.Clipping.None &&
                        mPanel.ConstrainTargetToBounds(target, ref mBounds, true))
                    {
                        mMomentum = Vector3.zero;
                        mScroll = 0f;
                    }
                }
                else target.position += offset;
            }
        }
    }
    void LateUpdate()
    {
        // Bounds are measured again every frame because the text can change size after Awake.
        if (mPanel != null && target != null)
            mBounds = NGUIMath.CalculateRelativeWidgetBounds(mPanel.cachedTransform, target);
		mContentSize = mBounds.size.y;               
        float delta = UpdateRealTimeDelta();       
        // If the object should not be movable, do nothing
        if (target == null) return;


        // Apply momentum
        if (mPressed)
        {
            // Disable the spring movement
            SpringPosition sp = target.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
            mScroll = 0f;
        }
        else
        {
            mMomentum += scale * (-mScroll * 0.05f);
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);

            if (mMomentum.magnitude > 0.0001f)
            {
                if (mPanel == null)
                {
                    FindPanel();
                }
                if (mPanel != null)
                {
                    target.position += NGUIMath.SpringDampen(ref mMomentum, 9f, delta);

                    if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None &&
                        !mPanel.ConstrainTargetToBounds(target, ref mBounds, dragEffect == DragEffect.None))
                    {
                        SpringPosition sp = target.GetComponent<SpringPosition>();
                        if (sp != null) sp.enabled = false;
                    }
                }
            }
            else mScroll = 0f;
        }     
        if ( mDown != null && mUp!= null)
        {
            // Shows the down arrow when the content sits at its starting top and is taller than
            // one page.
            if ((int)mBounds.max.y == (int)mGauge && (mContentSize - mPageSize) > 0)
            {
                mDown.enabled = true; 
            }
            mPitch = Mathf.Abs(mGauge - target.localPosition.y);
            if (mBounds.max.y > mGauge)
            {
                if (mContentSize - mPageSize <= 0 )
                {
                    mDown.enabled = false;
                    mUp.enabled = false;
                }
                else
                {
                    // The down arrow hides once scrolled past the overflow and reappears only
                    // below it by 2% of a page, so it does not flicker at the end.
                    if (mPitch >= mContentSize - mPageSize)
                    {
                        mDown.enabled = false;
                    }
                    else if (mPitch < mContentSize - mPageSize - mPageSize * mFactor)
                    {
                        mDown.enabled = true;
                    }
                    // The up arrow appears after scrolling a quarter page, e.g. 100 units on a
                    // 400-unit page.
                    if (mPitch >= (mPageSize >> 2))
                    {
                        mUp.enabled = true;
                    }
                    else
                    {
                        mUp.enabled = false;
                    }
                }
            }            
        }
    }
}
