/*
 * Spawns actors on the map and loads their models in the background. onMapLoaded places each talk
 * NPC of a map as an actor without a model and calls LoadActorRes. LoadActorRes queues a download
 * whose name is the actor id and whose callback depends on the actor type. When the download
 * finishes, that callback hands off to OnActorModuleLoaded, which finds the placeholder actor by
 * type and id and adds it again at its current position with the loaded GameObject.
 */
using UnityEngine;

namespace ObneTra
{
    public class NpcDynamicLoader
    {
        public NpcDynamicLoader()
        {
        }

        static void OnOtherPlayerModuleLoaded(string name, Object obj, eDownloadResType type, byte byDownloadState)
        {
            OnActorModuleLoaded(EActorType.E_OtherPlayer, name, obj, type, byDownloadState);
        }

        static void OnCurPlayerModuleLoaded(string name, Object obj, eDownloadResType type, byte byDownloadState)
        {
            OnActorModuleLoaded(EActorType.E_CurPlayer, name, obj, type, byDownloadState);
        }

        static void OnNpcModuleLoaded(string name, Object obj, eDownloadResType type, byte byDownloadState)
        {
            OnActorModuleLoaded(EActorType.E_DialogNpc, name, obj, type, byDownloadState);
        }

        /// <summary>
        /// name is the download name set in LoadActorRes, the actor id as text, so int.Parse
        /// recovers the id. If no actor of that type and id exists any more, the loaded object is
        /// not used.
        /// </summary>
        static void OnActorModuleLoaded(EActorType etype, string name, Object obj, eDownloadResType type, byte byDownloadState)
        {
            int actorId = int.Parse(name);

            GameObject existObj = GameClient.Instance.FindActor(etype, actorId);
            if (existObj != null)
            {
                ActorInfo info = existObj.GetComponent<ActorInfo>();
                Vector3 pos = existObj.transform.position;
                Vector2 p = Vector2.zero;
                // The position passed on is 2D. In 3D scenes the ground plane is x and z, so z
                // becomes y; in 2D scenes x and y are copied as they are.
                if (GameClient.Instance.isGame3D)
                {
                    p.x = pos.x;
                    p.y = pos.z;
                }
                else
                {
                    p.x = pos.x;
                    p.y = pos.y;
                }
                GameClient.Instance.AddActor(actorId, info.displayname, p, info.etype, (obj as GameObject));
            }
        }

        public static void LoadActorRes(EActorType eType, int actorId, string name, string respath)
        {
            // Other players and the current player use a reduced model in cities, so "m/a.unity3D"
            // becomes "m/a_small.unity3D". respath must contain ".unity3D" here, because IndexOf
            // returns -1 otherwise and Substring throws.
            if (eType != EActorType.E_DialogNpc)
            {
                bool isCity = SceneManager.Instance.IsCurPlayerInCity();
                if (isCity == true)
                {
                    int index = respath.IndexOf(".unity3D");
                    respath = respath.Substring(0, index) + "_small.unity3D";
                }
            }
            sDownloadInfo info = new sDownloadInfo();
            info.path = UnityNetWork.Instance.ResIPAddress + respath;
            info.name  = actorId.ToString();
            info.bGetNameFromUrl = true;
            info.type = eDownloadResType.T_GameObject;
            info.uDownLoadFlag |= eDownloadFlag.D_Cancelable;
            // Unsupported actor types log an error and return before anything is queued or
            // recorded.
            switch (eType)
            {
                case EActorType.E_OtherPlayer:
                    info.callback = OnOtherPlayerModuleLoaded;
                    break;
                case EActorType.E_CurPlayer:
                    info.callback = OnCurPlayerModuleLoaded;
                    break;
                case EActorType.E_DialogNpc:
                    info.callback = OnNpcModuleLoaded;
                    break;
                default:
                    Global.DebugLogError("not support this Actor type");
                    return;
            }

            DownLoadConfig.LoadDelayedRes(info);
            // Records the path actually requested, including any _small rewrite, in the scene
            // manager's list for the current map.
            SceneManager.Instance.m_lstCurMapRes.Add(respath);
        }

        public static void onMapLoaded(int mapId)
        {
            // Map ids missing from MapTable are ignored and nothing is spawned.
            if(MapTable.Instance.mMaps.ContainsKey(mapId))
            {
                TMap tMap = MapTable.Instance.mMaps[mapId];
                foreach(TMapTalkNpc tNpc in tMap.mTalkNpc)
                {
                    TTalkNpc talkNpc = TalkNpcTable.Instance.mTalkNpc[tNpc.mID];
                    GameClient.Instance.AddActor(tNpc.mID, talkNpc.mName, new Vector2(tNpc.fPositionX, tNpc.fPositionY), EActorType.E_DialogNpc, null);
                    LoadActorRes(EActorType.E_DialogNpc, tNpc.mID, talkNpc.mName, talkNpc.mModelUrl);
                }
            }
        }
    }
}
