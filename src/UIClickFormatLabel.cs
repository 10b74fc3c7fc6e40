/*
 * Makes a formation label highlight on hover and become the selected formation when pressed. A
 * press hides the previous label's effect sprite, shows this label's pressed sprite, and stores
 * its ID in FormationManager. If FormationUI is visible, the press then refreshes it.
 */
using UnityEngine;
using ObneTra;

public class UIClickFormatLabel : MonoBehaviour {
	UISprite mEffectSprite;
	/// <summary>
	/// A value of -1 means the label has no formation, so hover and press do nothing.
	/// </summary>
	public int mFormationID = -1;
	
	void Awake(){
		mEffectSprite = gameObject.GetComponentInChildren<UISprite>();
		mEffectSprite.enabled = false;		
	}
	
	void OnHover(bool isHover){
		if(isHover){
			if(this.mFormationID != -1){
				// A label that is already lit, such as the pressed one, keeps its pressed sprite
				// instead of getting the hover sprite.
				if(!mEffectSprite.enabled){
					mEffectSprite.spriteName = "FormationLabel_H";
					mEffectSprite.enabled = true;
				}
			}
		}else{
			// The sprite is hidden only if it shows the hover image, so the pressed selection
			// stays lit after the cursor leaves.
			if(mEffectSprite.spriteName == "FormationLabel_H"){
				mEffectSprite.enabled = false;
			}
		}
	}
	
	void OnPress(bool isDown){
		if(this.mFormationID != -1){
			if(isDown){
				UIManager.Instance.m_bSceneWhirl = false;
				if(FormationManager.Instance.m_CurSelFormationObj != null){
					// If the previous selection is this same label, the next lines light it again.
					FormationManager.Instance.m_CurSelFormationObj.mEffectSprite.enabled = false;
				}
				mEffectSprite.spriteName = "FormationLabel_D"; 
				mEffectSprite.enabled = true;
				FormationManager.Instance.m_CurSelFormationID = this.mFormationID;
				
				if (UIManager.Instance.isVisible("FormationUI")){
					InitFormationUi fui = UIManager.Instance.getwindowui("FormationUI") as InitFormationUi;
					fui.mCurSelFormationId = FormationManager.Instance.m_CurSelFormationID;
					fui.UpdateFormationData();
					fui.UpdateFormation();
					fui.ShowOrders();
				}
								
				// This label is stored last so the next press on any label can hide its effect.
				FormationManager.Instance.m_CurSelFormationObj = this;
			}else{
				UIManager.Instance.m_bSceneWhirl = true;
			}
		}
	}
}
