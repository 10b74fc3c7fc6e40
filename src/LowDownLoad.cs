/*
 * Drip-feeds queued requests to DownLoadConfig.LoadDelayedRes, at most one per Update call, and
 * only while the manager reports no hidden downloads pending.
 */
using System.Collections.Generic;
using ObneTra;

public static class LowDownLoad
{
    static List<sDownloadInfo> m_LowDownLoadLst = new List<sDownloadInfo>();

    public static void Add(string name, string localurl)
    {
        
    }

    public static void Update()
    {
        if (DownloadManager.Instance.GetHideDownLoadCount() <= 0)
        {
            if (m_LowDownLoadLst.Count > 0)
            {
                // Takes the oldest entry and removes it after handing it on, so the list is
                // processed first-in, first-out.
                sDownloadInfo info = m_LowDownLoadLst[0];

                Global.DebugLog("Low Add To LoadDelayedRes" + info.name + " " + info.path);
                DownLoadConfig.LoadDelayedRes(info);

                m_LowDownLoadLst.RemoveAt(0);
            }
        }
    }
}
