/*
 * Starts a fighter's death handling by adding a DeathDispear component if it lacks one. The play
 * then ends on the first started Update, while a missing object ends it in Start.
 */
using UnityEngine;

namespace ObneTra
{
	class CDeathAni : CAniPlay {
		GameObject m_Obj;
		public CDeathAni()
		{
		}
		public override void Release()
		{
			m_Obj = null;
		}
		
		public override void InitInfo(GameObject obj)
		{
			m_Obj = obj;
		}
		public override void Start ()
		{
			base.Start ();
			
			if(null != m_Obj)
			{
				// A missing Unity component converts to false, so this adds DeathDispear only once
				// per object.
				if(false == m_Obj.GetComponent<DeathDispear>())
				{
					m_Obj.AddComponent<DeathDispear>();
				}
			}
			else
			{
				m_bIsPlayOver = true;
			}
		}
		public override void Update ()
		{
			if(true == m_bIsStart)
			{
				m_bIsPlayOver = true;
			}
		}
	}
}
