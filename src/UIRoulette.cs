/*
 * Shows a roulette wheel of lottery rewards from the static mLotteryInfo, which must be filled
 * before the window opens. Opening builds one icon per reward, moves the first reward into a
 * random slot, and starts the wheel so it stops on that slot. RotateFinished then plays the effect
 * and announces that reward, and closing the window mid-spin stops the wheel and announces it
 * straight away. Clicking an icon opens MobTipsUI with details for the reward at the icon's index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObneTra;

public class UIRoulette : UiBase {
    public XffectComponent mEffect;
    public RotateToAngle mRotater;
    /// <summary>
    /// Static so the lottery data can be set before this window instance is opened;
    /// RewardListInfoArrived reorders its reward list in place.
    /// </summary>
    public static LotteryInfo mLotteryInfo;
    /// <summary>
    /// Slot that the reward first in the received list is moved to. The wheel stops on it, and
    /// RotateFinished announces it.
    /// </summary>
    private int mRewardIdx;
    /// <summary>
    /// True while the wheel is spinning, from RewardInfoArrived until RotateFinished.
    /// </summary>
    private bool mIsStarted;
    private bool mIsClicked;

    private void Start() { }

    void Update() {
    }
    public override void OpenWindow() {
        base.OpenWindow();
        // The list must be placed first, because that sets mRewardIdx, which the stop index
        // depends on.
        RewardListInfoArrived();
        RewardInfoArrived();
    }

    public override void CloseWindow() {
        base.CloseWindow();
        // Closing mid-spin still stops the wheel and shows the reward message.
        if (mIsStarted) {
            mRotater.Stop();
            RotateFinished(null);
        }
    }

    public void RewardInfoArrived() {
        mIsStarted = true;
        // Passes the count minus the chosen slot. For example, with 8 rewards and mRewardIdx 3, it
        // passes 5.
        mRotater.StopToRewardIndex(mLotteryInfo.mRewardInfo.Count - mRewardIdx);
    }

    private static string FormatItemName(int tp, int itid, string name) {
        TItem itemInfo;
        // For gifts, the colour comes from the gift entry with id 1, not from the reward's own
        // item id.
        if (tp == (int)ItemType.IT_Gift)
            itemInfo = ItemTable.Instance.getItemInfo((int)ItemType.IT_Gift, 1);
        else
            itemInfo = ItemTable.Instance.getItemInfo(tp, itid);
        if(itemInfo != null)
            return UIManager.Instance.mColorDict[itemInfo.mQuality] + name + "[-]";

        return name;
    }

    private void RewardListInfoArrived() {
        mIsStarted = false;
        mIsClicked = false;
        List<GameObject> list = new List<GameObject>(mLotteryInfo.mRewardInfo.Count);
        LotteryRewardInfo item = mLotteryInfo.mRewardInfo[0];
        mLotteryInfo.mRewardInfo.RemoveAt(0);
        // Random.Range with ints excludes the max. With 8 rewards, 7 remain after the removal, so
        // the slot is drawn from 2 to 5, and reinserting brings the list back to 8.
        mRewardIdx = UnityEngine.Random.Range(2, mLotteryInfo.mRewardInfo.Count - 1);
        mLotteryInfo.mRewardInfo.Insert(mRewardIdx, item);
        int index = 0;
        foreach (LotteryRewardInfo reward in mLotteryInfo.mRewardInfo) {
            GameObject icon = Instantiate(mRotater.mTestIcon) as GameObject;
            icon.SetActiveRecursively(true);
            UISprite sp = icon.GetComponentInChildren<UISprite>();
            DungeonIcon dicon = sp.GetComponent<DungeonIcon>();
            // Each icon is named with its two-digit index ("00", "01"...). The "iconbg" click
            // handler parses that name back into a list index.
            icon.name = index.ToString("d2");

            if (dicon == null)
                dicon = sp.gameObject.AddComponent<DungeonIcon>();
            if (reward.mType == LotteryRewardType.LRT_Item) {
                dicon.mAdjustSize = false;
                dicon.TableID = reward.mItemType.ToString() + "_" + reward.mItemID.ToString();
                dicon.TableType = DungeonIcon.enTableType.ett_item;
            } else {
                string spn = AttributeName.getAttributeIcon((int)reward.mType);
                // A non-item reward with no configured icon only logs a warning, and the icon
                // keeps its template image.
                if (spn == null) {
                    Global.DebugLogWarning("没有配置类型" + reward.mType.ToString() + "的spritename");
                } else {
                    dicon.TableType = DungeonIcon.enTableType.ett_none;
                    sp.atlas = UIManager.mAllUIAtlas;
                    sp.spriteName = spn;
                }
            }

            UILabel number = icon.GetComponentInChildren<UILabel>();
            number.font = UIManager.Instance.MyFont;
            string nm = "X" + MobMagicShopUI.Formatprice(reward.mNum);
            if (reward.mType == LotteryRewardType.LRT_Item)
                nm = FormatItemName(reward.mItemType, reward.mItemID, nm);
            number.text = nm;
            list.Insert(index, icon);
            ++index;
        }
        mRotater.PlaceGameObject(list);
    }

    private void RotateFinished(GameObject obj) {
        mIsStarted = false;
        mEffect.Active();
        mEffect.Reset();
        // Reads the reward at mRewardIdx, which after the reorder is the one that was first in the
        // received list.
        LotteryRewardInfo reward = mLotteryInfo.mRewardInfo[mRewardIdx];
        string feedback = string.Empty;

        switch (reward.mType) {
            case LotteryRewardType.LRT_Item:
                TItem item = ItemTable.Instance.getItemInfo(reward.mItemType, reward.mItemID);
                // An item missing from ItemTable leaves feedback empty, so no message is shown.
                if (item != null) {
                    feedback = "恭喜你获得" + reward.mNum + "个" + item.mName;
                }
                break;
            default:
                feedback = "恭喜你获得" + reward.mNum + AttributeName.g_AttributeName[(int)reward.mType];
                break;
        }

        if (feedback != string.Empty) {
            MessageBoxManager.Instance.MessageLabel(feedback);
        }
    }

    private void OnCloseSelf(bool isOk, bool isSelect) {
        UIManager.Instance.CloseUi(name);
        GameClient.Instance.getBagData(0);
    }

    private void OnGetChildrenMessage(GameObject obj) {
        switch (obj.name) {
            case "btnrotate":
                if (!mIsClicked) {
                    mIsClicked = true;
                }
                break;
            case "closebtn":
                UIManager.Instance.CloseUi(name);
                break;
            case "iconbg":
                {
                    // The clicked background's parent is taken to be the icon object. Its
                    // two-digit name is the reward's index in the reordered list.
                    int num = int.Parse(obj.transform.parent.name);
                    if (mLotteryInfo.mRewardInfo[num].mType == LotteryRewardType.LRT_Item) {
                        UiBase tip = UIManager.Instance.getwindowui("MobTipsUI");
                        if (tip != null) {
                            (tip as MobTipsUI).TipType = mLotteryInfo.mRewardInfo[num].mItemType == (int)ItemType.IT_Gift ? MobTipsUI.enToolTipType.enTT_Gift : MobTipsUI.enToolTipType.enTT_Item;
                            (tip as MobTipsUI).mItemNumber = mLotteryInfo.mRewardInfo[num].mNum;
                            (tip as MobTipsUI).TipId = mLotteryInfo.mRewardInfo[num].mItemType == (int)ItemType.IT_Gift ? mLotteryInfo.mRewardInfo[num].mItemType.ToString() : mLotteryInfo.mRewardInfo[num].mItemType.ToString() + "_" + mLotteryInfo.mRewardInfo[num].mItemID.ToString();
                            (tip as MobTipsUI).mTipItemRoom = MobTipsUI.ItemRoom.IR_Roulette;
                            if (mLotteryInfo.mRewardInfo[num].mItemType == (int)ItemType.IT_Gift) {
                                GameClient.Instance.getGiftInfo(mLotteryInfo.mRewardInfo[num].mItemID);
                            }
                        }
                        UIManager.Instance.OpenUi("MobTipsUI", true);
                    } else {
                        UiBase tip = UIManager.Instance.getwindowui("MobTipsUI");
                        if (tip != null) {
                            (tip as MobTipsUI).TipType = MobTipsUI.enToolTipType.enTT_CommonDesc;
                            int tpe = (int)mLotteryInfo.mRewardInfo[num].mType;
                            (tip as MobTipsUI).TipId = AttributeName.g_AttributeName[tpe] + "X" + MobMagicShopUI.Formatprice(mLotteryInfo.mRewardInfo[num].mNum);
                            UIManager.Instance.OpenUi("MobTipsUI", true);
                        }
                    }
                    break;
                }
        }
    }
}
