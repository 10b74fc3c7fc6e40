/*
 * Sits on each equipment slot of the strengthen window and forwards hovers and presses to
 * mSendMsgObj by SendMessage. It also switches the cursor and border, and sets UIManager's
 * m_bSceneWhirl to false while hovered or pressed. While hovered, once the shared strengthen info
 * matches this slot's item type, it shows per-stat gains for the next level.
 */
using UnityEngine;
using ObneTra;

public class UIStrengthHover : MonoBehaviour {
    public GameObject mSendMsgObj;
    public UISprite mBorder;
    public UISprite mUpdateImg;
    public UILabel mUpdateText;
    public TItem mItem;
    public int mNumber;
    private bool mIsHover;

    private void Awake()
    {
        mBorder.enabled = false;
        mUpdateImg.enabled = false;
        mUpdateText.enabled = false;
        mIsHover = false;
    }

    private void OnHover(bool isHover)
    {
        mIsHover = isHover;
        if (isHover)
        {
            mBorder.enabled = true;
            UICursor.Instance.ShowCursor("Hammer");
            // The receiver's OnGetChildrenMessage selects this slot and requests its strengthen
            // info; that reply is what lets Update show the gain preview.
            mSendMsgObj.SendMessage("OnGetChildrenMessage", gameObject);
            UIManager.Instance.m_bSceneWhirl = false;
        }
        else
        {
            mBorder.enabled = false;
            mUpdateImg.enabled = false;
            mUpdateText.enabled = false;
            UICursor.Instance.ShowCursor("Normal");
            UIManager.Instance.m_bSceneWhirl = true;
        }
    }

    //装备强化提示
    private string GetUpdateText()
    {
        // Empty result means no preview: the item is at max level or the next-level item is not in
        // the table.
        if (UIStrengthManager.Instance.mItemInfo.mItemType == -1 ||
            UIStrengthManager.Instance.mItemInfo.mItemID == -1)
        {
            //不能再强化
            return string.Empty;
        }
        TItem cItem = ItemTable.Instance.getItemInfo(UIStrengthManager.Instance.mItemInfo.mItemType,
                UIStrengthManager.Instance.mItemInfo.mItemID);
        if (cItem == null)
        {
            return string.Empty;
        }
        string str = "[000000]";
        // Only stats that MagicAttributeConverter can name are listed, each with the next-level
        // value minus the current one; 10 now and 15 next gives 5.
        foreach (int attr in mItem.mAttributes.Keys)
        {
            string tempStr = MagicAttributeConverter.convertex(attr);
            if (tempStr != string.Empty)
            {
                int tempValue = cItem.mAttributes[attr] - mItem.mAttributes[attr];
                str += (tempStr + tempValue + "\n");
            }
        }
        str += "[-]";
        return str;
    }


    private void OnPress(bool isPress)
    {
        if (isPress)
        {
            UICursor.Instance.ShowCursor("HammerDown");
            // The receiver's OnGetStrengthMessage strengthens the slot currently selected in
            // UIStrengthManager.
            mSendMsgObj.SendMessage("OnGetStrengthMessage", gameObject);
            UIManager.Instance.m_bSceneWhirl = false;
        }
        else
        {
            UICursor.Instance.ShowCursor("Hammer");
            UIManager.Instance.m_bSceneWhirl = true;
        }
    }

    private void Update()
    {
        // Matches on item type only, so the preview shows once the shared info refers to this
        // slot's type; it is rebuilt every frame while that holds.
        if (mIsHover && mItem != null && UIStrengthManager.Instance.mItemInfo.mItemType == mItem.mType)
        {
            string tempStr = GetUpdateText();
            if (tempStr != string.Empty)
            {
                mUpdateImg.enabled = true;
                mUpdateText.text = tempStr;
                mUpdateText.enabled = true;
                mUpdateText.MakePixelPerfect();
                mUpdateImg.MakePixelPerfect();
            }
        }
    }

}
