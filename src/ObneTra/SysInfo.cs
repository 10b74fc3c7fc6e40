using UnityEngine;

namespace ObneTra
{
    // 设备信息
    public static class SysInfo
    {
        /// <summary>
        /// Logs and returns the device model, system and memory size.
        /// </summary>
        public static string GetDevice()
        {
            string device = SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + " "
                + SystemInfo.systemMemorySize.ToString() + "MB";
            Global.DebugLog("device: " + device);
            return device;
        }

        /// <summary>
        /// Sets the priority of background loading (asynchronous bundle and asset loads).
        /// </summary>
        public static void BgLoadingLvl(UnityEngine.ThreadPriority priority)
        {
            Application.backgroundLoadingPriority = priority;
        }
    }
}
