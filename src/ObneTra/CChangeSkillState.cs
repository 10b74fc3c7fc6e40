/*
 * Adds or removes a state effect on a fighter according to a status code. Start looks up the
 * effect name for the id in StateEffectTable. Status 0 destroys the child named "State_" plus the
 * id. Status 1 creates the effect, sets its loop mode from the table, parents it under the fighter
 * as that child and places it at foot, chest or head height. Status 2 and any other value do
 * nothing.
 */
using UnityEngine;

namespace ObneTra
{
	class CChangeSkillState : CAniPlay {
		GameObject m_obj;
        int m_nID;
		int m_nStatus;
		public CChangeSkillState()
		{
		}
		public override void Release ()
		{
			m_obj = null;
		}
        public override void InitInfo(GameObject obj, int nID,int nStatus)
		{
			m_obj = obj;
            m_nID = nID;
			m_nStatus = nStatus;
		}
		public override void Start ()
		{
			base.Start ();
			// The play is marked over before any work, since every path finishes inside Start.
			m_bIsPlayOver = true;
			string name = StateEffectTable.Instance.GetEffectInfo(m_nID);
			// A null name from the table skips every status, including removal.
			if(null != m_obj && name != null)
			{
				switch(m_nStatus)
					{
					case 0:
					{
						// Matches the name given at creation: id 12 gives "State_12".
						Transform tf = m_obj.transform.FindChild("State_"+m_nID);
						if(null != tf)
						{
							GameObject.Destroy(tf.gameObject);
						}
					}
						break;
					case 1:
					{
						GameObject Ef = CreateEffect("effect/" + name, Vector3.zero, 0);
						if( null != Ef)
						{
							//通过读表判断是loop还是once，还有位置
							exSpriteAnimation sa = Ef.GetComponentInChildren<exSpriteAnimation>();
							if(null != sa)
							{
								if(sa.animations.Count > 0 && null != sa.GetCurrentAnimation())
								{
									//静止到第一帧用于停止动画
									
									sa.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.BackToFirstFrame;
									
									
									// The clip plays at 1.5/SpeedConvert(1.0f) speed. The table's
									// loop flag picks between looping and one-shot with hide.
									sa.GetCurrentAnimation().speed=1.5f/GameClient.Instance.SpeedConvert(1.0f);
									bool bLoop = StateEffectTable.Instance.IsLoop(m_nID);
									if (bLoop )
									{
										sa.GetCurrentAnimation().wrapMode=WrapMode.Loop;

										//静止到第一帧用于停止动画
										sa.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.BackToFirstFrame;
									}
									else
									{
										sa.GetCurrentAnimation().wrapMode= WrapMode.Once;
										
										//隐藏起来
										sa.GetCurrentAnimation().stopAction=exSpriteAnimClip.StopAction.DisableAndbBackToFirstFrame;
									}
								}		
							}
							
							eAEffectPos ePos = StateEffectTable.Instance.GetEffectPos(m_nID);
							Ef.name = "State_" + m_nID;
							Ef.transform.parent = m_obj.transform;
							ActorFighter af = GameClient.Instance.GetFighterInterface(m_obj);
							// The height is truncated to int: a height of 75 puts the chest at 37
							// and the head at 75.
							int nHeight = (int)af.GetHeight();
		                    // The foot effect sits at z 0.01 and the others at -0.01. Any position
		                    // other than Foot or Chest uses head height.
		                    if ( ePos == eAEffectPos.Foot )
		                        Ef.transform.localPosition = new Vector3(0,0,0.01f);
		                    else if ( ePos == eAEffectPos.Chest )
		                        Ef.transform.localPosition = new Vector3(0,nHeight / 2,-0.01f);
		                    else
		                        Ef.transform.localPosition = new Vector3(0,nHeight,-0.01f);
							
							// Fighters not on the left get the effect turned 180 degrees about the
							// up axis.
							if(false == af.IsLeft())
							{
								Ef.transform.localRotation = Quaternion.AngleAxis(180,Vector3.up);
							}
						}
					}
						break;
					case 2:
					default:
						break;
					
				}
			}
		}
		public override void Update ()
		{
		}
	}
}
