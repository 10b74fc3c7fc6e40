/*
 * Fires a projectile effect from one fighter to another and moves it toward the target every frame
 * until it arrives. InitInfo stores the two objects, the effect info and the id, and fixes the
 * travel speed. Start picks the effect name and the start and end points, creates the effect at
 * the start point and, in 2D, tunes its sprite animation and turns it for fighters not on the
 * left. Update steps the effect toward the end point, destroys it once it is within 1 unit, and
 * then marks the play over. A missing object, an empty name or a failed creation ends the play at
 * once.
 */
using UnityEngine;

namespace ObneTra
{
	class CAddBulletEffect : CAniPlay {
		GameObject m_src;
		GameObject m_dst;
		int m_nID;
        EffectInfo mInfo;
		GameObject m_Effect  ;
        Vector3 mVecSrc = Vector3.zero;
        Vector3 mVecDst = Vector3.zero;
        float mV;
		public CAddBulletEffect()
		{
		}
		/// <summary>
		/// Drops only the source and target references; the created effect is destroyed by Update
		/// on arrival.
		/// </summary>
		public override void Release()
		{
			m_src = null;
			m_dst = null;
		}
        public override void InitInfo(GameObject src, GameObject dst, EffectInfo eInfo,int nID)
		{			
			m_src = src;
			m_dst = dst;
			m_nID = nID;
			mInfo = eInfo;
            // Travel speed in units per second, divided by SpeedConvert(1.0f): a result of 2 gives
            // 1000 units per second, which Update feeds to MoveTowards.
            mV = 2000.0f / GameClient.Instance.SpeedConvert(1.0f);
		}
		public override void Start ()
		{
			base.Start ();
			if((null == m_src) || (null == m_dst))
			{
				m_bIsPlayOver = true;
				return ;
			}

			ActorFighter af = GameClient.Instance.GetFighterInterface(m_src);
            ActorFighter afd = GameClient.Instance.GetFighterInterface(m_dst);
			string name=string.Empty;
			//“动画目标”用参数-1通知，其他或者为0时从ac表指定一个的目标光效
			if(m_nID == -1)
			{
                if (mInfo.m_strAEffect != string.Empty)
                {
                    name = "effect/" + mInfo.m_strAEffect;
                }

                // The cast and integer division truncate: a height of 75 gives an offset of 37.
                int nHeight = (int)af.GetHeight() / 2;
                int nDY = (int)afd.GetHeight() / 2;
                mVecSrc = m_src.transform.position + Vector3.up*nHeight;
                mVecDst = m_dst.transform.position + Vector3.up * nDY;
			}
			else
			{
                // Other ids look the name up through FightEffectMag. The offsets stay 0 (the
                // fighters' feet) unless the info asks for chest (half height) or head (full
                // height).
                int nHeight = 0;
                int nDY = 0;
                name =FightEffectMag.Instance.GetENameByID(m_nID,eAttackType.Far_phy,true);
                if (mInfo.m_eAEffectPos == eAEffectPos.Chest)
                {
                    nHeight = (int)af.GetHeight()/2;
                    nDY = (int)afd.GetHeight() / 2;
                }
                else if (mInfo.m_eAEffectPos == eAEffectPos.Head)
                {
                    nHeight = (int)af.GetHeight();
                    nDY = (int)afd.GetHeight();
                }

                mVecSrc = m_src.transform.position + Vector3.up * nHeight;
                // In this branch the destination is also pulled 1 unit along negative z.
                mVecDst = m_dst.transform.position + Vector3.up * nDY+Vector3.forward*-1.00f;
            }

			if(name == string.Empty)
			{
				m_bIsPlayOver = true;
				return ;
			}
            m_Effect = CreateEffect(name, mVecSrc, 0);
            if (null == m_Effect)
            {
                m_bIsPlayOver = true;
            }
            else if (GameClient.Instance.isGame3D == false)
            {
				exSpriteAnimation sa = m_Effect.GetComponentInChildren<exSpriteAnimation>();
				if(null != sa)
				{
					if(sa.animations.Count > 0 && null != sa.GetCurrentAnimation() )
					{
						// Looping clips go back to the first frame when stopped; one-shot clips
						// are disabled and reset.
						bool bLoop = mInfo.m_bAEffectLoop;
						
						// Same scaling as mV, so the animation speed follows the travel speed.
						sa.GetCurrentAnimation().speed=2.0f/GameClient.Instance.SpeedConvert(1.0f);
						
						if (bLoop == true)
						{
							sa.GetCurrentAnimation().wrapMode=WrapMode.Loop;
							sa.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.BackToFirstFrame;
							
						}
						else
						{
							sa.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.DisableAndbBackToFirstFrame;
							
							sa.GetCurrentAnimation().wrapMode= WrapMode.Once;
						}
					}	
				}
				
                // Fighters not on the left get the effect turned 180 degrees about the up axis.
                if(false == af.IsLeft())
				{
					m_Effect.transform.localRotation = Quaternion.AngleAxis(180,Vector3.up);
				}
            }
		}
		public override void Update ()
		{
			if(m_bIsStart == true)
			{
                if (null == m_Effect)
                {
                    m_bIsPlayOver = true;
                    return;
                }
                // MoveTowards never overshoots, so the effect always comes within this 1-unit
                // threshold and is destroyed.
                if (Vector3.Distance(m_Effect.transform.position, mVecDst) < 1.0f)
                {
                    GameObject.Destroy(m_Effect);

                    m_bIsPlayOver = true;
                }
                else
                {
			        // Each frame moves at most deltaTime * mV: at 1000 units per second and a 0.02
			        // s frame, that is 20 units.
			        m_Effect.transform.position = Vector3.MoveTowards(m_Effect.transform.position, mVecDst, Time.deltaTime * mV );
                }
			}
		}
	}
}
