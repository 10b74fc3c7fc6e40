/*
 * Shows a short message from MessageBoxManager in a box that starts low on the screen, waits ten
 * frames, slides up and closes itself when it arrives. OpenWindow sets the text, resets the
 * position to y -250 and sets mOpenState to 1; Update moves the box while that state holds.
 */
using UnityEngine;
using ObneTra;

public class InitMessageLabelUi : UiBase {
	public UISprite mBackground = null;//背景
	public UILabel mText = null;

	/// <summary>
	/// Frames counted since opening; movement starts once this exceeds 10.
	/// </summary>
	private int mPrepareMove = 0;
	
	// Use this for initialization
	void Awake() {
		mText.font = ObneTra.UIManager.Instance.MyFont;
		mText.enabled = false;
		mText.transform.localScale = new Vector3(12f, 12f, 1f);
		mBackground.enabled = false;

		ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, -250, ui.transform.localPosition.z);
	}

	public override void OpenWindow() {
		base.OpenWindow();
		
		mText.text = "[000000]" + MessageBoxManager.Instance.mMessageLabelText + "[-]";
		mText.enabled = true;
		mBackground.enabled = true;

		ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, -250, ui.transform.localPosition.z);

		mOpenState = 1;
		mPrepareMove = 0;
	}

	void Update() {
		if (mOpenState == 1) {
			mPrepareMove += 1;
			if (mPrepareMove > 10) {
				// The box rises 2 per frame and is clamped at -100. From -250 this takes 75
				// frames, after which the window closes and mOpenState returns to 0.
				if (ui.transform.localPosition.y + 2 >= -100) {
					ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, -100, ui.transform.localPosition.z);
				}
				else {
					ui.transform.localPosition = new Vector3(ui.transform.localPosition.x, ui.transform.localPosition.y + 2, ui.transform.localPosition.z);
				}

				if (ui.transform.localPosition.y == -100 && ObneTra.UIManager.Instance.isVisible(this.name)) {
					ObneTra.UIManager.Instance.CloseUi(this.name);
					mOpenState = 0;
				}
			}
		}
	}
}
