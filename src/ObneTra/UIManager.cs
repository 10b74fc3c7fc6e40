/*
 * Keeps a name-keyed registry of UI windows and a per-layer list of the windows currently open,
 * and drives how they are opened, closed, hidden and positioned. A window that is not registered
 * yet is requested as a download, or built at once from a local bundle. ProcessDownLoaded, the
 * download callback, then instantiates it, registers its UiBase and opens or closes it. Opening a
 * window first closes every open window that the mutex table says cannot coexist with it, and
 * GetOpenUIPosition gives windows a z depth from their layer and how many windows are already open
 * there. Init reads that table from a tab-separated text asset and fills the lookup tables, and
 * mUIResFather must be set before any window callback arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ObneTra
{

	/// <summary>
	/// A lazily created singleton reached through Instance. UDispose clears its tables and drops
	/// the instance, so the next Instance call builds a fresh one.
	/// </summary>
	public class UIManager
	{
		/// <summary>
		/// An atlas shared across windows. It is taken from the first main-UI sprite whose atlas
		/// name starts with "uiatlas", and stays null until ProcessDownLoaded has opened the main
		/// UI once.
		/// </summary>
		public static UIAtlas mAllUIAtlas;
		
		private UIFontSet mUIFont;
		private static UIManager m_self;
		private Camera mUICamera;
		public GameObject mMouseItem;
		
		/// <summary>
		/// Open windows per layer, in the order they were added. A list's length drives z stacking
		/// in getNextZ, and CloseUi removes the first entry with a matching name.
		/// </summary>
		private Dictionary< UIPanel.UiLayer, List<UiBase> > mOpenedLayerUi=new Dictionary< UIPanel.UiLayer, List<UiBase> >();
		
		/// <summary>
		/// Maps each window name to its UiBase and is filled by ProcessDownLoaded. A value can be
		/// null when the loaded object has no UiBase; isVisible guards against that.
		/// </summary>
		private Dictionary<string, UiBase> m_dictUiInfo = new Dictionary<string, UiBase>();
		
		/// <summary>
		/// For each UI name, the windows that CloseMutexUI closes when that UI opens. These are the
		/// table cells other than "1".
		/// </summary>
		private Dictionary<string, ArrayList> mutexDict = new Dictionary<string, ArrayList>();		
		//互斥mutexDict
		private string szMutexPath = "Settings/UImutex";
		/// <summary>
		/// For each UI name, the windows that may stay open beside it. These are the cells equal to
		/// "1"; such a window is moved to a side slot on open and back to center on close.
		/// </summary>
		private Dictionary<string, ArrayList> unMuntexDict = new Dictionary<string, ArrayList>();	
		
		public bool m_bSceneWhirl = true;
		
		//下载的名字
		public List<string> szDownloadList = new List<string>();
		
		public int m_nDungeonTipNum = -1;
		private GameObject mMouseItemGObj;
		
		//资源挂接父点
		public GameObject mUIResFather;
		
		public int m_nYXDungeonNum = -1;
		
		private string szClickAudioPath = "Audio/clickAudio";
	    public int WantScreenWordsId;

		
		public Dictionary<int, string> mColorDict = new Dictionary<int, string>();
		public Dictionary<int, string> mStoneColorDict = new Dictionary<int, string>();
		public Dictionary<int, string> mStrengthIntToStrDict = new Dictionary<int, string>();
		public Dictionary<char, string> mKeyboardDict = new Dictionary<char, string>();
		public List<string> mCanEscList = new List<string>();
		public ProcessBar m_ProgressBar;
		public bool mIsShowRoleName = true;
		public int mLastSelDungeonId = -1;
		
		public bool m_bMainUiChange = false;
		public bool m_bRoleUiChange = false;
		public bool m_bShowDungeonTip = false;
		
		/// <summary>
		/// Slot positions. Their z is overwritten by getNextZ each time a slot is used, so only x
		/// and y carry over between calls.
		/// </summary>
		private Vector3 m_CenterPos;
		private Vector3 m_LeftPos;
		private Vector3 m_RightPos;
		
		public MobRoleUI mRoleUiScript;
		public GameObject roleNameRoot;
		public CombineItemInfo mCurCombineInfo;
		public int mCurCombineItemIndex = -1;
		public int mCurCombinePaperIndex = -1;
		public int mCurCombinePlayerIndex = -1;
		public int mCurCombinePlayerRoleID = -1;
		public bool mbTechIconAtlas = false;
		public bool mIsGetDungeonListFromNotice = false;
		public RoleSkillInfo mRoleSkillInfo;
		public AudioSource mClickAudio;
		private int mMobUIOpenRoleIndex;
		public static string MAINUI_NAME = "MobMainUI";
        public static string SCEENUI_NAME = "MobScreenUI";
		public static string CreateRole_Name = "CreateRole";
		public static string SelectSvrUi_Name = "LoginUI";
		public static string LocalLoginUI_Name = "LocalLoginUI";
		private string mMobUIOpenUIName = string.Empty;
		public string LOADINGROOT_NAME = "MobLoadingRoot";
        public string LOADINGBAR_NAME = "MobLoadingBar";
		
		public bool mCanEscapeDungeon = true;
		public bool mCanBuyVitality = true;
		public bool mCanBuyMoney = true;
		public bool mCanChangeFormation = true;
		public bool mCanGetDestiny = true;
		public bool mCanChangeDestiny = true;
		public bool mCanUpgradeKeji = true;
		public bool mCanStrengthItem = true;
		public bool mCanTrain = true;
		public int mEnterGardenPlayerIndex = -1;
		public int mBuyArenaTimesPrice = -1;
		
		public bool mHaveGetGiftBag = false;
		
		/// <summary>
		/// Windows that OpenUi never looks up as already open, so a repeated OpenUi call does not
		/// toggle them closed.
		/// </summary>
		private List<string> mNeverCloseByOpenUIFunc = new List<string>();
		
		//主界面活动提示
		public DailyActionType mDailyActType = DailyActionType.DAT_Unknown;
		
		public VipBoardInfo mVipBoardInfo;
		public HeroesFightInfo mInfo;
		public string ApplyEscortorName = string.Empty;
		public ActionNoticeList mActionNoticeList = new ActionNoticeList();
		
		public static UIManager Instance {
			get{
				// The instance is created on first access; after UDispose sets m_self to null, the
				// next access creates a new one.
				if(m_self == null)
				{
					m_self = new UIManager();
				}
				
				return m_self;
			}
		}
		
		public UIFontSet MyFont {
			get {
                if (mUIFont == null) { return null; }
				return mUIFont; 
			}
			set { mUIFont = value; }
		}
		
		public Camera UICamera
		{
			get { return mUICamera; }
			set { mUICamera = value; }
		}
		
		public GameObject MouseItemGObj
		{
			get { return mMouseItemGObj; }
			set { mMouseItemGObj = value; }
		}	
		
		public int MobUIOpenRoleIndex
		{
			get { return mMobUIOpenRoleIndex; }
			set { mMobUIOpenRoleIndex = value; }
		}
		
		public string MobUIOpenUIName
		{
			get { return mMobUIOpenUIName; }
			set { mMobUIOpenUIName = value; }
		}
		
		private string mLastOpenFromArenaUI = string.Empty;
		
		public string LastOpenFromArenaUI
		{
			get { return mLastOpenFromArenaUI; }
			set { mLastOpenFromArenaUI = value; }
		}
		
		~UIManager()
		{

		}
		
		public void InitClickAudio()
		{
			// Loads the click-audio prefab from Resources, instantiates it at the origin and keeps
			// its AudioSource if it has one.
			GameObject audioObj = Resources.Load(szClickAudioPath, typeof(GameObject)) as GameObject;
			GameObject tempClickAudio = GameObject.Instantiate(audioObj,Vector3.zero,Quaternion.identity) as GameObject;
			if(tempClickAudio.audio != null)
			{
				mClickAudio = tempClickAudio.audio;
			}
		}
		
		public void PlayClickSound()
		{
			if(mClickAudio != null)
			{
			}
		}
		
		/// <summary>
		/// Empties every list stored in the layer, mutex and non-mutex tables before clearing the
		/// tables themselves, and resets a set of flags and indices to their starting values. It
		/// then nulls m_self, so the singleton is rebuilt on its next access.
		/// </summary>
		public void UDispose()
		{
			mUIFont = null;
			foreach(KeyValuePair< UIPanel.UiLayer, List<UiBase> > kvp in mOpenedLayerUi)
			{
				kvp.Value.Clear();
			}
			mOpenedLayerUi.Clear();
			m_dictUiInfo.Clear();
			
			foreach(KeyValuePair<string, ArrayList> kvp in mutexDict)
			{
				kvp.Value.Clear();
			}
			mutexDict.Clear();
			
			foreach(KeyValuePair<string, ArrayList> kvp in unMuntexDict)
			{
				kvp.Value.Clear();
			}
			unMuntexDict.Clear();
			
			mUIResFather = null;
			m_bSceneWhirl = true;
			szDownloadList.Clear();
			m_bMainUiChange = false;
			m_bRoleUiChange = false;
			m_bShowDungeonTip = false;
			m_nDungeonTipNum = -1;
			mColorDict.Clear();
			mStoneColorDict.Clear();
			mKeyboardDict.Clear();
			mStrengthIntToStrDict.Clear();
			mCanEscList.Clear();
			roleNameRoot = null;
			mIsShowRoleName = true;
			mLastSelDungeonId = -1;
			mCurCombineInfo = null;
			mCurCombineItemIndex = -1;
			mCurCombinePlayerIndex = -1;
			mCurCombinePlayerRoleID = -1;
			mbTechIconAtlas = false;
			m_self = null;
		}		
		private void InitNeverCloseList()
		{
			mNeverCloseByOpenUIFunc.Add("MobMainUI");
			mNeverCloseByOpenUIFunc.Add("MobMessageLabelUI");
			mNeverCloseByOpenUIFunc.Add("MobLevelUpUI");
		}
		
		//设置parent，保持原先的position和scale不变
		public static void SetParentNoPositionScale(Transform target,Transform par)
		{
			// Assigning a parent keeps the world pose in Unity, which changes the local values.
			// Capturing them first and writing them back keeps the same local offset and scale
			// under the new parent.
			Vector3 pos = target.localPosition;			
			Vector3 scale = target.localScale;

			target.parent = par;
			target.localPosition = pos;
			target.localScale = scale;
		}
		
		/// <summary>
		/// Requires the settings asset at szMutexPath and looks up the scene objects MouseItem,
		/// DefaultRoot and MobLoadingBar by name. The progress bar is only taken when that object
		/// exists.
		/// </summary>
		public void Init()
		{
			mMouseItem = GameObject.Find("MouseItem");
			
			MutexUI();		
			InitColorDict();
			InitStrengthIntToStrDict();
			InitKeyBoardDict();
			InitCenterPos();
			InitClickAudio();
			InitNeverCloseList();
			roleNameRoot = GameObject.Find("DefaultRoot");
			
			GameObject ProcessBarUI = GameObject.Find("MobLoadingBar");
			if(ProcessBarUI)
			{
				Global.DebugLog("loaded!");
				m_ProgressBar = ProcessBarUI.GetComponent<ProcessBar>();
			}
			Global.DebugLog("UIManager.Init ....... ");
			
		}
		
		/// <summary>
		/// Returns the first batch to download, which is the font bundle; its callback
		/// ProcessDownLoadedNeed stores the font. The loading root and bar, when already in the
		/// scene, are registered and opened at once through ProcessDownLoaded instead of being
		/// downloaded.
		/// </summary>
		public List<sDownloadInfo> LoadUIBaseRes()
		{
			List<sDownloadInfo> downloadlist = new List<sDownloadInfo>();
			
			sDownloadInfo info = new sDownloadInfo();
			
			// Bundle paths follow the pattern resource address + "ui/" + name + ".unity3D", the
			// same pattern OpenUi uses.
			info.path = UnityNetWork.Instance.ResIPAddress + "ui/"+Global.FontName + ".unity3D";
			info.name = Global.FontName;
			info.type = eDownloadResType.T_Font;
			info.callback = ProcessDownLoadedNeed;
			downloadlist.Add(info);
			
			GameObject ProcessBarUI = GameObject.Find(LOADINGBAR_NAME);
			if(ProcessBarUI)
			{
				//下载
				ProcessDownLoaded(LOADINGBAR_NAME,ProcessBarUI,eDownloadResType.T_UI,1);	
			}
			GameObject roots = GameObject.Find(LOADINGROOT_NAME);
			if(roots)
			{
				//下载
				ProcessDownLoaded(LOADINGROOT_NAME,roots,eDownloadResType.T_UI,1);	
			}
            string[] mobList = { };
	        if (MAINUI_NAME.StartsWith("Mob"))
            {
                foreach (string mobName in mobList) { 
                    info = new sDownloadInfo();
                    info.path = UnityNetWork.Instance.ResIPAddress + "ui/" + mobName + ".unity3D";
                    info.name = mobName;
                    info.type = eDownloadResType.T_UI;
                    downloadlist.Add(info);
                }
            }      
			return downloadlist;
		}

        public void SetupFont(UIFontSet fontset)
        {
            // The loading-tips label, when present, gets the same font so it matches the windows.
            MyFont = fontset;
            if (ChangeSceneMgr.Instance.m_loadingtips != null)
            {
                ChangeSceneMgr.Instance.m_loadingtips.font = MyFont;
            }
        }		
		/// <summary>
		/// The final batch is only the server-selection UI bundle. Its callback
		/// ProcessDownLoadedNeedEnd opens that UI and ends the scene change.
		/// </summary>
		public List<sDownloadInfo> LoadUIEndRes()
		{
			Debug.Log("Tracer: LoadUIEndRes");
			List<sDownloadInfo> downloadlist = new List<sDownloadInfo>();
			
			sDownloadInfo info = new sDownloadInfo();
			
			info = new sDownloadInfo();			
			info.path =  UnityNetWork.Instance.ResIPAddress + "ui/"+SelectSvrUi_Name + ".unity3D";
			info.name = SelectSvrUi_Name;
			info.type = eDownloadResType.T_UI;
			info.callback = ProcessDownLoadedNeedEnd;
			downloadlist.Add(info);
			
			return downloadlist;
		}
		
		/// <summary>
		/// Callback for the base batch. A font bundle supplies the UIFontSet straight from the
		/// loaded object, and a plain GameObject is instantiated, named after its entry and kept
		/// across scene loads. Other types are only logged.
		/// </summary>
		public void ProcessDownLoadedNeed(string name, Object obj, eDownloadResType type, byte byDownloadState)
		{
			if(obj == null) 
			{
				Global.DebugLog("ProcessDownLoaded Error in :"+name);
				return;	
			}
			
			GameObject newobj = null;
			switch(type)
			{
			case eDownloadResType.T_Font:
				
				newobj = obj as GameObject;
				mUIFont = newobj.GetComponent<UIFontSet>();
				break;		
				
			case eDownloadResType.T_GameObject:
					newobj = GameObject.Instantiate(obj) as GameObject;

					if(newobj == null)
					{
						return;
					}
					newobj.name = name;
                    GameObject.DontDestroyOnLoad(newobj);
				break;
			}
			
			Global.DebugLog("ProcessDownLoadedNeed..."+name+"-- "+byDownloadState);
		}
		
		public void ProcessDownLoadedNeedEnd(string name, Object obj, eDownloadResType type, byte byDownloadState)
		{
			if(obj == null) 
			{
				Global.DebugLog("ProcessDownLoaded Error in :"+name);
				return;	
			}
			
			// Only a state of 1 finishes the step. When GameClient.Instance.isMob is set, the
			// window is opened through OpenUi; otherwise the reconnect flag and init state are set
			// to the network step. In both cases RealEndScene then ends the scene change.
			if(byDownloadState == 1)
			{
				if(GameClient.Instance.isMob){
					OpenUi(SelectSvrUi_Name,true);
				}else{
					Global.isReconnected = false;
					Global.InitState = eInitState.Init_Net;
				}
				ChangeSceneMgr.Instance.RealEndScene();
			}
			
		}		
		
		/// <summary>
		/// Fills two tables keyed 1 to 5 with bracketed hex color tags, the same form
		/// GetCountDownTime puts before its text. Keys outside 1..5 are absent, so indexing them
		/// throws KeyNotFoundException.
		/// </summary>
		public void InitColorDict()
		{
			mColorDict[1] = "[FFFFFF]";
			mColorDict[2] = "[15f158]";
			mColorDict[3] = "[16d8e1]";
			mColorDict[4] = "[9d51e5]";
			mColorDict[5] = "[FF7200]";
			
			mStoneColorDict[1] = "[ffcf00]";
			mStoneColorDict[2] = "[15f158]";
			mStoneColorDict[3] = "[16d8e1]";
			mStoneColorDict[4] = "[cd1926]";
			mStoneColorDict[5] = "[ff7200]";
		}
		
		/// <summary>
		/// Maps strength levels 0 to 14 to display labels. Any other level is absent from the
		/// table.
		/// </summary>
		public void InitStrengthIntToStrDict()
		{
			mStrengthIntToStrDict[0] = "普通";
			mStrengthIntToStrDict[1] = "良好";
			mStrengthIntToStrDict[2] = "进阶";
			mStrengthIntToStrDict[3] = "精致";
			mStrengthIntToStrDict[4] = "无暇";
			mStrengthIntToStrDict[5] = "精美";
			mStrengthIntToStrDict[6] = "珍贵";
			mStrengthIntToStrDict[7] = "精妙";
			mStrengthIntToStrDict[8] = "珍藏";
			mStrengthIntToStrDict[9] = "大师";
			mStrengthIntToStrDict[10] = "传世";
			mStrengthIntToStrDict[11] = "传奇";
			mStrengthIntToStrDict[12] = "史诗";
			mStrengthIntToStrDict[13] = "上古";
			mStrengthIntToStrDict[14] = "神器";
		}
		private void InitCenterPos()
		{
			if(GameClient.Instance.isGame3D){
				m_CenterPos = new Vector3(0,0,0);
				m_LeftPos = new Vector3(0,0,0); 
				m_RightPos = new Vector3(0,0,0);
			}else{
				m_CenterPos = new Vector3(0,0,0);
				m_LeftPos = new Vector3(0,0,0); 
				m_RightPos = new Vector3(0,0,0);
			}
		}
		
		/// <summary>
		/// Maps the b, c and l keys to window names and lists the windows OnPressEsc may close.
		/// Both tables are added to, not reset, so a second call puts duplicate names in
		/// mCanEscList.
		/// </summary>
		public void InitKeyBoardDict()
		{
			mKeyboardDict['b'] = "BagUI";
			mKeyboardDict['c'] = "RoleUI";
			mKeyboardDict['l'] = "TaskUI";
			
			mCanEscList.Add("RoleUI");
			mCanEscList.Add("BagUI");
			mCanEscList.Add("FormationUI");
			mCanEscList.Add("StoreUI");
			mCanEscList.Add("StrengthUI");
			mCanEscList.Add("EmployUI");
			mCanEscList.Add("MobDungeonReward");
			mCanEscList.Add("ShopUI");
			mCanEscList.Add("DungeonBoardUI");
			mCanEscList.Add("TaskUI");
		}
		
		public void OnPressEsc()
		{
			// Closes each window in mCanEscList that is registered and visible. CloseUi changes
			// only the layer lists, so mCanEscList is not modified while it is iterated.
			foreach(string szName in mCanEscList)
			{
				if(m_dictUiInfo.ContainsKey(szName))
				{
					if(m_dictUiInfo[szName].visible)
					{
						CloseUi(szName);
					}
				}
			}
		}
		
		public void OnCreateIconBackgroundColor(UISprite targetSprite,int itemtype,int itemid)
		{
			// Reuses a sibling named "color" under the icon's parent, or creates one, so repeated
			// calls keep a single background object per parent.
			Transform bkGround = targetSprite.transform.parent.FindChild("color");
			GameObject iconBackGround = null;
			if(bkGround == null)
			{
				iconBackGround = new GameObject();
				bkGround = iconBackGround.transform;
			}
			else
			{
				iconBackGround = bkGround.gameObject;
			}
			bkGround.parent = targetSprite.transform.parent.transform;
			bkGround.localScale = new Vector3(1,1,1);
			// Same x and y as the icon, with z 0.5 greater; depth is set to -5 below.
			bkGround.localPosition = new Vector3(targetSprite.transform.localPosition.x,targetSprite.transform.localPosition.y,targetSprite.transform.localPosition.z+0.5f);
				
			iconBackGround.layer = 8;
			iconBackGround.name = "color";
			
			UISprite tempsprite = iconBackGround.gameObject.GetComponent<UISprite>();
			if(tempsprite == null)
			{
				tempsprite = iconBackGround.gameObject.AddComponent<UISprite>();
			}
			tempsprite.enabled = true;
			tempsprite.depth = -5;
			
			DungeonIcon tempBackIcon = iconBackGround.gameObject.GetComponent<DungeonIcon>();
			
			if(tempBackIcon == null)
			{
				tempBackIcon = iconBackGround.gameObject.AddComponent<DungeonIcon>();
			}
			tempBackIcon.icon = tempsprite;
			// The table key joins type and id: itemtype 3 and itemid 1024 give "3_1024".
			tempBackIcon.TableID = itemtype.ToString()+"_"+itemid.ToString();
			tempBackIcon.TableType = DungeonIcon.enTableType.ett_itemcolorboard;
		}
	

		
		public void ProcessDownLoaded(string name, Object obj, eDownloadResType type, byte byDownloadState)
		{
			// Overload matching the download-callback signature; it always opens the window after
			// building it.
			ProcessDownLoaded(name,obj,type,byDownloadState,true);
		}
		
		/// <summary>
		/// Builds a registered window from a loaded object. It picks or instantiates the
		/// GameObject, parents it under mUIResFather, finds UiBase and UIRoot on the object or its
		/// children, registers it, runs InitUI, and then opens it through OpenUi or closes it,
		/// according to bOpenUI.
		/// </summary>
		public void ProcessDownLoaded(string name, Object obj, eDownloadResType type, byte byDownloadState,bool bOpenUI)
		{
			if(obj == null) 
			{
				Global.DebugLog("ProcessDownLoaded Error in :"+name);
				return;	
			}
			
			Global.DebugLog("ProcessDownLoaded ................. :"+name+": obj -->" + obj);
			
			GameObject newobj = null;
			
			//需要特殊处理的UI
			if (name == CreateRole_Name)
			{
				// Loading the role-creation window ends the current scene change; when isMob is
				// set, 100 is passed to EndNewScene.
				if(GameClient.Instance.isMob){
					ChangeSceneMgr.Instance.EndNewScene(100);
				}else{
					ChangeSceneMgr.Instance.EndNewScene();
				}
			}		
			
			if(name == LOADINGROOT_NAME)
			{
				// The loading root, loading bar and local login window use the object passed in
				// and are not instantiated. The shown callers pass scene objects or an instance
				// they just created.
				newobj = obj as GameObject;
				newobj.name = name;
				
                GameObject.DontDestroyOnLoad(newobj);
			}
			else if(name == LOADINGBAR_NAME)
			{
				newobj = obj as GameObject;
				newobj.name = name;
				
                GameObject.DontDestroyOnLoad(newobj);
			}
			else if(name == LocalLoginUI_Name)
			{
				newobj = obj as GameObject;
				newobj.name = name;
				
                GameObject.DontDestroyOnLoad(newobj);
			}
			else
			{
				switch(type)
				{
				case eDownloadResType.T_Font:
					
					newobj = obj as GameObject;
					mUIFont = newobj.GetComponent<UIFontSet>();

					break;		
					
				case eDownloadResType.T_UI:
					
					// Bundle assets are instantiated, and the copy is named after the request so
					// the registry key equals the requested name.
					newobj = GameObject.Instantiate(obj) as GameObject;
					newobj.name = name;
					
                    GameObject.DontDestroyOnLoad(newobj);
					
					break;
				}
			}
			
			// mUIResFather must be assigned before the first window arrives here.
			newobj.transform.parent = mUIResFather.transform;
			
			UiBase bas = newobj.GetComponent<UiBase>();
			
			if(bas == null)
			{
				bas = newobj.GetComponentInChildren<UiBase>();
			}
			
			UIRoot uirt = newobj.GetComponent<UIRoot>();
			if(uirt == null){
				uirt = newobj.gameObject.GetComponentInChildren<UIRoot>();
			}
			// Without a UIRoot the object is not registered and its name stays in szDownloadList.
			// Later OpenUi calls for that name then return null without requesting it again.
			if(uirt == null)
            {
                return;
            }

            UIAnchor uifr = uirt.GetComponentInChildren<UIAnchor>();
			uirt.automatic = true;
			newobj.transform.localPosition = Vector3.zero;
			
			
			// Clears the pending-download mark, so the name can be requested again after DestroyUI
			// unregisters it.
			if(szDownloadList.Contains(newobj.name))
			{
				szDownloadList.Remove(newobj.name);
			}
			
			//下载完成，去掉标记位
			
			m_dictUiInfo[newobj.name] = bas;
			
			// The registry entry is written before this check, so an object without UiBase is
			// registered with a null value.
			if(bas == null)
			{
				Global.DebugLogWarning(newobj.name+"没有UiBase");
				return;
			}
			
			bas.InitUI();		
			
			if(bOpenUI)
			{
				// The new window is not yet in any layer list, so OpenUi opens it instead of
				// toggling it closed.
				OpenUi(newobj.name,true);
				
				if(mAllUIAtlas == null && newobj.name == MAINUI_NAME)
				{
					// Scans the main UI's sprites and keeps the first atlas whose name starts with
					// "uiatlas"; this happens only while mAllUIAtlas is still null.
					UISprite[] spriteArr = bas.GetComponentsInChildren<UISprite>();
					
					foreach(UISprite sprite in spriteArr)
					{						
						if(sprite.atlas == null)
						{
							continue;							
						}
						
						if(sprite.atlas.name.StartsWith("uiatlas"))
						{
							mAllUIAtlas = sprite.atlas;
							break;
						}
					}
					
				}
			}
			else
			{
				CloseUi(newobj.name);
			}
		}
		
		public bool isVisible(string uiname)
		{			
			// Unregistered names and null registry entries count as hidden.
			if(m_dictUiInfo.ContainsKey(uiname))
			{
				if(m_dictUiInfo[uiname] == null){
					return false;
				}
				return m_dictUiInfo[uiname].visible;
			}
			
			return false;
		}
	
		public bool IsInOpenedLayer(string uiname)
		{
			if(!m_dictUiInfo.ContainsKey(uiname))
			{
				return false;
			}
			
			UIPanel.UiLayer itlayer = m_dictUiInfo[uiname].layer;
			
			if(!mOpenedLayerUi.ContainsKey(itlayer))
			{
				return false;
			}
			
			// Searches only the list for the window's own layer and matches by GameObject name,
			// which is what a component's name returns.
			List<UiBase> it = mOpenedLayerUi[itlayer];
			
			for( int i = 0;i < it.Count; i++)
			{
				UiBase bas = it[i];
				if(bas.name == uiname)
				{
					return true;
				}
			}
			
			return false;
		}
		
		//关闭UI
		public void CloseUi(string strName)
		{
			// An unregistered name is ignored. Closing a visible window first moves its coexisting
			// partners back to center and then hides it; the layer-list entry is removed even if
			// the window was already hidden.
			if(m_dictUiInfo.ContainsKey(strName))
			{
				if(m_dictUiInfo[strName].visible)
				{
					OnCloseUIChangeOtherPos(strName);
					m_dictUiInfo[strName].CloseWindow();
				}
				//清除层里的记录
				
				UIPanel.UiLayer itlayer = m_dictUiInfo[strName].layer;
				
				if(!mOpenedLayerUi.ContainsKey(itlayer))
				{
					return;
				}
					
				List<UiBase> it = mOpenedLayerUi[itlayer];
				
				UiBase pre = null;
				for( int i = 0;i < it.Count; i++)
				{
					UiBase bas = it[i];
					if(bas.name == strName)
					{
						it.RemoveAt(i);
						break;
					}
					pre = bas;
				}
				
				// Closing the window that was opened from the arena UI reopens MobArenaUI and
				// clears that link.
				if(LastOpenFromArenaUI == strName)
				{
					OpenUi("MobArenaUI");
					LastOpenFromArenaUI = string.Empty;
				}
			}
		}
		
		public void HideAllOpenedUi()
		{
			// Hides the listed windows but leaves them in the layer lists, so UnHideAllOpenUi can
			// bring them back. Windows exempted by IsNotUnderHideControl are left as they are.
			foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
			{
				
				for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
				{
					UiBase bas = mOpenedLayerUi[strLayer][index];
					
					if(IsNotUnderHideControl(bas.name))
					{
						continue;	
					}
					
					if(bas.visible)
					{
						Global.DebugLog("In hideAllOpenedUi: " + bas.name+" closed.");
						if(bas.name == "MobLevelUpUI")
						{
							continue;	
						}
						
						bas.CloseWindow();
					}
				}
			}
		}
		
		public void UnHideAllOpenUi()
		{
			// Opens every listed window that is not exempt, whether or not it was visible before
			// it was hidden.
			foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
			{
				for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
				{
					UiBase bas = mOpenedLayerUi[strLayer][index];

					if(IsNotUnderHideControl(bas.name))
					{
						continue;	
					}
					
					{
						Global.DebugLog("In unhideAllOpenedUi: " + bas.name+" opened.");
						bas.OpenWindow();
					}
				}
			}
		}
		
		public void ShowOpenedUi(string szName)
		{
			// Reopens the named window if it is still in a layer list. MobLevelUpUI is never
			// reopened here.
			foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
			{
				for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
				{
					UiBase bas = mOpenedLayerUi[strLayer][index];
					if(bas.name == szName)
					{
						if(bas.name == "MobLevelUpUI")
						{
							continue;	
						}
						{
							bas.OpenWindow();
						}
					}
				}
			}
		}
		
		public void HideOpenUiExcept(string szName)
		{
			// Hides every listed window except the named one, with no exemptions, and keeps every
			// list entry.
			foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
			{
				for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
				{
					UiBase bas = mOpenedLayerUi[strLayer][index];
					if(bas.name != szName)
					{
						bas.CloseWindow();
					}
				}
			}
		}
		
		/// <summary>
		/// Builds mutexDict and unMuntexDict from the settings table. Example: header
		/// "\tBagUI\tRoleUI" followed by row "StoreUI\t1\t0" gives unMuntexDict["StoreUI"] =
		/// [BagUI] and mutexDict["StoreUI"] = [RoleUI].
		/// </summary>
		public void MutexUI()
		{
			TextAsset ta=(TextAsset)Resources.Load(szMutexPath,typeof(TextAsset));
			// Rows are split on newline and cells on tab, and empty rows are skipped.
			string[] mMutexFile=ta.ToString().Split('\n');
			
			ArrayList rowArr = new ArrayList();
			foreach(string rowAttributes in mMutexFile)
			{
				if((rowAttributes != null) && (!rowAttributes.Equals(string.Empty)))
				{
					string[] rows = rowAttributes.Split('\t');
					//默认行rows[0]
					if(rows[0].Equals(string.Empty))
					{
						// A row whose first cell is empty is a header. Its cells name the columns
						// and are added to rowArr, so the header must come before the rows that
						// index into it.
						for(int i = 1; i < rows.Length;i++)
						{
							rowArr.Add(rows[i]);
						}
					}
					else
					{
						ArrayList mutextRowArr = new ArrayList();
						ArrayList unMutextRowArr = new ArrayList();
						for(int i = 1; i < rows.Length;i++)
						{
							// Cell i refers to column name rowArr[i-1]; a later row for the same
							// UI name replaces the earlier entries.
							if(rows[i] != "1")
							{
								mutextRowArr.Add(rowArr[i-1]);
							}
							else
							{
								unMutextRowArr.Add(rowArr[i-1]);
							}
						}
						mutexDict[rows[0]] = mutextRowArr;
						unMuntexDict[rows[0]] = unMutextRowArr;
					}
				}
			}
		
			
		}
		
		/// <summary>
		/// When a window closes, every other open, visible window that the table lets stand beside
		/// it is moved back to the center slot.
		/// </summary>
		public void OnCloseUIChangeOtherPos(string szName)
		{
			if(!unMuntexDict.ContainsKey(szName))
			{
				return;
			}
	
			ArrayList arr = unMuntexDict[szName];
			foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
			{
				for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
				{
					UiBase bas = mOpenedLayerUi[strLayer][index];
					
					GameObject par = bas.gameObject;
					string szOpened = par.name;
					if(szOpened == szName)
					{
						continue;	
					}
					if(!isVisible(szOpened))
					{
						continue;	
					}					
					for(int i = 0; i < arr.Count; i++)
					{
						if(szOpened.Equals(arr[i]))
						{
							Global.DebugLog("szOpened=" +szOpened +" will ChangePos");
							bas.ChangeWindowPosition(m_CenterPos);				
						}
					}
				}
			}
		}
		
		public bool CheckCanChangeUIPosition(string szName)
		{
			// Returns true when the name has its own row in the table, even if that row marks
			// nothing as mutex.
			if(!mutexDict.ContainsKey(szName))
			{
				return false;
			}		
			
			return true;
		}
		
		public float getLayerStartZ(UIPanel.UiLayer itlayer)
		{
			// Each layer gets its own band of z: a layer whose enum value is 2 starts at -600.
			return  (int)itlayer * -300;
		}
		
		private float getNextZ(UIPanel.UiLayer mylayer)
		{
			// Creates the layer list if it is missing. Each open window moves the next z 50
			// further from the start: layer value 2 with 3 windows open gives -600 - 150 = -750.
			// With six windows open, the result reaches the start of the next layer's band.
			if(!mOpenedLayerUi.ContainsKey(mylayer))
			{
				mOpenedLayerUi.Add(mylayer,new List<UiBase>());
			}
			
			if(mOpenedLayerUi[mylayer].Count <= 0)
			{
				return getLayerStartZ(mylayer);
			}
			
			return getLayerStartZ(mylayer) - mOpenedLayerUi[mylayer].Count * 50;
		}

		//前提 CheckCanChange
		public Vector3 GetOpenUIPosition(string szName)
		{
			//如果该UI互斥
			
			if(unMuntexDict.ContainsKey(szName))
			{
				// Looks for the first open window that the table lets stand beside this one,
				// skipping the window's own name. If one is found, that window moves to the left
				// slot at the next z of its layer, and the opener gets the right slot at the next
				// z of its own layer.
				ArrayList arr = unMuntexDict[szName];
				
				foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
				{
					for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
					{
						
						UiBase bas = mOpenedLayerUi[strLayer][index];
						
						for(int i = 0; i < arr.Count; i++)
						{
							if(szName.Equals(arr[i]))
							{
								continue;	
							}
							string szOpened = bas.gameObject.name;
							if(szOpened.Equals(arr[i]))
							{
								m_LeftPos.z = getNextZ(m_dictUiInfo[szOpened].layer);
								m_dictUiInfo[szOpened].ChangeWindowPosition(m_LeftPos);
								
								m_RightPos.z = getNextZ(m_dictUiInfo[szName].layer);
								
								return m_RightPos;
							}
						}	
					}
				}
			}
			
			// With no partner open, the window takes the center slot at the next z of its layer.
			// An unregistered name falls back to layer_normal.
			UIPanel.UiLayer mylayer = getwindowlayer(szName);
			m_CenterPos.z = getNextZ(mylayer);
			return m_CenterPos;
		}

		private void CloseMutexUI(string szName)
		{
			if(mutexDict.ContainsKey(szName))
			{
				ArrayList arr = mutexDict[szName];
				// Names are collected first, and closing is done afterwards, because CloseUi
				// removes entries from the lists being scanned here.
				List<string> livesz = new List<string>();
				
				foreach(UIPanel.UiLayer strLayer in mOpenedLayerUi.Keys)
				{
					for(int index = 0;index < mOpenedLayerUi[strLayer].Count;index ++)
					{
						UiBase bas = mOpenedLayerUi[strLayer][index];
						GameObject par = bas.gameObject;
						string szOpened = par.name;
						for(int i = 0; i < arr.Count; i++)
						{
							if(szOpened.Equals(arr[i]))
							{
								livesz.Add(szOpened);
							}
						}
					}
				}
				
				foreach(string s in livesz)
				{
					CloseUi(s);
				}
			}
		}
		
		private UIPanel.UiLayer getwindowlayer(string strName)
		{
			// Unregistered names log a warning and use layer_normal.
			if(!m_dictUiInfo.ContainsKey(strName))
			{
				Global.DebugLogWarning("没找到"+strName);
				return UIPanel.UiLayer.layer_normal;
			}
			
			return m_dictUiInfo[strName].layer;	
		}
		
		public UiBase getwindowui(string strName)
		{
			// Builds the window synchronously from the local bundle when it can, leaving it
			// closed, so a caller can reach its UiBase without showing it. Returns null while the
			// name is still unregistered, for example while a download is pending.
			ConstructIfAtLocalImmediate(strName,false);
			if(!m_dictUiInfo.ContainsKey(strName))
			{
				return null;
			}
			
			return m_dictUiInfo[strName];
		}
		
		public void OpenUiIfNotVisible(string strName)
		{
			// Skips OpenUi for a visible window, because with its default closeifopen OpenUi would
			// close a window it finds listed.
			if(!m_dictUiInfo.ContainsKey(strName) || ! m_dictUiInfo[strName].visible)
			{
				OpenUi(strName);
			}
		}
		
		public void DestroyUI(string strName)
		{
			// Removes only the registry entry. The GameObject and any layer-list entry are left as
			// they are.
			if(m_dictUiInfo.ContainsKey(strName))
			{
				m_dictUiInfo[strName] = null;
				m_dictUiInfo.Remove(strName);
			}
		}

		
        /// <summary>
        /// Follows the same flow as OpenUi, but downloads through LoadUiResBackground and always
        /// from the window's own bundle. Only MobMainUI is exempt from the toggle, and OpenWindow
        /// is called without the screen-UI check.
        /// </summary>
        public UiBase OpenUiBackground(string strName)
        {
            CloseMutexUI(strName);
            if (!m_dictUiInfo.ContainsKey(strName))
            {
                if (szDownloadList.Contains(strName))
                {
                    return null;
                }
                szDownloadList.Add(strName);
                string szPath = UnityNetWork.Instance.ResIPAddress + "ui/" + strName + ".unity3D";
                DownLoadConfig.LoadUiResBackground(new sDownloadInfo() { path = szPath, name = strName, type = eDownloadResType.T_UI, callback = ProcessDownLoaded });
                return null;
            }
            if (!m_dictUiInfo[strName].CanOpenNow())
            {
                return m_dictUiInfo[strName];
            }
            UIPanel.UiLayer mylayer = getwindowlayer(strName);
            if (!mOpenedLayerUi.ContainsKey(mylayer))
            {
                mOpenedLayerUi.Add(mylayer, new List<UiBase>());
            }
            int indx = -1;
            if (strName != MAINUI_NAME)
            {
                indx = mOpenedLayerUi[mylayer].IndexOf(m_dictUiInfo[strName]);
            }
            // A window already in its layer list is toggled closed, and null is returned.
            if (indx >= 0)
            {
                CloseUi(strName);
            }
            else
            {
                if (mOpenedLayerUi[mylayer].Contains(m_dictUiInfo[strName])) return m_dictUiInfo[strName];
                m_dictUiInfo[strName].OpenWindow();
                mOpenedLayerUi[mylayer].Add(m_dictUiInfo[strName]);
                return m_dictUiInfo[strName];
            }
            return null;
        }
		
		public UiBase ToggleUI(string strName)
		{
			// Returns the window when it opens, or null while it is still downloading, and returns
			// null after closing it.
			if(isVisible(strName))
			{
				CloseUi(strName);
			}
			else
			{
				return OpenUi(strName);
			}
			return null;
		}
		
		private bool ConstructIfAtLocalImmediate(string strName)
		{
			return ConstructIfAtLocalImmediate(strName,true);
		}
		
		private bool ConstructIfAtLocalImmediate(string strName,bool oldvisbile)
		{
			// Builds an unregistered window straight from the local AllUI bundle through
			// ProcessDownLoaded, opening it or not according to oldvisbile. Returns true only when
			// this happened; it returns false when the window is already registered, missing
			// locally or pending download.
			if(!m_dictUiInfo.ContainsKey(strName))
			{
				string regfile = "ui/"+"AllUI.unity3D";
				Object uiresobj = DownloadManager.Instance.GetLocalUIResource(regfile,strName);
				if(uiresobj != null)
				{
					if(szDownloadList.Contains(strName))
					{
						return false;
					}
					
					ProcessDownLoaded(strName, uiresobj, eDownloadResType.T_UI,1,oldvisbile);
					return true;
				}
			}
			
			return false;
		}
		
		private bool IsNotUnderHideControl(string name)
		{
			// Names exempt from HideAllOpenedUi, UnHideAllOpenUi, ShowOpenedUi's neighbours and
			// OpenUi's screen-UI check.
			if(name == "MobLoadingRoot")
			{
				return true;	
			}
			if(name == "MobLoadingBar")
			{
				return true;	
			}
			if(name == UIManager.CreateRole_Name)
			{
				return true;	
			}
			if(name == "MobMessageHorseLampUI")
			{
				return true;	
			}
			if(name == "MobLevelUpUI")
			{
				return true;	
			}
			return false;
		}
		
        public UiBase OpenUi(string strName, bool closeifopen = true)
        {
            // Mutually exclusive windows are closed before anything else, even when the requested
            // window still has to be downloaded.
            CloseMutexUI(strName);
            if (!m_dictUiInfo.ContainsKey(strName))
            {
                // A pending download returns null, so repeated requests do not queue duplicates.
                if (szDownloadList.Contains(strName))
                {
                    return null;
                }

                if (strName == LocalLoginUI_Name)
                {
                    // The local login window is built from a prefab at once and opened through
                    // ProcessDownLoaded, yet this call still returns null.
                    GameObject prefab = GameObject.Instantiate(InitGame.Instance.MobLoaclLoginPrefab) as GameObject;
                    prefab.name = LocalLoginUI_Name;
                    ProcessDownLoaded(LocalLoginUI_Name, prefab, eDownloadResType.T_UI, 1);
                    return null;
                }
                string szPath = string.Empty;
                szDownloadList.Add(strName);

                // Picks the bundle: "RoleUI" loads ui/RoleUI.unity3D, while any name containing
                // "Mob", such as "MobArenaUI", loads from ui/AllUI.unity3D, except the loading
                // root and bar, which have their own bundles.
                if (strName == LOADINGROOT_NAME || strName == LOADINGBAR_NAME)
                {
                    szPath = UnityNetWork.Instance.ResIPAddress + "ui/" + strName + ".unity3D";
                }
                else if (!strName.Contains("Mob"))
                {
                    szPath = UnityNetWork.Instance.ResIPAddress + "ui/" + strName + ".unity3D";
                }
                else
                {
                    szPath = UnityNetWork.Instance.ResIPAddress + "ui/" + "AllUI.unity3D";
                }
                DownLoadConfig.LoadUiResource(new sDownloadInfo() { path = szPath, name = strName, type = eDownloadResType.T_UI, callback = ProcessDownLoaded });
                // Returns null; the window opens later, when ProcessDownLoaded runs as the
                // callback.
                return null;
            }
            // A window whose CanOpenNow is false is returned without being opened or listed.
            if (!m_dictUiInfo[strName].CanOpenNow())
            {
                return m_dictUiInfo[strName];
            }
            UIPanel.UiLayer mylayer = getwindowlayer(strName);
            if (!mOpenedLayerUi.ContainsKey(mylayer))
            {
                mOpenedLayerUi.Add(mylayer, new List<UiBase>());
            }
            var index = -1;
            // Names in mNeverCloseByOpenUIFunc keep index -1, so they are never toggled closed
            // here.
            if (!mNeverCloseByOpenUIFunc.Contains(strName))
            {
                index = mOpenedLayerUi[mylayer].IndexOf(m_dictUiInfo[strName]);
            }
            if (index >= 0 && closeifopen)
            {
                CloseUi(strName);
            }
            else
            {
                // An already listed window is shown again if hidden and returned.
                // MobMessageLabelUI and MobLevelUpUI skip this check, so they are opened and added
                // to the list again.
                if (mOpenedLayerUi[mylayer].Contains(m_dictUiInfo[strName]) && strName != "MobMessageLabelUI" && strName != "MobLevelUpUI")
                {
                    if (!m_dictUiInfo[strName].visible)
                    {
                        //临时解决
                        m_dictUiInfo[strName].OpenWindow();
                    }
                    return m_dictUiInfo[strName];
                }
                // While MobScreenUI is visible, ordinary windows are listed but kept hidden, so
                // UnHideAllOpenUi can show them later. Exempt windows and the screen UI itself are
                // always opened.
                if (!IsNotUnderHideControl(strName) && SCEENUI_NAME != strName)
                {
                    if (!isVisible(SCEENUI_NAME))
                    {
                        m_dictUiInfo[strName].OpenWindow();
                    }
                    else if (m_dictUiInfo[strName].visible)
                    {
                        m_dictUiInfo[strName].CloseWindow();
                    }
                }
                else
                {
                    m_dictUiInfo[strName].OpenWindow();
                }
                mOpenedLayerUi[mylayer].Add(m_dictUiInfo[strName]);
                return m_dictUiInfo[strName];
            }
            return null;
        }
		
		public UiBase OpenMobUI()
		{
			// Opens the window stored by OpenMobRoleChooseUI; with nothing stored it returns null.
			if(mMobUIOpenUIName != string.Empty)
			{
				return OpenUi(mMobUIOpenUIName);
			}
			return null;
		}
		
		public UiBase OpenMobRoleChooseUI(string targetUI)
		{
			// Stores which window to open after the role choice and resets the chosen role index
			// to -1 before opening MobRoleChooseUI.
			mMobUIOpenUIName = targetUI;
			mMobUIOpenRoleIndex = -1;
			return OpenUi("MobRoleChooseUI");
		}
		
		public string GetCountDownTime(int nTime)
		{
			return GetCountDownTime(nTime,false);
		}
		
		public string GetCountDownTime(int nTime, bool bRed)
		{
			// bRed picks a red or a green color tag for the prefix.
			string szColor = bRed? "[ff0000]": "[00ff00]";
			return GetCountDownTime(nTime, szColor);
		}
		
		/// <summary>
		/// Formats seconds as the color tag followed by HH:MM:SS, each field padded to two digits.
		/// For example, 3725 gives 01:02:05; hours do not wrap at 24, so 90000 gives 25:00:00.
		/// </summary>
		public string GetCountDownTime(int nTime,string szColor)
		{
			string strBack = string.Empty;
			
			string szSecond = "00";
			string szMinute = "00";
			string szHour   = "00";
			int second = nTime % 60;
			if(second >= 10)
			{
				szSecond = second.ToString();	
			}
			else
			{
				szSecond = "0"+second.ToString();	
			}
			
			// Below 60 seconds the minute field stays "00", and below 3600 the hour field stays
			// "00".
			if(nTime >= 60)
			{
				int minute =(int) nTime / 60 % 60;
				if(minute >= 10)
				{
					szMinute = minute.ToString();	
				}
				else
				{
					szMinute = "0"+minute.ToString();	
				}
			}
			
			if(nTime >= 3600)
			{
				int hour = (int)nTime / 3600;
				if(hour >= 10)
				{
					szHour = hour.ToString();	
				}
				else
				{
					szHour = "0"+hour.ToString();	
				}
			}
			
			strBack = szColor;
			
			strBack += szHour+":"+szMinute+":"+szSecond;
			
			return strBack;
		}
	}
}
