/*
 * Lazy singleton that runs the loading screen between scenes. StartNewScene opens the loading UI,
 * switches the UI camera to a solid clear and changes the tip. EndNewScene only arms a counter,
 * and each outside call to Update counts it down, calling RealEndScene once it goes negative.
 * RealEndScene closes the loading UI and advances GameClient's map queue, reloading the next
 * queued map if there is one. ChangeScene fills the texture and label fields, and until the
 * texture is set, starting and ending scenes do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class ChangeSceneMgr
    {
        public UITexture m_loadingtex;
        public UILabel m_loadingtips;
        private ChangeSceneMgr() { }

        private static ChangeSceneMgr m_Instance = null;

        string m_scenename = string.Empty;
        //关闭加载页面计数器
        public int m_nEndSceneCounter = -1;

		private List<string> m_TipsList = new List<string>();

        public static ChangeSceneMgr Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ChangeSceneMgr();
                }
                return m_Instance;
            }
        }

		public void AddLoadingTips(string tips)
		{
			m_TipsList.Add(tips);
			return;
		}

		/// <summary>
		/// The first StartNewScene keeps the tip already on the label; later ones pick a new one.
		/// </summary>
		private bool m_bFirstLoad = true;

		public string GetRandomTips()
		{
			// Tips added through AddLoadingTips replace the built-ins entirely, and the three
			// built-in tips are used only while the list is empty; the int overload of
			// Random.Range excludes the upper bound, so the index stays in range.
			if (m_TipsList.Count > 0)
			{
				int rand = UnityEngine.Random.Range(0, m_TipsList.Count);
				return m_TipsList[rand];
			}

			string[] tips = new string[3] { 
				"小提示: 如果你打不过副本的怪物，可以试着强化下装备！",
				"小提示: 如果你觉得副本的怪物过于强大，可以看下是否有伙伴没有上阵！",
				"小提示: 如果你的声望不够用，可以欺负下竞技场的弱者！"};

			int ran = UnityEngine.Random.Range(0, tips.Length);

			return tips[ran];
		}

        public void StartNewScene(string scenename)
        {
            // The scene name is used only in log messages.
            m_scenename = scenename;

            if (m_loadingtex != null)
            {
                Global.DebugLog("StartNewScene........." + m_scenename);
                if (!UIManager.Instance.isVisible(UIManager.Instance.LOADINGROOT_NAME))
                {
                    UIManager.Instance.OpenUi(UIManager.Instance.LOADINGROOT_NAME, true);
                }

                if (!UIManager.Instance.isVisible(UIManager.Instance.LOADINGBAR_NAME))
                {
                    UIManager.Instance.OpenUi(UIManager.Instance.LOADINGBAR_NAME, true);
                }

				//随机更换提示文字
				if (m_bFirstLoad == false)
				{
					m_loadingtips.text = GetRandomTips();
				}
				m_bFirstLoad = false;

				// NGUIChatInput hides the chat field while the camera clears to a solid colour.
				UIManager.Instance.UICamera.clearFlags = CameraClearFlags.SolidColor;

				MainUIBase mainuic = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
				if (mainuic != null)
				{
					mainuic.BeginGuid();
				}
            }
        }

        public void EndNewScene()
        {
            Global.DebugLog("EndNewScene........." + m_scenename);
            m_nEndSceneCounter = 20;
        }

        //帧时间可能变化,再也不要相信Update##
        public void EndNewScene(int tick)  // after tick*logictick seconds
        {
            Global.DebugLog("EndNewSceneEx........." + m_scenename);
            m_nEndSceneCounter = tick;
        }

        public void RealEndScene()
        {
            if (m_loadingtex != null)
            {
                Global.DebugLog("RealEndScene........." + m_scenename);
				UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;

                // Global.NotHideLoadingUI keeps the loading UI open for one end only; it is
                // cleared after every RealEndScene that runs.
                if (!Global.NotHideLoadingUI)
                {
                    UIManager.Instance.CloseUi(UIManager.Instance.LOADINGBAR_NAME);
                    UIManager.Instance.CloseUi(UIManager.Instance.LOADINGROOT_NAME);
                }

                Global.NotHideLoadingUI = false;

                // The queue head is the map just loaded; it is removed and any waiting map is
                // loaded next, so a queue [A, B] becomes [B] and B is reloaded.
                if (GameClient.Instance.mMapQueue.Count > 0)
                {
                    GameClient.Instance.mMapQueue.RemoveAt(0);

                    if (GameClient.Instance.mMapQueue.Count > 0)
                    {
                        MapQueueInfo info = GameClient.Instance.mMapQueue[0];
                        GameClient.Instance.reloadMap(info.mMapId, info.mOtherPlayer);
                    }
                }
            }
        }

        // 驱动函数
        public void Update()
        {
            // 处理是否取消LoadingUI的UI关闭倒计时
            if (m_nEndSceneCounter >= 0)
            {
                --m_nEndSceneCounter;

                if (m_nEndSceneCounter < 0)
                {
                    RealEndScene();
                }
            }
        }


    }
}
