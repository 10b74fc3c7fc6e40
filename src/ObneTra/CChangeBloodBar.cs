/*
 * Pushes a new life value to a fighter's health displays in one step. Start finds the SaveBloodBar
 * child and sends the value to the ChangeBloodBar under its bar, and updates a MobActorTipsShow if
 * one is present. It then ends the play at once, whether or not anything was found.
 */
using UnityEngine;

namespace ObneTra
{
	class CChangeBloodBar : CAniPlay {
		GameObject m_obj;
        int m_nCurLife;
		public CChangeBloodBar()
		{
		}
        public override void InitInfo(GameObject obj, int nCurLife)
		{
            m_nCurLife = nCurLife;
			m_obj = obj;
		}
		public override void Release()
		{
			m_obj = null;
		}
		public override void Start ()
		{
			base.Start ();
			if(m_obj != null)
			{
				SaveBloodBar sbb = m_obj.GetComponentInChildren<SaveBloodBar>();
				if(sbb != null)
				{
					GameObject Bar = sbb.BloodBar;
					if(Bar != null)
					{
						// The bar must carry a ChangeBloodBar component in its children; the
						// result of this lookup is used without a check.
						Bar.GetComponentInChildren<ChangeBloodBar>().Change(m_nCurLife);
					}
				}
                MobActorTipsShow ats = m_obj.GetComponentInChildren<MobActorTipsShow>();
                if (ats != null)
                {
                    ats.UpdateHp(m_nCurLife);
                }
			}
			m_bIsPlayOver = true;
		}
		public override void Update ()
		{
		}
	}
}
