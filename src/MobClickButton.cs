/*
 * Two UI components for paged screens. MobUIClickButton tints its child sprite when pressed or
 * disabled, plays a click sound, and reports clicks to GuidProcesser and to mSendMessageObj.
 * MobUIDrag slides mMoveObject sideways between fixed page slots and snaps it to the nearest slot
 * after release. When a button is dragged, it passes OnDrag up to its ancestors that have a
 * BoxCollider. Once MobUIDrag sets UICamera.g_MouseMessageProcessed, that ancestor becomes the
 * shared lock target, and releasing the button goes to the ancestor instead of clicking. Button
 * presses are also forwarded to the nearest MobUIDrag ancestor, which pauses snapping while held.
 */
using System.Collections.Generic;
using ObneTra;
using UnityEngine;

public class MobUIClickButton : MonoBehaviour
{
	public bool m_bSelected;
	/// <summary>
	/// Shared by every button: OnDrag sets it to the ancestor that took the drag, and each press
	/// down clears it; while it is set, neither OnClick nor a release clicks.
	/// </summary>
	private static GameObject mlockTarget;
	public bool m_bWhiteColor = true;
	public UISprite mSprite;
	public Color mOrgColor = Color.white;
	public GameObject mSendMessageObj;
	/// <summary>
	/// Count of fixed steps still blocking OnClick: OnClick sets it to 2 and FixedUpdate lowers it.
	/// </summary>
	private int mBtnEnable;
	public bool mClickEnabled = true;
	public int mNumber = -1;
	public bool mBagLock;
	public Item mItem;
	public bool mCanDrag = true;

	/// <summary>
	/// AutoAdjust runs first, so a collider it adds is switched to match mClickEnabled before the
	/// subclass hook OnAwake runs.
	/// </summary>
	void Awake()
	{
		AutoAdjust();
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		if (bc != null)
			gameObject.GetComponent<BoxCollider>().enabled = mClickEnabled;
		OnAwake();
	}

	public virtual void OnAwake()
	{
		
	}
	/// <summary>
	/// Undoes a gray tint left by a press or drag, but only for clickable buttons; disabled ones
	/// stay gray.
	/// </summary>
	void OnEnable()
	{
		if (mSprite != null && mClickEnabled)
		{
			mSprite.color = mOrgColor;
		}
	}
	void OnDisable()
	{
		// Makes the next AutoAdjust capture the sprite's current color again as mOrgColor.
		m_bWhiteColor = true;
	}

