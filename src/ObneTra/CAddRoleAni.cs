/*
 * Plays a named animation on a fighter and waits for it to finish. InitInfo converts the duration
 * with SpeedConvert and divides the speed by SpeedConvert(1.0f). Start plays the animation, and
 * Update decides when the play is over.
 */
using UnityEngine;

namespace ObneTra
{
    class CAddRoleAni : CAniPlay
    {
        GameObject m_Obj;
        string m_strAniName;
        float m_fTime;
        float m_fSpeed;
        ActorFighter m_Fighter;
        public CAddRoleAni()
        {
        }
        public override void Release()
        {
        }
        public override void InitInfo(GameObject obj, string AniName, float fTime, float fSpeed)
        {
            m_strAniName = AniName;
            m_fTime = GameClient.Instance.SpeedConvert(fTime);
            m_fSpeed = fSpeed/GameClient.Instance.SpeedConvert(1.0f);
            m_Obj = obj;
        }
        public override void Start()
        {
            base.Start();
            if (null == m_Obj)
            {
                m_bIsPlayOver = true;
                return;
            }
            m_Fighter = GameClient.Instance.GetFighterInterface(m_Obj);
            m_Fighter.PlayAni(m_strAniName, m_fSpeed);
        }
        public override void Update()
        {
            if (m_bIsStart == true)
            {
                // Order matters here. A zero time ends at once, and a positive time ends after it
                // elapses. Otherwise the play ends when IsPlaying turns false, so a positive time
                // can end early, and a negative time never times out.
                if (m_fTime == 0.0f)
                {
                    m_bIsPlayOver = true;
                }
                else if (m_fTime > 0.0f && Time.time - m_fStartTime > m_fTime)
                {
                    m_bIsPlayOver = true;
                }
				else if( m_Fighter.IsPlaying() == false )
				{
					m_bIsPlayOver = true;
				}
            }
        }
    }
}
