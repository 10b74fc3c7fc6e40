/*
 * A window for buying vitality with diamonds. Opening it requests the UGMT_BuyVitality cost info.
 * UpdateIBTili writes the diamond cost and remaining count into mTextLabel. The ok button sends
 * one purchase request, guarded by UIManager.mCanBuyVitality, which this class clears but never
 * sets back to true.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobBuyVitalityUI : UiBase
{
    public UILabel mTextLabel;
    static Dictionary<string, int> bv;
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] lables = base.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel lable in lables)
        {
            lable.font = mFont;
        }
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
    }

    public void UpdateIBTili(int nTime,int nMoney)
    {
        // A count of zero or below shows "0" and leaves the cost out. Otherwise the text shows
        // nMoney diamonds for 40 vitality and the nTime count.
        if ( nTime<=0 )
        {
            mTextLabel.text = "[e5f3f2]剩余购买次数 0次";
        }
        else
        {
            mTextLabel.text = "[e5f3f2]消耗[-][ff7f32]" + nMoney.ToString() + "钻石[-][e5f3f2]购买40点体力\n剩余购买次数 [-][ffd130]" + nTime.ToString() + "次";
        }
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        // The do/while(false) block lets the null check exit with break instead of nesting the
        // switch.
        do
        {
            if(null == childObj)
            {
                break;
            }
            switch (childObj.name)
            {
                case "okBtn":// okBtn;closeBtn
                    {
                        // Clearing the flag before sending means repeated presses send no second
                        // request until other code re-arms it.
                        if (UIManager.Instance.mCanBuyVitality)
                        {
                            UIManager.Instance.mCanBuyVitality = false;
                            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
                        }                       
                    }
                    break;
                case "closeBtn":
                    UIManager.Instance.CloseUi(this.name);
                    break;
                default:
                    break;
            }

        } while (false);
    }
}