	void AutoAdjust()
	{
		mSprite = gameObject.GetComponentInChildren<UISprite>();
		if (m_bWhiteColor && mSprite != null)
			mOrgColor = mSprite.color;
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		// A collider is added only if none exists and a sprite was found. It is one unit square,
		// shifted half a unit away from the pivot side: a BottomLeft pivot gives center (0.5, 0.5,
		// 0), so the box spans 0 to 1 on both local axes, while a Center pivot keeps (0, 0, 0).
		if (  bc == null && mSprite != null)
		{
			bc = gameObject.AddComponent<BoxCollider>();
			float x = 0.0f,y = 0.0f;
			if(mSprite.pivot == UIWidget.Pivot.BottomLeft || mSprite.pivot == UIWidget.Pivot.Left||mSprite.pivot==UIWidget.Pivot.TopLeft)
				x = 0.5f;
			else if(mSprite.pivot == UIWidget.Pivot.BottomRight || mSprite.pivot == UIWidget.Pivot.Right || mSprite.pivot == UIWidget.Pivot.TopRight)
				x = -0.5f;
			if(mSprite.pivot == UIWidget.Pivot.BottomLeft || mSprite.pivot == UIWidget.Pivot.BottomRight || mSprite.pivot == UIWidget.Pivot.Bottom)
				y = 0.5f;
			else if(mSprite.pivot == UIWidget.Pivot.Top || mSprite.pivot == UIWidget.Pivot.TopLeft || mSprite.pivot == UIWidget.Pivot.TopRight)
				y = -0.5f;
			bc.center = new Vector3(x,y,0);
			bc.size = Vector3.one;
		}
	}
	/// <summary>
	/// Changes clickability and the collider without tinting the sprite, and without skipping an
	/// unchanged value.
	/// </summary>
	public bool clickEnabledNoColorChange
	{
		set
		{
			mClickEnabled = value;
			BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			if (bc != null)
				gameObject.GetComponent<BoxCollider>().enabled = mClickEnabled;
		}
	}
	public bool clickEnabled
	{
		set
		{
			// Returning on an unchanged value keeps a press tint from being overwritten.
			if (mClickEnabled == value)
				return;
			mClickEnabled = value; 
			// Retries the sprite lookup, which matters if this runs before Awake. The collider is
			// switched only when a sprite exists, so a sprite-less button keeps its collider
			// state.
			if (mSprite == null) AutoAdjust();
			if (mSprite != null)
			{
				if (!mClickEnabled)
				{
					// Gray replaces only the RGB channels; alpha is kept.
					mSprite.color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, mSprite.color.a);
				}
				else
					mSprite.color = mOrgColor;
				BoxCollider bc = gameObject.GetComponent<BoxCollider>();
				if (bc != null)
					gameObject.GetComponent<BoxCollider>().enabled = mClickEnabled;
			}
		}
		get
		{
			return mClickEnabled;
		}
	}
	/// <summary>
	/// On losing selection, if mSendMessageObj is set and the widget is visible in its panel, tells
	/// the mouse item to run DisActiveLabel; RequireReceiver makes Unity log an error if nothing
	/// handles it.
	/// </summary>
	void OnSelect(bool bsel)
	{
		if (mClickEnabled == false)
			return;
		if (mSendMessageObj && !bsel)
		{
			UIWidget gameWidget = gameObject.GetComponent<UIWidget>();
			if (gameWidget != null)
			{
				if (gameWidget.panel != null)
				{
					if (!gameWidget.panel.IsVisible(gameWidget))
						return;
				}
			}
			UIManager.Instance.mMouseItem.SendMessage("DisActiveLabel", SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// Each ancestor with a BoxCollider gets the drag, going upward until one marks
	/// g_MouseMessageProcessed, as MobUIDrag.OnDrag does. The first time, that ancestor becomes the
	/// lock target, this button turns gray, and the ancestor gets OnPress(true) so it acts as
	/// pressed.
	/// </summary>
	void  OnDrag(Vector2 delta)
	{
		if (mCanDrag == false)
			return;
		UIWidget gameWidget = gameObject.GetComponent<UIWidget>();
		if (gameWidget != null)
		{
			if (gameWidget.panel != null)
			{
				if (!gameWidget.panel.IsVisible(gameWidget))
					return;
			}
		}
		for (Transform tArent = transform.parent; tArent; tArent = tArent.parent)
		{
			if (tArent.gameObject.GetComponent<BoxCollider>() != null)
			{
				tArent.gameObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
				if (UICamera.g_MouseMessageProcessed == true)
				{
					if (mlockTarget == null)
					{
						mlockTarget = tArent.gameObject;
						SetSelColor(false);
						mlockTarget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					}
					// Stops at the handling ancestor even when the lock was already taken, so
					// higher ancestors never see the drag.
					break;
				}
			}
		}
	}
	void  OnClick()
	{
		// Only a press that was not taken over by a drag clicks, since OnDrag sets mlockTarget,
		// and only a button without a sprite, whose release in OnPress did not click already.
		// A real click then blocks further clicks until FixedUpdate has counted mBtnEnable down
		// from 2 to 0, so two fixed steps must pass.
		if (mBtnEnable <= 0 && mClickEnabled && mSendMessageObj && !mlockTarget && !mSprite)
		{
			OnRealClick();
			mBtnEnable = 2;
		}
	}
	void FixedUpdate()
	{
		if (mBtnEnable > 0)
			mBtnEnable--;
	}
	/// <summary>
	/// Ignores widgets their panel reports as not visible, such as ones clipped out. It posts
	/// button_clicked under this object's name before handing this gameObject to mSendMessageObj's
	/// OnGetChildrenMessage.
	/// </summary>
	void OnRealClick()
	{
		if (gameObject == null) {
			return;
		}
		UIWidget gameWidget = gameObject.GetComponent<UIWidget>();
		if (gameWidget != null)
		{
			if (gameWidget.panel != null)
			{
				if (!gameWidget.panel.IsVisible(gameWidget))
					return;
			}
		}
		GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.button_clicked, gameObject.name, gameObject);
		if (mSendMessageObj != null)
		{
			mSendMessageObj.SendMessage("OnGetChildrenMessage", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Needs mSprite to be set. Swaps RGB to gray or white and keeps alpha.
	/// </summary>
	public void SetSelColor(bool bSel)
	{
		if (!bSel)
			mSprite.color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, mSprite.color.a);
        else
            mSprite.color = new Color(Color.white.r, Color.white.g, Color.white.b, mSprite.color.a);
	}
	void OnPress(bool isDown)
	{
		if (isDown)
		{
			// Each new press starts with no lock, so an earlier drag cannot block this click.
			mlockTarget = null;
		}
		MobUIDrag dragObj = null;
		// The nearest MobUIDrag ancestor is looked up only while the button is clickable, so a
		// disabled button forwards no press.
		for (Transform tArent = transform.parent; mClickEnabled && tArent; tArent = tArent.parent)
		{
			dragObj = tArent.gameObject.GetComponent<MobUIDrag>();
			if (dragObj != null)
				break;
		}
		if (mClickEnabled && mSprite != null)
		{
			if (isDown)
			{
				// Color.gray also sets alpha to 1, unlike the release branch, which keeps alpha.
				mSprite.color = Color.gray;
				UIManager.Instance.m_bSceneWhirl = false;
				// With a hidden sprite, this return also skips the press forward to the drag
				// ancestor at the end.
				if (!mSprite.enabled)
					return;
				if (MusicManager.Instance.IsMusicOn && UIManager.Instance.mClickAudio != null && UIManager.Instance.mClickAudio.clip != null)
				{
					UIManager.Instance.mClickAudio.Play();
				}
			}
			else
			{
				mSprite.color = new Color(mOrgColor.r, mOrgColor.g, mOrgColor.b, mSprite.color.a);
				UIManager.Instance.m_bSceneWhirl = true;
				// Leaves MobTipsUI open when the released button has one of these names; any other
				// release closes it if visible.
				if (name != "0equipbtn" && name != "1unequipbtn" && name != "2upgradebtn" && name != "3combinebtn" && name != "4changebtn" && name != "5sellbtn" && name != "6destroybtn" && name != "7cancelbtn" && name != "8usebtn" && name != "9challengebtn" && name != "10buybtn")
				{
					if (UIManager.Instance.isVisible("MobTipsUI"))
					{
						UIManager.Instance.CloseUi("MobTipsUI");
					}
				}
				// A button with a sprite clicks here on release, because OnClick acts only for
				// sprite-less buttons.
				if (mlockTarget == null)
				{
					OnRealClick();
				}
				else if (mlockTarget != null && mlockTarget != gameObject)
				{
					Global.DebugLog("mlockTarget!=null && mlockTarget!=gameObject" + mlockTarget.name);
					mlockTarget.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// The pager learns about press and release even when a child button received them.
		if (dragObj != null)
			dragObj.gameObject.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Pages are slots along x. Slot i, from 1 to mPageNum, sits at mLeftPosx + (i-1)*mPageLength. Page
/// numbers count from the right, so slot mPageNum is page 0.
/// </summary>
public class MobUIDrag : MonoBehaviour {
	public float mLeftPosx;
    public int mPageLength;
    public int mPageNum = 2;
	public bool mIsMoveSelf;
	public GameObject mMoveObject;
    public GameObject mOnPressSendMsgObj;
    public GameObject mOnChangeSendMsgObj;
    public GameObject mDots;

    /// <summary>
    /// Slot that a page button asked to glide to, or -1 when none is pending.
    /// </summary>
    private int mIsBtnMove = -1;
    private bool mIsPress;
    private float mRightPosx;
    private BoxCollider mCollider;
    /// <summary>
    /// Allows Update to snap to a slot; it is set at Awake and on each release.
    /// </summary>
    private bool mIsUpdate;
    public int mCurPageNumber;
    private UIPanel mPanel;
    private Vector3 mPosition;
    /// <summary>
    /// Maps dot index, from 1 up to the page count, to its sprite.
    /// </summary>
    private Dictionary<int, UISprite> mDotSprDict = new Dictionary<int, UISprite>();

    void Awake()
    {
        mIsPress = false;
        mIsUpdate = true;
        mCurPageNumber = 0;
        mRightPosx = (mPageLength * (mPageNum-1)) + mLeftPosx;

		// The component moves its own object when mIsMoveSelf is set or no object was given.
		if (mIsMoveSelf || mMoveObject == null)
            mMoveObject = gameObject;
        // With a UIPanel, the collider covers the clip rect (x, y as center, z, w as size), the
        // page length becomes the clip width, and the bounds are recomputed. Without one,
        // inspector values stay and mCollider remains null.
        mPanel = gameObject.GetComponent<UIPanel>();
        if (mPanel != null)
        {
			BoxCollider dC = gameObject.GetComponent<BoxCollider>();
			if (dC == null)
			{
                dC = gameObject.AddComponent<BoxCollider>();
                dC.size = new Vector3(mPanel.clipRange.z, mPanel.clipRange.w, 1);
                dC.center = new Vector3(mPanel.clipRange.x, mPanel.clipRange.y, 0);
			}
            mCollider = dC;
            mPageLength = (int)(mPanel.clipRange.z);
            UpdateDragParams();
        }
    }

    /// <summary>
    /// Widens the collider to twice the width of all pages, for example 400 * 3 * 2 = 2400;
    /// mCollider must exist, which needs a UIPanel.
    /// </summary>
    public void SetCollider(float posx)
    {
        Vector3 size = mCollider.size;
        mCollider.size = new Vector3(mPageLength * mPageNum * 2, size.y, size.z);
    }

    /// <summary>
    /// The right bound always comes out as 0. For length 400 and 3 pages, left is -800 and right is
    /// 0.
    /// </summary>
    public void UpdateDragParams()
    {
        mLeftPosx = mPageLength * (1 - mPageNum);
        mRightPosx = (mPageLength * (mPageNum-1)) + mLeftPosx;
      
        CheckCollider();
    }

    public void UpdateCurSlot(int pageNum)
    {
        if (mDots == null)
            return;
        // The dictionary is replaced first, so without a template no dots stay registered.
        mDotSprDict = new Dictionary<int, UISprite>();
        UISprite[] sprites = mDots.GetComponentsInChildren<UISprite>();
        UISprite templet = null;
        for (int i = 0; i < sprites.Length; ++i)
        {
            // Every child named "dot" is reset and moved, and the last one found becomes the
            // template; all other sprites are destroyed.
            if (sprites[i].name == "dot")
            {
                templet = sprites[i];
                templet.spriteName = "pagesmall";
                mDotSprDict[1] = templet;
                mPosition = templet.transform.localPosition;
                // Integer division centers the row: 4 pages put the template at -60 and clones at
                // -30, 0 and 30; 3 pages give -30, 0 and 30.
                templet.transform.localPosition = new Vector3(0 - (30 * (pageNum / 2)), mPosition.y, mPosition.z);
                mPosition = templet.transform.localPosition;
            }
            else
                Destroy(sprites[i].gameObject);
        }

        if (templet == null)
            return;
        if (pageNum > 1)
        {
            for (int j = 2; j < pageNum+1; ++j)
            {
                GameObject dot = AddChildFromTemplate(templet.gameObject, "dot" + j.ToString());
                dot.transform.localPosition = new Vector3(mPosition.x + (30 * (j - 1)), mPosition.y, mPosition.z);
                mDotSprDict[j] = dot.GetComponent<UISprite>();
            }
        }
    }


	private GameObject AddChildFromTemplate(GameObject template, string sname = null)
	{
		GameObject child = Instantiate(template) as GameObject;
		child.SetActiveRecursively(true);
		if (sname != null)
			child.name = sname;
		
		// We don't want the tile to move around in the parent space. Only its own.
		Vector3 pos = child.transform.localPosition;
		Vector3 scale = child.transform.localScale;
		// Reparenting in Unity keeps the world position, so the saved local values are written
		// back afterward.
		child.transform.parent = template.transform.parent;
		child.transform.localPosition = pos;
		child.transform.localScale = scale;
		return child;
	}

    /// <summary>
    /// The dot keyed num becomes "pagebig" and every other dot "pagesmall"; a num with no key
    /// leaves all of them small.
    /// </summary>
    public void ChangeDots(int num)
    {
        if (mDots == null)
            return;
        foreach (int key in mDotSprDict.Keys)
        {
            if(key == num)
                mDotSprDict[key].spriteName = "pagebig";
            else
                mDotSprDict[key].spriteName = "pagesmall";
        }
    }
	/// <summary>
	/// While pressed, Update neither snaps nor runs button glides. A button's OnDrag can also send
	/// OnPress(true) here.
	/// </summary>
	void OnPress(bool isPress)
	{
		if (isPress)
		{
            UIManager.Instance.m_bSceneWhirl = false;
            UIManager.Instance.CloseUi("MobTipsUI");
            mIsPress = true;
		}
		else{
            UIManager.Instance.m_bSceneWhirl = true;
			mIsPress = false;
			mIsUpdate = true;
		}
        if (mOnPressSendMsgObj != null)
        {
            mOnPressSendMsgObj.SendMessage("OnPressFunc", isPress, SendMessageOptions.DontRequireReceiver);
        }
	}
	/// <summary>
	/// The drag is scaled by the camera's orthographic size and 1.5, so delta.x 10 at size 1 moves
	/// 15 units. Nothing limits the position; snapping pulls it back after release. Setting the
	/// flag is what makes a child button lock onto this object.
	/// </summary>
	void  OnDrag (Vector2 delta) 
	{
        delta.x *= UIManager.Instance.UICamera.orthographicSize;
        delta.y *= UIManager.Instance.UICamera.orthographicSize;
        float posx = mMoveObject.transform.localPosition.x + delta.x * 1.5f;
        mMoveObject.transform.localPosition = new Vector3(posx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        UICamera.g_MouseMessageProcessed = true;
	}

	/// <summary>
	/// Lets other objects set the pressed state through SendMessage.
	/// </summary>
	void IsPress(bool isPress)
	{
		mIsPress = isPress;
	}
	public void CheckCollider()
	{
		
	}
	/// <summary>
	/// Jumps straight to mRightPosx - nPage*mPageLength with no glide; with right 0 and length 400,
	/// nPage 1 lands at -400.
	/// </summary>
	public void SetRolePosition(int nPage)
	{
        ChangeDots(nPage);
        float posx = mRightPosx - nPage * mPageLength;
        mMoveObject.transform.localPosition = new Vector3(posx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        CheckCollider();
        mCurPageNumber = nPage;
        if (mOnChangeSendMsgObj != null)
        {
            mOnChangeSendMsgObj.SendMessage("OnChangeFunc", gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}


	/// <summary>
	/// Takes one step of at most 50 units toward slot nPage and is called every frame by Update
	/// until it arrives. With 3 pages of 400, slot 2 targets -400: from -330 it moves to -380, then
	/// snaps to -400. It lights dot 2 and sets page 1.
	/// </summary>
	public void ChangeRolePosition(int nPage)
	{
        ChangeDots(mPageNum - nPage + 1);

        float curposx = mMoveObject.transform.localPosition.x;
        float toposx = mLeftPosx + ((nPage - 1) * mPageLength);
        if (curposx < toposx)
        {
            if (curposx + 50 >= toposx)
            {
                mMoveObject.transform.localPosition = new Vector3(toposx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
                CheckCollider();
            }
            else    
                mMoveObject.transform.localPosition = new Vector3(curposx + 50, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        }
        else if (curposx > toposx)
        {
            if (curposx - 50 <= toposx)
            {
                mMoveObject.transform.localPosition = new Vector3(toposx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
				CheckCollider();
            }
            else
                mMoveObject.transform.localPosition = new Vector3(curposx - 50, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        }
        // The page number and OnChangeFunc update on every step, before arrival.
        mCurPageNumber = mPageNum - nPage;
        if (mOnChangeSendMsgObj != null)
        {
            mOnChangeSendMsgObj.SendMessage("OnChangeFunc", gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}

    public void ChangeRolePositionByBtn(int nPage)
    {
        ChangeDots(mPageNum - nPage + 1);

        float curposx = mMoveObject.transform.localPosition.x;
        float toposx = mLeftPosx + ((nPage - 1) * mPageLength);
        if (curposx < toposx)
        {
            if (curposx + 50 >= toposx)
            {
                mMoveObject.transform.localPosition = new Vector3(toposx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
                CheckCollider();
                // Only a step that lands on the target clears the pending button glide.
                mIsBtnMove = -1;
            }
            else
                mMoveObject.transform.localPosition = new Vector3(curposx + 50, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        }
        else if (curposx > toposx)
        {
            if (curposx - 50 <= toposx)
            {
                mMoveObject.transform.localPosition = new Vector3(toposx, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
                CheckCollider();
                mIsBtnMove = -1;
            }
            else
                mMoveObject.transform.localPosition = new Vector3(curposx - 50, mMoveObject.transform.localPosition.y, mMoveObject.transform.localPosition.z);
        }
        mCurPageNumber = mPageNum - nPage;
        if (mOnChangeSendMsgObj != null)
        {
            mOnChangeSendMsgObj.SendMessage("OnChangeFunc", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }


    /// <summary>
    /// Converts a page to a slot: with 3 pages at page 0, next targets slot 2; at page 1, previous
    /// targets slot 3. Requests past the first or last page are ignored.
    /// </summary>
    public void OnClickChangePage(bool isNext)
    {
        if (isNext)
        {
            if (mCurPageNumber >= (mPageNum - 1))
                return;
            mIsBtnMove = mPageNum - mCurPageNumber - 1;
        }
        else
        {
            if (mCurPageNumber <= 0)
                return;
            mIsBtnMove = mPageNum - mCurPageNumber + 1;
        }
    }

	void  Update (){
		if(!mIsPress)
		{
            // A pending button glide takes priority over snapping to the nearest slot.
            if (mIsBtnMove >= 0)
            {
                ChangeRolePositionByBtn(mIsBtnMove);
            }
            else if (mIsUpdate)
            {
                float posx = mMoveObject.transform.localPosition.x;
                for (int i = 1; i <= mPageNum; ++i)
                {
                    if (i == mPageNum && posx > mRightPosx)
                    {
                        ChangeRolePosition(i);
                        break;
                    }
                    else if (i == 1 && posx < mLeftPosx)
                    {
                        ChangeRolePosition(i);
                        break;
                    }
                    else if (posx < (mLeftPosx + ((i - 1) * mPageLength) + mPageLength/2) && posx > (mLeftPosx + ((i - 1) * mPageLength) - mPageLength/2))
                    {
                        ChangeRolePosition(i);
                        break;
                    }
                }
            }
		}
	}
}
