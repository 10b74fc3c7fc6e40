/*
 * Drives the player's 2D actor from mouse clicks and keeps the main camera and the scene layers
 * following it. Update records a left-button press only while moves are allowed and UIManager's
 * m_bSceneWhirl flag is set. On release it calls Move, which raycasts the click onto a collider
 * named "Layer…" and walks the actor there, and outside dungeons it also reports the move to
 * GameClient. Every frame UpdateEx then recentres the camera on the actor and repositions each
 * layer from it. On maps with an ID of 100 or more, BossFight supplies the render camera and a
 * right-hand limit on clicks.
 */
using UnityEngine;
using ObneTra;
/// <summary>
/// Describes one scene layer as UpdateEx reads it: index 0 moves with the camera, and the other
/// layers scroll by their speed scales.
/// </summary>
public class LayerInfo
{
	public int mIndex;
	public float mWidth;
	public float mHeight;
	
	
	public GameObject mLayer;
	/// <summary>
	/// Multipliers on the camera-derived layer offset for layers other than index 0; 1 keeps pace
	/// with the base layer and smaller values lag behind.
	/// </summary>
	public float mHSpeedScale;
	public float mVSpeedScale;
}
public class ActorPlayer2D : Actor2D
{
	/// <summary>
	/// Set by a press that counts as a scene click and cleared on every release; Move does nothing
	/// unless it is set.
	/// </summary>
	private bool mLeftMouseDown;
	
	/// <summary>
	/// Static, so every instance shares it; while it is false, Update ignores the mouse entirely
	/// but UpdateEx still runs.
	/// </summary>
	public static bool mbAllowMove = true; 
	
	public override void Start ()
	{
		base.Start();
		
		mLeftMouseDown = false;
		
		if(Camera.mainCamera)
		{
			Camera.mainCamera.orthographicSize = Global.orthographicSize;
		}
		
		// On a boss map the current fight's camera, when there is one, draws the sprite.
		if(GameClient.Instance.MyAccount.mMapID >= 100)
		{
			BossFight cur_fight = GameClient.Instance.m_curBossFight;
			if(cur_fight != null && cur_fight.mMainCamera != null)
				mSprite.renderCamera = cur_fight.mMainCamera;
		}		
	}
	
	public void SetAllowMove(bool allow)
	{
		mbAllowMove = allow;	
	}

	/// <summary>
	/// The walk's target becomes where the hero stands: the boss fight stops the hero for a round.
	/// </summary>
	public void SetTargetPos()
	{
		mMoveTarget = transform.position;
		if(mMoving)
		{
			mMoving = false;
			PlayClip("idle", 1f);
		}
	}

	/// <summary>
	/// As SetTargetPos, once the boss map has put the hero back; the hero is drawn by the boss map's
	/// camera, as Start does on a boss map.
	/// </summary>
	public void SetTargetPosEx(Camera camera)
	{
		SetTargetPos();
		if(camera != null)
			mSprite.renderCamera = camera;
	}
	
	public override void Update ()
	{
		base.Update();
		
		if(mbAllowMove == true)
		if(Input.GetMouseButtonDown(0) && UIManager.Instance.m_bSceneWhirl == true)
		{
			mLeftMouseDown = true;
		}
		
		if(mbAllowMove == true)
		if(Input.GetMouseButtonUp(0))
		{
			// A press and a release in the same frame do not count as a click.
			if(!Input.GetMouseButtonDown(0) && UIManager.Instance.m_bSceneWhirl == true)
			{
				Move();
			}
			if(UIManager.Instance.m_bSceneWhirl == true)
			{
				UICursor.Instance.ShowCursor("Normal");
			}
			mLeftMouseDown = false;
		}

		UpdateEx();
	}
	
