/*
 * Turns the first touch into OnMouseDown and OnMouseUp messages on this GameObject, so its mouse
 * handlers also run on touch screens. A touch starts a press only if the UI camera's ray hits
 * nothing and the scene camera's ray hits this object's BoxCollider. The matching release then
 * sends OnMouseUp.
 */
using UnityEngine;
using ObneTra;

public class TouchHandler : MonoBehaviour {
	
	protected bool mTouchBegin = false;
	
	private BoxCollider mTouchCollider = null;
	
	private bool mCheckCollider = false;
	
	private Camera mCamera = null;
	
	/// <summary>
	/// The camera is picked once: the current fight camera while a fight is on, otherwise the main
	/// camera.
	/// </summary>
	public virtual void Start()
	{
		if(GameClient.Instance.MyDungeon.m_FightRender.FightState != FightRender.enFightState.ef_nothing)
		{
			mCamera = GameClient.Instance.MyDungeon.m_FightRender.CurFightCamera;
		}
		else
			mCamera = Camera.mainCamera;
	}
	
	public virtual void Update () {
		if(Input.touches.Length > 0)
		if(mTouchBegin)
		{
			if(Input.touches[0].phase == TouchPhase.Ended)
			{
				gameObject.SendMessage("OnMouseUp");
				mTouchBegin = false;
			}
		}
		else if(Input.touches[0].phase == TouchPhase.Began)
		{
			if(UIManager.Instance.m_bSceneWhirl == false) return;
			
			// The child BoxCollider is looked up only once; if none is found, touches are never
			// handled.
			if(!mCheckCollider)
			{
				mTouchCollider = gameObject.GetComponentInChildren<BoxCollider>();
				mCheckCollider = true;
			}
			
			if(mTouchCollider && mCamera)
			{
				Ray ray = UIManager.Instance.UICamera.ScreenPointToRay(Input.touches[0].position);
				RaycastHit uinfo = new RaycastHit();	
				if (!Physics.Raycast(ray, out uinfo))
                {
                    ray = mCamera.ScreenPointToRay(Input.touches[0].position);
                    RaycastHit hitinfo = new RaycastHit();
                    if (Physics.Raycast(ray, out hitinfo))
                    {
                        if (hitinfo.collider == mTouchCollider)
                        {
                            gameObject.SendMessage("OnMouseDown");
                            mTouchBegin = true;
                        }
                    }
                }
			}
		}
	}
}
