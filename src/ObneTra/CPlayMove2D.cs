/*
 * Moves a 2D sprite actor to a target without fading. Start sets the sprite's current animation
 * speed from the game speed converter. The position jump then happens on the first Update, which
 * also ends the play.
 */
using UnityEngine;

namespace ObneTra
{
	internal class CPlayMove2D : CAniPlay
	{
		private Vector3 m_Target;

		private GameObject m_Obj = null;

		private exSpriteAnimation m_sprite = null;

		public CPlayMove2D()
		{
		}

		public override void Release()
		{
			this.m_Obj = null;
		}

		public override void InitInfo(GameObject obj, Vector3 target)
		{
			if (obj == null)
			{
				return;
			}
			this.m_Target = target;
			this.m_Obj = obj;
		}

		public override void Start()
		{
			base.Start();
			if (this.m_Obj == null)
			{
				this.m_bIsPlayOver = true;
				return;
			}
			this.m_sprite = this.m_Obj.GetComponentInChildren<exSpriteAnimation>();
			// Without a sprite or a current animation, the jump happens right here and the play
			// ends at once, so Update never moves the object.
			if (this.m_sprite == null)
			{
				this.m_bIsPlayOver = true;
				this.m_Obj.transform.position = this.m_Target;
				return;
			}
			exSpriteAnimState currentAnimation = this.m_sprite.GetCurrentAnimation();
			if (currentAnimation == null)
			{
				this.m_bIsPlayOver = true;
				this.m_Obj.transform.position = this.m_Target;
				return;
			}
			currentAnimation.speed = GameClient.Instance.SpeedConvert(1f);
		}

		public override void Update()
		{
			if (this.m_bIsStart && !this.m_bIsPlayOver)
			{
				this.m_Obj.transform.position = this.m_Target;
				this.m_bIsPlayOver = true;
			}
		}
	}
}
