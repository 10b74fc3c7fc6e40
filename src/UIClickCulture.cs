/*
 * Role slot behaviour for the training panel. Hovering sends OnSelectRole to mSendMsgObj with this
 * object, and the hover state toggles UIManager's m_bSceneWhirl. While active, each frame the
 * board and head are scaled up by 1.1 when selected, or restored otherwise.
 */
using UnityEngine;
using ObneTra;

public class UIClickCulture : MonoBehaviour
{
    public UILabel mName;
    public UISprite mHead;
    public GameObject mSendMsgObj;

    private UISprite mHeadImg;

    public bool mIsActive;
    public bool mIsSel;
    public int mRoleIndex;

    Vector3 mOrgBoardScale;
    Vector3 mOrgHeadScale;


    void Awake()
    {
        // Searches the parent's children, so the head sprite is a sibling under the same slot.
        UISprite[] objs = gameObject.transform.parent.GetComponentsInChildren<UISprite>();
        foreach(UISprite obj in objs)
        {
            if(obj.name == "head")
            {
                mHeadImg = obj;
            }
        }
        mOrgBoardScale = gameObject.transform.localScale;
        // The head's normal scale is fixed at 64 by 64; selected, it becomes 70.4 by 70.4.
        mOrgHeadScale = new Vector3(64,64,1);
        // Starts with no role; InitCultureUi assigns the index when filling slots.
        mRoleIndex = -1;
    }

    void OnHover(bool isHover)
    {
        if (isHover)
        {
            mSendMsgObj.SendMessage("OnSelectRole", gameObject);
            // The scene whirl flag is off while the pointer is over a slot and back on when it
            // leaves.
            UIManager.Instance.m_bSceneWhirl = false;
            
        }
        else
        {
            UIManager.Instance.m_bSceneWhirl = true;
        }
    }

    public void OnSelect(bool isSelect)
    {
        mIsSel = isSelect;
        mName.enabled = isSelect;
    }

    void Update()
    {
        if (mIsActive)
        {
            if (mIsSel)
            {
                // Scales are recomputed from the stored originals every frame, so they never
                // compound.
                gameObject.transform.localScale = new Vector3(mOrgBoardScale.x * 1.1f, mOrgBoardScale.y * 1.1f, 1);
                mHeadImg.transform.localScale = new Vector3(mOrgHeadScale.x * 1.1f, mOrgHeadScale.y * 1.1f, 1);
                mName.MakePixelPerfect();
            }
            else
            {
                gameObject.transform.localScale = mOrgBoardScale;
                mHeadImg.transform.localScale = mOrgHeadScale;
                mName.MakePixelPerfect();
            }

            
        }

    }
}
