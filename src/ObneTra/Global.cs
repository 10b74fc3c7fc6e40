/*
 * Keeps process-wide static client state such as the font name, init state, loading-screen flag,
 * zoom, screen sizes and connection and map-entry flags. It also builds bundle paths for player
 * models and half-body portraits. The three log methods always store the latest message text in a
 * NoDestory field, and send it to the Unity console only in debug builds.
 */
using UnityEngine;

namespace ObneTra
{
	public static class Global
    {
        public static string FontName = string.Empty;

        private static eInitState m_InitState;
        public static eInitState InitState
        {
            get { return m_InitState; }
            set { m_InitState = value; }
        }

        private static bool m_bNotHideLoadingUI = false;
        public static bool NotHideLoadingUI
        {
            get { return m_bNotHideLoadingUI; }
            set { m_bNotHideLoadingUI = value; }
        }

        public static string getModelResPath(int wrapid, int jobid, int gender, string strlevel)
        {
            // A wrapid of -1 picks the gender and job model: job 3, gender 0 and level "_2" give
            // "player/Male_3_2.unity3D", and any nonzero gender gives Female. Any other wrapid
            // uses only that id, e.g. 5 gives "player/Wrap_5.unity3D", and ignores job, gender and
            // level.
            if (wrapid == -1)
            {
                if (gender == 0)
                {
                    return "player/Male_" + jobid.ToString() + strlevel + ".unity3D";
                }
                else
                {
                    return "player/Female_" + jobid.ToString() + strlevel + ".unity3D";
                }
            }
            else
            {
                return "player/Wrap_" + wrapid.ToString() + ".unity3D";
            }
        }

        private static float mZoomVal;
        public static float ZoomVal
        {
            get { return mZoomVal; }
            set
            {
                mZoomVal = value;
                // Each set also copies the value into UILabel.FontZoom.
                UILabel.FontZoom = mZoomVal;
            }
        }

        public static float LayerZoom = 1f;

        public static string getRoleHalfBodyPic(int jobid, int gender)
        {
            // Gender comes before job in the name, e.g. gender 1 and job 2 give
            // "player/pic/1_2.unity3D".
            return "player/pic/" + gender.ToString() + "_" + jobid.ToString() + ".unity3D";
        }

        public static float oldscreenWidth = 0;
        public static float oldscreenHeight = 0;
        public static float screenWidth = 0;
        public static float screenHeight = 0;
        public static float orthographicSize = 0;
        public static bool isReconnected = false;
        public static bool IsAndroid = false;
        public static bool IsAndroidZoom = false;
        public static bool mbNewReConnect = false;
        public static bool isEnteringMap = false;

        public static void DebugLog(object message)
        {
            // The text is stored even in release builds, where nothing reaches the Unity console.
            NoDestory.g_DebugInfo = message.ToString();
            if (Debug.isDebugBuild)
            {
                Debug.Log(message.ToString());
            }
        }

        public static void DebugLogWarning(object message)
        {
            NoDestory.g_WarnInfo = message.ToString();
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning(message.ToString());
            }
        }

        public static void DebugLogError(object message)
        {
            NoDestory.g_ErrInfo = message.ToString();
            if (Debug.isDebugBuild)
            {
                Debug.LogError(message.ToString());
            }
        }
    }
}
