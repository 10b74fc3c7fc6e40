/*
 * Scrolls queued marquee texts from MessageBoxManager's horse-lamp list from right to left, one at
 * a time, and closes itself once the list is empty. Update acts on the label text: non-empty means
 * keep scrolling, and empty means take the next entry or close.
 */
using UnityEngine;

public class MobMsgHorseLampUI : UiBase
{
	public UILabel  mLabel;
    private Vector2 txtsize;
    private float mBeginPos = 320f;
    private float mEndPos = -320f;

    public float mfSpeed = 150.0f;

    private void Awake()
    {
        mLabel = gameObject.GetComponentInChildren<UILabel>();
        mLabel.font = ObneTra.UIManager.Instance.MyFont;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }
	
	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	private void Update()
	{
        if (mLabel.text != string.Empty)
        {
            mLabel.enabled = true;
            // Text moves left at mfSpeed units per second until x passes -320 minus its width, so
            // the whole text leaves before the next entry starts at 320.
            if(mLabel.transform.localPosition.x > mEndPos - txtsize.x)
            {
                mLabel.transform.localPosition = new Vector3(mLabel.transform.localPosition.x - mfSpeed * Time.smoothDeltaTime, mLabel.transform.localPosition.y, -101);
            }
            else
            {
                mLabel.text = string.Empty;
            }
        }
        else
        {
            if (ObneTra.MessageBoxManager.Instance.GetHorseLampList().Count > 0)
            {
                mLabel.transform.localPosition = new Vector3(mBeginPos, mLabel.transform.localPosition.y, -101);
                mLabel.text = ObneTra.MessageBoxManager.Instance.GetHorseLampList()[0];
                // Width is relativeSize.x scaled by font size, read right after the new text is
                // set.
                txtsize = mLabel.relativeSize;
                txtsize.x *= mLabel.font.size;
                ObneTra.MessageBoxManager.Instance.RemoveHorseLampText();
            }
            else
            {
                ObneTra.UIManager.Instance.CloseUi(name);
            }
        }
	}
}
