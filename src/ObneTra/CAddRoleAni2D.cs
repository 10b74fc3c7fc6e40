/*
 * Plays an animation on a 2D fighter's sprite, first waiting for an "att01" clip to leave. Start
 * finds the sprite child named "Sprite" whose parent is "spFather" and, for "attack", reads the
 * key frame from the fighter's act info. Each Update first waits until the current clip is not
 * "att01" and plays the new animation. On later frames it ends the play when the frame index
 * reaches the key frame.
 */
using UnityEngine;

namespace ObneTra
{
    class CAddRoleAni2D : CAniPlay
    {
        GameObject m_obj;
        string m_strAniName;
        ActorFighter m_Fighter;
		exSpriteAnimation m_sprite;
		int m_nKeyFrame;
		bool m_OldAniOver;
        public CAddRoleAni2D()
        {
        }
        public override void Release()
        {
        }
        public override void InitInfo(GameObject obj, string AniName)
        {
            m_strAniName = AniName;
            m_obj = obj;
        }
        public override void Start()
        {
            base.Start();

            if (null == m_obj)
            {
                m_bIsPlayOver = true;
                return;
            }
            m_Fighter = GameClient.Instance.GetFighterInterface(m_obj);
			foreach(exSpriteAnimation s in m_obj.GetComponentsInChildren<exSpriteAnimation>())
			{
				// If several children match, the last one found is kept.
				if(s.name == "Sprite" && s.transform.parent != null && s.transform.parent.name == "spFather")
				{
					m_sprite = s;
				}
			}
			
			if(null == m_sprite || null == m_Fighter)
			{
				m_bIsPlayOver = true;
                return;
			}
			// Only "attack" sets a key frame. For other names m_nKeyFrame stays 0, so the first
			// frame check after playing ends the play.
			if(m_strAniName == "attack")
			{
				m_nKeyFrame = m_Fighter.GetActInfo().mKeyFrame;
			}
        }
        public override void Update()
        {
            if (m_bIsStart == true && m_bIsPlayOver == false)
            {
				if(m_OldAniOver == true)
				{
						
					if ( m_sprite != null )
					{
						exSpriteAnimClip.FrameInfo finfo = m_sprite.GetCurFrameInfo();
						// A missing frame info also ends the play.
						if( finfo == null || finfo.index >= m_nKeyFrame )
							m_bIsPlayOver = true;
					}
					else
					{
						m_bIsPlayOver = true;
					}
				}
				else
				{	
					exSpriteAnimState st = m_sprite.GetCurrentAnimation();
					// The animation starts when there is no current clip or the current one is
					// anything but "att01". It plays at 2/SpeedConvert(1.0f) speed.
					if (st != null && st.name != "att01" || st==null)
					{
					m_Fighter.PlayAni(m_strAniName,2.0f/GameClient.Instance.SpeedConvert(1.0f));
					m_OldAniOver = true;
					}
				}
            }
        }
    }
}
