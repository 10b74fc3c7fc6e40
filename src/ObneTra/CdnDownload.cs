/*
 * Resolves a working resource server, then brings local resource files in line with its edition
 * list. StartGetIP probes a test file on the CDN URL and then on fallback addresses, following
 * redirects by hand, and the address that answers becomes m_curIp. After StartDownloadRes sets the
 * step, the per-frame Update fetches the edition bundle, builds the file list, and downloads,
 * saves and MD5-checks each outdated file in turn. Any failure marks the probe as failed, so
 * Update re-probes after five seconds and resumes from the current list index.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace ObneTra
{
    public class CdnDownload
    {
        String m_strTextFile = "test.txt";
        String m_strEdtName = "resEdition.unity3D";
        /// <summary>
        /// Consecutive CDN failures counted by AddGetError; at three the probe moves on to the
        /// domain address.
        /// </summary>
        int m_getIpError;
        /// <summary>
        /// Probe state polled by Update: r_ok enables downloading, and r_failure starts the
        /// five-second retry timer.
        /// </summary>
        public eGetIPResult m_curGetIpResult;
        public eDownStep m_downStep;
        eGetIpType m_curGetIpType;
        /// <summary>
        /// Save state shared with the asynchronous write callback: s_write while the write is
        /// pending, s_write_over once the callback finishes, whether or not the write succeeded.
        /// </summary>
        eSaveFile m_eSaveFile;

        int m_Index;
        int m_Count;
        float m_singleLen;

        String m_cdnurl;
        String m_yumin;
        String m_dian_ip;
        String m_wang_ip;

        /// <summary>
        /// Base address that answered the probe, with the test file name removed; every download
        /// URL is this plus m_path plus a file name.
        /// </summary>
        public String m_curIp;
        string m_path;
        string m_curName;
        String m_strApplyIP=string.Empty;

        /// <summary>
        /// m_bCanGetCdn becomes true once the CDN itself answers. m_bIsFirstFile becomes true when
        /// the edition bundle finishes under that condition, and the next CDN answer clears it.
        /// While both are true, CDN failures are not counted.
        /// </summary>
        bool m_bIsFirstFile;
        bool m_bCanGetCdn;

        float m_curDownPro;
        float m_fWaitTime;
        /// <summary>
        /// Time of the first frame seen in the failure state; zero means the retry timer has not
        /// started, and StartRequest resets it.
        /// </summary>
        float m_fAnginWaitTime;
        /// <summary>
        /// Overall progress from 0 to 1, raised by m_singleLen for each confirmed or skipped entry
        /// and clamped at 1.
        /// </summary>
        public float m_cutTotalDown;

        List<sResStruct> m_DownLst;

        bool m_bStartDown;
        WWW m_wwwDown;
        WWW m_wwwEdt;

        ErrorMgr m_ErrorMgr;
        public CdnDownload()
        {
            m_ErrorMgr = new ErrorMgr();
        }
        public void UDispose()
        {
            m_getIpError = 0;
        }
        /// <summary>
        /// Resets the probe state and always starts from the CDN URL; the request runs
        /// asynchronously and its outcome arrives in GetCallback.
        /// </summary>
        public void StartGetIP(String cdnUrl, String yumin, String ip1, String ip2)
        {
            m_getIpError = 0;
            m_bIsFirstFile = false;
            m_bCanGetCdn = false;
            m_curGetIpResult = eGetIPResult.r_none;
            m_downStep = eDownStep.d_none;
            m_curGetIpType = eGetIpType.t_cdn;
            m_eSaveFile = eSaveFile.s_none;
            m_cdnurl = cdnUrl;
            m_yumin = yumin;
            m_dian_ip = ip1;
            m_wang_ip = ip2;
            StartRequest();
        }
        public void StartDownloadRes(String path)
        {
            m_path = path;
            m_downStep = eDownStep.d_edition;
        }
        void StartRequest()
        {
            m_fAnginWaitTime = 0;
            String t_str;
            if (m_curGetIpType == eGetIpType.t_cdn)
            {
                t_str = m_cdnurl + m_strTextFile;
            }
            else if (m_curGetIpType == eGetIpType.t_yumin)
            {
                t_str = m_yumin + m_strTextFile;
            }
            else if (m_curGetIpType == eGetIpType.t_dian_ip)
            {
                t_str = m_dian_ip + m_strTextFile;
            }
            else
            {
                t_str = m_wang_ip + m_strTextFile;
            }
            StartRequest(t_str);
        }
        void StartRequest(String url)
        {
            m_strApplyIP = url;
            Debug.Log("StartRequest : " + url);
            try
            {
                HttpWebRequest hr = WebRequest.Create(url) as HttpWebRequest;
                // Redirects are disabled so GetCallback can read the Location header and probe the
                // target itself, which lets m_curIp take the final address.
                hr.AllowAutoRedirect = false;
                m_curGetIpResult = eGetIPResult.r_ing;
                hr.BeginGetResponse(GetCallback, hr);
            }
            catch (Exception e)
            {
                // A failure to create or send the request is handled like a failed response: mark
                // failure, advance the fallback chain, and report.
                AnginDownload();

                AddGetError();

                m_ErrorMgr.SendError(eErrorType.e_getip, url + " " + e.Message);

                Debug.Log("StartRequest " + e.Message);
            }
        }
        /// <summary>
        /// Advances the fallback order: CDN, then domain, then first IP, then second IP. The CDN
        /// stage needs three counted failures before moving on, while each other stage moves on
        /// after one. On the last stage a failure only reports e_getip_over, so retries keep using
        /// the second IP.
        /// </summary>
        void AddGetError()
        {
            if (m_curGetIpType == eGetIpType.t_cdn)
            {
                if (m_bCanGetCdn == false || (m_bCanGetCdn == true && m_bIsFirstFile == false))
                {
                    m_getIpError++;
                }

                Debug.Log(m_bCanGetCdn + " " + m_bIsFirstFile);

                if (m_getIpError >= 3)
                {
                    m_curGetIpType = eGetIpType.t_yumin;
                }
            }
            else if (m_curGetIpType == eGetIpType.t_yumin)
            {
                m_curGetIpType = eGetIpType.t_dian_ip;
            }
            else if (m_curGetIpType == eGetIpType.t_dian_ip)
            {
                m_curGetIpType = eGetIpType.t_wang_ip;
            }
            else if (m_curGetIpType == eGetIpType.t_wang_ip)
            {
                m_ErrorMgr.SendError(eErrorType.e_getip_over, String.Empty);
            }
        }
        /// <summary>
        /// Runs as the asynchronous response callback. A redirect status restarts the probe at the
        /// Location target, OK fixes m_curIp and the success state, and any other status or
        /// exception counts as a failed probe.
        /// </summary>
        public void GetCallback(IAsyncResult asynchronousResult)
        {
            String strLocaltion = String.Empty;
            bool b_istrue = true;

            HttpWebRequest hr = (HttpWebRequest)asynchronousResult.AsyncState;
            try
            {
                using (HttpWebResponse res = hr.EndGetResponse(asynchronousResult) as HttpWebResponse)
                {
                    if (res.StatusCode == HttpStatusCode.Moved || res.StatusCode == HttpStatusCode.Found
                         || res.StatusCode == HttpStatusCode.Redirect
                         || res.StatusCode == HttpStatusCode.MovedPermanently)
                    {
                        strLocaltion = res.Headers["Location"];
                        strLocaltion = strLocaltion.Trim();
                        b_istrue = false;

                        Debug.Log("cdn - > " + strLocaltion);
                    }
                    else if (res.StatusCode == HttpStatusCode.OK)
                    {
                        // Replace removes the test file name from the final response URI, leaving
                        // the base address used for all later downloads.
                        m_curIp = res.ResponseUri.ToString().Replace(m_strTextFile,String.Empty);

                        m_curGetIpResult = eGetIPResult.r_ok;

                        Debug.Log("cdn ok - > " + m_curIp);
                        if (m_curGetIpType == eGetIpType.t_cdn)
                        {
                            m_bIsFirstFile = false;
                            m_bCanGetCdn = true;
                        }
                    }
                    else
                    {
                        AnginDownload();
                        AddGetError();
                        Debug.Log("res.StatusCode " + res.StatusCode);

                        m_ErrorMgr.SendError(eErrorType.e_getip, m_strApplyIP + " " + res.StatusCode);
                    }
                    res.Close();
                    hr.Abort();

                    // The redirect target is probed only after this response is closed and its
                    // request aborted.
                    if (b_istrue == false)
                    {
                        StartRequest(strLocaltion);
                    }
                }
            }
            catch (Exception e)
            {
                AnginDownload();
                AddGetError();

                m_ErrorMgr.SendError(eErrorType.e_ip_return, m_strApplyIP + " " + e.Message);

                Debug.Log("GetCallback : " + m_strApplyIP + " " + e.Message);
            }
        }
        /// <summary>
        /// Shared failure path. Update sees r_failure and re-probes after five seconds. Clearing
        /// m_bStartDown makes the current step reissue its WWW request once the probe succeeds
        /// again.
        /// </summary>
        void AnginDownload()
        {
            m_curGetIpResult = eGetIPResult.r_failure;
            m_bStartDown = false;
        }
        //写入文件
        void SaveFile(WWW www, String name)
        {
            // Writes the downloaded bytes under ResIPAddress plus the list name, creating folders
            // first. The write is asynchronous: the FileStream travels as AsyncState, and
            // WriteOkCallback closes it.
            try
            {
                // Names that are empty or contain a '..' segment are refused before any path is
                // built.
                if (!IsLocalResName(name))
                {
                    throw new ArgumentException("invalid resource name", "name");
                }
                String t_fileName = UnityNetWork.Instance.ResIPAddress + name;
                String t_filePath = Path.GetDirectoryName(t_fileName);
                if (!Directory.Exists(t_filePath))
                {
                    Directory.CreateDirectory(t_filePath);
                }
                // Set before BeginWrite so that Update stops polling the WWW and waits for the
                // callback.
                m_eSaveFile = eSaveFile.s_write;

                FileStream wFile = new FileStream(t_fileName, FileMode.Create);
                wFile.BeginWrite(www.bytes, 0, www.bytes.Length, new AsyncCallback(WriteOkCallback), wFile);
            }
            catch (Exception e)
            {
                if (UnityNetWork.Instance.ResIPAddressStr.ToLower().Contains("sd"))
                {
                    m_ErrorMgr.SendError(eErrorType.e_sd_save, name + " " + e.Message);
                }
                else
                {
                    m_ErrorMgr.SendError(eErrorType.e_local_save, name + " " + e.Message);
                }
            }
        }
        /// <summary>
        /// Completes the asynchronous write. s_write_over is set even after a failure, so Update
        /// still runs the MD5 check; a bad file fails that check and is fetched again.
        /// </summary>
        void WriteOkCallback(IAsyncResult result)
        {
            FileStream stream = (FileStream)result.AsyncState;
            try
            {
                stream.EndWrite(result);
                stream.Flush();
                stream.Close();
            }
            catch (Exception e)
            {
                try
                {
                    stream.Close();
                }
                catch
                {
                }
                if (UnityNetWork.Instance.ResIPAddressStr.ToLower().Contains("sd"))
                {
                    m_ErrorMgr.SendError(eErrorType.e_sd_save, e.Message);
                }
                else
                {
                    m_ErrorMgr.SendError(eErrorType.e_local_save, e.Message);
                }
            }

            m_eSaveFile = eSaveFile.s_write_over;
        }
        /// <summary>
        /// Reads the TextAsset named resEdition from the edition bundle, turns it into the download
        /// list, and unloads the bundle. For 40 entries m_singleLen is 0.025. An empty list gives
        /// infinity, but Update then ends at once because m_Index 0 is not below m_Count 0.
        /// </summary>
        void CompareRes()
        {
            AssetBundle pak = m_wwwEdt.assetBundle;
            TextAsset text = pak.Load("resEdition", typeof(TextAsset)) as TextAsset;
            m_DownLst = ResEdition.Instance.InitEditionInfoEx(text.ToString());
            m_wwwEdt.assetBundle.Unload(true);
            m_wwwEdt = null;

            m_Index = 0;
            m_Count = m_DownLst.Count;

            m_singleLen = 1f / m_Count;
        }
        /// <summary>
        /// Returns the file's MD5 as 32 uppercase hex digits without dashes, or an empty string on
        /// any error, such as a missing file.
        /// </summary>
        string GetFileMD5(string path)
        {
            try
            {
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(fs);

                String str_md5 = System.BitConverter.ToString(retVal);
                str_md5 = str_md5.Replace("-", String.Empty).ToUpper();

                fs.Close();

                return str_md5;
            }
            catch
            {
            }

            return String.Empty;
        }
        /// <summary>
        /// Splits on both slash kinds and rejects the name if any trimmed segment is '..'. For
        /// example, "ui/a.unity3D" passes and "ui/ ../a" fails.
        /// </summary>
        static bool IsLocalResName(String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (String part in name.Split(new char[] { '/', '\\' }))
            {
                if (part.Trim() == "..")
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True when the listed name is accepted and the local copy is missing or its MD5 differs;
        /// a refused name counts as not needed, so it is skipped rather than downloaded.
        /// </summary>
        bool IsNeedDown(String fileName,String md5)
        {
            if (!IsLocalResName(fileName))
            {
                Debug.Log("skip res " + fileName);
                return false;
            }
            String t_full = UnityNetWork.Instance.ResIPAddress + fileName;
            if(!File.Exists(t_full))
            {
                return true;
            }

            if(!GetFileMD5(t_full).Equals(md5))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the saved file against the hash of m_DownLst[m_Index]; this relies on Update
        /// having already advanced m_Index to the entry being downloaded.
        /// </summary>
        bool FileIsOK(String name)
        {
            String t_full = UnityNetWork.Instance.ResIPAddress + name;
            if (GetFileMD5(t_full).ToUpper().Equals(m_DownLst[m_Index].md5))
            {
                return true;
            }

            return false;
        }

        public void EndDownload()
        {
            m_downStep = eDownStep.d_over;

            UnityNetWork.Instance.ResIPAddressStr = "file:///" + UnityNetWork.Instance.ResIPAddressStr;
        }
        public void Update()
        {
            if(m_ErrorMgr!=null)
            {
                m_ErrorMgr.Update();
            }

            if(m_curGetIpResult == eGetIPResult.r_failure)
            {
                // The first failure frame starts the timer. A new probe is sent once more than
                // five seconds have passed, and StartRequest resets the timer.
                if (m_fAnginWaitTime == 0)
                {
                    m_fAnginWaitTime = Time.time;
                }
                    else
                {
                    if (Time.time - m_fAnginWaitTime > 5f)
                    {
                        StartRequest();
                    }
                }

            }
            else if(m_curGetIpResult == eGetIPResult.r_ok)
            {
                if(m_downStep == eDownStep.d_edition)
                {
                    if (m_bStartDown == false)
                    {
                        m_wwwEdt = new WWW(m_curIp + m_path + m_strEdtName);
                        Global.DebugLog( m_curIp + m_path + m_strEdtName );
                        m_bStartDown = true;
                    }
                    else
                    {
                        if (m_wwwEdt.error != null)
                        {
                            Debug.Log(m_wwwEdt.error);
                            m_ErrorMgr.SendError(eErrorType.e_down_over, m_wwwEdt.url + " " + m_wwwEdt.error);
                            AnginDownload();
                        }
                        else if (m_wwwEdt.isDone)
                        {
                            CompareRes();
                            m_downStep = eDownStep.d_res;
                            m_bStartDown = false;
                            // Only reached after a CDN success; from here, CDN failures stop
                            // counting toward the fallback until the next CDN success.
                            if (m_bCanGetCdn)
                            {
                                m_bIsFirstFile = true;
                            }
                        }
                    }
                }
                else if(m_downStep == eDownStep.d_res)
                {
                    if (m_Index >= m_Count)
                    {
                        EndDownload();
                    }
                    else
                    {
                        int t_len = 0;
                        if (m_bStartDown == false)
                        {
                            // Scans at most five entries from m_Index per frame. Entries that need
                            // no download add to t_len; the first one that does starts its WWW and
                            // ends the scan. Example: entries 0 and 1 match and entry 2 does not,
                            // so t_len is 2, m_Index becomes 2 and entry 2 downloads.
                            for (int i = 0; i < 5; ++i)
                            {
                                if (m_Index + t_len >= m_Count) break;
                                sResStruct info = m_DownLst[m_Index + t_len];
                                    
                                m_curName = info.name;
                                if (IsNeedDown(m_curName, info.md5)==true)
                                {
                                    m_bStartDown = true;
                                    m_wwwDown = new WWW(m_curIp + m_path + info.name);
             
                                    m_curDownPro = 0f;
                                    m_fWaitTime = Time.time;
                                    break;
                                }
                                ++t_len;
                            }
                        }
                            else
                        {
                            if (m_eSaveFile == eSaveFile.s_none)
                            {
                                if (m_wwwDown.error != null)
                                {
                                    Debug.Log(m_wwwDown.error);

                                    AnginDownload();
                                    m_ErrorMgr.SendError(eErrorType.e_down_over, m_wwwDown.url + " " + m_wwwDown.error);
                                }
                                else if (m_wwwDown.isDone)
                                {
                                    SaveFile(m_wwwDown, m_curName);
                                }

                                // The stall timer resets whenever progress rises. 120 seconds
                                // without a rise counts as failure, measured from the request
                                // start if no progress is ever reported.
                                if (m_wwwDown.isDone == false && m_wwwDown.progress > m_curDownPro)
                                {
                                    m_curDownPro = m_wwwDown.progress;
                                    m_fWaitTime = Time.time;
                                }

                                if (Time.time - m_fWaitTime > 120f)
                                {
                                    Debug.Log("wait 120");
                                    AnginDownload();
                                }
                            }
                                else
                            {
                                if (m_eSaveFile == eSaveFile.s_write_over)
                                {
                                    if (m_wwwDown != null)
                                    {
                                        m_wwwDown.assetBundle.Unload(true);
                                        m_wwwDown = null;
                                    }
                                    if (FileIsOK(m_curName))
                                    {
                                        // A verified file advances the index by one. A failed
                                        // check leaves t_len at 0, so the same entry is scanned
                                        // and downloaded again.
                                        t_len = 1;
                                    }
                                    else
                                    {   
                                        Debug.Log(m_curName + " Not FileIsOK");
                                    }

                                        m_bStartDown = false;
                                    m_eSaveFile = eSaveFile.s_none;
                                }
                            }
                        }

                        // Progress grows by the entries passed this frame; for example, 5 skipped
                        // entries at 0.025 each add 0.125. The clamp keeps the value at most 1.
                        if (t_len > 0)
                        {
                            m_Index += t_len;
                            m_cutTotalDown += t_len * m_singleLen;
                            if (m_cutTotalDown > 1f)
                            {
                                m_cutTotalDown = 1f;
                            }
                        }
                    }
                }
            }
        }
    }
}
