/*
 * In-app purchase window. A "buyBtnN" click picks product N from the module's JSON product list
 * and asks for confirmation when a price with unit is present. On confirm, it requests an order
 * serial for that product's ID. mLastProductID carries the chosen product from the click to the
 * confirmation callback.
 */
using System;
using Json;
using UnityEngine;
using ObneTra;

public class MobAppRecharge : UiBase
{
    private  string mLastProductID = string.Empty;

    // Use this for initialization
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] hNGUILabelCom = transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel hUILabelCom in hNGUILabelCom)
        {
            hUILabelCom.font = mFont;
        }
    }
    void    Start()
    {
        
    }
   
    // Update is called once per frame
    void Update()
    {

    }
	public override void OpenWindow()
	{
	    base.OpenWindow ();
	}
	
	public override void CloseWindow()
	{
	    base.CloseWindow ();
	}
    void    OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
            return;
        if (childObj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(this.name);
        }
        else if (childObj.name.StartsWith("buyBtn") && GameClient.Instance.ntModule)
        {
            JsonProperty hProductsJson = GameClient.Instance.ntModule.Products as JsonProperty;
            if (hProductsJson != null)
            {
                // The digits after "buyBtn" index the product list; a non-numeric suffix makes
                // int.Parse throw.
                int Idx = int.Parse(childObj.name.Replace("buyBtn", String.Empty));
                if (Idx < hProductsJson.Items.Count)
                {
                    JsonProperty hChildProductJson = hProductsJson.Items[Idx];
                    string priceWithUnit = hChildProductJson["PriceWithUnit"].Value;
                    mLastProductID = hChildProductJson["ProductID"].Value;
                    // With no price text, the confirmation box is skipped and the purchase goes
                    // ahead directly.
                    if (priceWithUnit != String.Empty)
                    {
                        sMessageBoxInfo hMsgBoxInfo = new sMessageBoxInfo();
                        hMsgBoxInfo.text = "您确定花费" + hChildProductJson["PriceWithUnit"].Value + "购买“"+ hChildProductJson["Title"].Value + "”吗？";
                        hMsgBoxInfo.btnText = String.Empty;
                        hMsgBoxInfo.anotherBtnText = "取消";
                        hMsgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                        hMsgBoxInfo.callback = ProcessBuyCallback;
                        MessageBoxManager.Instance.MessageBox(hMsgBoxInfo);
                    }
                    else
                    {
                        ProcessBuyCallback(true, false);
                    }
                }
            }
        }
    }

    void ProcessBuyCallback(bool IsClickOk, bool isSelect)
    {
        // Clearing the ID after one request means a repeated confirmation does nothing until
        // another product is chosen.
        if (IsClickOk && mLastProductID != String.Empty)
        {
            GameClient.Instance.iapGetOrderSerial(mLastProductID);
            mLastProductID = String.Empty;
        }
    }
}
