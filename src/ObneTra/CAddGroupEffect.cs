/*
 * Plays a one-shot effect at a given point and finishes when its frame length, converted with
 * SpeedConvert, has passed. InitInfo prefixes the name with the effect folder. Start spawns the
 * effect 100 units up and 1 unit back along z from the point, reads the lifetime from its sprite
 * animation and records its own start time for Update.
 */
using UnityEngine;

namespace ObneTra
{
	class CAddGroupEffect : CAniPlay {
		Vector3 m_Target;
        string mName;
		float mfLiveTime=0;
		float mfCurTime=0;
		public CAddGroupEffect()
		{
		}
        public override void Release()
        {
        }

        public override void InitInfo(Vector3 vec,string strEffect )
        {
            m_Target = vec;
            mName = "effect/" + strEffect;
        }
        public override void Start()
        {
            base.Start();
			if(mName == string.Empty)
			{
				m_bIsPlayOver = true;
                return;
			}
			GameObject tef = CreateEffect(mName,m_Target - Vector3.forward+Vector3.up*100.0f,0);
			if(null == tef)
			{
				m_bIsPlayOver = true;
                return;
			}
			exSpriteAnimation an = tef.GetComponentInChildren<exSpriteAnimation>();
			if(null != an)
			{
				// The lifetime comes from the current frame info's length. Without a sprite
				// animation it stays 0, so Update ends the play on its first started frame.
				mfLiveTime = GameClient.Instance.SpeedConvert(an.GetCurFrameInfo().length);
				
				if(an.animations.Count > 0)
				{
					// The clip plays once at 1.5/SpeedConvert(1.0f) speed and then hides.
					an.GetCurrentAnimation().speed=1.5f/GameClient.Instance.SpeedConvert(1.0f);
					an.GetCurrentAnimation().wrapMode=WrapMode.Once;
					an.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.DisableAndbBackToFirstFrame;
				}
							
			}
			// Update measures from this timestamp, not from m_fStartTime.
			mfCurTime = Time.time;
        }
        public override void Update()
        {
			if( m_bIsStart == true )
			{
				if( Time.time - mfCurTime >= mfLiveTime  )
				{
					m_bIsPlayOver = true;
				}
			}
        }
    }
}
