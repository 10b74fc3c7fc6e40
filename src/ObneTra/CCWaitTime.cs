/*
 * Waits a number of seconds converted with SpeedConvert. Start resets m_fStartTime to the current
 * time, and Update ends the play once strictly more time than that has passed.
 */
using UnityEngine;

namespace ObneTra
{
    class CCWaitTime : CAniPlay
    {
        float m_fTime;
        public CCWaitTime()
        {
        }
        public override void InitInfo(float fTime)
        {
            m_fTime=GameClient.Instance.SpeedConvert(fTime);
        }
        public override void Release()
        {
        }
        public override void Start()
        {
            base.Start();

            m_fStartTime = Time.time;
        }
        public override void Update()
        {
            if(m_bIsStart == true)
            {
                // The check is strictly greater, so a wait of 0 ends on the first Update whose
                // time is past the start frame.
                if(Time.time-m_fStartTime > m_fTime)
                {
                    m_bIsPlayOver = true;
                }
            }
        }
    }
}
