/*
 * Drags the map by the pointer delta and clamps its local position so a map 720 by 480 in
 * half-size keeps covering the screen.
 */
using UnityEngine;

public class MoveWorldMap : MonoBehaviour {


	public GameObject mMap;
	
	void OnDrag( Vector2 delta)
	{
		float mWidth = 720;
		float mHeight = 480;
		
		
		Vector3 to = mMap.transform.localPosition;
		to += new Vector3( delta.x, delta.y, 0 ) ;
		
		delta.x *= ObneTra.UIManager.Instance.UICamera.orthographicSize;
		delta.y *= ObneTra.UIManager.Instance.UICamera.orthographicSize;
		
		float scrWidthHalf  = ObneTra.Global.screenWidth;
		
		float scrHeightHalf = ObneTra.Global.screenHeight;
		
		// With screenWidth 960, x stays between -240 and 240.
		if( to.x > mWidth - scrWidthHalf/2 )
		{
			to.x = mWidth - scrWidthHalf/2 ;
		}
		else if( to.x < -mWidth + scrWidthHalf/2 )
		{
			to.x = -mWidth + scrWidthHalf/2 ;
		}
		
		if( to.y > mHeight - scrHeightHalf/2 )
		{
			to.y = mHeight - scrHeightHalf/2;
		}
		else if( to.y < -mHeight + scrHeightHalf/2)
		{to.y = -mHeight + scrHeightHalf/2;
		}
		
		mMap.transform.localPosition = to ; 
	}
	
	
}
