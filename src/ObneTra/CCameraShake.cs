/*
 * Shakes a camera vertically by playing a generated Animation clip. InitInfo picks the duration,
 * key count and amplitude; the amplitude is 60 instead of 1 when the game is not 3D. Start builds
 * and caches the clip on the camera, then plays it. Update reports the play finished on its first
 * call, leaving the shake to run on its own.
 */
using UnityEngine;

namespace ObneTra
{
	internal class CCameraShake : CAniPlay
	{
		private float shakeTime;

		private int ShakeCount;

		private float shakeDis;

		private Camera m_Camera;

		public CCameraShake()
		{
		}

		public override void Release()
		{
		}

		public override void InitInfo(Camera c)
		{
			this.m_Camera = c;
			if (GameClient.Instance.isGame3D)
			{
				this.shakeTime = GameClient.Instance.SpeedConvert(0.5f);
				this.ShakeCount = 12;
				this.shakeDis = 1f;
			}
			else
			{
				this.shakeTime = GameClient.Instance.SpeedConvert(0.5f);
				this.ShakeCount = 12;
				this.shakeDis = 60f;
			}
		}

		public override void Start()
		{
			base.Start();
			if (this.m_Camera.gameObject.animation == null)
			{
				this.m_Camera.gameObject.AddComponent("Animation");
			}
			// The clip is built once per camera and then reused. Its rest position and duration
			// are therefore those captured on the first shake.
			AnimationClip clip = this.m_Camera.animation.GetClip("animShake");
			if (clip == null)
			{
				Vector3 localPosition = this.m_Camera.gameObject.transform.localPosition;
				clip = new AnimationClip();
				float distance = this.shakeDis;
				float keyInterval = this.shakeTime / (float)this.ShakeCount;
				float offset = distance;
				// The first key sits at rest and the second at full amplitude after half an
				// interval. Each later key flips the offset and shrinks it by 0.7. With 0.5 s and
				// 12 keys, the offsets 60, -42, 29.4 and so on come every 0.0417 s, and a last key
				// returns to rest at 0.5 s.
				AnimationCurve animationCurve = AnimationCurve.Linear(0f, localPosition.y, keyInterval / 2f, localPosition.y + offset);
				int keyIndex = 1;
				for (keyIndex = 1; keyIndex < this.ShakeCount; keyIndex++)
				{
					offset *= -0.7f;
					Keyframe key = new Keyframe(keyInterval * (float)keyIndex, localPosition.y + offset);
					animationCurve.AddKey(key);
				}
				animationCurve.AddKey(new Keyframe(keyInterval * (float)keyIndex, localPosition.y));
				clip.wrapMode = WrapMode.Once;
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", animationCurve);
				// x and z are held at their starting values for the whole clip, so only y moves.
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, localPosition.x, this.shakeTime, localPosition.x));
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", AnimationCurve.Linear(0f, localPosition.z, this.shakeTime, localPosition.z));
				this.m_Camera.animation.AddClip(clip, "animShake");
				this.m_Camera.animation["animShake"].layer = 2;
			}
			this.m_Camera.animation.Play("animShake");
		}

		public override void Update()
		{
			if (this.m_bIsStart && !this.m_bIsPlayOver)
			{
				this.m_bIsPlayOver = true;
			}
		}
	}
}