	public void UpdateEx()
	{
		if(Camera.mainCamera == null)
		{
			return;
		}
		int nScreenWidth = (int)Global.oldscreenWidth;
		int nScreenHeight = (int)Global.oldscreenHeight;
		
		// Integer division happens before the zoom factor, so a 961-pixel width gives 480 *
		// ZoomVal.
		int halfScreenW = (int)(nScreenWidth / 2 * Global.ZoomVal);
		int halfScreenH = (int)(nScreenHeight / 2  * Global.ZoomVal);

		Vector3 ppos = transform.position;
		ppos.y += 150;
		if(ppos.y < halfScreenH)
		{
			ppos.y = halfScreenH;
		}
		// Keeps the view inside the main layer: with halfScreenW 480 and a layer 2000 wide, x
		// stays between 480 and 1520.
		if(ppos.x < halfScreenW)
		{
			ppos.x = halfScreenW;
		}
		if(ppos.x > SceneManager.Instance.MainLayer.mWidth - halfScreenW)
		{
			ppos.x = SceneManager.Instance.MainLayer.mWidth - halfScreenW;
		}
		Transform cTransform = Camera.main.transform;
		ppos.z = cTransform.position.z;
		// The camera keeps its own height and depth; only x follows the actor.
		ppos.y = cTransform.position.y;
		// CeilToInt(x + 0.5) snaps the camera to a whole unit: 480 becomes 481 and 480.3 also
		// becomes 481.
		Vector3 camP = new Vector3(Mathf.CeilToInt(ppos.x+0.5f),ppos.y, ppos.z);
		cTransform.position = camP;
	
		// Layer positions use the camera's lower-left corner, which is the clamped centre minus
		// half the screen.
		Vector3 layerP = ppos - new Vector3(halfScreenW,halfScreenH, 0);
		foreach(LayerInfo info in SceneManager.Instance.Layers)
		{
			// The base layer is placed exactly, keeping its own z; other layers keep their z and
			// scale x and y for parallax.
			if(info.mIndex == 0)
			{
				layerP.z = info.mLayer.transform.position.z;
				info.mLayer.transform.position = layerP;
			}
			else 
			{
				Vector3 curPos = info.mLayer.transform.position;
				curPos.x = layerP.x * info.mHSpeedScale;
				curPos.y = layerP.y * info.mVSpeedScale;
				info.mLayer.transform.position = curPos;
			}
		}
	}

	
	/// <summary>
	/// Acts only on a recorded press, and ignores hits closer than 1 unit to the actor or on
	/// colliders whose name does not start with "Layer".
	/// </summary>
	void Move()
	{
		if(mLeftMouseDown)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
          	RaycastHit hitInfo = new RaycastHit();
            // unity5.1beta -- 如果渲染稍微复杂的场景 由于unity 升级 会导致卡死 临时添加距离参数
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity))
			{
                double distance = (gameObject.transform.position - hitInfo.point).magnitude;
                if (distance > 1)
                {
                    Vector3 gpos = hitInfo.point;

                    if (hitInfo.collider.gameObject.name.StartsWith("Layer"))
                    {
                        GameClient.Instance.StopShowAutoFindWay();

                        bool isOut = false;
                        // Outside the boss fight's move step, a target past m_nMaxX is pulled back
                        // to it, and the existing flags are then kept instead of cleared.
                        if (GameClient.Instance.MyAccount.mMapID >= 100)
                        {
                            BossFight cur_fight = GameClient.Instance.m_curBossFight;
                            if (cur_fight != null
                                && cur_fight.m_curStep != eBF_Step.move && gpos.x > cur_fight.m_nMaxX)
                            {
                                gpos = new Vector3(cur_fight.m_nMaxX, gpos.y, gpos.z);
                                isOut = true;
                            }
                        }

                        MoveTo(gpos);
                        // The server hears about the move only outside dungeons; the local walk
                        // starts either way.
                        if (!GameClient.Instance.MyDungeon.IsDungeon)
                        {
                            GameClient.Instance.moveTo(base.transform.position.x, base.transform.position.y, gpos.x, gpos.y);
                        }
                        if (!isOut)
                        {
                            ClearFlags();
                        }
                        OnPlaceMark(hitInfo.point);
                        

                        // A click-to-move also hides the main UI's mGogo object and closes the
                        // MobXiuXingUI window if it is open.
                        MobMainUi mainui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MobMainUi;
                        if (mainui != null && mainui.mGogo.active == true)
                        {
                            mainui.mGogo.SetActiveRecursively(false);
                        }

                        UiBase xiuxingui = UIManager.Instance.getwindowui("MobXiuXingUI");
                        if (xiuxingui != null)
                        {
                            UIManager.Instance.CloseUi("MobXiuXingUI");
                        }
                    }
                 }   
			}
        }
    }

	/// <summary>
	/// Passing false drops a pending press, so the next release does not move the actor.
	/// </summary>
	public override void CanMove(bool ok)
	{
		mLeftMouseDown = ok;
	}
}
