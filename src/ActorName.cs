/*
 * Keeps a name label floating on screen above a target object and removes the label once the
 * target is gone. Each frame, unless the label belongs to a fighter, its visibility follows the UI
 * manager's show-name switch. While a target is set and the label is enabled, a point above the
 * target is projected through the active camera and the label moves there. Awake resets target and
 * isFighter, so both must be set after the component has awoken.
 */
using UnityEngine;
using ObneTra;

public class ActorName : MonoBehaviour
{
    GameObject mTarget;
    FightRender mFightRender;
    bool mIsFighter;

	UILabel mLabel;
	
    Vector3 mLastPosition;
    public ActorName()
    {
	
    }
    public GameObject target
    {
        get
        {
            return mTarget;
        }
        set
        {
            mTarget = value;
        }
    }

    public bool isFighter
    {
        get { return mIsFighter; }
        set { mIsFighter = value; }
    }
    void Awake()
    {
        mTarget = null;
        mIsFighter = false;
		mLabel = gameObject.GetComponent<UILabel>() as UILabel;
        mFightRender = GameClient.Instance.MyDungeon.m_FightRender;
    }

    void Update()
    {
        // Fighter labels keep whatever enabled state they were given; all other labels follow the
        // global name toggle.
        if(!mIsFighter)
        {
            if(true == UIManager.Instance.mIsShowRoleName)
            {
                if(!mLabel.enabled)
                {
                    mLabel.enabled = true;
                }
            }
            else
            {
                if (mLabel.enabled)
                {
                    mLabel.enabled = false;
                }
            }
            
        }

        if(mTarget != null)
        {
            if (mLabel.enabled)
            {
                Vector3 tmpPos = mTarget.transform.position;
                Camera cur3DCamera = null;
                float localY = 0.0f;
                // During a fight the fight camera is used and the label is raised by 24 more
                // units.
                if (mFightRender.FightState != FightRender.enFightState.ef_nothing)
                {
                    cur3DCamera = mFightRender.CurFightCamera;
                    localY += 24.0f;
                }
                else
                {
                    cur3DCamera = Camera.mainCamera;
                }

                if (cur3DCamera)
                {
                    // In 3D mode the offset is the actor's own height, so the target needs an
                    // Actor in its hierarchy; in 2D it is a fixed 160 units.
                    if (GameClient.Instance.isGame3D)
                    {
                        Actor actor = mTarget.GetComponentInChildren<Actor>() as Actor;
                        tmpPos.y += actor.height;
                    }
                    else
                    {
                        tmpPos.y += 160.0f;
                    }
                    // WorldToScreenPoint returns pixels from the bottom-left corner, with z as the
                    // distance in front of the camera.
                    Vector3 npos = cur3DCamera.WorldToScreenPoint(tmpPos);
                    npos.x *= UIManager.Instance.UICamera.orthographicSize;
                    npos.y *= UIManager.Instance.UICamera.orthographicSize;
                    int pos = (int)npos.x;
                    int pos2 = (int)npos.y;
                    int depth = (int)npos.z;

                    int lastx = (int)mLastPosition.x;
                    int lasty = (int)mLastPosition.y;
                    int lastdepth = (int)mLastPosition.x;

                    // The coordinates are compared as truncated ints, so sub-pixel motion does not
                    // move the label.
                    if (lastx != pos || lasty != pos2 || lastdepth != depth)
                    {
                        mLastPosition = npos;
                        // A negative z means the point is behind the camera, so the label is
                        // parked off screen at (-3000, -3000).
                        if(npos.z >= 0.0f)
                        {
                            // Shifts the origin to the screen centre. For example, with a UI ortho
                            // size of 1, a point at (400, 300) on an 800x600 screen becomes (0, 0
                            // + localY).
                            gameObject.transform.localPosition = new Vector3(npos.x - Global.screenWidth / 2.0f, npos.y - Global.screenHeight / 2.0f + localY, 20);
                            
                            UILabel label = gameObject.GetComponent<UILabel>() as UILabel;
                            label.MakePixelPerfect();
                        }
                        else
                        {
                            gameObject.transform.localPosition = new Vector3(-3000, -3000, 20);
                        }
                    }
                }
            }
            
        }
        else
        {
            // Unity's == treats a destroyed target as null, so the label removes itself once its
            // target is destroyed.
            if (this != null && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
