/*
 * Turns drags on a clipped UIPanel into paged scrolling of mTarget along one axis. Awake fits a
 * box collider to the clip area and takes the page size from its width or height. OnDrag moves the
 * target with the pointer; on release OnPress measures the flick speed, picks a page and springs
 * the target there with SpringPosition, and SwitchToNextPage moves by a page count from code. Page
 * changes call UpdateCurSlot, which rebuilds the page dots in pageSlot, toggles the up and down
 * prompts and posts a page-switched event, and mSendMsgObj receives OnPageChanged and
 * OnTauchPressDown.
 */
using UnityEngine;

public class MobUITauch : MonoBehaviour {
	public enum enDirection
	{
		ed_horizontal = 0,
		ed_vertical,
	}
	
	public enDirection mDirection = enDirection.ed_horizontal;
	
	/// <summary>
	/// Pixel size of one page; stays 1 when there is no UIPanel.
	/// </summary>
	private int mPageSize = 1;
	/// <summary>
	/// Signed index: horizontal pages run 0, -1, -2 as the target moves left, vertical pages 0, 1,
	/// 2.
	/// </summary>
	private int mCurPageIndex = 0;
	public int mPageCount = 1;
	
	private Vector3 mLastPos = Vector3.zero;
	private float mLastTm = 0f;

	public GameObject mTarget;
	private float mTauchSpeed = 0f;
	private float mspeed = 20;
	
	private Vector3 mTargetPos = Vector3.zero;
	/// <summary>
	/// Target position at Awake, the origin of page 0; page offsets are added to it.
	/// </summary>
	private Vector3 mOrgPos = Vector3.zero;
	private bool mPressed = false;
	
	public UIGrid pageSlot;
	public bool	OnlyDrag = false;
	public GameObject mSendMsgObj;

	void Awake()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			BoxCollider box= gameObject.GetComponent<BoxCollider>();
			
			if(box == null)
			{
				box = gameObject.AddComponent<BoxCollider>();
					
				box.center = new Vector3(0,0,1);	
			}
			
			// clipRange holds center x, y then width, height, so the collider covers the clip
			// area.
			box.center = new Vector3(panel.clipRange.x,panel.clipRange.y,0);
			box.size = new Vector3(panel.clipRange.z,panel.clipRange.w,1);
			
