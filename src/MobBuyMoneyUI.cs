/*
 * A window for spending diamonds (钻石) on coins (金币). Opening it asks GameClient for the buy-money
 * cost info and sets UIManager.mCanBuyMoney to true. DisplayInfo draws the coin and diamond
 * balances and the cost, lucky and normal amounts from mInfo. DisplayRemainInfo draws the
 * account's remaining purchase count. Neither display method is called inside this class. The buy
 * button sends at most one purchase request per arming of that flag.
 */
using UnityEngine;
using ObneTra;

public class MobBuyMoneyUI : UiBase
{
    public UILabel mLuckyLabel;
    public UILabel mCostLabel;
    public UILabel mCommonLabel;
    public UILabel mRemainLabel;

    public UseGoldMoneyInfo mInfo;
    UILabel mMoneyLabel;
    UILabel mGoldLabel;

    public int mBuyPracticeCost = 0;
    public int mBuyExpNumber = 0;

    int mBuyTimeLeft = 0;
    int mBuyTimeTotal = 0;
    int leftcnt;
	// Use this for initialization
    void Awake()
    {
        // Every child label gets the shared font. The coin and diamond labels are found by exact
        // GameObject name, so UpdateMoneyLabel and UpdateGoldLabel depend on children named
        // "moneylabel" and "goldlabel".
        mFont = UIManager.Instance.MyFont;
        UILabel[] lables = base.gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel lable in lables)
        {
            lable.font = mFont;
            if (lable.name == "moneylabel")
            {
                mMoneyLabel = lable;
            }
            else if (lable.name == "goldlabel")
            {
                mGoldLabel = lable;
            }
        }
    }
	
	public override void OpenWindow()
	{
		base.OpenWindow();
        // Target UGMT_BuyMoney with both extra arguments zero requests the cost data for this
        // window.
        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
        // Re-arms the purchase guard, so each opening allows one more buy request from the button
        // handler.
        UIManager.Instance.mCanBuyMoney = true;
	}

    public void OnPraticeInfo(PracticeInfo info)
    {

    }

    public void DisplayCostGoldMoney()
    {

    }

    public void UpdateMoneyLabel()
    {
        mMoneyLabel.text = "[e5f3f2]金币 [-][ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString() + "[-]";
    }

    public void UpdateGoldLabel()
    {
        mGoldLabel.text = "[e5f3f2]钻石 [-][ffd130]" + GameClient.Instance.MyAccount.mGoldMoney.ToString() + "[-]";
    }

    public void DisplayInfo()
    {
        UpdateMoneyLabel();
        UpdateGoldLabel();
        // A missing mInfo, or a cost of zero or less, counts as no purchases left. The three
        // detail labels are blanked and the remain label shows the exhausted text instead of a
        // count.
        if(null == mInfo || mInfo.mGoldMoneyUsed <= 0)
        {
            mCostLabel.text = string.Empty;
            mLuckyLabel.text = string.Empty;
            mCommonLabel.text = string.Empty;
            mRemainLabel.text = "[ffcf00]招财次数已耗尽";
            return;
        }
        mCostLabel.text = "[ffcf00]消耗：[-][15f158]本次消耗" + mInfo.mGoldMoneyUsed + "钻石[-]";
        // In NGUI, MakePixelPerfect resizes the label to fit its new text.
        mCostLabel.MakePixelPerfect();
        // The critical reward is the multiplier times the normal amount. For example, mCritical 2
        // and mNormal 1000 show 2000 coins.
        int luckMoney = mInfo.mCritical * mInfo.mNormal;
        mLuckyLabel.text = "[ffcf00]幸运：[-][15f158]暴击获得" + luckMoney + "金币";
        mLuckyLabel.MakePixelPerfect();
        mCommonLabel.text = "[ffcf00]普通：[-][15f158]每次招财获得" + mInfo.mNormal.ToString() + "金币[-]";
        mCommonLabel.MakePixelPerfect();
    }

    public void DisplayRemainInfo()
    {
        mRemainLabel.text = "[ffcf00]剩余次数：[-][15f158]" + GameClient.Instance.MyAccount.mBuyMoneyNum + "次[-]";
        mRemainLabel.MakePixelPerfect();
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (null != childObj)
        {
            // Buttons are told apart only by their GameObject name. The "buyExpBtn" branch does
            // nothing.
            if (childObj.name == "closeBtn")// closeBtn;buyBtn;buyExpBtn;
            {
                UIManager.Instance.CloseUi(this.name);
            }
            else if (childObj.name == "buyBtn")
            {
                Account account = GameClient.Instance.MyAccount;
                if (null != account)
                {
                    if (account.mBuyMoneyNum > 0)
                    {
                        // The guard is cleared before the request is sent. Further taps send
                        // nothing until the flag is set true again, which OpenWindow does.
                        if (UIManager.Instance.mCanBuyMoney)
                        {
                            UIManager.Instance.mCanBuyMoney = false;
                            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyMoney, 0, 0);
                        }
                    }
                    else
                    {
                        // With no purchases left, no request is sent. The enu_vitality_num event
                        // is posted with argument 0 instead.
                        GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0);
                    }
                }
            }
            else if (childObj.name == "buyExpBtn")
            {
            }
        }
    }
}
