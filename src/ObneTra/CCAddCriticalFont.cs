/*
 * Shows a value as a font over a target in one step. Start projects the target's position to the
 * screen and centres it the same way the other font plays do. It then calls InitFont with the
 * label "Bao" 120 units higher, and Update ends the play on its first started frame.
 */
using UnityEngine;

namespace ObneTra
{
	class CCAddCriticalFont : CAniPlay {
		GameObject m_obj;
		Camera mCamera;
		int mValue;
		InitMobFightFont mFont;
		public CCAddCriticalFont()
		{
		}
		
		public override void InitInfo(InitMobFightFont obj, Camera cam,GameObject target,int nValue)
		{
			mFont = obj;
			m_obj = target;
			mCamera = cam;
			mValue = nValue;
		}
		public override void Release ()
		{
			m_obj = null;
		}
		public override void Start ()
		{
			base.Start ();
			// The camera and target must be set: they are used here with no null check.
			Vector3 v = mCamera.WorldToScreenPoint(m_obj.transform.position);

			v.x *= UIManager.Instance.UICamera.orthographicSize;
			v.y *= UIManager.Instance.UICamera.orthographicSize;

			float offsetX;
			float offsetY;
			
			if ( false == Global.IsAndroid )
			{
				offsetX = (v.x - Global.screenWidth / 2) * Global.ZoomVal;
				offsetY = (v.y - Global.screenHeight / 2) * Global.ZoomVal;
			}
			else
			{
				offsetX = (v.x - Global.screenWidth / 2);
				offsetY = (v.y - Global.screenHeight / 2);
			}
			
			if ( null != mFont )
			{
				// The font is raised 120 units above the projected target point. A missing font
				// helper ends the play at once.
				mFont.InitFont("Bao",new Vector3(offsetX,offsetY+120,0),mValue.ToString());
			}
			else
			{
				m_bIsPlayOver = true;
			}
		}
		public override void Update ()
		{
			if(m_bIsStart == true && m_bIsPlayOver == false)
			{
				m_bIsPlayOver = true;
			}
		}
	}
}
