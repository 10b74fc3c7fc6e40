/*
 * Moves an attacker to a point with a "run" animation. One InitInfo takes an attacker and a
 * defender, the other an attacker and a fixed point. Start works out the point from the defender
 * when none was given, plays "run" and starts a linear iTween move timed by distance. Update ends
 * the play when the attacker is within 0.1 of the point. Vector3.zero serves as "no point"
 * throughout.
 */
using UnityEngine;

namespace ObneTra
{
    class CCAddRoleRun : CAniPlay
    {
        GameObject m_src;
        GameObject m_dst;
        GameObject m_fire;
        Vector3 m_Target = Vector3.zero;
        ActorFighter m_Fighter;
        public CCAddRoleRun()
        {
        }
        public override void InitInfo(GameObject srcGameObject, GameObject dstGameObject)
        {        	
            m_src = srcGameObject;
            m_dst = dstGameObject;
        }
		public override void InitInfo (GameObject srcGameObject, Vector3 target)
		{
			m_src = srcGameObject;
			m_Target = target;
		}
        public override void Release()
        {
            m_src = null;
            m_dst = null;
        }

		/// <summary>
		/// Returns zero when either fighter has no interface or both are on the same side.
		/// Otherwise it returns the defender's position shifted along x by attack distance plus
		/// damage distance, toward +x for a left defender and -x otherwise, and 0.1 back along z.
		/// Example: a right defender at x 500 with 80 + 20 gives x 400.
		/// </summary>
		public Vector3 GetAttackPos2D(GameObject src,GameObject dst)
		{
			ActorFighter srcAF = GameClient.Instance.GetFighterInterface(src);
			ActorFighter dstAF = GameClient.Instance.GetFighterInterface(dst);
			if(null != srcAF && null != dstAF)
			{
				if(srcAF.IsLeft() == dstAF.IsLeft())
				{
					return Vector3.zero;
				}
				int nDis = srcAF.GetActInfo().mAttackDis+dstAF.GetActInfo().mDamDis;
				return (dst.transform.position+(Vector3.right*(dstAF.IsLeft()==true?1:-1)*nDis)+Vector3.forward*-0.1f);
			}
			return Vector3.zero;
		}

        /// <summary>
        /// src移向dst
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public Vector3 GetAttackPos(GameObject src)
        {
            // Start calls this with the defender, so in 3D the point lies the defender's width
            // ahead along its forward axis, or 1 unit ahead when it has no fighter interface.
            Transform tf = src.transform;
            ActorFighter srcAF = GameClient.Instance.GetFighterInterface(src);
            if (null != srcAF)
            {
                return tf.position + tf.forward * srcAF.GetWidth();
            }
            return tf.position+tf.forward;
        }


        public override void Start()
        {
            base.Start();
			//src是攻击者，dst是防守者
            if (null == m_src || (null == m_dst && m_Target == Vector3.zero))
            {
                // The play ends when there is no attacker, or when there is neither a defender nor
                // a nonzero point.
                m_bIsPlayOver = true;
                return;
            }

			m_Fighter = GameClient.Instance.GetFighterInterface(m_src);
			
			// A point equal to Vector3.zero counts as unset, so an explicit target at the world
			// origin is recomputed from the defender.
			if(m_Target == Vector3.zero)
			{
	            if (GameClient.Instance.isGame3D == true)
	            {
					m_Target = GetAttackPos(m_dst);
	            }
	            else
	            {
	                m_Target = GetAttackPos2D(m_src, m_dst);
	            }
	            // A zero result means the fighters are on the same side or one lacks an interface.
	            if (m_Target == Vector3.zero)
	            {
	                m_bIsPlayOver = true;
	                return;
	            }
			}
			
            //速度,暂定为一秒移动1000个距离
            float time = 0.0f;
            // Duration is distance / 1000 * SpeedConvert(1.0f): 500 units with a result of 1 takes
            // 0.5 s.
            time = Vector3.Distance(m_src.transform.position, m_Target) / 1000.0f * GameClient.Instance.SpeedConvert(1.0f);
			m_Fighter.PlayAni("run",2.0f/GameClient.Instance.SpeedConvert(1.0f));
            // iTween drives the position; Update only watches for arrival.
            iTween.MoveTo(m_src, iTween.Hash("position", m_Target, "time", time, "easetype", "linear"));
            //开始移动
        }
        public override void Update()
        {
            if (m_bIsStart == true && m_bIsPlayOver == false)
            {
				if(null == m_src)
				{
					m_bIsPlayOver = true;
					return ;
				}
                if (Vector3.Distance(m_src.transform.position, m_Target) < 0.1f)
                {
                    m_bIsPlayOver=true;
                    if (GameClient.Instance.isGame3D == true)
                    {
                        GameObject.Destroy(m_fire);
                    }
                    else
                    {
						// In 2D the fighter drops back to idle on arrival.
						m_Fighter.PlayAni("idle",1.0f/GameClient.Instance.SpeedConvert(1.0f));
                    }
                }
            }
        }
    }
}
