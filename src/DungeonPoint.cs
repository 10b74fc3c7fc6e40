/*
 * Map marker the player clicks to reach a dungeon board. Pressing on it halts the player's Actor,
 * and hovering swaps the cursor. Releasing runs OnNGUIMouseUp unless UIManager.m_bSceneWhirl is
 * false or a locked UiGuiderWalker is found. OnNGUIMouseUp either walks the player to a random
 * spot beside the marker and sets openDungeonUI, or opens MobDungeonBoardUI at once when the
 * player is already near.
 */
using UnityEngine;
using ObneTra;

public class DungeonPoint : Actor2D
{
	void OnMouseDown()
	{   //打怪的时候点击空白
		GameObject player = GameClient.Instance.PlayerObject;
		if( player != null )
		{
			Actor actor = player.GetComponentInChildren<Actor>();
			if( actor != null )
			{
				actor.CanMove( false );
			}
		}	
	}	
	
	void OnMouseEnter()
    {
        UICursor.Instance.ShowCursor( "Dungeon" );

    }

    void OnMouseExit()
    {
        UICursor.Instance.ShowCursor( "Normal" );

    }
	
	public void OnNGUIClick()
	{
		OnNGUIMouseUp();
	}
	
	void OnNGUIMouseUp()
	{
		GameObject player = GameClient.Instance.PlayerObject;
		if( player != null )
		{
			float offsetDist = 50f;
			Vector3 curMovePos =  player.transform.position - transform.position;
			// 挑战副本位置朝角色的位置偏移
			Vector3 targVec = new Vector3(
				Random.Range( 
					-1f * offsetDist, 
					0), 
				Random.Range(
					-1f * offsetDist,
					offsetDist), 
				0);
			Vector3 target = transform.position + targVec;
			Vector3 targMovePos = player.transform.position - target;
			
			Actor actor = player.GetComponentInChildren<Actor>();
			if( actor != null )
			{
				actor.ClearFlags();
				actor.CanMove( false );
				// Both distances must exceed 50 for a walk. For example, a player 40 units from
				// the marker gets the board at once. One 200 units away walks to a point up to 50
				// left of the marker and up to 50 above or below it, plus one unit toward the
				// player.
				if( targMovePos.magnitude > offsetDist && 
					curMovePos.magnitude > offsetDist)
				{
					Vector3 dir = targMovePos.normalized;
					actor.MoveTo( target + dir );
					actor.openDungeonUI = true;
					actor.OnPlaceMark(transform.position + dir);
				}
				else
				{
					UIManager.Instance.OpenUi( "MobDungeonBoardUI" ,true);
					actor.openDungeonUI = false;
				}
			}
		}
	}

	void OnMouseUp()
	{
		if(UIManager.Instance.m_bSceneWhirl == false) 
		{
			//引导战斗期间 点击屏闭
			return;
		}

		if ( UIManager.Instance.m_bSceneWhirl) {
			
			GameObject guidobj = GameObject.FindWithTag("tagGuid");
			
			if( guidobj != null )
			{
				UiGuiderWalker guider = guidobj.GetComponent<UiGuiderWalker>();
				
				if( guider && guider.IsLocked() ) {
					UIManager.Instance.m_bSceneWhirl = false; 
					return;
				}
				
			}
		}
		
		OnNGUIMouseUp();
		
	}
}
