/*
 * Controls the chat window's channel buttons, hide/show toggle and a custom scroll thumb that
 * moves along y between mSliderStart and mSliderEnd (-40 to 40). SetSliderPos places the thumb by
 * absolute fraction and ChangeSliderPos moves it by a relative one. OnChangeSlider, fed by
 * NGUIScrollEvt, scrolls the shared chat layout and picks between the two from the percent it
 * returns. Child button clicks arrive through OnGetChildrenMessage.
 */
using ObneTra;
using UnityEngine;

public class initChatUI : UiBase
{
    public UISprite mChanelBtn;

    public GameObject mUpBtn;
    public GameObject mDownBtn;

    public GameObject mSlider;
    public GameObject mBackground;

    public UISprite mSliderBtn;

    Vector3 mSliderPos;
    int mSliderStart = -40;
    int mSliderEnd = 40;
    // Use this for initialization
    void Start()
    {
        // In 3D mode the selected channel button shows its _D sprite variant; otherwise it shows
        // the sprite named like the object.
        if (mChanelBtn != null)
        {
            if (!GameClient.Instance.isGame3D)
                mChanelBtn.spriteName = mChanelBtn.name;
            else
                mChanelBtn.spriteName = mChanelBtn.name + "_D";
        }

        // A child sprite named Thumb under mSlider is expected; its starting position supplies the
        // fixed x and z for every later move.
        UISprite[] sprites = mSlider.GetComponentsInChildren<UISprite>();

        foreach (UISprite sp in sprites)
        {
            if (sp.name == "Thumb")
                mSliderBtn = sp;
        }

        mSliderPos = mSliderBtn.transform.localPosition;
        SetSliderPos(0);
    }


    public void SetSliderPos(float percent)
    {
        // Values at or beyond either end snap straight to that end.
        if (percent >= 1.0f)
        {
            mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, mSliderEnd, mSliderPos.z);
            return;
        }

        if (percent <= 0.0f)
        {
            mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, mSliderStart, mSliderPos.z);
            return;
        }

        // A percent of 0.25 gives -40 + 80 × 0.25 = -20.
        float val = mSliderStart + (mSliderEnd - mSliderStart) * percent;

        if (val <= mSliderStart)
            val = mSliderStart;
        else if (val >= mSliderEnd)
            val = mSliderEnd;

        mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, val, mSliderPos.z);
    }

    public void ChangeSliderPos(float percent)
    {
        // Adds that fraction of the full 80-unit track to the current y, so from y 0 a percent of
        // 0.1 moves the thumb to 8; the result is clamped to the track.
        float val = mSliderBtn.transform.localPosition.y + (mSliderEnd - mSliderStart) * percent;

        if (val <= mSliderStart)
            val = mSliderStart;
        else if (val >= mSliderEnd)
            val = mSliderEnd;

        mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x, val, mSliderPos.z);
    }

    public void OnChangeSlider(float val)
    {
        // The scroll value is negated before going to the layout; an exact 0 or 1 back from the
        // layout snaps the thumb to an end, and any other value moves it relatively.
        float percent = ChatMessage.Instance.chatLayout.OnLayoutScroll(-val);

        if (percent == 0.0f)
            SetSliderPos(0);
        else if(percent == 1.0f)
            SetSliderPos(1);
        else
            ChangeSliderPos(percent);
    }

    private void OnGetChildrenMessage(GameObject obj)
    {
        UISprite sprite = obj.GetComponent<UISprite>();

        // Only clicked objects carrying a UISprite are handled.
        if (sprite != null)
        {
            switch (obj.name)
            {
                case "commonBtn":
                case "worldBtn":
                case "campBtn":
                case "tongBtn":
                case "murmurBtn":
                    {
                        // The previous channel gets its plain sprite back unless the same button
                        // was clicked; the clicked button then becomes selected and, in 3D mode,
                        // shows its _D variant.
                        if (obj.name != mChanelBtn.name)
                            mChanelBtn.spriteName = mChanelBtn.name;

                        if (GameClient.Instance.isGame3D)
                            sprite.spriteName = obj.name + "_D";

                        mChanelBtn = sprite;
                    }
                    break;

                case "enterBtn":
                    ChatMessage.Instance.HitEnter();
                    break;
                case "hideBtn":
                    {
                        UISprite hideSprite = obj.GetComponent<UISprite>();

                        // The sprite name doubles as the toggle state, with hideBtn meaning the
                        // chat is shown. Hiding swaps to showBtn, moves the button to y -73,
                        // deactivates the arrows, slider and background and hides the layout text;
                        // showing does the reverse at y 70.
                        if (hideSprite.spriteName == "hideBtn")
                        {
                            hideSprite.spriteName = "showBtn";
                            hideSprite.transform.localPosition = new Vector3(hideSprite.transform.localPosition.x, -73, -1);
                            hideSprite.MakePixelPerfect();

                            mUpBtn.active = false;
                            mDownBtn.active = false;
                            mSlider.SetActiveRecursively(false);
                            mBackground.active = false;
                            ChatMessage.Instance.chatLayout.HideText();
                        }
                        else if(hideSprite.spriteName == "showBtn")
                        {
                            hideSprite.spriteName = "hideBtn";
                            hideSprite.transform.localPosition = new Vector3(hideSprite.transform.localPosition.x, 70, -1);
                            hideSprite.MakePixelPerfect();

                            mUpBtn.active = true;
                            mDownBtn.active = true;
                            mSlider.SetActiveRecursively(true);
                            mBackground.active = true;
                            ChatMessage.Instance.chatLayout.ShowText();
                        }
                    }
                    break;
            }
        }


    }
}
