/*
 * Waits out a converted life time, or ends at once for type 1. InitInfo stores the objects, id,
 * type and a life time converted with SpeedConvert. Start looks up an effect name by id. Update
 * ends the play when the type is 1 or when the time since m_fStartTime exceeds the life time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObneTra
{
	class CAddSomeFightEffect : CAniPlay {
		List<GameObject> m_lstObjs;
		int m_nID;
		float m_fLifeTime;
		byte m_byType;
		eAttackType m_eAttackType;
		public CAddSomeFightEffect()
		{
		}
		public override void Release()
		{
		}
		
		public override void InitInfo(List<GameObject>objs, eDEffectPos pos, int nID, float fLifeTime, byte byType)
		{
			m_lstObjs = objs;
			m_nID = nID;
			m_fLifeTime = GameClient.Instance.SpeedConvert(fLifeTime);
			m_byType = byType;
		}
		public override void Start ()
		{
			base.Start ();
            string name = FightEffectMag.Instance.GetENameByID(m_nID, m_eAttackType,false);
		}
		
		public override void Update ()
		{
			if(m_bIsStart == true)
			{
				// Type 1 ends on the first started Update, whatever the life time.
				if(m_byType == 1)
				{
					m_bIsPlayOver = true;
				}
				else if(Time.time - m_fStartTime > m_fLifeTime)
				{
					m_bIsPlayOver = true;
				}
			}
		}
	}
}
