/*
 * Runs the diamond shop window: it shows the player's diamond balance and one entry per store
 * product taken from the JSON in GameClient.ntModule.Products. Each entry is cloned from
 * mIapTemplate and named "<index>iap". A buy click parses that index back, looks the product up
 * again and stores its ProductID. After a confirmation box, or at once when the price text is
 * empty, ProcessBuyCallback requests an order serial for it. If payments are unavailable, a notice
 * box appears instead of the list.
 */
using UnityEngine;
using System;
using ObneTra;

public class MobIapUI : UiBase {

    public UILabel      mCurGoldLabel;
    public GameObject   mIapTemplate;
    
    /// <summary>
    /// Moved between 0 and 12 by the next and previous buttons; UpdateIapDesc is empty, so only
    /// this counter changes.
    /// </summary>
    private int         mCurSelLevel = 0;
    private UIGrid      mIapGoods;
    private MobUITauch  mIapTauch;
    private string      mLastProductID = string.Empty;
    
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
        
        // The first UIGrid and MobUITauch found under the window are used for the product list and
        // its vertical paging.
        mIapGoods = gameObject.GetComponentInChildren<UIGrid>();
        mIapTauch = gameObject.GetComponentInChildren<MobUITauch>();
        mIapTauch.mDirection = MobUITauch.enDirection.ed_vertical;
    }
    public override void OpenWindow()
    {
        base.OpenWindow();
        mIapTemplate.SetActiveRecursively(false);
        DisplayIpaInfo();
    }
    
    public void UpdateIapDesc()
    {
    }
    
    public void DisplayExpNumber()
    {
    }
    
    public void DisplayIpaInfo()
    {
        DisplayCurGoldMoney();
        DisplayIapInfo();
    }

    /// <summary>
    /// Only active children are destroyed, so the hidden template survives and can be cloned again.
    /// </summary>
    private void ClearActivedChild(UIGrid target)
    {
        int count = 0;
        for(count=0; count<target.transform.childCount; count++)
        {
            GameObject obj =  target.transform.GetChild(count).gameObject;
            if(obj.active == true)
            {
                obj.SetActiveRecursively(false);
                UnityEngine.Object.Destroy(obj);
            }
        }
    }

    public void DisplayCurGoldMoney()
    {
        mCurGoldLabel.text = "[e5f3f2]钻石 [-][ffd130]" + GameClient.Instance.MyAccount.mGoldMoney.ToString();
    }

    public void DisplayIapInfo()
    {
        // Without ntModule nothing is shown, not even the notice box.
        if(GameClient.Instance.ntModule)
        {
            // Both the store module and the game client must allow payments.
            if(GameClient.Instance.ntModule.canMakePayments() && GameClient.Instance.CanMakePayments)
            {
                Json.JsonProperty item = GameClient.Instance.ntModule.Products;
                if(item != null)
                {
                    ClearActivedChild(mIapGoods);
                    int count = 0;
                    foreach(Json.JsonProperty obj in item.Items)
                    {
                        GameObject goodobj = null;
                        // Entries are named "0iap", "1iap" and so on; the buy handler parses that
                        // index back.
                        goodobj = mIapGoods.AddChildFromTemplate(mIapTemplate,count.ToString() + "iap",true);
                        UILabel[] labels = goodobj.GetComponentsInChildren<UILabel>();
                        foreach (UILabel label in labels)
                        {
                            label.font = mFont;
                            if(label.name == "goldmoneylabel")
                            {
                                label.text = obj["Title"].Value;
                            }
                            else if(label.name == "realmoneylabel")
                            {
                                label.text = obj["PriceWithUnit"].Value;
                            }
                        }
                        count++;
                    }
                    mIapGoods.Reposition();
                    // Ten products per page, rounded up: 23 products give (23+9)/10 = 3 pages, and
                    // none give 0.
                    mIapTauch.mPageCount = (item.Items.Count + 9)/ 10;
                }
            }
            else
            {
                sMessageBoxInfo mbi = new sMessageBoxInfo();
                mbi.text = "您好，充值功能暂时未开放。您可以查看VIP等级特权。";
                mbi.btnText = string.Empty;
                mbi.anotherBtnText = string.Empty;
                mbi.type = MessageBoxType.MB_OkWithoutSel;
                // The notice reuses ProcessBuyCallback, which sends a request only while
                // mLastProductID is non-empty.
                mbi.callback = ProcessBuyCallback;
                MessageBoxManager.Instance.MessageBox(mbi);
            }
        }
    }
   
    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    void OnGetChildrenMessage(GameObject childObj)
    {
        if(childObj == null)
        {
            return;
        }
        
        if(childObj.name == "nextBtn")
        {
            if(mCurSelLevel < 12)
            {
                mCurSelLevel++;
                UpdateIapDesc();
            }
        }
        else if(childObj.name == "preBtn")
        {
            if(mCurSelLevel > 0)
            {
                mCurSelLevel--;
                UpdateIapDesc();
            }
        }
        else if(childObj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(base.name);
        }
        else if(childObj.name == "buyBtn" && GameClient.Instance.ntModule)
        {
            Json.JsonProperty item = GameClient.Instance.ntModule.Products;
            if(item != null)
            {
                // The buy button sits two levels under its entry; stripping "iap" from "3iap"
                // gives index 3, which is checked against the current product count.
                int count = int.Parse(childObj.transform.parent.transform.parent.name.Replace("iap", string.Empty));
                if(count < item.Items.Count)
                {
                    Json.JsonProperty goodinfo = item.Items[count];
                    mLastProductID = goodinfo["ProductID"].Value;
                    //进行购买
                    string unit = goodinfo["PriceWithUnit"].Value;
                    // A non-empty price asks for confirmation first; an empty one buys
                    // immediately.
                    if(unit != string.Empty)//兼容windows
                    {
                        sMessageBoxInfo mbi = new sMessageBoxInfo();
                        mbi.text = "您确定花费" + goodinfo["PriceWithUnit"].Value + "购买“" + goodinfo["Title"].Value + "”吗？";
                        mbi.btnText = string.Empty;
                        mbi.anotherBtnText = "取消";
                        mbi.type = MessageBoxType.MB_BothWithoutSel;
                        mbi.callback = ProcessBuyCallback;
                        MessageBoxManager.Instance.MessageBox(mbi);
                    }
                    else//兼容Windows
                    {
                        ProcessBuyCallback(true,false);
                    }
                }
                
            }
        }
    }
    private void ProcessBuyCallback(bool IsClickOk,bool isSelect)
    {
        if(IsClickOk)
        {
            // The stored ID is cleared after the request, so a later callback cannot order the
            // same product again.
            if(mLastProductID != string.Empty)
            {
                GameClient.Instance.iapGetOrderSerial(mLastProductID);
                mLastProductID = string.Empty;
            }
        }
    }
}
