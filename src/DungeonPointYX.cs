/*
 * Handles clicks the same way as DungeonPoint, but sets the actor's openYXDungeonUI flag and opens
 * MobYXFBUI. Pressing halts the player's Actor, and hovering swaps the cursor. Releasing walks the
 * player to a random spot left of the marker when both the player-to-marker and player-to-target
 * distances exceed 50; otherwise it opens the board directly.
 */
using UnityEngine;
using ObneTra;

public class DungeonPointYX : Actor2D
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
				if( targMovePos.magnitude > offsetDist && 
					curMovePos.magnitude > offsetDist)
				{
					Vector3 dir = targMovePos.normalized;
					actor.MoveTo( target + dir );
					actor.openYXDungeonUI = true;
					actor.OnPlaceMark(transform.position + dir);
				}
				else
				{
					// The level check guards only the direct-open branch. Below level 22 a message
					// is shown and openYXDungeonUI is left as it was.
					if(GameClient.Instance.MyAccount.mLevel < 22)
					{
						MessageBoxManager.Instance.MessageLabel("等级不足22级,不能进入");
						return ;
					}
					UIManager.Instance.OpenUi( "MobYXFBUI" ,true);
					actor.openYXDungeonUI = false;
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
				
				// A locked guide clears m_bSceneWhirl, so this release and later ones are dropped
				// by the first check until the flag is set true again.
				if( guider && guider.IsLocked() ) {
					UIManager.Instance.m_bSceneWhirl = false; 
					return;
				}
				
			}
		}
		
		OnNGUIMouseUp();
		
	}
}
