/*
 * Handles pressing a hero slot in the formation screen and dropping one slot onto another.
 * Pressing clears UIManager's scene rotation flag and tells the MouseItem object to start showing
 * the slot's sprite under the cursor, and releasing undoes both. Dropping an unlocked, active slot
 * onto an unlocked slot asks GameClient to place the dragged role into the current formation.
 */
using UnityEngine;
using ObneTra;

public class UIClickFormatHero : MonoBehaviour {
	public UILabel mHeroLabel;
	public UISprite mHeroOrder;

	GameObject mouseItem;
	UISprite mSprite;
	public bool mIsActive = false;
	public bool mIsBench = false;
	/// <summary>
	/// Starts true, so a slot ignores drags and drops until something unlocks it.
	/// </summary>
	public bool mIsLocked = true;
	public int mRoleIndex = -1;
	public int mCurFormationId = -1;
	
	void Awake(){
		mouseItem = GameObject.Find("MouseItem");
		mSprite = gameObject.GetComponent<UISprite>();
	}

	void OnPress(bool isDown){
		if(isDown){
			UIManager.Instance.m_bSceneWhirl = false;
			mouseItem.SendMessage("DisActiveLabel");
			if(!mIsLocked && mIsActive)
				mouseItem.SendMessage("ActiveFormationMouse", mSprite);
		}else{
			UIManager.Instance.m_bSceneWhirl = true;
			mouseItem.SendMessage("DisActiveMouse");
		}
	}
	
	void OnDrop(GameObject drag) {
		if (drag == null){
			return;
		}
		UIClickFormatHero item = drag.GetComponent<UIClickFormatHero>();
		if(item == null){
			return;
		}
		if(item.mIsLocked || !item.mIsActive){
			return;
		}
		if(!this.mIsLocked){
			// Both slots are on the bench, so the drop would change nothing.
			if(item.mIsBench && this.mIsBench){
				//bench之间交换了无用
				return;				
			}else if(item.mRoleIndex != -1){
				int nId = 0;
				if(mIsBench){
					//-1代表bench
					nId = -1;
				}else{
					//当前武将的编号
					nId = int.Parse(gameObject.transform.parent.name.Replace("hero", string.Empty));
					Global.DebugLog("nId: " + nId);
				}
				GameClient.Instance.placeRoleInFormation(item.mRoleIndex,mCurFormationId,nId);
			}	
		}
	}
}
