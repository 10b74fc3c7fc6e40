/*
 * Applies a new nuqi value to a fighter in one step. At 100 or more it attaches a looping effect
 * child named "nuqi" if none exists. Below 100 it removes that child. In both cases it passes the
 * value to a MobActorTipsShow if present, and Start ends the play at once.
 */
using UnityEngine;

namespace ObneTra
{
	class CChangeNuqi : CAniPlay {
		GameObject m_Obj;
        int m_nNuqi;
		public CChangeNuqi()
		{
		}
		public override void Release ()
		{
			m_Obj = null;
		}
        public override void InitInfo(GameObject obj,int nValue)
		{
			m_Obj = obj;
            m_nNuqi = nValue;
		}
		public override void Start ()
		{
			base.Start ();
            if (null != m_Obj)
            {
                if (m_nNuqi >= 100)
                {
                    // Looking the child up by name keeps a single effect: repeated values of 100
                    // or more find the existing child and add nothing.
                    Transform tf = m_Obj.transform.FindChild("nuqi");
                    if (null == tf)
                    {
                        GameObject Ef = CreateEffect("effect/Effects_03_37317.unity3D", Vector3.zero, 0);
                        if (null != Ef)
                        {
                            Ef.name = "nuqi";
                            Ef.transform.parent = m_Obj.transform;

							//是否是2D
							if(false == GameClient.Instance.isGame3D)
							{
								// In 2D the effect sits at the object's origin, 0.01 along z.
								Ef.transform.localPosition = new Vector3(0,0,0.01f);
							}
							exSpriteAnimation sa = Ef.GetComponentInChildren<exSpriteAnimation>();
							if(null != sa)
							{
								// The effect loops at 1.5/SpeedConvert(1.0f) speed. A current
								// animation must exist once the sprite is found.
								sa.GetCurrentAnimation().speed=1.5f/GameClient.Instance.SpeedConvert(1.0f);
								sa.GetCurrentAnimation().wrapMode=WrapMode.Loop;
							}
                        }
                    }
                }
                else
                {
                    Transform tf = m_Obj.transform.FindChild("nuqi");
                    if (null != tf)
                    {
                        GameObject.Destroy(tf.gameObject);
                    }
                }
                MobActorTipsShow ats = m_Obj.GetComponentInChildren<MobActorTipsShow>();
                if (ats != null)
                {
                    ats.UpdateMp(m_nNuqi);
                }
            }
            m_bIsPlayOver = true;
		}
		public override void Update ()
		{
		}
	}
}
