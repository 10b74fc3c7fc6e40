/*
 * Spawns a combat visual effect on a fighter and keeps it alive as one play step. InitInfo stores
 * the fighter object, the effect description, the ID, the type byte and the attack/self flags.
 * Start works out the effect name and its height on the fighter, then creates it and sets its
 * speed, looping and facing. Start then either ends the play at once or records a start time.
 * Update ends the play once mfLiveTime has passed since that time.
 */
using UnityEngine;

namespace ObneTra
{
	internal class CAddFightEffect : CAniPlay
	{
		private GameObject m_Obj = null;

		private int m_nID = 0;

		private byte m_byType;

		private bool m_bIsAttact = false;

		private bool m_bIsSelf = false;

		private EffectInfo mInfo;

		/// <summary>
		/// Seconds the effect stays alive, taken from the sprite clip's current frame length after
		/// SpeedConvert. It stays 0 when the effect has no sprite animation, so Update ends the
		/// play on its first check.
		/// </summary>
		private float mfLiveTime = 0f;

		private float mfCurTime = 0f;

		private Vector3 mVecDst = Vector3.zero;

		public CAddFightEffect()
		{
		}

		public override void Release()
		{
			this.m_Obj = null;
		}

		public override void InitInfo(GameObject obj, EffectInfo eInfo, int nID, byte byType, bool bIsAttact, bool bSelf)
		{
			this.m_Obj = obj;
			this.m_nID = nID;
			this.m_byType = byType;
			this.m_bIsAttact = bIsAttact;
			this.mInfo = eInfo;
			this.m_bIsSelf = bSelf;
		}

		public override void Start()
		{
			base.Start();
			if (this.m_Obj != null)
			{
				ActorFighter fighterInterface = GameClient.Instance.GetFighterInterface(this.m_Obj);
				string text = string.Empty;
				// With an ID of -1, the effect name comes straight from mInfo and the effect
				// always sits at half the fighter height. Any other ID is resolved through
				// FightEffectMag by attack type and side.
				if (this.m_nID == -1)
				{
					int y = (int)fighterInterface.GetHeight() / 2;
					if (this.m_bIsAttact)
					{
						if (this.mInfo.m_strAEffect != string.Empty)
						{
							text = "effect/" + this.mInfo.m_strAEffect;
						}
					}
					else if (this.mInfo.m_strDEffect != string.Empty)
					{
						text = "effect/" + this.mInfo.m_strDEffect;
					}
					// Example: a height of 101.7 casts to 101, and integer division gives 50. The
					// effect then sits 50 units above the fighter's origin and 1 unit back along
					// z.
					this.mVecDst = this.m_Obj.transform.position + Vector3.up * y + Vector3.forward * -1f;
				}
				else
				{
					// num stays 0, which puts the effect at the fighter's origin, when the
					// position enum is neither Chest nor Head.
					int num = 0;
					text = FightEffectMag.Instance.GetENameByID(this.m_nID, this.mInfo.eAttackType, this.m_bIsAttact);
					if (this.m_bIsAttact)
					{
						if (this.mInfo.m_eAEffectPos == eAEffectPos.Chest)
						{
							num = (int)fighterInterface.GetHeight() / 2;
						}
						else if (this.mInfo.m_eAEffectPos == eAEffectPos.Head)
						{
							num = (int)fighterInterface.GetHeight();
						}
					}
					else if (this.mInfo.m_eDEffectPos == eDEffectPos.Chest)
					{
						num = (int)fighterInterface.GetHeight() / 2;
					}
					else if (this.mInfo.m_eDEffectPos == eDEffectPos.Head)
					{
						num = (int)fighterInterface.GetHeight();
					}
					this.mVecDst = this.m_Obj.transform.position + Vector3.up * num + Vector3.forward * -1f;
				}
				// An empty name or a failed creation ends the play at once, since there is no
				// effect for Update to wait on.
				if (text == string.Empty)
				{
					this.m_bIsPlayOver = true;
					return;
				}
				GameObject gameObject = this.CreateEffect(text, this.mVecDst, GameClient.Instance.SpeedConvert(1.2f));
				if (gameObject == null)
				{
					this.m_bIsPlayOver = true;
					return;
				}
				exSpriteAnimation componentInChildren = gameObject.GetComponentInChildren<exSpriteAnimation>();
				if (componentInChildren != null && componentInChildren.GetCurFrameInfo() != null)
				{
					this.mfLiveTime = GameClient.Instance.SpeedConvert(componentInChildren.GetCurFrameInfo().length);
					if (componentInChildren.animations.Count > 0)
					{
						bool flag;
						if (this.m_bIsAttact)
						{
							flag = this.mInfo.m_bAEffectLoop;
						}
						else
						{
							flag = this.mInfo.m_bDEffectLoop;
						}
						// Playback speed is 2 divided by SpeedConvert(1). For example, a converter
						// returning 0.5 would give a speed of 4.
						componentInChildren.GetCurrentAnimation().speed = 2f / GameClient.Instance.SpeedConvert(1f);
						if (!flag)
						{
							componentInChildren.GetCurrentAnimation().wrapMode = WrapMode.Once;
							componentInChildren.GetCurrentAnimation().stopAction = exSpriteAnimClip.StopAction.Destroy;
						}
						else
						{
							componentInChildren.GetCurrentAnimation().wrapMode = WrapMode.Loop;
							componentInChildren.GetCurrentAnimation().stopAction = exSpriteAnimClip.StopAction.DoNothing;
						}
					}
				}
				// Mirrors the effect 180 degrees about Y in three cases: a right-side attacker, a
				// left-side defender, or a left-side attacker whose bSelf flag is false.
				if ((!fighterInterface.IsLeft() && this.m_bIsAttact) || (fighterInterface.IsLeft() && !this.m_bIsAttact) || (fighterInterface.IsLeft() && this.m_bIsAttact && !this.m_bIsSelf))
				{
					gameObject.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
				}
				// Type 1 ends the play at once and leaves the effect to run or destroy itself.
				// Type 2 stamps the start time so Update holds the play for mfLiveTime. Any other
				// type leaves mfCurTime at 0, so Update measures from time zero.
				if (this.m_byType == 1)
				{
					this.m_bIsPlayOver = true;
					return;
				}
				if (this.m_byType == 2)
				{
					this.mfCurTime = Time.time;
					return;
				}
			}
			else
			{
				this.m_bIsPlayOver = true;
			}
		}

		public override void Update()
		{
			if (this.m_bIsStart && Time.time - this.mfCurTime >= this.mfLiveTime)
			{
				this.m_bIsPlayOver = true;
			}
		}
	}
}
