/*
 * Drives the gold-purchase window: opening it hides the critical sprite and asks GameClient for
 * purchase info. DisplayInfo and DisplayRemainInfo fill the labels from mInfo and the account's
 * remaining count, and OnCritical plays shake animations. The buy button sends a purchase only
 * while the account still has buys left.
 */
using UnityEngine;
using ObneTra;

public class InitBuyMoneyUI : UiBase
{
    public UILabel		mCurCostLabel;
    public UILabel		mLuckyLabel;
    public UILabel		mCommonLabel;
    public UILabel		mRemainLabel;
    public UISprite     mCritical;

    public UseGoldMoneyInfo mInfo;

    void Awake()
    {
        // Every child label gets the shared font and blank text, so nothing shows until the
        // Display methods fill them.
        mFont = UIManager.Instance.MyFont;

        //设置所有label的字体
        UILabel[] lbls = this.gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel label in lbls)
        {
            label.font = mFont;
            label.text = string.Empty;
        }
    }

    override public void OpenWindow()
    {
        base.OpenWindow();

        mCritical.enabled = false;

        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
    }

    public void OnCritical()
    {
        // Shakes the window itself, then plays a scale shake on the critical sprite; each step is
        // skipped when its Animation component is missing.
        Animation ani = ui.gameObject.GetComponent<Animation>();

        if (ani != null)
        {
            ani.Play("Shake");
        }

        if (mCritical != null)
        {
            Animation nextani = mCritical.GetComponent<Animation>();

            if (nextani != null)
            {
                nextani.Play("ShakeScale");
            }
        }
    }

    public void DisplayInfo()
    {
        // 消耗
        mCurCostLabel.text = "[ffdd8b]本次消耗[-][ffff00]" + mInfo.mGoldMoneyUsed.ToString() + "[-][ffdd8b]钻石[-]";
        mCurCostLabel.enabled = true;

        //mLuckyLabel
        mLuckyLabel.text = "[ffdd8b]可获得[-][ffff00]" + mInfo.mCritical.ToString() + "倍金币";
        mLuckyLabel.enabled = true;

        // 平常
        mCommonLabel.text = "[ffdd8b]每次获得" + mInfo.mNormal.ToString() + "金币[-]";
        mCommonLabel.enabled = true;
    }

    public void DisplayRemainInfo()
    {
        mRemainLabel.text = "[ffdd8b]" + GameClient.Instance.MyAccount.mBuyMoneyNum.ToString() + "次[-]";
        mRemainLabel.enabled = true;
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
        {
            return;
        }

        if (childObj.name == "closeBtn")
        {
            // Closes the window by this object's own name.
            UIManager.Instance.CloseUi(name);
        }
        else if (childObj.name == "buyBtn")
        {
            Account myAccount = GameClient.Instance.MyAccount;

            if (myAccount == null)
            {
                return;
            }

            // The server is asked to buy only while mBuyMoneyNum is positive; at zero a
            // daily-limit message is shown instead.
            if (myAccount.mBuyMoneyNum > 0)
            {
                GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
            }
            else
            {
                MessageBoxManager.Instance.MessageLabel("今天的购买次数已经用完。");
            }
        }
        else if (childObj.name == "buytenBtn")
        {
        }
    }
}
