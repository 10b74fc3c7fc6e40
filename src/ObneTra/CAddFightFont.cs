/*
 * Shows a floating number or word over a fighter for a set time. InitInfo caches the font helper,
 * camera, target, value and type, reads the fighter's height and converts the display time with
 * SpeedConvert. Start projects a point above the target to the screen, turns it into an offset
 * from the screen centre, and hands it to InitFont with a label and text picked by type. Update
 * ends the play once more than m_fOverTime seconds have passed since m_fStartTime.
 */
using UnityEngine;

namespace ObneTra
{
	class CAddFightFont : CAniPlay {
		GameObject m_Obj;
		int m_nValue;
        Camera m_ZCamera;
		float m_ActorHeight;
        ePopoType m_eType;
        InitMobFightFont mFont;
		public CAddFightFont()
		{
		}
		public override void Release()
		{
		}
		
        public override void InitInfo(InitMobFightFont obj, Camera cam, GameObject target, int val, float fTime,ePopoType type)
		{
            mFont = obj;
			m_Obj = target;
            m_eType = type;
			ActorFighter af = GameClient.Instance.GetFighterInterface(target);
			// The target must resolve to a fighter here, because its height is read before Start's
			// null check.
			m_ActorHeight = af.GetHeight();
			m_nValue = val;
			m_fOverTime = GameClient.Instance.SpeedConvert(fTime);
            m_ZCamera = cam;
		}
		public override void Start ()
		{
			base.Start ();
			if(null == m_Obj || null == mFont)
			{
				m_bIsPlayOver = true;
				return ;
			}
		    
			float yVal=m_ActorHeight;
			if(GameClient.Instance.isGame3D == false)
				yVal = 100.0f;
            Vector3 v = m_ZCamera.WorldToScreenPoint(m_Obj.transform.position + Vector3.up * yVal );
			// The screen point is scaled by the UI camera's orthographic size before it is
			// centred.
			v.x *= UIManager.Instance.UICamera.orthographicSize;
			v.y *= UIManager.Instance.UICamera.orthographicSize;

			float offsetX = 0;
			float offsetY = 0;
			
			if ( false == Global.IsAndroid )
			{
				// The offset is measured from the screen centre: with a screenWidth of 1280 and a
				// scaled x of 800, offsetX is 800 - 640 = 160. Outside Android it is then
				// multiplied by ZoomVal.
				offsetX = (v.x - Global.screenWidth / 2) * Global.ZoomVal;
				offsetY = (v.y - Global.screenHeight / 2) * Global.ZoomVal;
			}
			else
			{
				offsetX = (v.x - Global.screenWidth / 2);
				offsetY = (v.y - Global.screenHeight / 2);
			}

            if (m_eType == ePopoType.addfight_popo)
			{
                mFont.InitFont("Pu", new Vector3(offsetX, offsetY, 0), m_nValue.ToString(),true);
            }
            else if (m_eType == ePopoType.block_popo)
            {
                mFont.InitFont("Block", new Vector3(offsetX, offsetY, 0), m_nValue.ToString(), true);
            }
            else if (m_eType == ePopoType.dodge_popo)
            {
                // Dodge shows its label with no number.
                mFont.InitFont("Dodge", new Vector3(offsetX, offsetY, 0),string.Empty, true);
            }
            else if (m_eType == ePopoType.parry_popo)
            {
                mFont.InitFont("Parry", new Vector3(offsetX, offsetY,0),m_nValue.ToString(), true);
            }
            else if (m_eType == ePopoType.add_popo)
            {
                // The value is always shown with a plus sign and made positive: -35 becomes "+35".
                // A type matched by none of these branches creates no font, but the play still
                // runs for its time.
                mFont.InitFont("Add", new Vector3(offsetX, offsetY), "+"+Mathf.Abs(m_nValue).ToString(), true);
            }
			
			// A zero time ends the play here, without waiting in Update.
			if(m_fOverTime == 0.0f)
			{
				m_bIsPlayOver = true;
			}
		}
		public override void Update ()
		{
			if (true == m_bIsStart)
			{
				if (Time.time - m_fStartTime > m_fOverTime)
				{
					m_bIsPlayOver = true;
				}
			}
		}
	}
}
