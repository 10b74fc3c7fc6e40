/*
 * Drives one shop slot. It finds its name, price, count, picture and border widgets among its
 * children, and shows a tooltip through the "MouseItem" object while hovered. On a double-click it
 * asks the game client to buy or buy back the item. InitShopUi fills in the slot's ids and index,
 * and -1 marks an empty slot.
 */
using UnityEngine;
using ObneTra;

public class UIClickShopItem : MonoBehaviour
{
    public int mItemType = -1;
    public int mItemID = -1;
    public int mCommondityIndex = -1;

    public UILabel mName;
    public UILabel mContent;
    public UILabel mNum;
    public UISprite mImg;
    public UISprite mBorder; //品质框,选中时显示

    private float m_fClickLastTime = 0f;

    GameObject mouseItem;

    /// <summary>
    /// Returns the first child widget with the given name, or null when none matches.
    /// </summary>
    private UIWidget getChildByName(string name)
    {
        UIWidget[] allwidgets = this.gameObject.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < allwidgets.Length; i++)
        {
            if (allwidgets[i].name == name)
            {
                return allwidgets[i] as UIWidget;
            }
        }
        return null;
    }
    void Awake()
    {
        // Each lookup is cast to the expected widget type, so a widget of another type yields
        // null. All widgets start hidden until the shop fills the slot.
        mName = getChildByName("name") as UILabel;
        mContent = getChildByName("content") as UILabel;
        mNum = getChildByName("num") as UILabel;
        mBorder = getChildByName("border") as UISprite;
        mImg = getChildByName("pic") as UISprite;
        mName.enabled = false;
        mContent.enabled = false;
        mNum.enabled = false;
        mImg.enabled = false;
        mBorder.enabled = false;
        // Found once by name across the scene. It receives the ActiveLabel and DisActiveLabel
        // messages.
        mouseItem = GameObject.Find("MouseItem");
    }

    // 鼠标激活装备Item的Texture 显示对应的边框
    void OnHover(bool isHover)
    {
        if (isHover)
        {
            if (mItemID != -1 && mItemType != -1)
            {
                mBorder.enabled = true;
                //显示道具说明
                TItem item = ObneTra.ItemTable.Instance.getItemInfo(mItemType, mItemID);
                if (item != null)
                {
                    string str = string.Empty;

                    // The tooltip holds the name, coloured by quality when a colour exists, then
                    // the description and the sell price.
                    if (ObneTra.UIManager.Instance.mColorDict.ContainsKey(item.mQuality))
                    {
                        str += ObneTra.UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]\n\n";
                    }
                    else
                    {
                        str += item.mName + "\n\n";
                    }

                    str += item.mDescription + "\n\n";

                    str += "[696969]售价：" + item.mSellSophisticatePrice.ToString() + "[-]";

                    mouseItem.SendMessage("ActiveLabel", str);
                }

            }
        }

        else
        {
            // Moving off the slot hides the border and the tooltip, even for empty slots.
            mBorder.enabled = false;
            mouseItem.SendMessage("DisActiveLabel");

        }
    }
    // 鼠标双击购买或回购这件物品
    void OnPress(bool isDown)
    {
        if (isDown)
        {
             // m_bSceneWhirl is turned off while the button is held and turned back on at release.
             ObneTra.UIManager.Instance.m_bSceneWhirl = false;
        }

        if (isDown == false)
        {
            ObneTra.UIManager.Instance.m_bSceneWhirl = true;
            if (mItemID == -1 || mCommondityIndex == -1)
            {
                return;
            }
            // Two releases less than 0.5 s apart count as a double-click. Releases at 3.0 and 3.3
            // s trigger the action; the time is then reset to 0, so a third release at 3.6 s only
            // starts a new pair.
            if (Time.time - m_fClickLastTime < 0.5f)
            {
                m_fClickLastTime = 0f;

                // The shared tab name chooses the action, so the tab sprites must be named
                // "buyBtn" and "repoBtn".
                if (ObneTra.UIShopManager.Instance.mCurSelLabelName == "buyBtn")
                {
                    if (ObneTra.UIShopManager.Instance.mShopInfo != null)
                    {
                        ObneTra.GameClient.Instance.buyItem(ObneTra.UIShopManager.Instance.mShopInfo.mShopID,mCommondityIndex);
                    }
                }
                else if (ObneTra.UIShopManager.Instance.mCurSelLabelName == "repoBtn")
                {
                    ObneTra.GameClient.Instance.repurchaseItem(mCommondityIndex);
                }
            }
            else
            {
                m_fClickLastTime = Time.time;
            }
        }
    }
}
