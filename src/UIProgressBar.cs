/*
 * Downloads a resource table, queues one download per row, then instantiates the downloaded
 * packages while driving a slider. BeginDownload starts the Download coroutine, which loads the
 * table bundle and hands its text to InitInterfaceUi. That method fills m_ResList and switches to
 * state 1, after which Update tracks progress. When the queue is empty and the slider is full,
 * state 2 lets IsDownloadOK report success until EndDownload, called with the same URL, returns to
 * idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ObneTra;
public class UIProgressBar : MonoBehaviour
{
    private UISlider script;

    public string szResTableUrl;

    /// <summary>
    /// State 0 is idle, 1 means the table is parsed and packages are downloading, and 2 means
    /// finished; BeginDownload is ignored unless the state is 0.
    /// </summary>
    private short sDownloading = 0;

    private List<sResInfo> m_ResList = new List<sResInfo>();

    public string szResName;
    /// <summary>
    /// Rows naming the same package share one WWW, so its bytes are counted only once in
    /// nTotalSize.
    /// </summary>
    private Dictionary<string, WWW> m_wwwRes = new Dictionary<string, WWW>();

    void Awake()
    {

        script = gameObject.GetComponent<UISlider>();
        
        UISlicedSprite Background = GameObject.Find("Background").GetComponent<UISlicedSprite>();
        UISlicedSprite Foreground = GameObject.Find("Foreground").GetComponent<UISlicedSprite>();
        Background.enabled = false;
        Foreground.enabled = false;
    }

    void Start()
    {
        script.sliderValue = 0.0f;
    }

    public bool IsDownloadOK(string url)
    {
        if (sDownloading == 2 && url.Equals(szResTableUrl))
            return true;
        return false;
    }

    public void EndDownload(string url)
    {
        if (url.Equals(szResTableUrl))
        {
            Global.DebugLog("endendend");
            szResTableUrl = string.Empty;
            szResName = string.Empty;
            sDownloading = 0;
        }
    }

    public void BeginDownload(string url,string name,int nType)
    {
        if (sDownloading == 0)
        {
            nTotalSize = 0;
            fLastSize = 0;
            fCurSize = 0.01f;

            szResTableUrl = url;
            szResName = name;
            script.sliderValue = 0.0f;

            UISlicedSprite Background = GameObject.Find("Background").GetComponent<UISlicedSprite>();
            UISlicedSprite Foreground = GameObject.Find("Foreground").GetComponent<UISlicedSprite>();
            Background.enabled = true;
            Foreground.enabled = true;

            StartCoroutine(Download(nType));
        }
    }

    /// <summary>
    /// The table is a TextAsset named szResName inside the bundle at ResIPAddress + szResTableUrl;
    /// the bundle is also handed to DownloadManager.AddOtherLst.
    /// </summary>
    private IEnumerator Download(int nType)
    {
        string szFilePath = UnityNetWork.Instance.ResIPAddress + szResTableUrl;

        WWW www = DownloadManager.Instance.WWWEx(szFilePath);

        yield return www;

        AssetBundle bundle = www.assetBundle;

        DownloadManager.Instance.AddOtherLst(bundle);

        TextAsset txt = bundle.Load(szResName, typeof(TextAsset)) as TextAsset;

        InitInterfaceUi(txt.ToString(), nType);
    }

    private uint nTotalSize = 0;
    private float fCurSize = 0.0f;
    private float fDownloaded = 0.0f;
    private float fLastSize = 0.0f;

    /// <summary>
    /// Each line is tab separated: column 0 is the package path, 1 its name, 2 the position
    /// (x,y,z), 3 the rotation (x,y,z,w), 4 the scale and 6 the file size in bytes; column 5 is not
    /// read.
    /// </summary>
    public void InitInterfaceUi(string szInterface, int nType)
    {
        string[] ArrString = szInterface.Split(new char[] { '\n' });
        // The text after the last '\n' is never parsed, so "a\nb\n" yields two rows, and the final
        // line is only read if a newline follows it.
        int nLast = ArrString.Length - 1;
        for (int row = 0; row < nLast; row++)
        {
            string[] ArrString2 = ArrString[row].Split(new char[] { '\t' });
            char[] temp = { '(', ')' };
            sResInfo res;
            res = new sResInfo();
            res.strName = ArrString2[1];

            if (!m_wwwRes.ContainsKey(res.strName))
            {
                string szFilePath = ArrString2[0];
                res.www = DownloadManager.Instance.WWWEx(UnityNetWork.Instance.ResIPAddress + szFilePath);
                m_wwwRes[res.strName] = res.www;

                res.nFileSize = uint.Parse(ArrString2[6]);

                nTotalSize += res.nFileSize;
            }
            else
            {
                // A repeated name reuses the earlier WWW and leaves nFileSize at 0, so it adds
                // nothing to the progress weighting.
                res.www = m_wwwRes[res.strName];
            }

            string[] positionParts = ArrString2[2].Trim(temp).Split(new char[] { ',' });
            string[] rotationParts = ArrString2[3].Trim(temp).Split(new char[] { ',' });
            string[] scaleParts = ArrString2[4].Trim(temp).Split(new char[] { ',' });

            // Invariant culture makes '.' the decimal separator on every device locale.
            res.position = new Vector3(float.Parse(positionParts[0], CultureInfo.InvariantCulture), float.Parse(positionParts[1], CultureInfo.InvariantCulture), float.Parse(positionParts[2], CultureInfo.InvariantCulture));
            res.rotation = new Quaternion(float.Parse(rotationParts[0], CultureInfo.InvariantCulture), float.Parse(rotationParts[1], CultureInfo.InvariantCulture), float.Parse(rotationParts[2], CultureInfo.InvariantCulture), float.Parse(rotationParts[3], CultureInfo.InvariantCulture));
            res.scale = new Vector3(float.Parse(scaleParts[0], CultureInfo.InvariantCulture), float.Parse(scaleParts[1], CultureInfo.InvariantCulture), float.Parse(scaleParts[2], CultureInfo.InvariantCulture));

            m_ResList.Add(res);
        }

        sDownloading = 1;
    }

    void Update()
    {
        if (sDownloading == 1)
        {
            if (m_ResList.Count > 0)
            {
                float value = m_ResList[0].www.progress;
                if (fLastSize < value)
                {
                    // Each package's progress is weighted by its share of the total bytes: a
                    // 300-byte file out of 1000 that goes from 0 to 0.5 progress adds 0.15.
                    fCurSize += (value - fLastSize) * m_ResList[0].nFileSize / nTotalSize;
                }
                fLastSize = value;
                
                // Packages are instantiated one at a time, in table order. The head of the list
                // moves on once its download is done, also when its main asset is no game object.
                if (m_ResList[0].www.isDone)
                {
                    DownloadManager.Instance.AddOtherLst(m_ResList[0].www.assetBundle);

                    // The copy is instantiated at the origin, survives scene loads and is renamed
                    // to its table name; all copies except "uichat" start inactive.
                    GameObject go = Object.Instantiate(m_ResList[0].www.assetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;

                    if (go != null)
                    {
                        Object.DontDestroyOnLoad(go);
                        Global.DebugLog(go.name);

                        go.name = m_ResList[0].strName;
                        if (go.name != "uichat")
                        {
                            go.active = false;
                        }

                        UIRoot uir = go.GetComponent<UIRoot>();
                        if (uir)
                        {
                            uir.automatic = true;
                        }
                    }
                    m_ResList.RemoveAt(0);
                    // Reset so the next head's progress is measured from 0.
                    fLastSize = 0.0f;
                }
            }
            else if (script.sliderValue >= 1.0f)
            {
                // Finished only when every queued package is handled and the slider has also
                // reached 1.
                sDownloading = 2;

                UISlicedSprite Background = GameObject.Find("Background").GetComponent<UISlicedSprite>();
                UISlicedSprite Foreground = GameObject.Find("Foreground").GetComponent<UISlicedSprite>();
                Background.enabled = false;
                Foreground.enabled = false;
            }

            // The slider chases fCurSize in fixed steps: 0.05 once fCurSize is at least 1, 0.005
            // when it is more than 0.25 behind, and 0.001 otherwise; for example, a slider at 0.3
            // with fCurSize 0.7 steps by 0.005.
            if (script.sliderValue < fCurSize)
            {
                if (script.sliderValue > 1.0f)
                {
                    return;
                }
                if (fCurSize >= 1.0f)
                {
                    script.sliderValue += 0.05f;
                }
                else if (fCurSize - script.sliderValue > 0.25f)
                {
                    script.sliderValue += 0.005f;
                }
                else
                {
                    script.sliderValue += 0.001f;
                }
            }
        }
    }
}
