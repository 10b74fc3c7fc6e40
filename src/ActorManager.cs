/*
 * Creates, places, labels, tracks and destroys the game objects for players, NPCs, dungeon
 * fighters and dungeon objects, in either a 3D or a 2D layout. AddActor first removes any actor
 * with the same type and index. It then casts a ray onto the scene to find the ground, builds or
 * instantiates the object, and attaches a component chosen by a name string that isGame3D sets.
 * Last, it adds a name label and parents everything under roleRoot. Other players, dialog NPCs,
 * fighters and objects are also kept in dictionaries keyed by index, which the bulk removal and
 * hide methods walk, while the other kinds are found again by object name under roleRoot.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class ActorManager {

	/// <summary>
	/// Other players keyed by index, the only map that GetActor, HideAllPlayer and PlayerMoveTo
	/// read.
	/// </summary>
	Dictionary<int, Actor> mPlayers;
	Dictionary<int, Actor> mNpcs;
	Dictionary<int, Actor> mDungeonFighters;
	Dictionary<int, Actor> mDungeonObjects;
	public GameObject roleRoot;
	public GameObject fighterRoot;
	
	/// <summary>
	/// The camera yaw is cached the first time a current player is added outside a dungeon, so
	/// later spawns reuse the same facing; RemoveAllPlayer clears it.
	/// </summary>
	bool m_bCameraRotationValid;
	float m_CameraRotationX;
	/// <summary>
	/// True while other players are hidden; the constructor seeds it from config, and AddActor
	/// applies it to each other player it creates.
	/// </summary>
	bool m_bHide;
	bool mIsGame3D;
	/// <summary>
	/// These component type names are passed to AddComponent as strings; isGame3D swaps between the
	/// 3D and 2D variants, and the object and boss-fight names are the same in both.
	/// </summary>
	string mActorPlayerComponentName;
	string mActorOtherComponentName;
	string mActorEnemyComponentName;
	string mActorFighterComponentName;
	string mActorNpcComponentName;
	string mActorObjectComponentName;
	string mActorBFEnemyComponentName;

	public ActorManager() {
		mPlayers = new Dictionary<int, Actor>();
		mNpcs = new Dictionary<int, Actor>();
		mDungeonFighters = new Dictionary<int, Actor>();
		mDungeonObjects = new Dictionary<int, Actor>();
		roleRoot = GameObject.Find("RoleRoot");
		m_bHide = ! ConfigManager.Instance.IsShowPlayer;
		
		// Assigning through the property rather than the field also fills the component-name
		// strings, which AddActor needs before its first call.
		isGame3D = true;	//不是Dungeon时默认为3D跑图。
	}
	
	public bool isPlayerHide {
		get { return m_bHide; }
		// Setting this does more than store the flag: it shows or hides every tracked other player
		// at once.
		set { HideAllPlayer(value); }
	}
	
	public bool isGame3D {
		get {
			return mIsGame3D;
		}
		set {
			mIsGame3D = value;
			
			if (mIsGame3D) {
				mActorPlayerComponentName = "ActorPlayer";
				mActorOtherComponentName = "ActorOther";
				mActorEnemyComponentName = "ActorEnemy";
				mActorFighterComponentName = "ActorFighter3D";
				mActorNpcComponentName = "ActorNpc";
				mActorObjectComponentName = "ActorObject";
				mActorBFEnemyComponentName = "ActorBFEnemy2D";
			}else{
				mActorPlayerComponentName = "ActorPlayer2D";
				mActorOtherComponentName = "ActorOther2D";
				mActorEnemyComponentName = "ActorEnemy2D";
				mActorFighterComponentName = "ActorFighter2D";
				mActorNpcComponentName = "ActorNpc2D";
				mActorObjectComponentName = "ActorObject";
				mActorBFEnemyComponentName = "ActorBFEnemy2D";
			}
			
		}
	}
	
	public void UDispose() {
		mPlayers.Clear();
		mNpcs.Clear();
		mDungeonFighters.Clear();
		mDungeonObjects.Clear();
		roleRoot = null;
		fighterRoot = null;
	}
	
	/// <summary>
	/// Looks only in the other-player map, so the current player, NPCs and all other kinds return
	/// null here.
	/// </summary>
	public GameObject GetActor(int nIdx){
		if ( mPlayers.ContainsKey(nIdx) )
		{
			return mPlayers[nIdx].gameObject;
		}
		
		return null;
	}

    /// <summary>
    /// 增加新的Actor
    /// </summary>
    /// <param name="index">角色ID</param>
    /// <param name="name">角色名字</param>
    /// <param name="position">角色坐标</param>
    /// <param name="ActorType">角色类型</param>
    /// <returns>角色对象</returns>
    public GameObject AddActor(int index, string name, Vector2 position, EActorType ActorType) {
		return AddActor(index, name, position, ActorType, null);
	}

    /// <summary>
    /// 增加新的Actor
    /// </summary>
    /// <param name="index">角色ID</param>
    /// <param name="name">角色名字</param>
    /// <param name="position">角色坐标</param>
    /// <param name="ActorType">角色类型</param>
    /// <param name="actorPrefab">角色Prefab（为null则自动创建）</param>
    /// <returns>角色对象</returns>
    public GameObject AddActor(int index, string name, Vector2 position, EActorType ActorType, GameObject actorPrefab) {
        // Removing first means a second call with the same type and index replaces the actor
        // instead of adding a duplicate.
        RemoveActor(ActorType, index);

        // 通过位置计算实际高度
        Vector3 new_position = Vector3.zero;
		if ( mIsGame3D == true ) {
            // Casts straight down from a height of 1000000 so the hit point gives the ground
            // height; position.y becomes world z, e.g. (10, 20) probes the column at x 10, z 20.
            new_position = new Vector3(position.x, 1000000, position.y);
			Ray ray = new Ray(new_position, -Vector3.up);
			RaycastHit hit;
			if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)) {
				new_position = hit.point;
			}else{  // 怪物掉地板上，不让玩家看到，方便测试，如果可能，可让怪物随机小的偏移
				// When nothing is hit, it falls back to the current map's start point and tries
				// once more; if that also misses, the actor stays at the raised start point.
				int	x =MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID].mStartX;
				int y =MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID].mStartY;
				new_position = new Vector3(x,1000000,y);
				ray = new Ray(new_position, -Vector3.up);
				if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)) {
					new_position = hit.point;
				}			
			}
		}else{
			// In 2D the ray starts at z -3000 and travels toward +z, so the hit point takes the
			// surface's z at the given x and y.
			new_position = new Vector3(position.x, position.y, -3000);
			Ray ray = new Ray(new_position, new Vector3(0,0,1));
			RaycastHit hit;
			if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)){
				new_position = hit.point;
			}else{  // 怪物掉地板上，不让玩家看到，方便测试，如果可能，可让怪物随机小的偏移
				int	x =MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID].mStartX;
				int y =MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID].mStartY;
				new_position = new Vector3(x,y,-3000);
				ray = new Ray(new_position, new Vector3(0,0,1));
				// If this fallback ray misses too, the actor keeps z -3000 at the map start point.
				if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)){
					new_position = hit.point;
				}
			}
		}
		
		
		GameObject obj = null;
		// Without a prefab an empty object is made, and only the component added below gives it
		// behaviour.
		if ( actorPrefab == null )
		{
			obj = new GameObject();
			obj.transform.position = new_position;
		}
		else
		{
			obj = Object.Instantiate(actorPrefab, new_position, Quaternion.identity) as GameObject;
		}
		
		// The base scale comes from the client setting; the NPC and enemy cases multiply in their
		// table's model scale, and the result later sizes spFather and raises the name label.
		float ActorZoom = 1f*GameClient.Instance.ActorZoom;
		switch (ActorType) {
		case EActorType.E_CurPlayer:
		{
			// The current player goes in no dictionary; RemoveActor finds it again by its object
			// name.
			Actor actor = obj.AddComponent(mActorPlayerComponentName) as Actor;
			actor.minDistance = 12;
			actor.maxDistance = 12;
			actor.minRotation = -45;
			actor.maxRotation = -45;
			actor.cameraScollSpeed = 2;
			actor.actorType = EActorType.E_CurPlayer;
			// Calls any UpdateEx method on the object's components right away, after the fields
			// above are set.
			actor.SendMessage("UpdateEx");
			
		    if (isGame3D) {
                if (GameClient.Instance.MyDungeon.IsDungeon) {
		            Transform transform = actor.gameObject.transform;
		            Vector3 vv = transform.position;
		            // Aims the player along the camera's forward direction, flattened to
		            // horizontal by keeping the original y.
		            vv += Camera.main.transform.forward;
		            vv.y = transform.position.y;
			        transform.LookAt(vv);
		            // Uses the quaternion's raw y component times 180 as the first rotation value,
		            // with -45 as the second.
		            actor.rotation = new Vector2(transform.rotation.y * 180, -45);
			    } else if (Camera.main) {
			        if ( ! m_bCameraRotationValid ) {
			            m_CameraRotationX = Camera.main.transform.rotation.y;
			            m_bCameraRotationValid = true;
			        }
			        actor.rotation = new Vector2(m_CameraRotationX * 180, -45);
                }
            }
		} 
		break;
		case EActorType.E_OtherPlayer:
		{
			Actor actor = obj.AddComponent(mActorOtherComponentName) as Actor;
			mPlayers[index] = actor;
		}
		break;
		case EActorType.E_DialogNpc:
		{
			Actor actor = obj.AddComponent(mActorNpcComponentName) as Actor;
			mNpcs[index] = actor;
			TTalkNpc tk = TalkNpcTable.Instance.mTalkNpc[index];
			// The index is also the key into the talk-NPC table, whose model scale multiplies
			// ActorZoom.
			ActorZoom *= tk.mModelScale;
		}
		break;
		case EActorType.E_DungeonNpc:
		{
			// Dungeon enemies and boss-fight enemies get their type and index on the component but
			// are stored in no dictionary, so they are removed by object name.
			Actor actor = obj.AddComponent(mActorEnemyComponentName) as Actor;
			actor.actorType = ActorType;
			actor.index = index;
			TEnemy em = EnemyTable.Instance.mEnemies[index];
			ActorZoom *= em.mModelScale;
		}
		break;
        case EActorType.E_BossFightNpc:
        {
            Actor actor = obj.AddComponent(mActorBFEnemyComponentName) as Actor;
            actor.actorType = ActorType;
            actor.index = index;
            TEnemy em = EnemyTable.Instance.mEnemies[index];
            ActorZoom *= em.mModelScale;
        }
            break;
		case EActorType.E_DungeonFighter:
		{
			Actor actor = obj.AddComponent(mActorFighterComponentName) as Actor;
			mDungeonFighters[index] = actor;
		}
		break;
		case EActorType.E_DungeonObject:
		{
			Actor actor = obj.AddComponent(mActorObjectComponentName) as Actor;
			mDungeonObjects[index] = actor;
		}
		break;
		default:
			break;
		}
		
		int objLayer = 0;
		// The listed non-player kinds stay on layer 0. Every other kind moves its whole hierarchy
		// to layer 2, Unity's Ignore Raycast layer, so later ground rays pass through it, and in
		// 3D it also gets a NavMeshAgent.
		switch(ActorType){
		case EActorType.E_DialogNpc:
		case EActorType.E_DungeonNpc:
		case EActorType.E_DungeonFighter:
		case EActorType.E_DungeonObject:
        case EActorType.E_BossFightNpc:
			break;
		default:  
        {
            objLayer = 2;
            Transform[] ts = obj.GetComponentsInChildren<Transform>();
            foreach (var t in ts) {
                t.gameObject.layer = 2;
            }

            if (mIsGame3D) {
                NavMeshAgent agent = obj.GetComponent<NavMeshAgent>();
                // Reuses an agent the prefab already carries before setting speed 12 and radius 0.
                if (agent == null) {
                    agent = obj.AddComponent<NavMeshAgent>();
                }
                agent.speed = 12;
                agent.radius = 0;
            }

            break;
        }
		}
		
		// The label sits on a separate child so its offset can be set apart from the actor root.
		GameObject nameFather = new GameObject();
		nameFather.name = ActorType.ToString() + "_name_" + index;
		nameFather.transform.parent = obj.transform;

		// actor name
		UIDynLabel label = nameFather.AddComponent<UIDynLabel>();
		label.font = UIManager.Instance.MyFont;
		label.gameObject.layer = objLayer;
		if ( ActorType == EActorType.E_CurPlayer ){
			label.effectStyle = UIDynLabel.Effect.Outline;
		} else {
			label.effectStyle = UIDynLabel.Effect.Shadow;
		}
		label.text = name;
		if ( label.font != null ) {
			if(Global.IsAndroidZoom){
				// Centres the label by shifting it left by half its width (relativeSize.x times
				// font size, also times ZoomVal under Android zoom). It is lifted 200 plus 130 for
				// each unit of zoom above 1, so ActorZoom 1.5 gives a height of 265.
				nameFather.transform.localPosition = new Vector3(-label.relativeSize.x * label.font.size*Global.ZoomVal/2, 200 + 130 * (ActorZoom - 1), -1);
			}else{
				nameFather.transform.localPosition = new Vector3(-label.relativeSize.x * label.font.size/2, 200 + 130 * (ActorZoom - 1), -1);
			}
		}
		
		// Only the current player and dialog NPCs get a colour; the other kinds keep the label's
		// default.
		switch (ActorType) {
		case EActorType.E_CurPlayer:
			label.color = new Color32   (255, 114,   0, 255); // orange
			break;
		case EActorType.E_DialogNpc:
			label.color = new Color32   ( 21, 241,  88, 255); // green
			break;
		}		
		
		// set active actor to game role's parent
		obj.name = ActorType.ToString() + index.ToString();
		// RemoveActor's FindChild relies on this parenting together with the name set above; e.g.
		// E_DungeonNpc with index 7 becomes "E_DungeonNpc7".
		obj.transform.parent = roleRoot.transform;
		obj.transform.localScale = new Vector3(1, 1, 1);
		// When the root is inactive, the new actor is made inactive as well, to match it.
		if ( ! roleRoot.active ) {
			obj.SetActiveRecursively(roleRoot.active);
		}

        // if has "Sprite" object, create "spFather" and set relevant attributes
        Transform spriteChild = obj.transform.FindChild("Sprite");
        // Moves an existing Sprite child under a new spFather node and scales that node by
        // ActorZoom in x and y only, so the actor root stays at scale 1.
        if (spriteChild != null) {
            GameObject father = new GameObject();
            father.transform.parent = obj.transform;
            father.transform.localPosition = new Vector3(1,1, 1);
            father.transform.localScale = new Vector3(1, 1, 1);
            father.name = "spFather";

            spriteChild.parent = father.transform;

            father.transform.localScale = new Vector3(ActorZoom, ActorZoom, 1);
        }
		
		// Stores the display name, type and index on the object itself.
		ActorInfo ai = obj.AddComponent<ActorInfo>();
		ai.displayname = name;
		ai.etype = ActorType;
		ai.index = index;
		
		// Other players spawned while hiding is on start inactive, matching what HideAllPlayer
		// does.
		if ( (int)ActorType == (int)EActorType.E_OtherPlayer && m_bHide == true ) {
			obj.SetActiveRecursively(false);
		}
		
		
		return obj;
	}

    /// <summary>
    /// 删除角色
    /// </summary>
    /// <param name="index"></param>
	public void RemoveActor(EActorType eType, int index) {
        // Other players are found through their dictionary and the listed kinds by name under
        // roleRoot, so entries in the NPC, fighter and object maps stay until a RemoveAll call
        // clears them.
        switch (eType) {
		case EActorType.E_OtherPlayer:
			if ( mPlayers.ContainsKey(index) )
            {
				Actor other = mPlayers[index];
                if ((other != null))
                {
                    Object.Destroy(other.gameObject);
                    mPlayers.Remove(index);
				}
			}
			break;
		case EActorType.E_CurPlayer:
		case EActorType.E_DialogNpc:
		case EActorType.E_DungeonNpc:
		case EActorType.E_DungeonFighter:
		case EActorType.E_DungeonObject:
        case EActorType.E_BossFightNpc:
		{
            string tname = eType.ToString() + index.ToString();
			// FindChild searches only the direct children of roleRoot.
			Transform obj = roleRoot.transform.FindChild(tname);
			if ( obj != null ) {
				// Object.Destroy takes effect at the end of the frame, so the old object briefly
				// exists alongside a replacement added in the same frame.
				Object.Destroy(obj.gameObject);
			}
		}
		break;
		default:
      Global.DebugLogError("not support this type for remove actor");
			break;
		}
    }
	public void RemovePlayer(int index) {
		RemoveActor(EActorType.E_OtherPlayer, index);
    }
	
	public void SwitchHideAllPlayer() {
		// Flips hiding and saves the inverse as the show-player setting, which the constructor
		// reads back as its starting state.
		HideAllPlayer(! m_bHide);
		ConfigManager.Instance.IsShowPlayer = ! m_bHide;
		ConfigManager.Instance.SaveConfig();
	}
	public void HideAllPlayer(bool hide) {
		m_bHide = hide;
		
		// Only the active state changes; the actors stay in the map.
		foreach ( int key in mPlayers.Keys )
		{
			Actor other = mPlayers[key];
			if ( other != null ) 
			{
				other.gameObject.SetActiveRecursively( ! hide );
			}
		}
	}
	
    public void RemoveAllPlayer() {
		// Destroys other players and dialog NPCs, then forgets the cached camera yaw so the next
		// current player reads the camera again.
		foreach ( int key in mPlayers.Keys )
		{
			Actor other = mPlayers[key];
			if ( other != null ) 
			{
				Object.Destroy(other.gameObject);
			}			
		}
		mPlayers.Clear();

		foreach ( int key in mNpcs.Keys )
		{
			Actor other = mNpcs[key];
			if ( other != null ) 
			{
				Object.Destroy(other.gameObject);
			}			
		}
		mNpcs.Clear();
		
		m_bCameraRotationValid = false;
		m_CameraRotationX = 0.0f;
    }
	
	public void RemoveObject(int index) {
		RemoveActor(EActorType.E_DungeonObject, index);
    }
	
    public void RemoveAllObjects()
    {
		foreach ( int key in mDungeonObjects.Keys )
		{
			Actor other = mDungeonObjects[key];
			if ( other != null ) 
			{
				Object.Destroy(other.gameObject);
			}
		}
		mDungeonObjects.Clear();
    }
	
	public void RemoveFighter(int index) {
		RemoveActor(EActorType.E_DungeonFighter, index);
	}
	
    public void RemoveAllFighters()
    {
		foreach ( int key in mDungeonFighters.Keys )
		{
			Actor other = mDungeonFighters[key];
			if ( other != null ) {
				Object.Destroy(other.gameObject);
			}
		}
		mDungeonFighters.Clear();
    }
	
    public void PlayerMoveTo(int index, Vector2 position) {
        if (mPlayers.ContainsKey(index)) {
            Actor other = mPlayers[index];
            if (other != null) {
                GameObject obj = other.gameObject;
				// Keeps the actor's current height (y in 3D) or depth (z in 2D) and moves it only
				// in the map plane.
				if ( isGame3D == true ) {
	                other.MoveTo(new Vector3(position.x, obj.transform.position.y, position.y));
				}else{
	                other.MoveTo(new Vector3(position.x, position.y, obj.transform.position.z));
				}
            }
            else {
                // A null entry found here is dropped from the map.
                mPlayers.Remove(index);
            }
        }
    }
	
	/// <summary>
	/// Searches the object and its children for the fighter component of the current mode and
	/// returns null when none is found.
	/// </summary>
	public ActorFighter GetFighterInterface(GameObject obj) {
		
		if(isGame3D){
			ActorFighter3D actfighter = obj.GetComponentInChildren<ActorFighter3D>();
			return actfighter;
		}else{
			ActorFighter2D actfighter = obj.GetComponentInChildren<ActorFighter2D>();
			return actfighter;
		}
	}

}
