/*
 * Runs the server-list login screen: it downloads two tab-separated server lists, builds one
 * clickable button per usable server, and shows a new-game, continue-game or switch-account panel.
 * Start fetches list one, and Startup only parses it. StartServerList2 then fetches list two, and
 * Startup merges it into the same dictionary and builds the UI. The network module logs in with
 * the account saved in config and reports back through OnLogin. StartLoginToServer saves the
 * chosen server, tears the screen down and hands the login events over to GameClient.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ObneTra;
using Json;

public class MobLoginUI : UiBase
{
    public GameObject continueGamePanel;
    public GameObject newGamePanel;
    public GameObject switchAccountPanel;
    public GameObject buttons;
    public GameObject buttonPrefab;
    public MobUIClickButton ConfirmBtn;

    public UILabel loginedInfo;
    public UILabel loginedInfoInSwitchPanel;
    public UILabel lastLoginServer;
    public UILabel curSelectedServer;
    public UILabel version;
    public UILabel NoticeInfo;
    /// <summary>
    /// Server rows keyed by server ID, shared by both list downloads; a later row with the same ID
    /// replaces the earlier one.
    /// </summary>
    private Dictionary<int, ServerInfo> mServerInfo;
    /// <summary>
    /// Server the player will enter; -1 means none chosen yet, which lets Startup pick a default.
    /// </summary>
    private int mCurServerID=-1;
    private ServerInfo mCurServerInfo;
    /// <summary>
    /// Server clicked in the list but not yet confirmed; it only becomes current when the confirm
    /// button is pressed.
    /// </summary>
    private ServerInfo mSelectedServerInfo;
    private int mSelectedServerID;

    /// <summary>
    /// Blocks repeated switch-account requests until OnLogin reports a successful login.
    /// </summary>
    private bool CanConnectNow = true;
    /// <summary>
    /// Chosen at the end of Startup and changed by the switch-account button; OpenWindow and
    /// OnLogin branch on it.
    /// </summary>
    private LoginStatus mStatus;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        foreach (UILabel text in gameObject.GetComponentsInChildren<UILabel>())
        {
            text.font = mFont;
            text.MakePixelPerfect();
        }
        mServerInfo = new Dictionary<int, ServerInfo>();
        mCurServerInfo = null;
        mSelectedServerInfo = null;
        mCurServerID = -1;
        mSelectedServerID = -1;
        mStatus = LoginStatus.LS_Unknown;
        // All three panels start off-screen until a server list has been processed.
        SwitchToNothing();

        DownloadManager.Instance.m_bLoadingGameResOK = true;
        GameObject gameObj = GameObject.Find("MobStartGame");
        if (gameObj != null)
        {
            InitStartGameUI initStart = gameObj.GetComponent<InitStartGameUI>();
            initStart.HideWalkingBar(true);
        }

        if (version != null)
        {
            version.text = "版本号: " + GameClient.Instance.Version;
            version.pivot = UIWidget.Pivot.TopLeft;
            version.MakePixelPerfect();
        }

        // Resolves the host of the server-list URL; if this throws or returns no addresses, the
        // host is replaced with the backup IP before Start downloads anything.
        bool isAccessOK = false;
        Uri serverUrl = new Uri(UnityNetWork.Instance.ServerListUrl);
        try
        {
            System.Net.IPHostEntry e = new System.Net.IPHostEntry();//宣告IPHostEntry對象
            e = System.Net.Dns.Resolve(serverUrl.Host);
            Debug.Log(e);
            Debug.Log(serverUrl);
            if (e.AddressList.Length > 0)
            {
                isAccessOK = true;
            }
        }
        catch (Exception e2)
        {
            Debug.Log(e2.Message);
        }

        if (!isAccessOK)
        {
            UnityNetWork.Instance.ServerListUrl = UnityNetWork.Instance.ServerListUrl.Replace(serverUrl.Host, UnityNetWork.Instance.ServerListBackupIP);
        }
    }

    /// <summary>
    /// Parses one server list into mServerInfo. With bServerListOne true it stops after parsing;
    /// otherwise it also picks the current server and status, builds the buttons, sets the network
    /// endpoint and hooks the login events. An empty string skips parsing, so the UI is built from
    /// whatever is already stored.
    /// </summary>
    void Startup(string mServerListData, bool bServerListOne)
    {
        // Carries over any server already picked by an earlier call, so the default stays the
        // first qualifying server across both lists.
        int lastServerID = mCurServerID;
        string data = mServerListData;
        // Carriage returns and all double quotes are stripped before splitting, so quoted fields
        // come through as plain text.
        string[] lines = data.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
        bool isFirstLine = true;
        foreach (string line in lines)
        {
            if (line == string.Empty || line == null) continue;
            // The first non-empty line is a header and is skipped.
            if (!isFirstLine)
            {
                // Columns in order: ID, name, host, port, web API URL, optional state, optional
                // minimum version.
                string[] cols = line.Split('\t');
                if (cols.Length > 2)
                {
                    ServerInfo tmp = new ServerInfo();
                    tmp.mID = int.Parse(cols[0]);
                    tmp.mName = cols[1];

                    System.Net.IPAddress[] addrIP;
                    // A host that cannot be resolved drops the whole row; otherwise the first
                    // resolved address is stored as the IP.
                    try
                    {
                        addrIP = System.Net.Dns.GetHostAddresses(cols[2]);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                        continue;
                    }
                    if (addrIP.Length > 0)
                    {
                        tmp.mIP = addrIP[0].ToString();
                        tmp.mPort = int.Parse(cols[3]);
                        tmp.mWebAPIUrl = cols[4];
                        tmp.state = -1;
                        if (cols.Length > 5)
                        {
                            tmp.state = int.Parse(cols[5]);
                            // On an ExClient, state 3 becomes -1, so the state icon is hidden and
                            // the confirm button is not disabled for that server.
                            if (GameClient.Instance.ExClient && tmp.state == 3)
                                tmp.state = -1;
                        }
                        if (cols.Length > 6)
                        {
                            tmp.MinVersion = cols[6];
                        }
                        mServerInfo[tmp.mID] = tmp;

                        // The default is the first server with no minimum version. For example,
                        // rows with IDs 5 (MinVersion set) and 6 (none) make 6 the default when
                        // nothing was picked before.
                        if (lastServerID == -1 && string.IsNullOrEmpty(tmp.MinVersion))
                        {
                            lastServerID = tmp.mID;
                            mCurServerID = lastServerID;
                        }
                    }
                }
            }
            else
            {
                isFirstLine = false;
            }
        }

        // List one only fills the dictionary; the UI is built once, after list two succeeds or
        // fails.
        if (bServerListOne) return;

        string username = ConfigManager.Instance.Username;
        string password = ConfigManager.Instance.Password;
        int checkServerID = ConfigManager.Instance.ServerID;
        // A saved server ID present in the list means continue-game. Otherwise the default server
        // (or none) is used with new-game.
        if (mServerInfo.ContainsKey(checkServerID))
        {
            mCurServerInfo = mServerInfo[checkServerID];
            mCurServerID = checkServerID;
            mStatus = LoginStatus.LS_ContinueGame;
        }
        else if (mServerInfo.ContainsKey(lastServerID))
        {
            mCurServerInfo = mServerInfo[lastServerID];
            mCurServerID = lastServerID;
            mStatus = LoginStatus.LS_NewGame;
        }
        else
        {
            mStatus = LoginStatus.LS_NewGame;
            mCurServerInfo = null;
        }

        Transform transform = buttons.transform;
        int slotIndex = -1;
        int serverIndex = 0;
        UIGrid grid = buttons.GetComponent<UIGrid>();
        foreach(int serverID in mServerInfo.Keys)
        {
            ServerInfo info = mServerInfo[serverID];
            // Servers whose minimum version differs from the client version get no button. If such
            // a server was current, the default server takes its place.
            if (!string.IsNullOrEmpty(info.MinVersion) && info.MinVersion != GameClient.Instance.Version)
            {
                if (mCurServerID == info.mID)
                {
                    mCurServerID = lastServerID;
                    mCurServerInfo = mServerInfo[lastServerID];
                    mStatus = LoginStatus.LS_NewGame;
                }
                continue;
            }
            // State 3 on the current server forces the switch-account panel.
            if (mCurServerID == info.mID && info.state == 3)
            {
                mStatus = LoginStatus.LS_SwitchAccount;
            }
            // Buttons are named "Server_" plus the ID in three digits, for example ID 7 gives
            // "Server_007"; OnGetChildrenMessage splits on the underscore and parses "007" back to
            // 7.
            GameObject button = grid.AddChildFromTemplate(buttonPrefab, "Server_" + serverID.ToString("D3"), false);
            button.SetActiveRecursively(true);
            if (mCurServerID == info.mID)
            {
                slotIndex = serverIndex;
            }
            foreach (UILabel text in button.GetComponentsInChildren<UILabel>())
            {
                text.font = mFont;
                text.text = info.mName;
                text.MakePixelPerfect();
            }
            // Every sprite except the state icon gets the same Server_ name, so a click reported
            // from any of these sprites can still be parsed into the server ID.
            foreach (UISprite sprite in button.GetComponentsInChildren<UISprite>())
            {
                if (sprite.name != "ServerState")
                {
                    sprite.name = "Server_" + serverID.ToString("D3");
                    sprite.MakePixelPerfect();
                }
            }
            int state = mServerInfo[serverID].state;
            GameObject obj = button.transform.FindChild("ServerState").gameObject;
            if (obj)
            {
                // States 0 to 3 index s_state_sprite; a negative state hides the icon.
                if (state >= 0)
                {
                    obj.GetComponent<UISprite>().spriteName = s_state_sprite[state];
                }
                else
                {
                    obj.GetComponent<UISprite>().enabled = false;
                }
            }
            button.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            MobUIClickButton btn = button.GetComponentInChildren<MobUIClickButton>();
            btn.mSendMessageObj = gameObject;
            foreach (UIPanel panel in button.GetComponentsInChildren<UIPanel>())
            {
                GameObject.Destroy(panel);
            }
            serverIndex++;
        }
        grid.Reposition();

        MobUITauch tauch = buttons.transform.parent.GetComponent<MobUITauch>();
        if (tauch != null)
        {
            // Eight buttons per page. For example, 17 buttons give (17+7)/8 = 3 pages, and a
            // current server in slot 10 turns -10/8 = -1 page from page 0.
            int span = 8;
            tauch.PageCount = (serverIndex + span - 1) / span;
            if (slotIndex >= 0)
            {
                tauch.CurPage = 0;
                tauch.SwitchToNextPage(-slotIndex / span, false);
            }
        }

        // Points the network and web API at the current server ahead of any login.
        if (mCurServerInfo != null)
        {
            UnityNetWork.Instance.IPAddress = mCurServerInfo.mIP;
            UnityNetWork.Instance.Port = mCurServerInfo.mPort;
            InitGame.Instance.webAPIUrl = mCurServerInfo.mWebAPIUrl;
        }

        // Login and switch-account results both arrive in OnLogin until StartLoginToServer moves
        // them to GameClient.
        if (GameClient.Instance.ntModule != null)
        {
            GameClient.Instance.ntModule.OnLogin += new NtModule.PLogin(OnLogin);
            GameClient.Instance.ntModule.OnSwitchAccount += new NtModule.PSwitchAccount(OnLogin);
        }

        // Continue-game and switch-account log in straight away with the saved account; new-game
        // waits for the player to press the new-game button.
        switch (mStatus)
        {
            case LoginStatus.LS_NewGame:
                SwitchToNewGame();
                break;
            case LoginStatus.LS_ContinueGame:
                StartLogin();
                break;
            case LoginStatus.LS_SwitchAccount:
                StartLogin();
                SwitchToSwitchAccount();
                break;
        }
    }
    /// <summary>
    /// Retries list one until it downloads; the random query value keeps a cached copy from being
    /// returned.
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            WWW download = new WWW(UnityNetWork.Instance.ServerListUrl + "?rand=" + UnityEngine.Random.value);
            yield return download;
            if (download.error == null)
            {
                Debug.Log("ServerList loaded.");
                Startup(download.text, true);
                break;
            }
            else
            {
                Debug.Log("ServerList load failed, retry. " + download.error);
            }
        }

		// The list-two and notice downloads each run only once list one has been parsed.
		StartCoroutine(StartServerList2());
		StartCoroutine(DownLoadNotice());
    }

    /// <summary>
    /// List two is fetched from the same URL with "2" appended, and only one attempt is made.
    /// </summary>
    IEnumerator StartServerList2()
    {
        while (true)
        {
            WWW download = new WWW(UnityNetWork.Instance.ServerListUrl + "2?rand=" + UnityEngine.Random.value);
            yield return download;
            if (download.error == null)
            {
                Debug.Log("ServerList2 loaded.");
                Startup(download.text, false);
                break;
            }
            else
            {
                // On failure, Startup still runs with an empty list so the buttons and panels are
                // built from list one.
                Startup(string.Empty, false);
                Debug.Log("ServerList2 load failed, retry. " + download.error);
                break;
            }
        }
    }

    /// <summary>
    /// One attempt only; on error the notice label keeps its existing text.
    /// </summary>
    IEnumerator DownLoadNotice()
    {
        while (true)
        {
            WWW download = new WWW(UnityNetWork.Instance.NoticeUrl + "?rand=" + UnityEngine.Random.value);
            yield return download;
            if (download.error == null)
            {
                Debug.Log("Notice loaded.");
                NoticeInfo.text = download.text;
                break;
            }
            else
            {
                Debug.Log("Notice load failed, retry. " + download.error);
                break;
            }
        }
    }
	//登陆账号和密码
	//游戏入口
    public void StartLogin()
    {
        // Sends the saved credentials and the current server's web API URL as JSON; the result
        // comes back through OnLogin.
        string username = ConfigManager.Instance.Username;
        string password = ConfigManager.Instance.Password;
        JsonObject loginParam = new JsonObject();
        loginParam["AuthUrl"] = new JsonProperty(InitGame.Instance.webAPIUrl);
        loginParam["AuthUsername"] = new JsonProperty(username);
        loginParam["AuthPassword"] = new JsonProperty(password);
        GameClient.Instance.ntModule.login(loginParam.ToString());
    }

    /// <summary>
    /// Sends empty credentials so the network module asks for another account; its result also
    /// arrives in OnLogin.
    /// </summary>
    public void StartSwitchAccount()
    {
        JsonObject loginParam = new JsonObject();
        loginParam["AuthUrl"] = new JsonProperty(InitGame.Instance.webAPIUrl);
        loginParam["AuthUsername"] = new JsonProperty(string.Empty);
        loginParam["AuthPassword"] = new JsonProperty(string.Empty);
        GameClient.Instance.ntModule.switchAccount(loginParam.ToString());
    }

    /// <summary>
    /// Saves the current server ID, closes and destroys this UI, unloads its resource bundle, and
    /// starts the next scene.
    /// </summary>
    public void StartLoginToServer()
    {
		//保存配置
        ConfigManager.Instance.ServerID = mCurServerID;
        ConfigManager.Instance.SaveConfig();
        UIManager.Instance.CloseUi(this.name);

        Global.InitState = eInitState.Init_Net;
        UnityEngine.Object.Destroy(this.gameObject);
        DownloadManager.Instance.UnloadRes("ui/" + this.name + ".unity3D");
        ChangeSceneMgr.Instance.StartNewScene("Login....");

        // Delegates are compared by target and method, so the new delegates here remove the ones
        // added in Startup before GameClient takes over the callbacks.
        if (GameClient.Instance.ntModule != null)
        {
            GameClient.Instance.ntModule.OnLogin -= new NtModule.PLogin(OnLogin);
            GameClient.Instance.ntModule.OnSwitchAccount -= new NtModule.PSwitchAccount(OnLogin);
            GameClient.Instance.ntModule.OnLogin += new NtModule.PLogin(GameClient.Instance.onNtLogin);
            GameClient.Instance.ntModule.OnSwitchAccount += new NtModule.PSwitchAccount(GameClient.Instance.onNtLogin);
        }
    }
	//打开窗口
    public override void OpenWindow()
    {
        base.OpenWindow();
        // Reshows the panel matching the status chosen by Startup.
        switch (mStatus)
        {
            case LoginStatus.LS_NewGame:
                SwitchToNewGame();
                break;
            case LoginStatus.LS_ContinueGame:
                SwitchToContinueGame();
                break;
            case LoginStatus.LS_SwitchAccount:
                SwitchToSwitchAccount();
                break;
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        SwitchToNothing();
    }

    /// <summary>
    /// Panels are shown at x = 0 and hidden at x = -10000; they stay active either way.
    /// </summary>
    public void MovePanelIn(GameObject obj)
    {
        Vector3 pos = obj.transform.position;
        pos.x = 0;
        obj.transform.position = pos;
    }

    public void MovePanelOut(GameObject obj)
    {
        Vector3 pos = obj.transform.position;
        pos.x = -10000;
        obj.transform.position = pos;
    }

    public void SwitchToNothing()
    {
        MovePanelOut(continueGamePanel);
        MovePanelOut(switchAccountPanel);
        MovePanelOut(newGamePanel);
    }

    public void SwitchToNewGame()
    {
        MovePanelOut(continueGamePanel);
        MovePanelOut(switchAccountPanel);
        MovePanelIn(newGamePanel);
    }

    public void SwitchToContinueGame()
    {
        UpdateServerInfo();
        MovePanelIn(continueGamePanel);
        MovePanelOut(switchAccountPanel);
        MovePanelOut(newGamePanel);
    }

    public void SwitchToSwitchAccount()
    {
        UpdateServerInfo();
        MovePanelOut(continueGamePanel);
        MovePanelIn(switchAccountPanel);
        MovePanelOut(newGamePanel);
    }

    /// <summary>
    /// Fills the welcome and last-server labels from the current server, and the selection label
    /// from the clicked server. Confirm is disabled when the current server has state 3.
    /// </summary>
    public void UpdateServerInfo()
    {
        string username = ConfigManager.Instance.Username;
        if (mCurServerInfo != null)
        {
            loginedInfo.text = "欢迎回来，" + username + "\r\n";
            loginedInfo.text += "上次登录服务器：" + mCurServerInfo.mName;
            loginedInfoInSwitchPanel.text = username;
            lastLoginServer.text = mCurServerInfo.mName;
            ConfirmBtn.clickEnabled = (mCurServerInfo.state != 3);
        }
        if (mSelectedServerInfo != null)
        {
            curSelectedServer.text = mSelectedServerInfo.mName;
        }
        else
        {
            curSelectedServer.text = "没有选择服务器";
        }
    }
    /// <summary>
    /// Button last clicked in the server list; its sprite colour is restored when another server is
    /// clicked.
    /// </summary>
    GameObject selServer;
    void OnGetChildrenMessage(GameObject obj)
    {
        string objName = obj.name;
        if (objName.StartsWith("Server_"))
        {
            // The server ID is parsed from the Server_ name given in Startup.
            int serverID = int.Parse(objName.Split('_')[1]);
            ServerInfo info = mServerInfo[serverID];
            mSelectedServerInfo = info;
            mSelectedServerID = serverID;
            UpdateServerInfo();
            // This overrides the confirm state that UpdateServerInfo just set, so the clicked
            // server's state decides it.
            ConfirmBtn.clickEnabled = !(info.state == 3);
            if (selServer != null && selServer != obj)
            {
                UISlicedSprite sprite = selServer.GetComponentInChildren<UISlicedSprite>();
                MobUIClickButton button = selServer.GetComponentInChildren<MobUIClickButton>();
                sprite.color = button.mOrgColor;
            }
            selServer = obj;
        }
        else
        {
            switch (objName)
            {
				
				case "FuckLoginBtn":
				break;
				
                case "NewGameBtn":
                    if (GameClient.Instance.ntModule != null)
                    {
                        StartLogin();
                    }
                    break;
                case "ContinueGameBtn":
                    if (GameClient.Instance.ntModule != null)
                    {
                        StartLoginToServer();
                    }
                    break;
                // Any clicked server becomes the current server and endpoint; with none clicked,
                // the current server is entered unchanged.
                case "ComfirmBtn":
                    if (mSelectedServerInfo != null)
                    {
                        mCurServerInfo = mSelectedServerInfo;
                        mCurServerID = mSelectedServerID;
                        UnityNetWork.Instance.IPAddress = mCurServerInfo.mIP;
                        UnityNetWork.Instance.Port = mCurServerInfo.mPort;
                        InitGame.Instance.webAPIUrl = mCurServerInfo.mWebAPIUrl;
                    }
                    StartLoginToServer();
                    break;
                case "SwitchAccountBtn":
                    SwitchToSwitchAccount();
                    mStatus = LoginStatus.LS_SwitchAccount;
                    break;
                // CanConnectNow lets only one switch-account request run until a login succeeds.
                case "SwitchLoginBtn":
                    if (CanConnectNow)
                    {
                        CanConnectNow = false;
                        StartSwitchAccount();
                    }
                    break;
            }
        }
    }
    
    /// <summary>
    /// Handles both login and switch-account results. A result with an empty Error stores the
    /// returned credentials and session ID, then enters the server or shows the continue panel
    /// according to mStatus. An error retries the login.
    /// </summary>
    public void OnLogin(JsonObject loginResult)
    {
        if (loginResult["Error"].Value == string.Empty)
        {
            CanConnectNow = true;
            ConfigManager.Instance.Username = loginResult["Username"].Value;
            ConfigManager.Instance.Password = loginResult["Password"].Value;
            ConfigManager.Instance.addLogin(ConfigManager.Instance.Username, ConfigManager.Instance.Password);
            ConfigManager.Instance.SaveConfig();
            InitGame.Instance.mIdentifyCode = loginResult["SessionID"].Value;
            UpdateServerInfo();

            // A current server whose minimum version does not match the client clears the
            // reconnect flag, so the status switch below decides what happens next.
            if (!string.IsNullOrEmpty(mCurServerInfo.MinVersion) && mCurServerInfo.MinVersion != GameClient.Instance.Version)
            {
                Global.isReconnected = false;
            }
            if (Global.isReconnected)
            {
                Global.isReconnected = false;
                StartLoginToServer();
            }
            else
            {
                // Switch-account status falls through here and stays on the switch-account panel.
                switch (mStatus)
                {
                    case LoginStatus.LS_NewGame:
                        StartLoginToServer();
                        break;
                    case LoginStatus.LS_ContinueGame:
                        SwitchToContinueGame();
                        break;
                }
            }
        }
        else
        {
            Global.DebugLog(loginResult["Error"].Value);
            // For AT_PPIOS accounts the retry is delayed 1.5 seconds through Update; other account
            // types retry at once.
            if (GameClient.Instance.AccountType == AccountType.AT_PPIOS)
            {
                canLogin = true;
                loginTime = Time.time;
            }
            else
            {
                StartLogin();
            }
        }
    }
    /// <summary>
    /// Set by a failed AT_PPIOS login; Update then calls StartLogin once, after 1.5 seconds.
    /// </summary>
    bool canLogin = false;
    float loginTime = 0;
    void Update()
    {
        if (canLogin)
        {
            if (Time.time - loginTime > 1.5f)
            {
                canLogin = false;
                StartLogin();
            }
        }
    }

	/// <summary>
	/// Icon names for server states 0 to 3, indexed by ServerInfo.state.
	/// </summary>
	public static string[] s_state_sprite = new string[]{"new", "advance", "full", "weihu"}; 
}
