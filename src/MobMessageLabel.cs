/*
 * Shows a short toast from MessageBoxManager.mMessageLabelText that fades in, holds, fades out and
 * then closes itself. OpenWindow resets text and background to transparent copies of their
 * original colours, places the label at y = 80 and starts the fade-in, after which Update drives
 * the fade each frame while mOpenState is 1.
 */
using UnityEngine;

public class MobMessageLabel : UiBase
{
    public GameObject mLabel;
    private UILabel mText;
    private UISprite mBackground;
    private int mClearTime;

    private Color mBgColor; //背景颜色

    private Color mTextColor; //文本颜色

    private bool mFadeIn;

    private void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        mText = mLabel.GetComponentInChildren<UILabel>();
        mText.font = mFont;
        mBackground = mLabel.GetComponentInChildren<UISprite>();
        // Each colour is kept with alpha 0 as the starting point of every fade-in.
        mBgColor = new Color(mBackground.color.r, mBackground.color.g, mBackground.color.b, 0);
        mTextColor = new Color(mText.color.r, mText.color.g, mText.color.b, 0);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        mText.text = "[FFFFFF]" + ObneTra.MessageBoxManager.Instance.mMessageLabelText + "[-]";
        mText.enabled = true;
        mText.color = mTextColor;
        mText.MakePixelPerfect();
        mBackground.enabled = true;
        mBackground.color = mBgColor;
        //重置位置
        mLabel.transform.localPosition = new Vector3(mLabel.transform.localPosition.x, 80,
                                                     mLabel.transform.localPosition.z);
        mOpenState = 1;
        mClearTime = 0;
        mFadeIn = true;
    }

    private void Update()
    {
        if (mOpenState == 1)
        {
            if (mFadeIn)
            {
                // Alpha rises by 0.2 a frame until the next step would reach 1; then background
                // and text are set to opaque white, which replaces their original tint.
                if (mBackground.color.a + 0.2f < 1)
                {
                    mBackground.color = new Color(mBackground.color.r, mBackground.color.g, mBackground.color.b,
                                                  mBackground.color.a + 0.2f);
                    mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, mText.color.a + 0.2f);
                }
                else
                {
                    mBackground.color = Color.white;
                    mText.color = Color.white;
                    mFadeIn = false;
                }
            }
            else
            {
                mClearTime++;
                // After the fade-in, 40 frames are counted before alpha drops by 0.1 a frame; once
                // the next step would reach 0 and the window is still visible, the state resets
                // and the window closes itself.
                if (mClearTime >= 40)
                {
                    if (mBackground.color.a - 0.1f > 0)
                    {
                        mBackground.color = new Color(mBackground.color.r, mBackground.color.g, mBackground.color.b,
                                                      mBackground.color.a - 0.1f);
                        mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, mText.color.a - 0.1f);
                    }
                    else if (ObneTra.UIManager.Instance.isVisible(name))
                    {
                        mOpenState = 0;

                        mClearTime = 0;

                        ObneTra.UIManager.Instance.CloseUi(name);
                    }
                }
            }
        }
    }
}
