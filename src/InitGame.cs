/*
 * Boots the client. Awake creates the loading and start-game UI, resets Global.InitState and
 * builds the account-type URLs. Start sizes the UI camera and the Global screen values per
 * platform, copies settings into GameClient and UnityNetWork, polls the update URL and, on mobile,
 * starts NtModule with a JSON parameter object. FixedUpdate then runs a state machine on
 * Global.InitState. With no state set, it runs checkUpdate when updateOK is false, otherwise it
 * calls DownloadRes once, which sets the endpoint and loads the initial resources. Later states
 * start the network, get mIdentifyCode by HTTP login when it is empty, and call GameClient login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;

using ObneTra;

public class InitGame : MonoBehaviour 
{
	/// <summary>
	/// Used only in non-debug builds, where it is sent as CanMakePayments to NtModule.startup;
	/// debug builds always send true.
	/// </summary>
	public bool canMakePayments;
	
	public Camera mUICamera;
	/// <summary>
	/// When set, Awake empties the Unity asset cache before anything else loads.
	/// </summary>
	public bool mbClearCache;
	public GameObject mCursorPrefab;
	/// <summary>
	/// Root transform of the instantiated start-game prefab; on iPhone, Start enlarges it by 10%
	/// when the device screen height exceeds 640.
	/// </summary>
	Transform mStartGamePanle;
	/// <summary>
	/// Component on the start-game prefab; DownloadRes calls its EndDownload once the endpoint
	/// settings are applied.
	/// </summary>
	InitStartGameUI mStartGameUi;
	
	public bool mIs_ManYou;

    public GameObject MobStartGamePrefab;
    public GameObject MobLoadingBarPrefab;
    public GameObject MobLoaclLoginPrefab;

    /// <summary>
    /// Assigned in Awake, so Instance is null until an InitGame has woken and then returns the most
    /// recently awakened one.
    /// </summary>
    private static InitGame mInstance;
	/// <summary>
	/// Static, so it can be filled before this component wakes; Awake copies a non-empty value into
	/// mIdentifyCode, overriding the inspector value.
	/// </summary>
	public static string g_IdentifyCode = string.Empty;
	
	/// <summary>
	/// Makes FixedUpdate call DownloadRes only once, even though FixedUpdate keeps firing every
	/// physics step.
	/// </summary>
	private bool mAlreadyInitialized;

    /// <summary>
    /// Game server host, port and resource base. SetIdentifyCode can overwrite all three, and Start
    /// replaces mstrResSIp with the packaged-asset path on Android and iPhone.
    /// </summary>
    public string mstrIpAddress = "192.168.3.62";
    public int mnPort				= 8888;
    public string mstrResSIp		= "http://192.168.3.62/product_zn/";

    /// <summary>
    /// Base for the account-specific URLs built in Awake; Awake then replaces it with the full
    /// server list URL.
    /// </summary>
    public string mstrServerListUrl = "http://203.0.113.10/static/serverlist.txt";
    public string mstrServerListBackupIP = "203.0.113.11";

    private string m_strAndroidPath;

    public string webAPIUrl = "http://192.168.3.61/";
    public string updateUrl = "http://192.168.3.61/static/";
    /// <summary>
    /// Remote manifest read by checkUpdate; its tab-separated rows are compared with the local copy
    /// in persistentDataPath/update.txt.
    /// </summary>
    public string downloadUpdateUrl = "http://192.168.1.107/update.txt";
    ObneTra.CdnDownload mCdnDownload;
    /// <summary>
    /// True while a checkUpdate run is in progress or after one has succeeded; a failed run resets
    /// it to false so FixedUpdate starts another attempt.
    /// </summary>
    private bool startUpdate = false;
    public bool ExClient = false;
    /// <summary>
    /// Cast to ushort in Start, so values outside 0..65535 are truncated, e.g. 70000 becomes 4464.
    /// </summary>
    public int nVersion = 0;

    /// <summary>
    /// Selects the server list, notice and update URLs, the HTTP login used in the editor, and
    /// whether NtModule uses local login.
    /// </summary>
    public AccountType accountType = AccountType.AT_Internal;

	/// <summary>
	/// Credentials used only by the Init_HttpLogin step, which is reached in the editor when no
	/// identify code is known.
	/// </summary>
	public string mAccount = "Test";
    public string mPwd = "a";
    public string mVersion = string.Empty;
	/// <summary>
	/// Login token, where empty means none yet. It is filled from g_IdentifyCode, SetIdentifyCode
	/// or an HTTP login, and the FixedUpdate states branch on whether it is empty.
	/// </summary>
	public string mIdentifyCode = string.Empty;
    /// <summary>
    /// Copied to GameClient.ActorZoom at the end of Start on every platform.
    /// </summary>
    public float mActorZoom = 1.3f;

    /// <summary>
    /// Copied to Global.mbNewReConnect in Awake.
    /// </summary>
    public bool mbNewReConnect = true;

    public string mCdnUrl = string.Empty;
    public string mYuminUrl = string.Empty;
    public string mDianIP = string.Empty;
    public string mWangIp = string.Empty;
    /// <summary>
    /// Handed to UnityNetWork.ErrorFtp in Awake.
    /// </summary>
    public string mErrorFtp = string.Empty;

    /// <summary>
    /// Local manifest rows keyed by their save path, rebuilt on every checkUpdate run.
    /// </summary>
    private Dictionary<string, UpdateInfo> ReadList = new Dictionary<string, UpdateInfo>();
    /// <summary>
    /// UpdateInfo entries whose remote ver is higher than the local one, or that are absent from
    /// the local manifest.
    /// </summary>
    private ArrayList DownloadResList = new ArrayList();
    /// <summary>
    /// Starts true, so checkUpdate runs only if something sets it false; checkUpdate sets it back
    /// to true after every file and the manifest are written.
    /// </summary>
    public bool updateOK = true;
	/// <summary>
	/// Both are built in Awake from accountType: the notice URL goes to UnityNetWork, and the
	/// update URL is polled by OpenUpdate.
	/// </summary>
	private string mstrNoticeUrl = string.Empty;
    private string mstrUpdateUrl = string.Empty;
    public static InitGame Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Runs before Start, so Start and DownloadRes can rely on mStartGameUi and mStartGamePanle
    /// being set here.
    /// </summary>
    void Awake()
    {
        // Both prefabs must be assigned in the inspector; otherwise the instantiation or the name
        // assignment fails and Awake stops.
        GameObject mLoadingBar = Instantiate(MobLoadingBarPrefab) as GameObject;
        mLoadingBar.name = "MobLoadingBar";

        GameObject mLoginPrefab = Instantiate(MobStartGamePrefab) as GameObject;
        mLoginPrefab.name = "MobStartGame";

        GameObject bg = GameObject.Find("background");

        mStartGameUi = mLoginPrefab.GetComponent<InitStartGameUI>();
        mStartGamePanle = mLoginPrefab.transform;

        if(mbClearCache)
        {
            // Drops all asset bundles previously stored in the Unity cache.
            Caching.CleanCache();
        }
        mAlreadyInitialized = false;

        // Resetting to None sends FixedUpdate to the update and resource branch first, rather than
        // to a network or login state.
        Global.InitState = eInitState.None;
        DownloadManager.Instance.IsStop = false;

        mInstance = this;

        // run at 60 FPS
        Application.targetFrameRate = 60;

        // load system info
        ObneTra.SysInfo.GetDevice();
        ObneTra.SysInfo.BgLoadingLvl(ThreadPriority.Low);

        // Keeps the UI camera across scene loads and registers it with UIManager before any later
        // step uses UIManager.
        InitGameBefore();
        Global.mbNewReConnect = mbNewReConnect;

        ObneTra.UnityNetWork.Instance.ErrorFtp = mErrorFtp;

        // An identify code set before Awake takes precedence over the inspector value.
        if (g_IdentifyCode.Length > 0)
        {
			print("IdentifyCode received");
            mIdentifyCode = g_IdentifyCode;
        }

        // The update, notice and backup values must be built before mstrServerListUrl is
        // overwritten below, because each getter appends to its current value.
        mstrUpdateUrl = getUpdateUrl(accountType);
        mstrNoticeUrl = getNoticeUrl(accountType);
        mstrServerListBackupIP = getServerlistUrl(accountType);
        mstrServerListUrl = getServerlistUrl(accountType);
    }

    /// <summary>
    /// Plays the bundled logo clip full screen on black; any input cancels it.
    /// </summary>
    void PlayMovie()
    {
        Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    // Use this for initialization
    void Start()
    {
        PlayMovie();

        // SystemInfo reports memory in megabytes, so devices under 600 MB get the asset cache
        // emptied at startup.
        if(SystemInfo.systemMemorySize < 600)
        {
            Caching.CleanCache();
        }

        // A wide near/far range keeps UI objects at large positive or negative z from being
        // clipped by the UI camera.
        mUICamera.near	= -2000;
        mUICamera.far	= 2000;

        // Global sizes are always stored in landscape form, with the larger side as width; a
        // 720x1280 portrait screen gives screenWidth 1280 and screenHeight 720.
        if (Screen.width > Screen.height)
        {
            Global.screenWidth = Screen.width;
            Global.screenHeight = Screen.height;
            Global.oldscreenWidth = Screen.width;
            Global.oldscreenHeight = Screen.height;
        }
        else
        {
            Global.screenWidth = Screen.height;
            Global.screenHeight = Screen.width;
            Global.oldscreenWidth = Screen.height;
            Global.oldscreenHeight = Screen.width;
        }

        // Half the landscape height, e.g. 720 gives 360.
        Global.orthographicSize = Global.screenHeight / 2f;

		// GameClient must receive the account type here, because the mobile block below reads it
		// back to decide on local login.
		GameClient.Instance.AccountType	= accountType;
		GameClient.Instance.Version		= mVersion;
        GameClient.Instance.ExClient = ExClient;
        GameClient.Instance.nVersion = (ushort)nVersion;

        UnityNetWork.Instance.NoticeUrl = mstrNoticeUrl;
        UnityNetWork.Instance.ServerListUrl = mstrServerListUrl;
        UnityNetWork.Instance.ServerListBackupIP = mstrServerListBackupIP;

        // Polls the update URL in the background; Start continues without waiting for the result.
        StartCoroutine(OpenUpdate());

        if (Application.platform == RuntimePlatform.Android)
        {
            NtModule.setAwake();

            GameClient.Instance.isMob = true;
            Global.IsAndroid = true;


            // Landscape aspect ratio, e.g. 1280/720 ≈ 1.78.
            float zoom = Global.screenWidth / Global.screenHeight;

            // Screens at least 640 high keep ZoomVal at 1 and may get a LayerZoom above 1; smaller
            // screens instead scale the camera and the stored sizes.
            if (Global.screenHeight >= 640)
            {
                Global.FontName = "FontS_24";

                Global.ZoomVal = 1;

                // fSca ≈ 1.63. A 2560x1440 screen (1.78) is wider than that, so LayerZoom =
                // 2560/1250 ≈ 2.05. A 1024x768 screen (1.33) compares height instead, and because
                // 768 is not above 768, LayerZoom is left unchanged.
                float fSca = 1250f / 768;
                if (zoom > fSca)
                {
                    if (Global.screenWidth > 1250)
                    {
                        Global.LayerZoom = Global.screenWidth / 1250;
                    }
                }
                else
                {
                    if (Global.screenHeight > 768)
                    {
                        Global.LayerZoom = Global.screenHeight / 768;
                    }
                }
            }
            else
            {
                Global.FontName = "FontS_24";
                Global.IsAndroidZoom = true;
                // For an 800x480 screen, zoom is about 1.67, so the camera's orthographicSize is
                // multiplied by 640/480 ≈ 1.33.
                if (zoom > 3f / 4)
                {
                    mUICamera.orthographicSize *= 640f / Global.screenHeight;
                }
                else if (zoom < 3f / 4)
                {
                    mUICamera.orthographicSize *= 960f / Global.screenWidth;
                }

                // ZoomVal records the new camera size, and the stored sizes are scaled by it: with
                // a starting camera size of 1, 800x480 becomes about 1067x640.
                Global.ZoomVal = mUICamera.orthographicSize;
                Global.orthographicSize *= mUICamera.orthographicSize;

                Global.screenWidth *= Global.ZoomVal;
                Global.screenHeight *= Global.ZoomVal;
            }

            // solve too big resolution problem
            if (Global.screenWidth > 1500)
            {
                // Fixed camera size, and the stored sizes are scaled by 0.6: 2560x1440 becomes
                // 1536x864, the old sizes follow, and orthographicSize becomes 432.
                mUICamera.orthographicSize = 0.61f;
                Global.screenWidth *= 0.6f;
                Global.screenHeight *= 0.6f;
                Global.oldscreenWidth = Global.screenWidth;
                Global.oldscreenHeight = Global.screenHeight;
                Global.orthographicSize = Global.screenHeight * 0.5f;
            }

            Global.DebugLog("Screen.width : " + Global.screenWidth + "   Screen.height : " + Global.screenHeight);

            Global.DebugLog("Screen.oldwidth : " + Global.oldscreenWidth + "   Screen.oldheight : " + Global.oldscreenHeight);

            // Android resources are read from inside the APK through a jar:file URL, replacing the
            // inspector resource address.
            mstrResSIp			= "jar:file://" + Application.dataPath + "!/assets/";
			// Overrides the 60 FPS set in Awake, for Android only.
			Application.targetFrameRate = 40;
			NtModule.isWifiActive();
			
            AndroidJNIHelper.debug = true;

        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Uses the raw device height, not the landscape-normalised Global value.
            if(Screen.height > 640)
            {
                mStartGamePanle.localScale *= 1.1f;
            }

            Global.ZoomVal = 1;
            Global.FontName = "FontS_24";
            mstrResSIp			= "file://" + Application.dataPath + "/Raw/";
            GameClient.Instance.isMob = true;

            // Same oversize handling as on Android, but with factor 0.5: 2048x1536 becomes
            // 1024x768, and orthographicSize becomes 384.
            if (Global.screenWidth > 1500)
            {
                mUICamera.orthographicSize = 0.5f;
                Global.screenWidth *= 0.5f;
                Global.screenHeight *= 0.5f;
                Global.oldscreenWidth = Global.screenWidth;
                Global.oldscreenHeight = Global.screenHeight;
                Global.orthographicSize = Global.screenHeight / 2f;
            }
        }
        else
        {
            Global.ZoomVal = 1;
            GameClient.Instance.isMob = false;
            Global.FontName = "FontS_24";
        }

        string mstrUpdateUrl = string.Empty;
        bool mbForceUpdate = false;
        string mstrPatchDownloadAdress = string.Empty;

        if (GameClient.Instance.isMob)
        {

            // NtModule lives on its own GameObject and is added by type name. FixedUpdate checks
            // GameClient.ntModule to decide whether to wait for its initialized flag.
            GameObject MyModuleGameObj = new GameObject();
            GameClient.Instance.ntModule = MyModuleGameObj.AddComponent("NtModule") as NtModule;

            MyModuleGameObj.name = "NtModule";

            // All startup settings are collected into one JSON object and passed to startup as a
            // single string.
            Json.JsonObject startPara = new Json.JsonObject();

            startPara["ModuleType"] = new Json.JsonProperty(accountType.ToString());
            startPara["AppID"] = new Json.JsonProperty(0);
            startPara["AppKey"] = new Json.JsonProperty("YOUR_APP_KEY");
            startPara["TBT_AppID"] = new Json.JsonProperty(0);
            startPara["TBT_AppKey"] = new Json.JsonProperty("YOUR_TBT_APP_KEY");

            startPara["PP_AppID"] = new Json.JsonProperty(0);
            startPara["PP_AppKey"] = new Json.JsonProperty("YOUR_PP_APP_KEY");

            startPara["D_AppID"] = new Json.JsonProperty(0);
            startPara["D_AppKey"] = new Json.JsonProperty("YOUR_D_APP_KEY");

            //Android
            startPara["D_Android_MerchantID"] = new Json.JsonProperty("YOUR_D_MERCHANT_ID");
            startPara["D_Android_MerchantKey"] = new Json.JsonProperty("YOUR_D_MERCHANT_KEY");
            startPara["D_Android_GameID"] = new Json.JsonProperty("2");
            startPara["D_Android_ServerID"] = new Json.JsonProperty("1");
            startPara["D_Android_DesKey"] = new Json.JsonProperty("YOUR_D_DES_KEY");

            //IOS
            startPara["D_IOS_MerchantID"] = new Json.JsonProperty("YOUR_D_MERCHANT_ID");
            startPara["D_IOS_MerchantKey"] = new Json.JsonProperty("YOUR_D_MERCHANT_KEY");
            startPara["D_IOS_GameID"] = new Json.JsonProperty("3");
            startPara["D_IOS_ServerID"] = new Json.JsonProperty("1");
            startPara["D_IOS_DesKey"] = new Json.JsonProperty("YOUR_D_DES_KEY");

            //LeYou
            startPara["LeYou_AppID"] = new Json.JsonProperty("YOUR_LEYOU_APP_ID");
            startPara["LeYou_Partner"] = new Json.JsonProperty("YOUR_LEYOU_PARTNER");
            startPara["LeYou_ServerID"] = new Json.JsonProperty("1");

            //UC
            if (Debug.isDebugBuild)
            {
                startPara["UC_Android_CPID"] = new Json.JsonProperty(0);
                startPara["UC_Android_GameID"] = new Json.JsonProperty(0);
                startPara["UC_Android_ServerID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_CPID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_GameID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_ServerID"] = new Json.JsonProperty(0);
                // Debug builds force DebugMode and CanMakePayments to true, whatever
                // canMakePayments holds.
                startPara["DebugMode"] = new Json.JsonProperty(true);
                startPara["CanMakePayments"] = new Json.JsonProperty(true);

                startPara["SQ_IOS_API_KEY"] = new Json.JsonProperty("YOUR_SQ_IOS_API_KEY_DEBUG");
                startPara["SQ_IOS_GameServer_ID"] = new Json.JsonProperty(10);
                startPara["SQ_IOS_Channel_ID"] = new Json.JsonProperty("YOUR_SQ_CHANNEL_ID");

            }
            else
            {
                startPara["UC_Android_CPID"] = new Json.JsonProperty(0);
                startPara["UC_Android_GameID"] = new Json.JsonProperty(0);
                startPara["UC_Android_ServerID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_CPID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_GameID"] = new Json.JsonProperty(0);
                startPara["UC_IOS_ServerID"] = new Json.JsonProperty(0);
                startPara["DebugMode"] = new Json.JsonProperty(false);
                // Release builds send the inspector canMakePayments flag.
                startPara["CanMakePayments"] = new Json.JsonProperty(canMakePayments);

                startPara["SQ_IOS_API_KEY"] = new Json.JsonProperty("YOUR_SQ_IOS_API_KEY");
                startPara["SQ_IOS_GameServer_ID"] = new Json.JsonProperty(10);
                startPara["SQ_IOS_Channel_ID"] = new Json.JsonProperty("YOUR_SQ_CHANNEL_ID");
            }

            //Kaixin
            startPara["Kaixin_ID"] = new Json.JsonProperty("YOUR_KAIXIN_ID");

            //MoreFun
            startPara["MoreFun_ServerID"] = new Json.JsonProperty("48");

            startPara["UpdateUrl"] = new Json.JsonProperty(mstrUpdateUrl);
            startPara["ForceUpdate"] = new Json.JsonProperty(mbForceUpdate);

            // Only AT_AppStore and AT_Internal use local login. Their open-login and nickname
            // handlers are attached before startup runs, whereas OnBuyProduct is attached after it
            // for every type.
            if (ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_AppStore || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_Internal)
            {
                ObneTra.GameClient.Instance.ntModule.localLogin = true;
                ObneTra.GameClient.Instance.ntModule.OnOpenLogin += ObneTra.GameClient.Instance.onOpenLogin;
                ObneTra.GameClient.Instance.ntModule.OnGetNickName += ObneTra.GameClient.Instance.onGetNickName;
            }

            // Until ntModule.initialized becomes true, FixedUpdate does not start the update or
            // resource steps.
            ObneTra.GameClient.Instance.ntModule.startup(startPara.ToString());

            ObneTra.GameClient.Instance.ntModule.OnBuyProduct += ObneTra.GameClient.Instance.onBuyProduct;

        }

        ObneTra.GameClient.Instance.ActorZoom = mActorZoom;
    }
    
	/// <summary>
	/// Accepts either a bare identify code or four '|'-separated fields: code, host, port and
	/// resource base. "abc|h|8888|r/" sets all four. Input with '|' but a different field count
	/// changes nothing, yet still logs and calls DownloadRes. A non-numeric port makes int.Parse
	/// throw after the code and host are already set, so DownloadRes is not reached.
	/// </summary>
	void SetIdentifyCode(string param) 
	{
		if(param.Contains("|"))
		{
			string[] paramLst = param.Split(new char[]{'|'});
	        if (paramLst.Length == 4)
	        {
	            mIdentifyCode		= paramLst[0];
	            mstrIpAddress		= paramLst[1];
	            mnPort				= int.Parse(paramLst[2]);
	            mstrResSIp			= paramLst[3];
	        }
	
			Global.DebugLog("Server Info-->" + mstrIpAddress + ":" + mnPort + ":" + mstrResSIp);
		}
		else
		{
			mIdentifyCode = param;
		}
		
		// Called here without the mAlreadyInitialized check that FixedUpdate applies.
		DownloadRes();
	}

	void AppInfoFromWeb()
	{
		// Calls the hosting page's AppInfo function with the argument "start".
		Application.ExternalCall("AppInfo", "start");
	}

	/// <summary>
	/// Frees memory through NtModule, then loads the UI, config and first map through StartInit. On
	/// the Windows web player it stops there; elsewhere it also creates the cursor object.
	/// </summary>
	public void GetWebInfoCallback()
	{
        NtModule.clearMemory();

        StartInit(); // init game data first

        if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            return;
        }

        // Created at the origin and kept across scene loads when instantiation succeeds.
        GameObject mouseCursorObj = Instantiate(mCursorPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (mouseCursorObj)
        {
            DontDestroyOnLoad(mouseCursorObj);
        }
    }

    /// <summary>
    /// Blocking POST, so the FixedUpdate that calls it waits for the reply. The password is salted
    /// and MD5-hashed; mac is the MD5 of the app id, user, hashed password and a second salt. The
    /// reply's info.uid and info.sid become mIdentifyCode as uid:sid.
    /// </summary>
    private void lyHttpLogin(string username, string password)
    {
        HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(@"http://api.aigame365.com/api/loginService.shtml");
        request.Method = "POST";

        string tempPass = Utilities.EncodeMD5(password + "YOUR_PASSWORD_SALT");

        string mac = Utilities.EncodeMD5("YOUR_LEYOU_APP_ID" + username + tempPass + "YOUR_MAC_SALT");

        string postData = "appid=" + "YOUR_LEYOU_APP_ID" + "&username=" + username + "&password=" + tempPass + "&partner=" + "YOUR_LEYOU_PARTNER" + "&mac=" + mac;
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(postData);
        request.ContentType = "application/x-www-form-urlencoded";
        request.ContentLength = bytes.Length;

        Stream requestStream = request.GetRequestStream();
        requestStream.Write(bytes, 0, bytes.Length);
        requestStream.Close();


        WebResponse response = request.GetResponse();
        requestStream = response.GetResponseStream();
        StreamReader streamReader = new StreamReader(requestStream);
        string strResult = streamReader.ReadToEnd();
        streamReader.Close();
        requestStream.Close();
        response.Close();

        Json.JsonObject startPara = new Json.JsonObject(strResult);

        Json.JsonProperty dataItems = startPara["info"];
        Debug.Log(startPara["result"].ToString() + ":" + startPara["errorcode"].ToString());
        mIdentifyCode = dataItems["uid"].ToString() + ":" + dataItems["sid"].ToString();
        // Quote characters from the JSON values are stripped, e.g. "12":"ab" becomes 12:ab.
        mIdentifyCode = mIdentifyCode.Replace("\"", string.Empty);
    }

    /// <summary>
    /// Same blocking POST pattern as lyHttpLogin, but sends the plain password and takes the token
    /// field, without quotes, as mIdentifyCode.
    /// </summary>
    private void dHttpLogin(string username, string password) 
	{
		HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(@"http://connect.d.cn/open/member/login/");
		request.Method = "POST";

		string postData = "serverName=zhizunbao&appId=YOUR_D_APP_ID&needRemember=0&userId="+username+"&password="+password;
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(postData);  
		request.ContentType = "application/x-www-form-urlencoded";
		request.ContentLength = bytes.Length;
		
		Stream requestStream = request.GetRequestStream();
		requestStream.Write(bytes, 0, bytes.Length);
		requestStream.Close();
		
		
		WebResponse response = request.GetResponse();
		requestStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(requestStream);
		string strResult = streamReader.ReadToEnd();
		streamReader.Close();
		requestStream.Close();
		response.Close();

		Json.JsonObject startPara = new Json.JsonObject(strResult);

		mIdentifyCode = startPara["token"].ToString().Replace("\"", string.Empty);
	}

	/// <summary>
	/// Coroutine variant that requests loginex under uri and stores the raw response body as
	/// mIdentifyCode.
	/// </summary>
	private IEnumerator httpLogin(string uri, string username, string password) 
	{
		WWW www = new WWW(uri + "loginex?username=" + username + "&password=" + password);
		yield return www;
		mIdentifyCode = www.text;
	}

	/// <summary>
	/// Runs every physics step. Each branch advances Global.InitState only when its precondition
	/// holds, so an unready step is retried on the next tick: Init_Net, then Init_GameLogin or
	/// (editor, no code) Init_HttpLogin, then Init_GameLogin, then Init_Over. Every other state,
	/// including None and Init_Over, falls to the update and resource branch, where
	/// mAlreadyInitialized and startUpdate stop repeats.
	/// </summary>
	void FixedUpdate() 
	{


        // connect
        if (Global.InitState == eInitState.Init_Net)
        {
            if(GameClient.Instance.CanReConnect())
            {
                StartNet();
                GameClient.Instance.Init();

                if (mIdentifyCode != string.Empty)
                {
                    Global.InitState = eInitState.Init_GameLogin;

                }
				else
                {
                    if (Application.isEditor)
					{
						Global.InitState = eInitState.Init_HttpLogin;
					}
					else
					{
						// The state stays Init_Net here, so StartNet and GameClient.Init run again
						// the next time CanReConnect allows it.
						GameClient.Instance.ReConnect();
						return;
					}
				}

				// Reached only on the two paths that leave Init_Net.
				UnityNetWork.Instance.MyProtocol.StartTime();
            }
        }
		else if (Global.InitState == eInitState.Init_HttpLogin)
		{
			// Only AT_D and the LeYou types fetch a code here. Other types just log and move on
			// with mIdentifyCode still empty, so Init_GameLogin waits until a code arrives another
			// way, such as SetIdentifyCode.
			if (UnityNetWork.Instance.IsNetConnect() && mIdentifyCode == string.Empty)
			{
				switch(GameClient.Instance.AccountType)
				{
					case AccountType.AT_D:
						dHttpLogin(mAccount, mPwd);
						break;
                    case AccountType.AT_LeYou:
                    case AccountType.AT_LeYouAppStore:
                        lyHttpLogin(mAccount, mPwd);
                        break;
                    default:
						print("http login");
						break;
				}
				
				print("initState to Init_GameLogin");
				Global.InitState = eInitState.Init_GameLogin;
			}
		}
		else if (Global.InitState == eInitState.Init_GameLogin)
		{
			// Login is sent once, because the state moves to Init_Over straight after StartLogin.
			if (UnityNetWork.Instance.IsNetConnect() && mIdentifyCode != string.Empty)
			{
				StartLogin();
				Global.InitState = eInitState.Init_Over;
			}
		}
		else if(GameClient.Instance.ntModule != null)
        {
        	if (GameClient.Instance.ntModule.initialized) {
	            // When updateOK is false, checkUpdate must finish first; startUpdate stops a
	            // second coroutine from starting while one is in progress.
	            if (updateOK) {
	                if (!mAlreadyInitialized) {
						mAlreadyInitialized = true;
						
						DownloadRes();
					}
	            } else {
	                if (!startUpdate) {
	                    startUpdate = true;
	                    StartCoroutine(checkUpdate());
	                }
	            }
            }
        }
        else
        {
            if (updateOK)
            {
                if (!mAlreadyInitialized)
                {
                    mAlreadyInitialized = true;

                    DownloadRes();
                }
            }
            else
            {
                if (!startUpdate)
                {
                    startUpdate = true;
                    StartCoroutine(checkUpdate());
                }            
            }
        }
    }

    /// <summary>
    /// Applies the connection settings to UnityNetWork, closes the download UI and continues into
    /// GetWebInfoCallback. Off mobile, the host is resolved by DNS and the first address is used.
    /// </summary>
    void DownloadRes()
    {
        if (!GameClient.Instance.isMob)
        {
            try
            {
                // A failed lookup or an empty result is only logged, and UnityNetWork.IPAddress
                // keeps its previous value.
                System.Net.IPAddress[] IPAddresses = System.Net.Dns.GetHostAddresses(mstrIpAddress);
                UnityNetWork.Instance.IPAddress = IPAddresses[0].ToString();
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        UnityNetWork.Instance.Port = mnPort;
        UnityNetWork.Instance.ResIPAddressStr	= mstrResSIp;
        
        mStartGameUi.EndDownload();

		GetWebInfoCallback();
    }

    /// <summary>
    /// FixedUpdate calls this only when the network is connected and mIdentifyCode is not empty.
    /// </summary>
    void StartLogin()
    {
        GameClient.Instance.login(mIdentifyCode);
    }

    /// <summary>
    /// Loads in a fixed order: scene resource objects, then UIManager and the initial config
    /// resources, then map 10001.
    /// </summary>
    void StartInit()
    {
        //actor manager 
        SceneManager.Instance.InitResGameObject();

        UIManager.Instance.Init();
        DownLoadConfig.LoadInitRes();

        SceneManager.Instance.StartLoadMap(10001, eInitMapType.None, null);
    }
    
	void StartNet()
	{
		UnityNetWork.Instance.StartNetWork();
    }

    void InitGameBefore()
    {
        DontDestroyOnLoad(mUICamera.gameObject);

        UIManager.Instance.UICamera = mUICamera;
    }


    /// <summary>
    /// Syncs resource files with the remote manifest. A failed manifest download, or a second
    /// failure on any file, resets startUpdate and exits with updateOK unchanged, so FixedUpdate
    /// starts a fresh run. Only when every queued file is written is the remote manifest saved
    /// locally and updateOK set.
    /// </summary>
    IEnumerator checkUpdate() {
        checkFile();
        // Clearing first matters, because a failed run leaves these collections partly filled, and
        // Dictionary.Add throws on a repeated key.
        ReadList.Clear();
        GameClient.Instance.DownloadList.Clear();
        DownloadResList.Clear();

        string dst = Application.persistentDataPath + "/update.txt";
        string read = string.Empty;
        string download = string.Empty;
        if (!File.Exists(dst)) {
            string source = string.Empty;
            // First run: the packaged manifest is read from inside the APK and copied to
            // persistentDataPath, so later runs read the copy.
            source = Application.dataPath + "!/assets/update.txt";    


            WWW local = new WWW("jar:file://" + source);
            yield return local;
            File.WriteAllBytes(dst, local.bytes);
            
            FileStream fs = File.Open(dst, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            read = sr.ReadToEnd();
            sr.Close();
            fs.Close();
        } else {
            FileStream fs = File.Open(dst, FileMode.Open);
            StreamReader sr =new StreamReader(fs);  
            read = sr.ReadToEnd();
            sr.Close();
            fs.Close();
        }

        WWW www = new WWW(downloadUpdateUrl);
        
		yield return www;
		
		if (www.error == null) 
		{
			Debug.Log("update loaded.");
			download = www.text;
		}
		else
		{
			Debug.Log("update load failed, retry. "+ www.error);
			startUpdate = false;
			yield break;
		}

        // Both manifests are split on newlines, then tabs. Row 0 is skipped as a header, and rows
        // with fewer than three fields are ignored: "3<TAB>url<TAB>map/a.bytes" gives ver 3, the
        // URL and save path map/a.bytes. A save path repeated within one manifest makes Add throw.
        char[] dlm = "\n".ToCharArray();
        char[] dlmp = "\t".ToCharArray();

        string[] reads = read.Split(dlm);

        for (var i = 1; i < reads.Length; i++) {
            var steps = reads[i].Split(dlmp);
            if (steps.Length >= 3) {
                var info = new UpdateInfo();
                info.ver = int.Parse(steps[0]); 
                info.downloadUrl = steps[1];
                info.resSaveDst = steps[2];
                ReadList.Add(info.resSaveDst, info);
            }

        }

        string[] downloads = download.Split(dlm);

        for (var i = 1; i < downloads.Length; i++) {
            var steps = downloads[i].Split(dlmp);
            if (steps.Length >= 3) {
                var info = new UpdateInfo();
                info.ver = int.Parse(steps[0]); 
                info.downloadUrl = steps[1];
                info.resSaveDst = steps[2];
                GameClient.Instance.DownloadList.Add(info.resSaveDst, info);
            }

        }
                             
        // If the local ver is 3 and the remote ver is 4 for the same path, the entry is queued;
        // equal or lower versions are skipped, and a path only in the remote manifest is always
        // queued.
        foreach (var info in GameClient.Instance.DownloadList) {
            if (ReadList.ContainsKey(info.Key)) {
                var readInfo = ReadList[info.Key];
                if (info.Value.ver > readInfo.ver) {
                    DownloadResList.Add(info.Value);
                }
            }else{
                DownloadResList.Add(info.Value);
            }
        }

        if (DownloadResList.Count > 0) {
            for (var i = 0;i < DownloadResList.Count; i++) {
                var DownloadRes = (UpdateInfo)DownloadResList[i];
                string savePath = Application.persistentDataPath + "/" + DownloadRes.resSaveDst;
                // The save path must resolve under persistentDataPath; an entry such as ../x
                // resolves outside it and is skipped rather than written.
                if (!IsInsideFolder(Application.persistentDataPath, savePath)) {
                    Debug.Log("update entry skipped: " + DownloadRes.resSaveDst);
                    continue;
                }
                // Files are fetched one at a time, and each failed fetch is retried once before
                // the run is abandoned.
                WWW res = new WWW(DownloadRes.downloadUrl);
                yield return res;
                if (res.error == null) {
                    // WriteAllBytes creates no folders, so a save path must lie in one of the
                    // folders checkFile creates.
                    File.WriteAllBytes(savePath, res.bytes);
                }else{
                    res = new WWW(DownloadRes.downloadUrl);
                    yield return res;
                    if (res.error == null) {
                        File.WriteAllBytes(savePath, res.bytes);
                    }else{
                        startUpdate = false;
                        yield break;
                    }
                }

            }
        }

        // Writing the remote manifest last means an interrupted run keeps the old local versions,
        // and the unfinished entries are compared again next run.
        File.WriteAllBytes(dst,www.bytes);

        // Points resource loading at the persistent folder where the files were saved.
        UnityNetWork.Instance.ResDownloadAddress = "file://" + Application.persistentDataPath + "/";

        updateOK = true;
    }

    /// <summary>
    /// Normalises both paths and compares with ordinal, case-sensitive matching against the base
    /// plus a trailing separator, so /data2/x does not match base /data. Any exception from
    /// GetFullPath returns false.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        try
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Creates the fixed set of folders under persistentDataPath that downloaded files are written
    /// into. Existing folders are left as they are, and CreateDirectory also creates missing
    /// parents, such as settings/task.
    /// </summary>
    void checkFile() {
        if (!Directory.Exists(Application.persistentDataPath + "/atlas")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/atlas");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/effect")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/effect");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/map")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/map");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/newerguid")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/newerguid");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/player")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/player");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/roles")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/roles");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/settings")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/settings");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/settings/items")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/settings/items");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/settings/roles")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/settings/roles");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/settings/task/heroesfight")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/settings/task/heroesfight");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/ui")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/ui");
        }
    }

    /// <summary>
    /// Appends an account-specific folder and serverlist.txt to the current mstrServerListUrl.
    /// AT_AppStore and AT_Internal share one folder, and unlisted types use the root, e.g.
    /// AT_MiAndroid gives base + /miserverlist/serverlist.txt.
    /// </summary>
    private string getServerlistUrl(AccountType acctype)
    {
        if (acctype == AccountType.AT_TBTIOS)
        {
            return mstrServerListUrl + "/tbtserverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_91)
        {
            return mstrServerListUrl + "/91serverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_PPIOS)
        {
            return mstrServerListUrl + "/ppserverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_AppStore || acctype == AccountType.AT_Internal)
        {
            return mstrServerListUrl + "/appserverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_OppoAndroid)
        {
            return mstrServerListUrl + "/opposerverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_MiAndroid)
        {
            return mstrServerListUrl + "/miserverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_360Android)
        {
            return mstrServerListUrl + "/360serverlist/serverlist.txt";
        }
        else if (acctype == AccountType.AT_LenovoAndroid)
        {
            return mstrServerListUrl + "/lenovoserverlist/serverlist.txt";
        }
        else
        {
            return mstrServerListUrl + "/serverlist.txt";
        }
    }

    /// <summary>
    /// Uses the same account-to-folder mapping as getServerlistUrl, with notice.txt as the file
    /// name.
    /// </summary>
    private string getNoticeUrl(AccountType acctype)
    {
        if (acctype == AccountType.AT_TBTIOS)
        {
            return mstrServerListUrl + "/tbtserverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_91)
        {
            return mstrServerListUrl + "/91serverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_PPIOS)
        {
            return mstrServerListUrl + "/ppserverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_AppStore || acctype == AccountType.AT_Internal)
        {
            return mstrServerListUrl + "/appserverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_OppoAndroid)
        {
            return mstrServerListUrl + "/opposerverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_MiAndroid)
        {
            return mstrServerListUrl + "/miserverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_360Android)
        {
            return mstrServerListUrl + "/360serverlist/notice.txt";
        }
        else if (acctype == AccountType.AT_LenovoAndroid)
        {
            return mstrServerListUrl + "/lenovoserverlist/notice.txt";
        }
        else
        {
            return mstrServerListUrl + "/notice.txt";
        }
    }

    /// <summary>
    /// Only AT_AppStore gets its own folder here; AT_Internal and all other types use the root
    /// update.txt.
    /// </summary>
    private string getUpdateUrl(AccountType acctype)
    {
        if (acctype == AccountType.AT_AppStore)
        {
            return mstrServerListUrl + "/appserverlist/update.txt";
        }
        else
        {
            return mstrServerListUrl + "/update.txt";
        }
    }

    /// <summary>
    /// Retries until a request succeeds, starting each attempt as soon as the previous one fails.
    /// The random query value gives every request a distinct URL, so no cached reply is reused.
    /// </summary>
    private IEnumerator OpenUpdate()
    {
        while (true)
        {
            WWW www = new WWW(mstrUpdateUrl + "?rand=" + Random.value.ToString());
            yield return www;

            if (www.error == null)
            {
                Debug.Log("Update loaded.");
                string s = www.text;

                // Line breaks are stripped, so a body like "text\r\n" is stored as "text".
                s = s.Replace("\r", string.Empty).Replace("\n", string.Empty);
                UnityNetWork.Instance.UpDateUrl = s;
                break; //成功则退出循环。
            }
            else
            {
                Debug.Log("Update load failed, retry. " + www.error);
                continue;
            }
        }
    }
}
