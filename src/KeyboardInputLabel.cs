using UnityEngine;

/// <summary>
/// Goes on a UILabel with a collider: a click opens the on-screen keyboard on the label's text,
/// and when typing is done the text comes back cut to mMaxLength, a character above 128
/// counting 3 (0 or less: no limit).
/// </summary>
public class KeyboardInputLabel : MonoBehaviour
{
    public int mMaxLength;

    UILabel mLabel;
    TouchScreenKeyboard mKeyboard;

    void Awake()
    {
        mLabel = GetComponent<UILabel>();
    }

    void OnClick()
    {
        if (mKeyboard != null)
        {
            mKeyboard.active = false;
        }
        mKeyboard = TouchScreenKeyboard.Open(mLabel.text, TouchScreenKeyboardType.Default);
    }

    void Update()
    {
        if (mKeyboard == null || !mKeyboard.done)
        {
            return;
        }
        string text = mKeyboard.text;
        mKeyboard.active = false;
        mKeyboard = null;

        if (mMaxLength > 0)
        {
            int length = 0;
            int count = 0;
            foreach (char c in text)
            {
                length += c > 128 ? 3 : 1;
                if (length > mMaxLength)
                {
                    break;
                }
                count++;
            }
            text = text.Substring(0, count);
        }
        mLabel.text = text;
    }
}
