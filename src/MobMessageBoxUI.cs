/*
 * Shows the message box at the head of MessageBoxManager's queue; its current entry mInfo supplies
 * the text, optional line width, button captions, layout type and callback. OpenWindow restores
 * the original background size and bottom-row position, measures how many lines the text wraps to
 * and enlarges the frame for long or wide text. It then picks one or two buttons and whether the
 * don't-show-again toggle appears. Pressing ok, cancel or close closes the window, calls the
 * callback with the choice and toggle state, drops the queue head and reopens for the next entry,
 * while CloseWindow re-centres the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobMessageBoxUI : UiBase
{
    public UILabel mTextLabel;
    public UISprite mOkBtn;
    public UISprite mCancelBtn;
    public UILabel mSelectText;
    public UISprite mSelectSprite;
    public UISprite mSelectBorder;
    public UILabel mTitle;
    public UISprite mBg;
    public GameObject mDownsPosObj;
    private UILabel mOkLabel;
    private UILabel mCancelLabel;
    /// <summary>
    /// Background scale that fits two lines at the default width of 250; OpenWindow adds width and
    /// height deltas to it.
    /// </summary>
    private Vector3 mBgOrgScale = new Vector3(324f, 266f, 1f);
    private Vector3 mDownsOrgPos;
    private Vector3 mOKPos;

    private static Dictionary<string, int> dc;

    /// <summary>
    /// Finds the caption labels by child name and records the ok button's parent position and the
    /// bottom-row position from the scene layout; these are the base values every OpenWindow
    /// restores or offsets.
    /// </summary>
    private void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if (label.name == "cancelBtnName")
            {
                mCancelLabel = label;
            }
            else if (label.name == "okBtnName")
            {
                mOkLabel = label;
            }
        }

        mOKPos = mOkBtn.transform.parent.transform.localPosition;
        mDownsOrgPos = mDownsPosObj.transform.localPosition;
    }

    private void DisableSelect()
    {
        mSelectBorder.enabled = false;
        mSelectSprite.enabled = false;
        mSelectText.enabled = false;
        mSelectBorder.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// The border stays clickable while the check sprite starts off; that sprite's enabled state is
    /// itself the toggle value passed to the callback.
    /// </summary>
    private void EnableSelect()
    {
        mSelectBorder.enabled = true;
        mSelectSprite.enabled = false;
        mSelectText.enabled = true;
        mSelectBorder.GetComponent<BoxCollider>().enabled = true;
    }

    private void SetOneBtn()
    {
        mCancelBtn.enabled = false;
        mCancelBtn.GetComponent<BoxCollider>().enabled = false;
        mCancelLabel.enabled = false;
        // With one button, the ok button's parent moves to x = 0 to sit centred; SetTwoBtn puts it
        // back at the position captured in Awake.
        mOkBtn.transform.parent.transform.localPosition = new Vector3(0, mOKPos.y, mOKPos.z);
    }

    private void SetTwoBtn()
    {
        mCancelBtn.enabled = true;
        mCancelBtn.GetComponent<BoxCollider>().enabled = true;
        mCancelLabel.enabled = true;
        mOkBtn.transform.parent.transform.localPosition = mOKPos;
    }

    public override void CloseWindow()
    {
        mOkLabel.text = string.Empty;
        mCancelLabel.text = string.Empty;
        // Undoes the vertical shift OpenWindow applies for tall messages, keeping z.
        if (panel.transform.localPosition.y != 0)
        {
            panel.transform.localPosition = new Vector3(0, 0, panel.transform.localPosition.z);
        }
        base.CloseWindow();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        mBg.transform.localScale = mBgOrgScale;
        mDownsPosObj.transform.localPosition = mDownsOrgPos;
        mSelectSprite.enabled = false;
        // Title and toggle captions are fixed strings inside NGUI colour tags.
        mSelectText.text = "[15f158]不再提示[-]";
        mTitle.text = "[15f158]提示[-]";
        mTitle.enabled = true;
        mTextLabel.multiLine = true;
        mTextLabel.text = ObneTra.MessageBoxManager.Instance.mInfo.text;
        mTextLabel.enabled = true;
        if (ObneTra.MessageBoxManager.Instance.mInfo.TextLineWidth > 0)
        {
            mTextLabel.lineWidth = ObneTra.MessageBoxManager.Instance.mInfo.TextLineWidth;
        }
        else
        {
            mTextLabel.lineWidth = 250;
        }

        // Width beyond the default 250 is added to the background width; a custom width below 250
        // gives a negative delta, which only applies when the text runs past two lines.
        int dLength = mTextLabel.lineWidth - 250;
        // Characters per line is lineWidth divided by one glyph advance (size plus spacing),
        // rounded up: width 250, size 20 and spacing 2 give (250+22-1)/22 = 12.
        string strInfo =
            mTextLabel.font.WrapText(mTextLabel.text,
                                     (mTextLabel.lineWidth + mTextLabel.font.size + mTextLabel.font.horizontalSpacing -
                                      1)/(mTextLabel.font.size + mTextLabel.font.horizontalSpacing), true, true);
        string[] splits = strInfo.Split('\n');
        int lineCount = splits.Length;
        // A trailing newline leaves an empty last piece, which is not counted as a line.
        if (splits[lineCount - 1] == string.Empty)
        {
            lineCount--;
        }

        // Each line beyond two adds one glyph advance of height: four lines at size 20 and spacing
        // 2 give dHeight 44, so the background grows 44, the bottom row drops 44 and the panel
        // rises 22 to keep the box centred.
        if (lineCount > 2)
        {
            int dHeight = (mTextLabel.font.size + mTextLabel.font.horizontalSpacing)*(lineCount - 2);
            mBg.transform.localScale = new Vector3(mBgOrgScale.x + dLength, mBgOrgScale.y + dHeight, 1);
            mDownsPosObj.transform.localPosition = new Vector3(mDownsOrgPos.x, mDownsOrgPos.y - dHeight, mDownsOrgPos.z);
            panel.transform.localPosition = new Vector3(0, dHeight/2, panel.transform.localPosition.z);
        }
        else if (dLength > 0)
        {
            mBg.transform.localScale = new Vector3(mBgOrgScale.x + dLength, mBgOrgScale.y, 1);
        }

        // Null or empty captions fall back to fixed default texts.
        if (!string.IsNullOrEmpty(ObneTra.MessageBoxManager.Instance.mInfo.btnText))
        {
            mOkLabel.text = ObneTra.MessageBoxManager.Instance.mInfo.btnText;
        }
        else
        {
            mOkLabel.text = "确定";
        }

        if (!string.IsNullOrEmpty(ObneTra.MessageBoxManager.Instance.mInfo.anotherBtnText))
        {
            mCancelLabel.text = ObneTra.MessageBoxManager.Instance.mInfo.anotherBtnText;
        }
        else
        {
            mCancelLabel.text = "取消";
        }

        // A type outside these four leaves the toggle and button layout from the previous open
        // unchanged.
        if (ObneTra.MessageBoxManager.Instance.mInfo.type == ObneTra.MessageBoxType.MB_OkWithSel)
        {
            EnableSelect();
            SetOneBtn();
        }
        else if (ObneTra.MessageBoxManager.Instance.mInfo.type == ObneTra.MessageBoxType.MB_OkWithoutSel)
        {
            DisableSelect();
            SetOneBtn();
        }
        else if (ObneTra.MessageBoxManager.Instance.mInfo.type == ObneTra.MessageBoxType.MB_BothWithSel)
        {
            EnableSelect();
            SetTwoBtn();
        }
        else if (ObneTra.MessageBoxManager.Instance.mInfo.type == ObneTra.MessageBoxType.MB_BothWithoutSel)
        {
            DisableSelect();
            SetTwoBtn();
        }
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
            return;
        switch (childObj.name)
        {
            case "okBtn":
                // The window closes before the callback gets true and the toggle state; the queue
                // head is then removed, so the shown entry must be at index 0, and any next entry
                // becomes mInfo and reopens this window.
                ObneTra.UIManager.Instance.CloseUi(name);
                if (ObneTra.MessageBoxManager.Instance.mInfo.callback != null)
                {
                    ObneTra.MessageBoxManager.Instance.mInfo.callback(true, mSelectSprite.enabled);
                }
                ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList.RemoveAt(0);
                if (ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList.Count > 0)
                {
                    ObneTra.MessageBoxManager.Instance.mInfo = ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList[0];
                    ObneTra.UIManager.Instance.OpenUi(name, false);
                }
                break;
            case "closeBtn":
            // Close and cancel share one path that reports false to the callback.
            case "cancelBtn":
                ObneTra.UIManager.Instance.CloseUi(name);
                if (ObneTra.MessageBoxManager.Instance.mInfo.callback != null)
                {
                    ObneTra.MessageBoxManager.Instance.mInfo.callback(false, mSelectSprite.enabled);
                }
                ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList.RemoveAt(0);
                if (ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList.Count > 0)
                {
                    ObneTra.MessageBoxManager.Instance.mInfo = ObneTra.MessageBoxManager.Instance.mMessageBoxInfoList[0];
                    ObneTra.UIManager.Instance.OpenUi(name, false);
                }
                break;
            case "board":
                // Clicking the border flips the check sprite, which is the toggle value the
                // callbacks above receive.
                mSelectSprite.enabled = !mSelectSprite.enabled;
                break;
        }
    }
}
