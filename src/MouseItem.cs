/*
 * Draws a cursor-following overlay in one of three modes: a wrapped text tooltip with a stretched
 * background, a dragged item icon, or a tech tooltip. The Active methods fill the widgets and
 * raise a mode flag, and the DisActive methods lower it and hide the widgets. Update places the
 * widgets of the active mode each frame, testing the text flag first, then the item flag, then the
 * tech flag.
 */
using UnityEngine;
using ObneTra;


public class MouseItem : MonoBehaviour {

    public UISprite mSprite;
    public UISprite mBackground;
    public Camera mUiCamera;
    public UILabel mLabel;

    private bool bMouseItemAct = false;
    private bool bMouseLabelAct = false;
    private bool bMouseTechAct = false;
    private float mLabelBackgroundHeight = 0.0f;

	// Use this for initialization
	void Start () 
    {
        gameObject.transform.position = new Vector3(0, 0, -3.0f);
        mLabel.lineWidth = 190;
        mLabel.enabled = false;
        mSprite.enabled = false;
        mSprite.atlas = null;
        mBackground.enabled = false;
	}
	
	// Update is called once per frame
    void Update()
    {
        if (UIManager.Instance.UICamera == null)
        {
            return;
        }

        Vector3 pos = Input.mousePosition;

        // The mouse position is scaled by the camera's orthographic size, then offset by half the
        // Global screen size so the origin is the screen centre; with size 1 and a 1000x600
        // screen, a mouse at (500, 300) maps to (0, 0).
        pos.x *= UIManager.Instance.UICamera.orthographicSize;
        pos.y *= UIManager.Instance.UICamera.orthographicSize;

        if (bMouseLabelAct)
        {
            Vector3 pos2 = pos - new Vector3(Global.screenWidth / 2.0f, Global.screenHeight / 2.0f, 0.0f);
            
            mLabel.transform.localPosition = new Vector3(pos2.x, pos2.y, -1006);
            mLabel.transform.localScale = new Vector3(12.0f, 12.0f, 1.0f);
            // The background sits 10 left and 10 up from the label, at z -1005 against the label's
            // -1006, framing the top-left-pivoted text.
            mBackground.transform.localPosition = new Vector3(pos2.x - 10, pos2.y + 10, -1005);
            mBackground.MakePixelPerfect();
            // MakePixelPerfect runs first and only the width it sets is kept; the height is
            // replaced by the wrapped text height from ActiveLabel plus 20 of padding.
            mBackground.transform.localScale = new Vector3(mBackground.transform.localScale.x, mLabelBackgroundHeight + 20, 1.0f);

            mLabel.enabled = true;
            mBackground.enabled = true;
            mLabel.MakePixelPerfect();
        }
        else if (bMouseItemAct)
        {
            Vector3 pos2 = pos - new Vector3(Global.screenWidth / 2.0f, Global.screenHeight / 2.0f, 0.0f);

            mSprite.transform.localPosition = new Vector3(pos2.x, pos2.y, -1005);
            mSprite.enabled = true;
        }
        else if (bMouseTechAct)
        {
            Vector3 pos2 = pos - new Vector3(Global.screenWidth / 2.0f, Global.screenHeight / 2.0f, 0.0f);

            mBackground.transform.localPosition = new Vector3(pos2.x - 10, pos2.y + 10, -1005);
            mLabel.transform.localPosition = new Vector3(pos2.x, pos2.y + 6, -1006);
            mLabel.transform.localScale = new Vector3(12.0f, 12.0f, 1.0f);
            mLabel.enabled = true;
            mBackground.enabled = true;
            mLabel.MakePixelPerfect();
            mBackground.MakePixelPerfect();
        }
    }

    void ActiveLabel(string szText)
    {
        if ((null == mLabel.font))
        {
            mLabel.font = UIManager.Instance.MyFont;
            mLabel.pivot = UIWidget.Pivot.TopLeft;
        }
        // verticalSpacing is written to the font object itself: 0 here and 5 in ActiveTechMouse,
        // so the mode activated last decides it.
        mLabel.font.verticalSpacing = 0;
        mLabel.text = szText;
        string sWordWrap = mLabel.font.WrapText(szText, 15, true, true);
        string[] lineString = sWordWrap.Split(new char[] { '\n' });
        // The height counts the wrapped lines plus one spare line: three lines with font size 16
        // and spacing 0 give (3 + 1) * 16 = 64.
        mLabelBackgroundHeight = (lineString.Length + 1) * (mLabel.font.size + mLabel.font.verticalSpacing);
        mLabel.MakePixelPerfect();
        bMouseLabelAct = true;
    }

    void DisActiveLabel()
    {
        bMouseLabelAct = false;
        mLabel.text = string.Empty;
        mLabel.enabled = false;
        mBackground.enabled = false;
    }

    /// <summary>
    /// Copies the atlas and sprite name from the given sprite and resets the colour to white; the
    /// icon is only enabled later, by Update, once bMouseItemAct is seen.
    /// </summary>
    void ActiveMouse(UISprite spr)
    {
        bMouseItemAct = true;
        mSprite.gameObject.active = true;
        mSprite.transform.localScale = new Vector3(45, 45, 1);
        mSprite.atlas = spr.atlas;
        mSprite.spriteName = spr.spriteName;
        mSprite.MakePixelPerfect();
        mSprite.color = Color.white;
    }

    void DisActiveMouse()
    {
        bMouseItemAct = false;
        mSprite.enabled = false;
        mSprite.gameObject.active = false;
    }

    void ActiveFormationMouse(UISprite spr)
    {
        bMouseItemAct = true;
        mSprite.gameObject.active = true;
        mSprite.transform.localScale = new Vector3(60, 60, 1);
        mSprite.atlas = spr.atlas;
        mSprite.spriteName = spr.spriteName;
    }

    void ActiveTechMouse(GameObject obj)
    {
        if ((null == mLabel.font))
        {
            mLabel.font = UIManager.Instance.MyFont;
            mLabel.pivot = UIWidget.Pivot.TopLeft;
        }
        mLabel.font.verticalSpacing = 5;

        // obj must carry both a UISprite and a UIClickTech; the background borrows the sprite's
        // atlas but always shows "tipbackground".
        UISprite spr = obj.GetComponent<UISprite>();
        UIClickTech tech = obj.GetComponent<UIClickTech>();

        mBackground.atlas = spr.atlas;
        mBackground.spriteName = "tipbackground";
        mLabel.text = tech.mText;
        bMouseTechAct = true;
    }

    void DisActiveTech()
    {
        bMouseTechAct = false;
        mLabel.enabled = false;
        mBackground.enabled = false;
    }
}