			switch(mDirection)
			{
			case enDirection.ed_horizontal:
				mPageSize = (int)panel.clipRange.z;
				break;
			case enDirection.ed_vertical:
				mPageSize = (int)panel.clipRange.w;
				
				break;
			}
		}		
		
		
		if(mTarget)
		{
			mTargetPos = mTarget.transform.localPosition;
			mOrgPos = new Vector3(mTargetPos.x,mTargetPos.y,mTargetPos.z);
		}
		
		// Starting at -1 makes CurPage = 0 a change, which draws the dots at startup.
		mCurPageIndex = -1;
		CurPage = 0;
		
		mspeed = mPageSize/15f;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public float PageSize
	{
		get { return mPageSize;}
	}

	/// <summary>
	/// cnt is added to the signed index; horizontal, 3 pages, index -1, cnt -5 gives -6, clamped to
	/// -2, so x becomes mOrgPos.x - 800 with 400-pixel pages.
	/// </summary>
	public bool SwitchToNextPage(int cnt,bool domove = true)
	{
		int nextPageIdx = mCurPageIndex + cnt;
		
		if(mDirection == enDirection.ed_vertical)
		{
			if(nextPageIdx < 0)	nextPageIdx = 0;
			else if(nextPageIdx > mPageCount) nextPageIdx = mPageCount;
		}
		else
		{
			if(nextPageIdx >0) nextPageIdx = 0;
			else if(nextPageIdx < 0 - mPageCount +1) nextPageIdx = 0 - mPageCount +1; 
		}
		
		float targetPos = nextPageIdx * mPageSize;
		
		mTargetPos = mTarget.transform.localPosition;
		if(mDirection == enDirection.ed_vertical)
		{
			targetPos += mOrgPos.y;
			mTargetPos = new Vector3(mTargetPos.x,targetPos,mTargetPos.z);				
		}
		else
		{
			targetPos += mOrgPos.x;
			mTargetPos = new Vector3(targetPos,mTargetPos.y,mTargetPos.z);	
		}
			
		// Without a move the target jumps there, and a very stiff spring is started at that spot.
		if(!domove)
		{
			mTarget.transform.localPosition = mTargetPos;
		
			SpringPosition sp = SpringPosition.Begin(mTarget, mTargetPos, 100000f);
			sp.ignoreTimeScale = true;
			sp.worldSpace = false;
		}
		else
		{
			SpringPosition sp = SpringPosition.Begin(mTarget, mTargetPos, 13f);
			sp.ignoreTimeScale = true;
			sp.worldSpace = false;
		}
		
		mCurPageIndex = nextPageIdx;
		
		//更新当前页显示
		UpdateCurSlot(0,Mathf.Abs(mCurPageIndex));
		
		if(mSendMsgObj != null)
		{
			mSendMsgObj.SendMessage("OnPageChanged",gameObject,SendMessageOptions.DontRequireReceiver);
		}
		
		return true;
	}
	
	public int PageCount
	{
		get{return mPageCount;}
		// Resets the spring target to the origin; dots redraw only when the current page is 0.
		set
		{
			if(mPageCount != value)
			{
				mTargetPos = mOrgPos;
				mPageCount = value;
				if(mCurPageIndex == 0 )
				{
					UpdateCurSlot(mCurPageIndex,0);
				}	
			}
		}
	}

	public void UpdateCurSlot(int oldPage,int curPage)
	{
		// Child "slot" is a hidden template and dots are named "<n>slot", so childCount - 1 is the
		// dot count.
		GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.page_switched,this.name,this.gameObject);			
		
		if(pageSlot != null)
		{
			Transform template = pageSlot.transform.FindChild("slot");
			
			if(template != null)
			{
				template.gameObject.SetActiveRecursively(false);			

				bool ischange = false;
				
				while(pageSlot.transform.childCount - 1 < mPageCount)
				{
					pageSlot.AddChildFromTemplate(template.gameObject,(pageSlot.transform.childCount - 1).ToString() + "slot", true);			
					
					ischange = true;
				}
				
				// Removes surplus dots from the top: with 4 dots and 2 pages, i = 4 removes
				// "3slot" and i = 3 removes "2slot".
				for(int i = pageSlot.transform.childCount - 1;i > mPageCount;--i)
				{
					pageSlot.DelChildrenWithName((i -1).ToString() + "slot");
				}
				
				if(ischange)
				{
					// Keeps all dots on one line when new ones were added.
					pageSlot.maxPerLine = mPageCount;
				}
				
				for(int i = 0;i < mPageCount;i++)
				{
					Transform slot = pageSlot.transform.FindChild(i.ToString() + "slot");
					
					if(pageSlot != null)
					{
						if(i == curPage)
						{
							slot.gameObject.GetComponent<UISprite>().spriteName = "slotsel";
						}		
						else
						{
							slot.gameObject.GetComponent<UISprite>().spriteName = "slot";				
						}
					}
				}	
				
				pageSlot.Reposition();
			}
		}
		
		if(mPromptDown != null)
		{
			// Down shows while the index is below mPageCount - 1, up while it is above 0.
			mPromptDown.enabled = (mCurPageIndex < mPageCount - 1);
		}
		if(mPromptUp != null)
		{
			mPromptUp.enabled = (mCurPageIndex > 0);			
		}			
	}
	
	public int CurPage
	{
		get{return mCurPageIndex;}
		// Hides the template on every set; the dots redraw only when the page changes, with both
		// indexes made positive.
		set
		{
			if(pageSlot != null)
			{
				
				Transform template = pageSlot.transform.FindChild("slot");
			
				if(template != null)
				{
					template.gameObject.SetActiveRecursively(false);			
				}
			}
			
			if(mCurPageIndex != value)
			{
				int oldpage = mCurPageIndex > 0 ? mCurPageIndex : -mCurPageIndex;
				
				mCurPageIndex = value;
				
				int curpage = (mCurPageIndex > 0) ? (mCurPageIndex) : (-mCurPageIndex);

				
				UpdateCurSlot(oldpage,curpage);
			}
		}
	}
	
	public UISprite mPromptUp;
	public UISprite mPromptDown;
	
	// Update is called once per frame
	void Update () {
		
		// While a spring moves the target and the pointer is up, the target's UIGrid refreshes
		// which children show in the panel.
		if(mTarget && !mPressed && (!OnlyDrag))
		{
			SpringPosition sp = mTarget.GetComponent<SpringPosition>();
						
			if(sp != null && sp.enabled && AutoHideUnVisible)
			{
				UIGrid grid = mTarget.GetComponent<UIGrid>();
				
				if(grid != null)
				{
					grid.UpdateVisibleGameObject(gameObject.GetComponent<UIPanel>());
				}
			}
		}
	}
	public bool AutoHideUnVisible = false;
	
	void OnPress(bool bPress)
	{
		mPressed = bPress;
		
		// m_bSceneWhirl is off while pressed and back on at release.
		ObneTra.UIManager.Instance.m_bSceneWhirl = !bPress;

		if(!bPress)
		{	
			int tauchcnt = 0;
			float orgpos =0;
						
			// Speed is screen pixels per second from the press point to the release point over the
			// whole hold.
			Vector3 spepos = (Input.mousePosition - mLastPos)/(Time.time - mLastTm) ;
			
			mTauchSpeed = spepos.x;
			if(mDirection == enDirection.ed_vertical)
			{
				mTauchSpeed = spepos.y;
			}
			
			
			
			if(mTauchSpeed.Equals(0))
			{
				
			}
			else if(mTauchSpeed > mPageSize || mTauchSpeed < -mPageSize)
			{
				tauchcnt = (int)mTauchSpeed;
			}
			
			
			// Slow release snaps to the nearest page: with 400-pixel pages, dst -650 gives
			// tauchDst -1 and delta -250, below -200, so orgpos is -800.
			if(tauchcnt == 0)
			{
				float dst = 0;
				
				dst = mTarget.transform.localPosition.x - mOrgPos.x;
				if(mDirection == enDirection.ed_vertical)
				{
					dst = mTarget.transform.localPosition.y - mOrgPos.y;			
				}
				
				int tauchDst = (int)(dst/ mPageSize);
				float delta = dst - tauchDst * mPageSize;
				
				if(delta.Equals(0))
				{
					// Exactly on a page edge: no spring and no page change.
					return;
				}
				else if(delta >= mPageSize/2)
				{
					orgpos = (tauchDst + 1)*mPageSize;
				}
				else if(delta < - mPageSize/2)
				{
					orgpos = (tauchDst - 1)*mPageSize;		
				}
				else
				{
					orgpos = tauchDst*mPageSize;	
				}	
			}
			else
			{	
				float spepow = 1;
				
				// Flick: current page offset plus the speed, so index -1 and speed -900 give -1300
				// with 400-pixel pages.
				orgpos = tauchcnt*spepow + mCurPageIndex*mPageSize;
			}
			
			
			//页数限制
			if(mDirection == enDirection.ed_vertical)
			{
				if(orgpos < 0) orgpos = 0;
				else if(orgpos > mPageCount * mPageSize) orgpos = mPageCount*mPageSize;
			}
			else
			{
				if(orgpos >0) orgpos = 0;
				else if(orgpos < (0 - mPageCount + 1)*mPageSize) orgpos = (0 - mPageCount + 1)*mPageSize; 
			}
			
			
			//一页
			bool isonlyonepage = true;
			
			if(isonlyonepage)
			{
				
				// Then kept within one page of the current one, so -1300 from index -1 becomes
				// -800, and below mPageCount pages.
				if(orgpos < (mCurPageIndex - 1)*mPageSize)
					orgpos = (mCurPageIndex - 1)*mPageSize;
				else if(orgpos > (mCurPageIndex + 1)*mPageSize)
					orgpos = (mCurPageIndex + 1)*mPageSize;
				
				if(orgpos >= mPageCount*mPageSize) orgpos = (mPageCount -1)*mPageSize;					
				
			}
			
			mTargetPos = mTarget.transform.localPosition;
			
			if(mDirection == enDirection.ed_vertical)
			{
				orgpos += mOrgPos.y;
				mTargetPos = new Vector3(mTargetPos.x,orgpos,mTargetPos.z);			
			}
			else
			{
				orgpos += mOrgPos.x;
				mTargetPos = new Vector3(orgpos,mTargetPos.y,mTargetPos.z);				
			}
			SpringPosition sp = SpringPosition.Begin(mTarget, mTargetPos, 13f);
			sp.ignoreTimeScale = true;
			sp.worldSpace = false; 
			if(mDirection == enDirection.ed_vertical)
			{
				// Integer division turns the offset into a page: -800 / 400 is -2.
				CurPage = Mathf.RoundToInt(mTargetPos.y - mOrgPos.y)/mPageSize;
				if(mSendMsgObj != null)
				{
					mSendMsgObj.SendMessage("OnPageChanged",gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				CurPage = Mathf.RoundToInt(mTargetPos.x - mOrgPos.x)/mPageSize;
				if(mSendMsgObj != null)
				{
					mSendMsgObj.SendMessage("OnPageChanged",gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
			
		}
		else
		{
			if(mSendMsgObj != null)
			{
				// Press: notifies, then stores the start point and time for the speed at release.
				mSendMsgObj.SendMessage("OnTauchPressDown",SendMessageOptions.DontRequireReceiver);
			}			
			mTauchSpeed = 0;
			mLastPos = Input.mousePosition;
			mLastTm = Time.time;

			ObneTra.UIManager.Instance.CloseUi("MobTipsUI");
		}
	}
	
	
	/// <summary>
	/// Moves the target only along the chosen axis and marks the pointer event as handled.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(mTarget == null)
			return;
		switch(mDirection)
		{
		case enDirection.ed_horizontal:
			mTarget.transform.localPosition = new Vector3(mTarget.transform.localPosition.x + delta.x,mTarget.transform.localPosition.y,mTarget.transform.localPosition.z);
			break;
		case enDirection.ed_vertical:
			mTarget.transform.localPosition = new Vector3(mTarget.transform.localPosition.x, mTarget.transform.localPosition.y + delta.y,mTarget.transform.localPosition.z);
			break;
		}
		mTargetPos = mTarget.transform.localPosition;
		
		UICamera.g_MouseMessageProcessed = true;
	}

}
