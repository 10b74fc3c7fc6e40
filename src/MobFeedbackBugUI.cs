/*
 * Lets the player type a feedback message on the touch keyboard and send it on the feedback chat
 * channel. OnGetChildrenMessage opens the keyboard or sends, and Update takes the finished input
 * and trims it to a weighted budget before the enter button sends it.
 */
using UnityEngine;
using ObneTra;

/// <summary>
/// Class FeedbackBug. 呃，直接叫FeedbackUI比较好啊。\(^o^)/~
/// </summary>
public class MobFeedbackBugUI : UiBase
{
    private TouchScreenKeyboard keyboard;
    private bool isClickDone = false;		//防止打开键盘瞬间重复点击屏幕响应
    private UILabel mTextLabel;
    /// <summary>
    /// A character above 128 costs 3 units and any other costs 1, so 160 such characters fill it.
    /// </summary>
    private int mMaxLength = 480;
    private string mSzText = string.Empty;
    
    private void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        UILabel[] labels = base.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if (label.name == "text")
            {
                mTextLabel = label;
            }
        }

    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    /// <summary>
    /// The close check stands apart from the text field and enter chain; unlike the chat window,
    /// the keyboard opens empty.
    /// </summary>
    private void OnGetChildrenMessage(GameObject obj)
    {
        if (obj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(this.name);
        }

        if (obj.name == "textbg")
        {
            if (keyboard != null)
            {
                keyboard.active = false;
            }
            isClickDone = false;
            keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        }
        else if (obj.name == "enterBtn")
        {
            // Nothing is sent until Update has stored some text.
            if (mSzText == string.Empty)
            {
                return;
            }

            GameClient.Instance.chat((int)ChatChannel.CC_Feedback, mSzText);
            if (keyboard != null)
            {
                keyboard.text = string.Empty;
            }
            mSzText = string.Empty;
            mTextLabel.text = string.Empty;
        }
    }

    private void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.done && !isClickDone)
            {
                isClickDone = true;
                keyboard.active = false;
                mSzText = keyboard.text;

                // Same trimming as the chat window: 479 plain letters followed by a wide character
                // reach 482, so that character is dropped and 479 are kept.
                int lenght = 0;
                int count = 0;

                foreach (char c in mSzText)
                {
                    if (c > 128)
                    {
                        lenght += 3;
                    }
                    else
                    {
                        lenght++;
                    }

                    count++;
                    if (lenght > mMaxLength)
                    {
                        count--;
                        break;
                    }
                    else if (lenght == mMaxLength)
                    {
                        break;
                    }
                }
                mSzText = mSzText.Substring(0, count);
                mTextLabel.text = mSzText;

                keyboard = null;
            }
        }
    }
}
