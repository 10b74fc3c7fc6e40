/*
 * Static entry points that hand sDownloadInfo requests to the DownloadManager singleton, each with
 * Default_Size as the size argument. Most methods add entries and then call StartDownload.
 * LoadUiResBackground and LoadDelayedRes only queue, so the start is left to a later call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DownLoadConfig
{
    /// <summary>
    /// Size value passed with every request added here; as a public static, changing it affects all
    /// later calls.
    /// </summary>
    public static UInt16 Default_Size = 100;

    public static void LoadInitRes()
    {
        // Three sources are added in a fixed sequence: UI base resources, then server data, then
        // UI end resources. StartDownload is called once, after all of them.
        List<ObneTra.sDownloadInfo> ReslstUi = ObneTra.UIManager.Instance.LoadUIBaseRes();
        foreach (ObneTra.sDownloadInfo info in ReslstUi)
        {
            ObneTra.DownloadManager.Instance.AddDownObjToLst(info, true, Default_Size);
        }

        List<ObneTra.sDownloadInfo> lstdata = ObneTra.LoadData.Instance.LoadDataFromServer();
        foreach (ObneTra.sDownloadInfo info in lstdata)
        {
            ObneTra.DownloadManager.Instance.AddDownObjToLst(info, true, Default_Size);
        }

        List<ObneTra.sDownloadInfo> lsteddata = ObneTra.UIManager.Instance.LoadUIEndRes();
        foreach (ObneTra.sDownloadInfo info in lsteddata)
        {
            ObneTra.DownloadManager.Instance.AddDownObjToLst(info, true, Default_Size);
        }

        ObneTra.DownloadManager.Instance.StartDownload();
    }

    public static void LoadUiResBackground(ObneTra.sDownloadInfo info)
    {
        ObneTra.DownloadManager.Instance.InsertDownObjToLst(info);
    }

    public static void LoadUiResource(ObneTra.sDownloadInfo info)
    {
        ObneTra.DownloadManager.Instance.AddDownObjToLst(info, true, Default_Size);
        ObneTra.DownloadManager.Instance.StartDownload();
    }

    public static bool m_bFirstMap = true;
    
    public static void LoadMapResource(List<ObneTra.sDownloadInfo> reslst)
    {
        foreach (ObneTra.sDownloadInfo info in reslst)
        {
            ObneTra.DownloadManager.Instance.AddDownObjToLst(info, true, Default_Size);
        }
        ObneTra.DownloadManager.Instance.StartDownload();

        // The flag only ever goes from true to false here, so later calls leave it false.
        if (m_bFirstMap)
        {
            m_bFirstMap = false;
        }
    }

    public static void LoadDelayedRes(ObneTra.sDownloadInfo info)
    {
        // Passes false where the other methods pass true, and does not start the manager;
        // LowDownLoad feeds this one entry at a time.
        ObneTra.DownloadManager.Instance.AddDownObjToLst(info, false, Default_Size);
    }
}
