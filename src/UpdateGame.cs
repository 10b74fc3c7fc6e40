/*
 * Drives networking, downloads, scene changes and reconnects for the game from one object kept
 * across scene loads. FixedUpdate processes incoming protocol data only while connected, then
 * calls the client's reconnect when the protocol asks for it or the link dropped. Update advances
 * fight rendering and calls SceneManager.LoadedScene either ten frames after a level load or when
 * a pending async load is done and a main role exists. In debug builds, OnGUI shows the last
 * protocol analyze time.
 */
using UnityEngine;
using System;
using ObneTra;

public class UpdateGame : MonoBehaviour
{
    /// <summary>
    /// Frames left before LoadedScene is called; OnLevelWasLoaded sets it to 10, and 0 means no
    /// call is pending.
    /// </summary>
    private int nCounter = 0;
    private int nUpdateTimes = 0;
    private float fTime = 0f;
    void FixedUpdate()
    {
		if(UnityNetWork.Instance.IsNetConnect())
		{
        	UnityNetWork.Instance.MyProtocol.AnalyzeProtocol();
            GameClient.Instance.Update();
			if(UIManager.Instance.isVisible("MobReConnecting"))
			{
				UIManager.Instance.CloseUi("MobReConnecting");
			}
		}
        DownloadManager.Instance.Update();
        ChangeSceneMgr.Instance.Update();
		if (UnityNetWork.Instance.MyProtocol != null && UnityNetWork.Instance.MyProtocol.IsNeedReconnect())
		{
			GameClient.Instance.ReConnect();
			// Unless the new reconnect mode is on, the whole object tree is deactivated, which
			// stops these updates.
			if (!Global.mbNewReConnect)
            {
				gameObject.SetActiveRecursively(false);
            }
			Global.DebugLog("Reconnect ->> IsNeedReconnect");
            
		}

		if (UnityNetWork.Instance.IsNetDropped())
		{
			GameClient.Instance.ReConnect();
			if(!Global.mbNewReConnect)
			{
				gameObject.SetActiveRecursively(false);
			}
			Global.DebugLog("Reconnect ->> IsNetDropped");
		}
    }
	
    void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            // Refreshes the shown time only on every tenth OnGUI call, since OnGUI can run several
            // times per frame.
            if (nUpdateTimes % 10 == 0)
            {
                if (UnityNetWork.Instance.MyProtocol != null)
                {
                    fTime = UnityNetWork.Instance.MyProtocol.GetLastAnalyzeTime();
                }
                nUpdateTimes = 0;
            }
            nUpdateTimes ++;
            if (UnityNetWork.Instance.MyProtocol != null)
            {
                GUI.Label(new Rect(0,Screen.height - 20,400,20),fTime.ToString("f2"));
            }
        }
		
	}

    void Update()
    {
        if (GameClient.Instance.MyDungeon.m_FightRender != null)
        {
            GameClient.Instance.MyDungeon.m_FightRender.Update();
        }
        if (nCounter > 0)
        {
            nCounter--;
            if (nCounter <=0)
            {
                SceneManager.Instance.LoadedScene();
            }
        }
        // The request is cleared before LoadedScene, so this branch runs once per finished load.
        if (SceneManager.Instance.m_LoadLevelRequest != null && SceneManager.Instance.m_LoadLevelRequest.isDone && GameClient.Instance.MyMainRole != null)
        {
            GC.Collect();
            SceneManager.Instance.m_LoadLevelRequest = null;
            SceneManager.Instance.LoadedScene();
        }
        if(Input.GetKey(KeyCode.Escape))
        {
            // While Escape is held, the exit dialog opens at most once per second.
            if (Time.time - fBtnTime1 > 1)
            {
                fBtnTime1 = Time.time;
                NtModule.exitDialog();
            }            
        }
    }
    void Awake()
    {
        DontDestroyOnLoad(gameObject.transform.gameObject);
    }
    void OnLevelWasLoaded(int level)
    {
        // A web-test load clears the flag and skips the delayed LoadedScene; the flag starts true,
        // so the first level load is skipped too.
        if (WebTestPanel.g_bWebTest)
        {
            WebTestPanel.g_bWebTest = false;
            return;
        }
        nCounter = 10;
    }
    private float fBtnTime1 = 0;
}
