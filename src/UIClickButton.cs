/*
 * Gives a clickable sprite press and hover feedback. On release it sends this GameObject to
 * mSendMessageObj's OnGetChildrenMessage, which is how InitTechUi learns which named button was
 * used. Scene rotation is turned off in UIManager while the button is held.
 */
using UnityEngine;
using ObneTra;

public class UIClickButton : MonoBehaviour
{
	public bool m_bSelected = false;
	public UISprite mSprite;
	public GameObject mSendMessageObj;
	private UnityEngine.Color mOrgColor = Color.white;

	/// <summary>
	/// -1 means no value is bound; InitTechUi puts a skill ID here.
	/// </summary>
	public int mNumber = -1;
	public TItem mItem;

	public CarteButtonType mCBType;

	void Awake ()
	{
		mSprite = gameObject.GetComponentInChildren<UISprite> ();
	}
	void OnPress (bool isDown)
	{
		if (isDown) {
			mSprite.color = Color.gray;
			UIManager.Instance.m_bSceneWhirl = false;
			if (!mSprite.enabled) {
				return;
			}
		} else {
			mSprite.color = mOrgColor;
			if (mSendMessageObj) {
				// Forwarding happens on every release, whether or not the pointer is still over
				// the button.
				mSendMessageObj.SendMessage ("OnGetChildrenMessage", gameObject);
			}
			UIManager.Instance.m_bSceneWhirl = true;
			UICursor.Instance.ShowCursor ("Normal");
		}
	}
	void OnHover (bool isHover)
	{
		if (isHover) {
			mSprite.color = Color.white;
			UICursor.Instance.ShowCursor ("Menu");
		} else {
			mSprite.color = mOrgColor;
			UICursor.Instance.ShowCursor ("Normal");
		}
	}
}
