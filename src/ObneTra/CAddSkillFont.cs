/*
 * Shows a skill's name as floating text above an actor for a short time. InitInfo stores the font
 * helper, the world camera, the actor and the skill ID. Start looks up the name and places the
 * text, and Update ends the play once the converted half-second has passed.
 */
using UnityEngine;

namespace ObneTra
{
	internal class CAddSkillFont : CAniPlay
	{
		private GameObject m_Obj = null;

		private int m_nID = 0;

		private Camera mZCamera = null;

		private float mfTime = 0f;

		private InitMobFightFont mFont = null;

		public CAddSkillFont()
		{
		}

		public override void Release()
		{
		}

		public override void InitInfo(InitMobFightFont font, Camera cam, GameObject obj, int nID)
		{
			this.mFont = font;
			this.m_Obj = obj;
			this.m_nID = nID;
			this.mZCamera = cam;
		}

		public override void Start()
		{
			base.Start();
			this.mfTime = Time.time;
			// An ID of -1 shows no text, but the play still lasts until the timer in Update ends
			// it.
			if (this.m_nID != -1)
			{
				string skillName = SkillEffectTable.Instance.GetSkillName(this.m_nID);
				if (skillName == string.Empty)
				{
					this.m_bIsPlayOver = true;
					return;
				}
				// The actor is projected to screen pixels, scaled by the UI camera's orthographic
				// size and shifted so the screen centre is 0. For example, x 600 on a 960-wide
				// screen with size 1 gives 120; ZoomVal then applies everywhere except Android.
				Vector3 vector = this.mZCamera.WorldToScreenPoint(this.m_Obj.transform.position);
				vector.x *= UIManager.Instance.UICamera.orthographicSize;
				vector.y *= UIManager.Instance.UICamera.orthographicSize;
				float x;
				float num;
				if (Global.IsAndroid)
				{
					x = vector.x - Global.screenWidth / 2f;
					num = vector.y - Global.screenHeight / 2f;
				}
				else
				{
					x = (vector.x - Global.screenWidth / 2f) * Global.ZoomVal;
					num = (vector.y - Global.screenHeight / 2f) * Global.ZoomVal;
				}
				this.mFont.InitFont("Skill", new Vector3(x, num + 120f, 0f), skillName);
			}
		}

		public override void Update()
		{
			if (this.m_bIsStart && !this.m_bIsPlayOver && Time.time - this.mfTime > GameClient.Instance.SpeedConvert(0.5f))
			{
				this.m_bIsPlayOver = true;
			}
		}
	}
}
