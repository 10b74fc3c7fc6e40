/*
 * Scrolls queued marquee messages from right to left, one at a time, taking each new text from the
 * front of MessageBoxManager's list. An empty label text marks the idle state: Update either moves
 * the current text or takes the next one.
 */
using UnityEngine;
using ObneTra;

public class InitHorseLampUi : MonoBehaviour {

	public UISprite mBackground;
	public UILabel mLabel;
	private float mBeginPos = 350;
	private float mEndPos = -350;

	void Awake() {
		mLabel.font = ObneTra.UIManager.Instance.MyFont;
		mLabel.text = string.Empty;
		mLabel.transform.localPosition = new Vector3(mBeginPos, mLabel.transform.localPosition.y, -4);
		mLabel.enabled = false;
		mBackground.enabled = false;
	}
	
	void Update() {
		if (mLabel.text != string.Empty) {
			mLabel.enabled = true;
			mBackground.enabled = true;
			// The text keeps moving until it passes mEndPos by 16 units per character. For
			// example, a 10-character text moves 3 per frame from 350 until it reaches -510.
			if (mLabel.transform.localPosition.x > mEndPos - mLabel.text.Length * 16) {
				mLabel.transform.localPosition = new Vector3(mLabel.transform.localPosition.x - 3, mLabel.transform.localPosition.y, -4);
			} else {
				mLabel.text = string.Empty;
			}

		} else {
			if (MessageBoxManager.Instance.GetHorseLampList().Count > 0) {
				mLabel.transform.localPosition = new Vector3(mBeginPos, mLabel.transform.localPosition.y, -4);
				mLabel.text = MessageBoxManager.Instance.GetHorseLampList()[0];
				MessageBoxManager.Instance.RemoveHorseLampText();
			} else {
				mBackground.enabled = false;
			}
		}
	}
}
