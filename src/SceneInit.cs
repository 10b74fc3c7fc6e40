/*
 * Builds a map's scene objects for the GameObject it sits on; that object's name is the map key.
 * StartEx gets the map layout text from SceneManager's cache or by downloading the map asset
 * bundle and caching its TextAsset. InitObjInfo then parses each object line, groups objects by
 * download priority and queues them in m_DownLoadList. Objects already held in ObjectTable are
 * placed at once, and the rest are requested from DownloadManager per priority group with this
 * component as receiver. ProcessDownLoaded consumes the head of the queue for each result, and
 * once the queue is empty the host GameObject destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObneTra;

public class SceneInit : MonoBehaviour
{
    GameObject mSceneResFather;
    /// <summary>
    /// Queue of objects awaiting placement. ProcessDownLoaded takes position, rotation and scale
    /// from element 0, so results must arrive in queue order.
    /// </summary>
    List<ObjectInfo> m_DownLoadList = new List<ObjectInfo>();
    private string mstrResSIP = string.Empty;
    private int m_nCurPriNum = 10;

    void Start()
    {
    }

    IEnumerator StartEx()
    {
        string mapcontent = string.Empty;
        bool bHaveInfo = true;

        // Keyed by this GameObject's name; after one successful download, later runs reuse the
        // cached string.
        if ( SceneManager.Instance.m_dictMapResFile.ContainsKey( gameObject.name ) == false )
        {
            mstrResSIP = UnityNetWork.Instance.ResIPAddressStr;
            string strName = "map/" + gameObject.name + ".unity3D";
            string tmp = mstrResSIP + strName;

            Global.DebugLog("mstrResSIP + strName:" + tmp );

            // The URL is the resource server address followed by map/<name>.unity3D; yielding the
            // WWW waits until the download finishes.
            WWW wMapInfo = DownloadManager.Instance.WWWEx(mstrResSIP + strName);
            yield return wMapInfo;
            if (wMapInfo.error == null)
            {

                AssetBundle bundle = wMapInfo.assetBundle;
                // The bundle is handed to DownloadManager's list instead of being unloaded here.
                DownloadManager.Instance.AddOtherLst(bundle);
                // The text asset inside the bundle must have the same name as this GameObject.
                TextAsset txt = bundle.Load(gameObject.name, typeof(TextAsset)) as TextAsset;
                mapcontent = txt.ToString();

                SceneManager.Instance.m_dictMapResFile[gameObject.name] = mapcontent;
            }
            else
            {
                // On a download error nothing is cached, so a later run tries again. The parent
                // object is still created, but no objects are parsed.
                bHaveInfo = false;
            }
        }
        else
        {
            mapcontent = SceneManager.Instance.m_dictMapResFile[gameObject.name];
        }
        
        // The parent is created before InitObjInfo, so objects already cached and handled
        // there can be parented to mSceneResFather.
        mSceneResFather = new GameObject();
        // Created as a root object, not a child of this one, so the placed objects survive when
        // this GameObject destroys itself.
        mSceneResFather.name = "Res_" + name;

        if (bHaveInfo)
        {
            InitObjInfo(mapcontent);
        }

      
        
    }

    public void ProcessDownLoaded(string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
    {
        // A null result returns early and leaves the queue untouched.
        if ( obj == null )
        {
		
            Global.DebugLog("ProcessDownLoaded Error, name=" + name);
            return;
        }
		// Unity's overloaded equality reports a destroyed component as null, so a result arriving
		// after the map has changed is ignored.
		if( this == null )
		{
			Global.DebugLog("ProcessDownLoaded warnning......map is changed, name=" + name);
			return;
		}

        if ( m_DownLoadList.Count <= 0 )
        {
            Global.DebugLog("ProcessDownLoaded Error, m_DownLoadList.Count < 0, name:" + name );
            return;
        }
        
        // The result is matched to the head entry by queue position only; the name is not
        // compared.
        ObjectInfo info = m_DownLoadList[0];
		
        Global.DebugLog("ProcessDownLoaded...SceneInit................. :" + name);

        GameObject go = null;
        switch (type)
        {
            case eDownloadResType.T_GameObject:
                // Only GameObject results are instantiated; other types still consume the head
                // entry without creating anything.
                go = GameObject.Instantiate(obj as GameObject, info.position, Quaternion.identity) as GameObject;
                if (go != null)
                {
                    if (go.GetComponent(typeof(Camera)) != null)
                        go.transform.localRotation = Quaternion.identity;

                    // Parenting happens before the values are applied, so rotation and position
                    // are set in world space and scale relative to mSceneResFather.
                    go.transform.parent = mSceneResFather.transform;
                    go.transform.rotation = info.rotation;
                    go.transform.localScale = info.scale;
                    go.transform.position = info.position;
                    go.name = name;

                   

                }
                break;
        }

        // Removing the head advances the queue even when instantiation produced nothing.
        m_DownLoadList.RemoveAt(0);

        if (m_DownLoadList.Count == 0)
        {
            // Destroys only the host; the placed objects live under mSceneResFather.
            Destroy(gameObject);
        }
    }

    private void InitObjInfo( string strMapInfo )
    {
        Debug.Log( strMapInfo );

        Dictionary<int, List<ObjectInfo>> objPritry = new Dictionary<int, List<ObjectInfo>>();

        string[] str = strMapInfo.Split(new char[] { '\n' });

        // The first line and the last split piece are skipped: with five pieces, j runs 1, 2, 3.
        // Parsing stops at the first line with fewer than five '&' fields, so any later lines are
        // ignored.
        for (int i = str.Length - 1, j = 1; j < i; j++)
        {
            string[] content = str[j].Split(new char[] { '&' });
            if (content.Length < 5)
                break;

            ObjectInfo info = new ObjectInfo(content);

            sDownloadInfo did = sResourceMgr.Instance.getDownLoadInfo(SceneManager.Instance.mMapName, info.name);

            //为了处理和Gamelogic同时下载 相同的地图文件夹 这里再次读取一次
            if (did == null)
            {
                sResourceMgr.Instance.ReadSreenMapObjectInfo();

                did = sResourceMgr.Instance.getDownLoadInfo(SceneManager.Instance.mMapName, info.name);

            }
            // Objects still without download info get a null resource in ObjectTable and are kept
            // out of the queue.
            if (did == null)
            {
                info.bundle = null;
                ObjectTable.Instance.setResource(info.name, null);
                continue;
            }

            info.bundle = did.assetbundle;

            // The priority text must parse as an int, otherwise int.Parse throws and the remaining
            // lines are not processed.
            int nKey = int.Parse(did.priority);
            if (objPritry.ContainsKey(nKey) == false )
            {
                List<ObjectInfo> ltObjInfo = new List<ObjectInfo>();
                ltObjInfo.Add(info);
                objPritry.Add(nKey, ltObjInfo);
            }
            else
            {
                objPritry[nKey].Add(info);
            }
        }


       


        List<sDownloadInfo> DownList = new List<sDownloadInfo>();

        // The queue is filled in the same order in which the loop below walks objPritry, so
        // requests and queue entries line up.
        foreach (List<ObjectInfo> lst in objPritry.Values)
            m_DownLoadList.AddRange(lst);

        foreach (KeyValuePair<int, List<ObjectInfo>> kv in objPritry)
        {
            foreach (ObjectInfo temp in kv.Value)
            {
                // did is non-null here, because objects without download info were skipped above.
                sDownloadInfo did = sResourceMgr.Instance.getDownLoadInfo(SceneManager.Instance.mMapName, temp.name);

                UnityEngine.Object objBack = ObjectTable.Instance.getResource(temp.name);
                int nBack = ObjectTable.Instance.getType(temp.name);


                if ( objBack == null )
                {
                    sDownloadInfo did_new = new sDownloadInfo();
                    did_new.url = did.url;
                    did_new.assetbundle = temp.bundle;
                    did_new.priority = did.priority;
                    did_new.resType = did.resType;

                    DownList.Add(did_new);
                }
                else
                {
                    // A cached object is moved to the head, so the immediate ProcessDownLoaded
                    // call consumes its own entry with its own position.
                    m_DownLoadList.Remove(temp);
                    m_DownLoadList.Insert(0, temp);
                    ProcessDownLoaded(temp.name, objBack, (eDownloadResType)nBack, 0);
                }
            }

            if ( DownList.Count > 0 )
            {
                Debug.Log("优先级 = " + kv.Key + " DownList.Count = " + DownList.Count );
                // One request per priority group carries that group's key, and DownList is cleared
                // for reuse by the next group. For example, priority 1 holding three objects, one
                // of them cached, places that one at once and requests the other two.
                DownloadManager.Instance.MapDownload(gameObject, DownList, this, kv.Key );
                DownList.Clear();
            }
        }
    }
}
