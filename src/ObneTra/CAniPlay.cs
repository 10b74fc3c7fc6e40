/*
 * Base class for timed animation and effect players. The InitInfo overloads are empty virtual
 * hooks, so a subclass overrides only the signature it uses. Start records m_bIsStart and a
 * Time.time stamp, Update and Release do nothing here, and callers read m_bIsPlayOver through
 * GetPlayerOver or the overridable GetPlayOver. CreateEffect instantiates a locally cached prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

namespace ObneTra
{
	// CAniPlay
	class CAniPlay
    {
        /// <summary>
        /// Start writes only m_bIsStart and m_fStartTime; m_bIsPlayOver and m_fOverTime are not
        /// written in this class.
        /// </summary>
        public bool m_bIsStart;
        public bool m_bIsPlayOver;
        public float m_fOverTime;
        public float m_fStartTime;

	    public virtual void InitInfo(Camera c) { }
        public virtual void InitInfo(GameObject obj, Vector3 target) { }
        public virtual void InitInfo(InitMobFightFont obj, Camera cam, GameObject target, int val, float fTime, ePopoType type) { }
		public virtual void InitInfo(GameObject obj, string AniName, float fTime, float fSpeed) { }
        public virtual void InitInfo(GameObject obj, string AniName) { }
        public virtual void InitInfo(GameObject obj) { }
        public virtual void InitInfo(GameObject obj, byte byType) { }
		public virtual void InitInfo(Camera cam, GameObject obj, string strName, byte byType) { }
        public virtual void InitInfo(GameObject obj, int nValue) { }
		public virtual void InitInfo(GameObject obj, EffectInfo eInfo, int nID, byte byType, bool bIsAttact, bool bSelf) { }
        public virtual void InitInfo(GameObject src, GameObject dst, EffectInfo eInfo, int nID) { }
        public virtual void InitInfo(List<GameObject> objs, eDEffectPos pos, int nID, float fLifeTime, byte byType) { }
        public virtual void InitInfo(GameObject obj, int nID, int nStatus) { }
        public virtual void InitInfo(GameObject srcGameObject, GameObject dstGameObject) { }
        public virtual void InitInfo(int nID) { }
		public virtual void InitInfo(InitMobFightFont obj, Camera cam, GameObject target,int nValue)  { }
        public virtual void InitInfo(float fTime) { }
        public virtual void InitInfo(Vector3 vec, string strEffect) { }
		public bool GetPlayerOver() 
		{
			return this.m_bIsPlayOver;
		}
        public virtual void Release() { }
        public virtual bool GetPlayOver() 
		{ 
			return m_bIsPlayOver; 
		}
        public virtual void Start()
        {
            m_bIsStart = true;
            m_fStartTime = Time.time;
        }
        public virtual void Update() { }

		/// <summary>
		/// Returns null when the URL is not in the local resource cache or the instance is not a
		/// GameObject; nothing is downloaded here.
		/// </summary>
		public GameObject CreateEffect(string url, Vector3 pos, float deathDelay)
		{        		
			UnityEngine.Object obj = DownloadManager.Instance.GetLocalResource(url);
		    if (obj != null)
			{
			   Global.DebugLog("Create Effect --> url =" + url);
				GameObject go = UnityEngine.Object.Instantiate(obj,pos, Quaternion.identity) as GameObject;
				if (go == null)
				{
					return null;
				}
				exSpriteAnimation ani = go.GetComponent<exSpriteAnimation>();
				// Any positive deathDelay schedules destruction at half the first clip's length,
				// e.g. a 1.2 s clip is destroyed at 0.6 s. Zero or negative keeps the object
				// alive.
				if (deathDelay > 0)
				{
					GameObject.Destroy(go, ani.animations[0].length/2);
				}

                // In 2D mode the sprite renders through the dungeon fight renderer's current
                // camera.
                if (GameClient.Instance.isGame3D == false)
                {
                    Camera cam = GameClient.Instance.MyDungeon.m_FightRender.CurFightCamera;
					exSprite sp = go.GetComponentInChildren<exSprite>();
					if(null != sp)
					{
                        sp.renderCamera = cam;
					}
                }

			    return go;
		    }
			return null;
		}
    }
}
