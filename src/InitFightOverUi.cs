/*
 * Runs the reward window shown after a dungeon fight. OpenWindow hides the text and pickup button
 * and shrinks the three boxes to zero, then Update waits 20 visible frames and grows them one by
 * one. Once the animation ends, the first box click requests the next dungeon action, shows that
 * box open and sets nStep to 1; after that only the pickup button sends a further request.
 * ShowAwardList fills the label from MessageBoxManager's dungeon result.
 */
using UnityEngine;

public class InitFightOverUi : UiBase
{
	
    public UILabel mText;
    public UISprite mAwardBackground;
    public UISprite mBox0;
    public UISprite mBox1;
    public UISprite mBox2;
    public UISprite mPickupBtn;

    /// <summary>
    /// 0 until a box has been opened, then 1; it decides whether a box click or the pickup button
    /// is acted on.
    /// </summary>
    private int nStep;
    /// <summary>
    /// True while the boxes are growing; OnGetChildrenMessage ignores every click until Update
    /// clears it.
    /// </summary>
    private bool mShowAnmi;
    /// <summary>
    /// Counts visible frames; the growth starts once this reaches 20.
    /// </summary>
    private int mStartFrame;


    void Awake()
    {
        mText.font = ObneTra.UIManager.Instance.MyFont;
        mText.transform.localScale = new Vector3(12, 12, 1);
        mText.enabled = false;

        //攻击地下城
        ObneTra.MessageBoxManager.Instance.mFightOverUi = this;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        mBox0.spriteName = "box";
        mBox1.spriteName = "box";
        mBox2.spriteName = "box";
        nStep = 0;
        mText.enabled = false;
        mAwardBackground.enabled = false;
        mPickupBtn.gameObject.active = false;
        mBox0.transform.localScale = new Vector3(0, 0, 1);
        mBox1.transform.localScale = new Vector3(0, 0, 1);
        mBox2.transform.localScale = new Vector3(0, 0, 1);
        mShowAnmi = true;
        mStartFrame = 0;
    }


    public void ShowAwardList()
    {
        mPickupBtn.gameObject.active = true;
        if (ObneTra.MessageBoxManager.Instance.mDungeonRes != null)
        {
            ObneTra.DungeonResult res = ObneTra.MessageBoxManager.Instance.mDungeonRes;

            // NGUI colour tag, closed by [-] at the end; a reward whose value is zero adds no
            // line.
            string text = "[4D0404]";

            if (res.mRewardGoldMoney != 0)
            {
                text = text + "钻石 +" + res.mRewardGoldMoney.ToString() + "\n";
            }
            if (res.mRewardCredit != 0)
            {
                text = text + "声望 +" + res.mRewardCredit.ToString() + "\n";
            }
            if (res.mRewardExperience != 0)
            {
                text = text + "经验 +" + res.mRewardExperience.ToString() + "\n";
            }
            if (res.mRewardMoney != 0)
            {
                text = text + "金币 +" + res.mRewardMoney.ToString() + "\n";
            }

            if (res.mRewardSophisticate != 0)
            {
                text = text + "功勋 +" + res.mRewardSophisticate.ToString() + "\n";
            }
            if (res.mRewardSoul != 0)
            {
                text = text + "战魂 +" + res.mRewardSoul.ToString() + "\n";
            }

            // Items whose ItemTable lookup returns null are left out of the list.
            if (res.mRewardItemNum > 0)
            {
                foreach (ObneTra.DungeonRewardItem item in res.mItems)
                {
                    ObneTra.TItem it = ObneTra.ItemTable.Instance.getItemInfo(item.mType, item.mID);
                    if (it != null)
                    {
                        text = text + it.mName + " X" + item.mNum.ToString() + "\n";
                    }
                }
            }

            text += "[-]";
            mText.text = text;
            // With no dungeon result, only the pickup button is shown, and the label and
            // background stay hidden.
            mAwardBackground.enabled = true;
            mText.enabled = true;
        }
    }

    public void OnGetDungeonAward()
    {
        mBox0.spriteName = "box";
        mBox1.spriteName = "box";
        mBox2.spriteName = "box";
        ObneTra.UIManager.Instance.CloseUi(this.name);
    }

    void Update()
    {
        if (ObneTra.UIManager.Instance.isVisible(this.name))
        {
            if (mStartFrame < 20)
            {
                ++mStartFrame;
            }
            else if (mShowAnmi)
            {
                // Each frame adds 9.4 by 7.4, so a box goes from 0 by 0 to about 94 by 74 in ten
                // frames before the next box starts.
                if (mBox0.transform.localScale.x < 94)
                {
                    mBox0.transform.localScale = new Vector3(mBox0.transform.localScale.x + 9.4f, mBox0.transform.localScale.y + 7.4f, 1);
                }
                else if (mBox1.transform.localScale.x < 94)
                {
                    // Float steps can overshoot 94, so the finished box is set to exactly 94 by 74
                    // here.
                    mBox0.transform.localScale = new Vector3(94, 74, 1);
                    mBox1.transform.localScale = new Vector3(mBox1.transform.localScale.x + 9.4f, mBox1.transform.localScale.y + 7.4f, 1);
                }
                else if (mBox2.transform.localScale.x < 94)
                {
                    mBox1.transform.localScale = new Vector3(94, 74, 1);
                    mBox2.transform.localScale = new Vector3(mBox2.transform.localScale.x + 9.4f, mBox2.transform.localScale.y + 7.4f, 1);
                }
                else
                {
                    // All three boxes are full size; MakePixelPerfect gives each its final size
                    // from its sprite, and clicks are accepted from here on.
                    mBox0.MakePixelPerfect();
                    mBox1.MakePixelPerfect();
                    mBox2.MakePixelPerfect();
                    mShowAnmi = false;
                }
            }
        }
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {

        if (mShowAnmi) return;

        if (childObj != null)
        {
            string objname = childObj.name;
            if (objname == "pickupBtn")
            {
                // The pickup button only works after a box has been opened.
                if (nStep != 1) return;
                ObneTra.GameClient.Instance.MyDungeon.RequestNextDungeonAction();
                return;
            }
            // Only the first box click counts; later clicks find nStep at 1 and do nothing.
            if (nStep != 0) return;
            ObneTra.GameClient.Instance.MyDungeon.RequestNextDungeonAction();
            childObj.GetComponent<UISprite>().spriteName = "boxopen";
            nStep = 1;
       }
    }
}
