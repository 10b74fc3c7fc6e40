/*
 * Plays a short dodge step on a fighter's model, building an AnimationClip named "DodgeAni" on
 * first use. InitInfo stores a signed height and swaps the object for its "Model" child if there
 * is one. Start adds an Animation component when missing, creates and registers the clip if
 * needed, and plays it. Update ends the play when the clip stops, and type 2 ends the play right
 * after starting.
 */
using UnityEngine;

namespace ObneTra
{
	class CCDodgeAni : CAniPlay {
		GameObject m_obj;
		float m_fHeight;
		byte m_byType;
		public CCDodgeAni()
		{
		}
		public override void InitInfo(GameObject obj,byte byType)
		{
			m_obj = obj;
			m_byType = byType;
			
			ActorFighter af = GameClient.Instance.GetFighterInterface(obj);
			// The sign follows the side: a left fighter of height 90 gives 90 and a right one
			// gives -90, so the step goes the other way.
			m_fHeight = ((af.IsLeft()==true)?1:-1)*af.GetHeight();

			Transform mtf = m_obj.transform.FindChild("Model");
			if(null != mtf)
				m_obj = mtf.gameObject;
		}
		public override void Release()
		{
			m_obj = null;
		}
		public override void Start ()
		{
			base.Start ();
			if(null != m_obj)
			{
				if(null == m_obj.GetComponent<Animation>())
				{
					m_obj.AddComponent<Animation>();
				}
				// The clip is kept on the Animation component under this name, so later dodges
				// reuse the first clip, with the local position and duration it was built with.
				AnimationClip clip = m_obj.animation.GetClip("DodgeAni");
				if(null == clip)
				{
					float fTime = GameClient.Instance.SpeedConvert(0.5f);
					Vector3 localPos = m_obj.transform.localPosition;
					clip = new AnimationClip();
					if(GameClient.Instance.isGame3D == true)
					{
                        // The step runs along z in 3D and along x in 2D. The curve starts and ends
                        // at the current value and dips at a third of the duration. With fTime
                        // 0.5, height 90 and a start value of 0, the dip sits near 0.167 s at -60,
                        // and the value is back at 0 by 0.5 s.
                        AnimationCurve curve = AnimationCurve.EaseInOut(0.0f, localPos.z, fTime, localPos.z);
                        curve.AddKey(new Keyframe(fTime / 3.0f, localPos.z - 2.0f * m_fHeight / 3.0f));
						// The other two axes are held at their current values by flat linear
						// curves.
						clip.SetCurve("",typeof(Transform),"localPosition.y",AnimationCurve.Linear(0.0f,localPos.y,fTime,localPos.y));
						clip.SetCurve("",typeof(Transform),"localPosition.x",AnimationCurve.Linear(0.0f,localPos.x,fTime,localPos.x));
						clip.SetCurve("",typeof(Transform),"localPosition.z",curve);
					}
					else
					{
                        AnimationCurve curve = AnimationCurve.EaseInOut(0.0f, localPos.x, fTime, localPos.x);
                        curve.AddKey(new Keyframe(fTime / 3.0f, localPos.x - 2.0f * m_fHeight / 3.0f));
						clip.SetCurve("",typeof(Transform),"localPosition.y",AnimationCurve.Linear(0.0f,localPos.y,fTime,localPos.y));
						clip.SetCurve("",typeof(Transform),"localPosition.x",curve);
						clip.SetCurve("",typeof(Transform),"localPosition.z",AnimationCurve.Linear(0.0f,localPos.z,fTime,localPos.z));
					}
					
					m_obj.animation.AddClip(clip,"DodgeAni");
				}
				
				
				m_obj.animation.Play("DodgeAni");
			}
			else
			{
				m_bIsPlayOver = true;
			}

			// Type 2 marks the play over at once while the clip keeps playing.
			if(m_byType == 2)
			{
				m_bIsPlayOver = true;
			}
		}
		public override void Update ()
		{
			if(m_bIsStart == true && m_bIsPlayOver == false)
			{
				if(m_obj.animation.IsPlaying("DodgeAni") == false)
				{
					m_bIsPlayOver = true;
				}
			}
		}
	}
}
