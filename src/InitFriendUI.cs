/*
 * Shows a paged friend list, twelve slots per page, along with follow counters. Awake applies the
 * UIManager font to every child label and collects the twelve slot objects in order. OpenWindow
 * resets to page one and asks GameClient for the friend list. DisplayFriendList draws whatever
 * mFriendsInfoList holds when it is called, so the list must already be filled. Child controls
 * report clicks through OnGetChildrenMessage, and only the close button is handled there.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class InitFriendUI : UiBase
{
    public UILabel mMyFollow;
    public UILabel mFollowMe;
    public UILabel mPageNum;

    public GameObject mFriend0;
    public GameObject mFriend1;
    public GameObject mFriend2;
    public GameObject mFriend3;
    public GameObject mFriend4;
    public GameObject mFriend5;
    public GameObject mFriend6;
    public GameObject mFriend7;
    public GameObject mFriend8;
    public GameObject mFriend9;
    public GameObject mFriend10;
    public GameObject mFriend11;
    /// <summary>
    /// Slot i on a page shows list entry (page - 1) * 12 + i. The order of the adds in Awake fixes
    /// which object is slot i.
    /// </summary>
    List<GameObject> mFriends;

    /// <summary>
    /// The page number starts at 1. It is set to 1 on open, and set back to 1 when the current page
    /// would start past the end of the list.
    /// </summary>
    int mCurPage;

    public List<PlayerFriendInfo> mFriendsInfoList = new List<PlayerFriendInfo>();

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] tLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel tLabel in tLabels)
        {
            tLabel.font = mFont;
            // Labels start blank so nothing stale shows before DisplayFriendList runs.
            tLabel.text = string.Empty;
        }

        mFriends = new List<GameObject>();
        mFriends.Add(mFriend0);
        mFriends.Add(mFriend1);
        mFriends.Add(mFriend2);
        mFriends.Add(mFriend3);
        mFriends.Add(mFriend4);
        mFriends.Add(mFriend5);
        mFriends.Add(mFriend6);
        mFriends.Add(mFriend7);
        mFriends.Add(mFriend8);
        mFriends.Add(mFriend9);
        mFriends.Add(mFriend10);
        mFriends.Add(mFriend11);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        mCurPage = 1;
        GameClient.Instance.getFriendList();
    }

    public void DisplayFriendList()
    {
        //更新页脚
        mMyFollow.text = "[f2710b]我已关注：" + mFriendsInfoList.Count.ToString() + "人[-]";
        mMyFollow.enabled = true;
        // The count of followers is always written as zero. Only the followed count comes from the
        // list.
        mFollowMe.text = "[f2710b]关注我的：0人[-]";
        mFollowMe.enabled = true;

        // Integer division plus one: 25 friends give 25 / 12 = 2, so the label reads x/3.
        int tMaxPage = mFriendsInfoList.Count / 12 + 1; 
        mPageNum.text = "[000000]" + mCurPage.ToString() + "/" + tMaxPage.ToString() + "[-]";
        mPageNum.enabled = true;

        //更新显示的好友
        if (mFriendsInfoList.Count <= (mCurPage - 1) * 12)
        {
            mCurPage = 1;
        }
        // Index of the first entry on the page, so page 2 starts at 12.
        int count = mCurPage * 12 - 12;
        
        for (int i = 0; i < 12; ++i)
        {            
            // Slots past the end of the list are deactivated. count still advances each pass, so
            // it stays aligned with slot i.
            if (count < mFriendsInfoList.Count)                
            {
                mFriends[i].SetActiveRecursively(true);

                UILabel tLabel = mFriends[i].GetComponentInChildren<UILabel>();
                UISprite[] tSprites = mFriends[i].GetComponentsInChildren<UISprite>();

                PlayerFriendInfo tPlayerFriendInfo = mFriendsInfoList[count];

                // Online and offline friends get different colour tags around the name.
                if(tPlayerFriendInfo.mIsOnline)
                {
                    tLabel.text = "[ffffff]" + tPlayerFriendInfo.mName + "[-]";
                }
                else
                {
                    tLabel.text = "[a9a9a9]" + tPlayerFriendInfo.mName + "[-]";
                }

                tLabel.enabled = true;

                foreach (UISprite tSprite in tSprites)
                {
                    // Each sprite's own GameObject is also switched on, beyond the recursive
                    // activation of the slot.
                    tSprite.gameObject.active = true;
                }
            }
            else
            {
                mFriends[i].SetActiveRecursively(false);
            }
            count++;
        }
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        // Null senders are ignored. Among child names only closeBtn acts, closing the window
        // registered as FriendUI.
        if (obj == null)
        {
            return;
        }

        switch(obj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUi("FriendUI");
                break;
        }
    }

}
