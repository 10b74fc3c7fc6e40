/*
 * Runs a world map window whose children are sorted by name prefix in Awake: a "map" panel,
 * "btn_<id>" markers keyed by map id, a "Head" icon, and a title and exit button pinned near the
 * top edge. Opening the window hides every marker and asks the game client for the map list. A
 * later call to InitInfo shows the markers whose ids it gets, sets the head above the account's
 * current map and scrolls the map panel toward it. Clicking a marker starts a walk of the head in
 * Update, and arrival asks the client to enter that map.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitMobWorldMap : UiBase {
	/// <summary>
	/// Spot that Update walks the head toward; set by AutoMoveToMap.
	/// </summary>
	Vector3 mTarPos = Vector3.zero;
	/// <summary>
	/// Map panel size used to clamp scrolling; InitInfo works with half of it (720 by 480).
	/// </summary>
	const int mMapWidth = 1440;
	const int mMapHeight = 960;
	
	bool mIsMoving = false;
	/// <summary>
	/// Markers by map id, filled in Awake; a later child with the same id replaces an earlier one.
	/// </summary>
	Dictionary<int,GameObject> mDicPos = new Dictionary<int,GameObject>();
	
	Transform mMapPos;
	
	GameObject mHead;
	
	void Awake()
	{
		foreach( Transform trans in base.gameObject.GetComponentsInChildren<Transform>())
		{

			// The piece before the first '_' picks the child's role; names without '_' give one
			// piece and match only if the whole name is a prefix.
			string[] strops = trans.name.Split('_');
			if( "map" == strops[0])
			{
				mMapPos = trans;	
			}
			else if( "btn" == strops[0] )
			{
				// The part after "btn_" must be an integer, or int.Parse throws and the rest of
				// Awake is skipped.
				int mapID = int.Parse(strops[1]);
				mDicPos[mapID] = trans.gameObject;

				// Markers start hidden until InitInfo shows the ones the client lists.
				trans.gameObject.SetActiveRecursively(false);	
			}
			else if( "Head" == strops[0])
			{
				mHead = trans.gameObject;
			}
			else if( "title" == strops[0] )
			{
				// Half the screen height up from the parent origin, less 30, and z -1.
				trans.localPosition = new Vector3(0, ObneTra.Global.screenHeight/2.0f - 30, -1 ) ;
			}
			else if( "exit" == strops[0] )
			{
				trans.localPosition = new Vector3(ObneTra.Global.screenWidth/2.0f - 30, ObneTra.Global.screenHeight/2.0f - 30, -1 ) ;
			}
		}
	}
	
	public override void OpenWindow() {
		base.OpenWindow();
		
		//设置当前角色头像
		if(mHead != null && ObneTra.GameClient.Instance.MyAccount != null)
		{
			DungeonIcon dunicon = mHead.GetComponentInChildren<DungeonIcon>();
			if(dunicon != null)
			{
				// With mAdjustSize off, the 82 by 82 scale sets the icon size; its z is then
				// lowered by one.
				dunicon.DungeonID = 1;
				dunicon.mAdjustSize = false;
				dunicon.TableType = DungeonIcon.enTableType.ett_MainRoleHeadIcon;	
				dunicon.gameObject.transform.localScale = new Vector3(82,82,1);
				dunicon.gameObject.transform.localPosition -= Vector3.forward;
			}
		}
		
		// Hides markers from an earlier opening before the new list comes in.
		foreach(int id in mDicPos.Keys )
		{
			mDicPos[id].SetActiveRecursively(false);
		}
		
		ObneTra.GameClient.Instance.getMapList(1);
	}
	
	void ClearData()
	{
		
		foreach(int id in mDicPos.Keys )
		{
			mDicPos[id].SetActiveRecursively(false);
		}
	}	

	public void InitInfo(List<int> mapLst)
	{
		// Ids with no marker are ignored.
		foreach(int id in mapLst )
		{
			if( mDicPos.ContainsKey(id))
			{
				mDicPos[id].SetActiveRecursively(true);
			}	
		}
		
		int mpid = ObneTra.GameClient.Instance.MyAccount.mMapID;
		if(mDicPos.ContainsKey(mpid))
		{
			Vector3 target = mDicPos[mpid].transform.localPosition;
			// Head sits above the marker by half the marker's y-scale plus 100.
			mHead.transform.localPosition = new Vector3 (target.x,target.y + mDicPos[mpid].transform.localScale.y/2 +100 ,0);
			
			//移动地图
			float widthpos = -mHead.transform.localPosition.x;
			float heightpos = -mHead.transform.localPosition.y;
			
			float widthhalf_screen = ObneTra.Global.screenWidth;
			float widthhalf_map = mMapWidth/2;
			
			float heighthalf_screen = ObneTra.Global.screenHeight;
			float heighthalf_map = mMapHeight/2;
			
			if(widthpos < -widthhalf_map + widthhalf_screen/2 + 10)
			{
				widthpos = -widthhalf_map + widthhalf_screen/2 + 10;
			}
			if(widthpos >  widthhalf_map - widthhalf_screen/2 - 10)
			{
				widthpos = widthhalf_map - widthhalf_screen/2 + -10;
			}
			
			if(heightpos > heighthalf_map - heighthalf_screen/2 - 10)
			{
				heightpos = heighthalf_map - heighthalf_screen/2 - 10;
			}
			if(heightpos < -heighthalf_map + heighthalf_screen/2 + 10)
			{
				heightpos = -heighthalf_map + heighthalf_screen/2+ 10;
			}
			
			mMapPos.localPosition = new Vector3(widthpos,heightpos,0);
		}
	}
	
	/// <summary>
	/// Hides the markers and ends any walk in progress so reopening does not resume it.
	/// </summary>
	public override void CloseWindow() {
		ClearData();
		
		base.CloseWindow();
		
		
		mIsMoving = false;
	}

	public void OnEnterMap()
	{
		// Loads the account's map as a city, or m_ApplyMapID when there is no account, then closes
		// the window.
		if( ObneTra.GameClient.Instance.MyAccount != null)
		{			
			ObneTra.SceneManager.Instance.StartLoadMap(ObneTra.GameClient.Instance.MyAccount.mMapID,ObneTra.eInitMapType.City,null);
		}
		else
		{
			ObneTra.SceneManager.Instance.StartLoadMap(ObneTra.GameClient.Instance.m_ApplyMapID,ObneTra.eInitMapType.City,null);			
		}
		ObneTra.UIManager.Instance.CloseUi("MobWorldMap");
	}
	
	/// <summary>
	/// "exit" closes the window; "btn_&lt;id&gt;" closes it if the id is the current map, otherwise
	/// walks the head there.
	/// </summary>
	void OnGetChildrenMessage(GameObject childObj)
	{
		if(childObj == null)
			return;
		string[] strs = childObj.name.Split('_');
		
		switch(strs[0])
		{
		case "exit":
			ObneTra.UIManager.Instance.CloseUi( gameObject.name);		
			break;
		case "btn":
			int mapID = int.Parse( strs[1] );
			// Needs MyAccount to be set.
			if( mapID == ObneTra.GameClient.Instance.MyAccount.mMapID )
			{
				ObneTra.UIManager.Instance.CloseUi( gameObject.name);
				return;
			}
			AutoMoveToMap(mapID);
			break;
		}
	}
	
	
	/// <summary>
	/// MoveTowards moves the head up to 15 units per frame and lands on the target exactly, so the
	/// exact Equals check ends the walk; mIsMoving is cleared first so enterMap runs once.
	/// </summary>
	void Update()
	{
		if( mIsMoving)
		{			
			//是否到位
			if(object.Equals(mHead.transform.localPosition,mTarPos))
			{
				mIsMoving = false;
				
				ObneTra.GameClient.Instance.enterMap( mApplyMapID );	
			}
			else
			{
				mHead.transform.localPosition = Vector3.MoveTowards(mHead.transform.localPosition,mTarPos,15);
			}
		}
	}
	
	/// <summary>
	/// Map entered when the walk ends.
	/// </summary>
	int mApplyMapID =0;
	public void AutoMoveToMap(int aimMapID)
	{
		
		ObneTra.Global.DebugLogWarning("ID " + aimMapID);
		// Ids with no marker skip the walk and enter at once.
		if(!mDicPos.ContainsKey(aimMapID))
		{
			ObneTra.GameClient.Instance.enterMap( aimMapID );
		}
		else
		{
			Vector3 target = mDicPos[aimMapID].transform.localPosition;
			mApplyMapID = aimMapID;
			// Same offset above the marker as InitInfo, but z -2, which the head takes as it
			// moves.
			mTarPos = new Vector3 (target.x,target.y + mDicPos[aimMapID].transform.localScale.y/2 +100 , -2);
		
			mIsMoving = true;
		}
	}
}
