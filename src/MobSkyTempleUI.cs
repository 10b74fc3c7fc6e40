/*
 * Shows a tower screen of ten fight slots per layer plus a mystery slot at index 10, with clear
 * marks, position text, a refresh counter and a mystery countdown. OpenWindow resets the sweep
 * totals and asks GameClient for the tower state, and DisplayUI redraws everything from mInfo. A
 * sweep runs as a chain: startFarmSkyTemple clears the totals and requests a step, and each
 * FarmSkyTemple report adds its exp and items. On a continue result it requests the next step, and
 * otherwise it shows the summed totals. Clicks arrive by child object name in
 * OnGetChildrenMessage, and several actions pass through confirmation dialogs whose callbacks call
 * GameClient. SkyTempleManager holds the shared countdown, pending fight rewards and one-shot
 * notices.
 */
using System.Collections.Generic;
using ObneTra;
using UnityEngine;

public class MobSkyTempleUI : UiBase
{
    public UILabel mUINameLabel;
    public UILabel mPlayerLabel;
    public UILabel mTopTempleLabel;
    public UILabel mCurTempleLabel;
    public UILabel mBasicInfoLabel;
    public UILabel mRewardLabel;
    public UILabel mMainLabel;
    public UILabel mFightBtnLabel;
    public UILabel mRefreshBtnLabel;
    public GameObject mUpstairsBtn;
    public GameObject mGiftBtn;
    public GameObject mOneKeyBtn;
    public UILabel mMysteriousLabel;
    public UISprite[] mBosses;
    public UISprite[] mClears;
    /// <summary>
    /// Every label starts at the small scale, and the title, main and two button labels are set
    /// back to the larger one.
    /// </summary>
    private Vector3 mSmallFontSize = new Vector3(24, 24, 1);
    private Vector3 mOrgFontSize = new Vector3(28, 28, 1);

    /// <summary>
    /// This is the tower state read and written throughout. Layers above 8 cannot go upstairs. A
    /// temple value above 9 marks the layer as cleared, and lower values are the next slot, counted
    /// from 0.
    /// </summary>
    public SkyTempleInfo mInfo;
    private int mMaxTempleNumPerLayer = 10;
    /// <summary>
    /// This item type is passed to ItemTable for every swept item, because sweep rewards are
    /// tracked here by id only.
    /// </summary>
    private int mRewardItemType = 14;
    /// <summary>
    /// These are the totals of one sweep chain, with items keyed by id. OpenWindow and
    /// startFarmSkyTemple reset them.
    /// </summary>
    private int mFarmExp = 0;
    Dictionary<int, int> mFarmItemsDict = new Dictionary<int, int>();
    MobUIClickButton mOneKeyClickBtn = null;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] Labels = gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel l in Labels)
        {
            l.font = mFont;
            l.transform.localScale = mSmallFontSize;
        }

        mUINameLabel.transform.localScale = mOrgFontSize;
        mMainLabel.transform.localScale = mOrgFontSize;
        mFightBtnLabel.transform.localScale = mOrgFontSize;
        mRefreshBtnLabel.transform.localScale = mOrgFontSize;

        mFightBtnLabel.text = "一键扫荡";
        mRefreshBtnLabel.text = "刷 新";
        // Index 10 is the mystery slot, so mClears must hold at least 11 entries. The tweens stay
        // off until FarmSkyTemple plays one for a newly cleared slot.
        for (int i = 0; i < 11; ++i )
        {
            TweenScale scale = mClears[i].GetComponent<TweenScale>();
            scale.enabled = false;
        }

        mOneKeyClickBtn = mOneKeyBtn.GetComponentInChildren<MobUIClickButton>();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        // Totals from an earlier sweep are dropped, so a later FarmSpaceLimit or summary counts
        // from zero.
        mFarmExp = 0;
        mFarmItemsDict.Clear();
        
        for (int i = 0; i < 11; ++i)
        {
            TweenScale scale = mClears[i].GetComponent<TweenScale>();
            scale.enabled = false;
        }

        // Both buttons start hidden. DisplayUI shows the upstairs button again when the current
        // layer is cleared.
        ActiveUpstairsBtn(false);
        ActiveGiftBtn(false);
        GameClient.Instance.getSkyTempleInfo();


        // Rewards left by a fight are shown here once. The manager starts this value at -1, so no
        // box appears until a positive amount is stored.
        if (SkyTempleManager.Instance.mSophisticate > 0)
        {
            string txt = "您获得了\n[ffd130]"+SkyTempleManager.Instance.mSophisticate+"[-]点功勋\n";
            List<SkyTempleItem> items = SkyTempleManager.Instance.mItems;
            foreach (SkyTempleItem item in items)
            {
               TItem titem = ItemTable.Instance.getItemInfo(item.mItemType, item.mItemId);
               // Each item name is prefixed with the colour markup looked up by its quality.
               txt += UIManager.Instance.mStoneColorDict[titem.mQuality] + titem.mName + "x" + item.mItemNum + "\n";
            }
            

            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.text = txt;
            msgBox.type = MessageBoxType.MB_OkWithoutSel;
            msgBox.callback = null;
            MessageBoxManager.Instance.MessageBox(msgBox);

            // Clearing both values stops the box from reappearing on the next open.
            SkyTempleManager.Instance.mSophisticate = 0;
            SkyTempleManager.Instance.mItems.Clear();
        }
    }

    public void SendGiftBoxMessage(string txt)
    {
        sMessageBoxInfo msgBox = new sMessageBoxInfo();
        msgBox.text = txt;
        msgBox.type = MessageBoxType.MB_OkWithoutSel;
        msgBox.callback = null;
        MessageBoxManager.Instance.MessageBox(msgBox);
    }

    public void updateUseGoldMoney()
    {
        string label = "回到第一层\n";

        // With fewer than one refresh left, the label shows only the exhausted notice. Otherwise
        // it shows the remaining count and the diamond cost.
        if (mInfo.mGoldMoneyTimes < 1)
        {
            label += "今天的刷新次数已用尽";
        }
        else
        {
            label += "当前还有刷新次数[ffd130]" + mInfo.mGoldMoneyTimes.ToString() + "[-]\n" + "消耗[ff7f32]" + mInfo.mGoldMoney.ToString() + "钻石";
        }

        mMainLabel.text = label;
    }

    public void ActiveUpstairsBtn(bool isActive)
    {
        UISprite spr = mUpstairsBtn.GetComponentInChildren<UISprite>();
        BoxCollider c = mUpstairsBtn.GetComponentInChildren<BoxCollider>();

        // Turning off both the sprite and the collider hides the button and also stops it from
        // receiving clicks.
        spr.enabled = isActive;
        c.enabled = isActive;
    }

    public void ActiveGiftBtn(bool isActive)
    {
        isActive = false;
        UILabel lab = mGiftBtn.GetComponentInChildren<UILabel>();
        UISprite spr = mGiftBtn.GetComponentInChildren<UISprite>();
        BoxCollider c = mGiftBtn.GetComponentInChildren<BoxCollider>();

        lab.enabled = isActive;
        spr.enabled = isActive;
        c.enabled = isActive;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }
    
    //刷新
    public void RefreshLayer()
    {
        // A gift becomes claimable only if the player had climbed past the first layer before the
        // reset.
        if (mInfo.mCurLayer > 0)
        {
            mInfo.mCanGetGift = true;
        }

        mInfo.mCurLayer = 0;
        mInfo.mCurTemple = 0;
        mInfo.mMysterious = 0; //如果刷新则清空神秘层信息
        // With mMysterious at 0 and mIsMysterPass at 1, DisplayUI takes the already-challenged
        // branch and shows slot 10 as m0.
        mInfo.mIsMysterPass = 1;
        // Zeroing the shared countdown makes the next once-per-second tick in FixedUpdate draw the
        // inactive mystery sprite.
        SkyTempleManager.Instance.mMysteriousLifeTime = 0;

        MessageBoxManager.Instance.MessageLabel("九戒之王刷新成功");
        DisplayUI();
    }

    //显示战利品
    public void DisplayRewardInfo(SkyTempleRewardInfo info)
    {
        string label = "功勋：" + "[ffd130]" + info.mSophisticate.ToString()+"[-]\n";

        // The loop runs over mItems.Count. mItemNum only decides whether the heading appears.
        if (info.mItemNum > 0)
        {
            label += "战利品：";
            Dictionary<int, int> types = new Dictionary<int, int>();

            for (int i = 0; i < info.mItems.Count; ++i)
            {
                // The last two digits of an item id give the level printed in the label. The types
                // set lists each level once, so ids 1203, 503 and 1204 produce lines for levels 3
                // and 4 only.
                int type = info.mItems[i] % 100;

                if (!types.ContainsKey(type))
                {
                    types[type] = 1;
                    label += type.ToString() + "级星石\n            ";
                }
            }
        }

        mRewardLabel.text = label;
    }

    //开始扫荡
    public void startFarmSkyTemple()
    {
        // The totals are cleared before the request so FarmSkyTemple sums only this chain. The
        // sweep starts from the current layer and temple.
        mFarmExp = 0;
        mFarmItemsDict.Clear();
        GameClient.Instance.startFarmSkyTemple(mInfo.mCurLayer, mInfo.mCurTemple);
    }

    //背包满时领取奖励
    public void FarmSpaceLimit()
    {
        // Shows only the partial totals collected before the bag filled. Nothing is shown if no
        // exp has been gained yet.
        if (mFarmExp > 0)
        {
            string txt = "背包已满，无法继续扫荡，获得[ffd130]" + mFarmExp.ToString() + "[-]点功勋";
            TItem titem;

            foreach (int itemid in mFarmItemsDict.Keys)
            {
                titem = ItemTable.Instance.getItemInfo(mRewardItemType, itemid);
                txt += "  " + UIManager.Instance.mStoneColorDict[titem.mQuality] + titem.mName + "x" + mFarmItemsDict[itemid];
            }


            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.text = txt;
            msgBox.type = MessageBoxType.MB_OkWithoutSel;
            msgBox.callback = null;
            MessageBoxManager.Instance.MessageBox(msgBox);
        }
    }

    //通关一层
    public void FarmSkyTemple(int nTempId, SkyTempleGetReward reward, SkyTempleFarmType farmType)
    {
        // nTempId is the cleared slot counted from 1, so its mark sits at index nTempId - 1.
        // Resetting the tween before playing makes it replay from the start each time.
        mClears[nTempId - 1].gameObject.active = true;
        TweenScale scale = mClears[nTempId - 1].GetComponent<TweenScale>();
        scale.enabled = true;
        scale.Reset();
        scale.Play(true);

        mFarmExp += reward.mSophisticate;

        for (int i = 0; i < reward.mItemNum; ++i)
        {
            int itemid = reward.mItems[i].mItemId;
            int num = reward.mItems[i].mItemNum;

            // Ids repeated across steps add their counts, so steps yielding 2 and then 3 of one id
            // store 5.
            if (!mFarmItemsDict.ContainsKey(itemid))
            {
                mFarmItemsDict[itemid] = num;
            }
            else
            {
                Dictionary<int, int> dict = mFarmItemsDict;
                int tmpitem = itemid;
                dict[tmpitem] += num;
            }
        }

        // The stored value is the next slot counted from 0. After nTempId 3, mark index 2 is shown
        // as cleared and the text below shows floor 4.
        mInfo.mCurTemple = nTempId;
        int maxtemple = mInfo.mMaxTemple;
        int maxlayer = mInfo.mMaxLayer;
        
        TSkyTemple cur = null;
        // The lookup clamps to slot 9. The text shows floor 10 when the value exceeds 9 and
        // nTempId + 1 otherwise.
        if (nTempId > 9)
        {
            cur = SkyTempleTable.Instance.getSkyTemple(mInfo.mCurLayer, 9);
        }
        else
        {
            cur = SkyTempleTable.Instance.getSkyTemple(mInfo.mCurLayer, nTempId);
        }

        TSkyTemple max = null;
        if (maxtemple > 9)
        {
            max = SkyTempleTable.Instance.getSkyTemple(maxlayer, 9);
        }
        else
        {
            max = SkyTempleTable.Instance.getSkyTemple(maxlayer, maxtemple);	
        }

        string str = "当前位置：" + cur.mLayerName;
        if (nTempId > 9)
        {
            str += "10层\n";
        }
        else
        {
            str += (nTempId + 1) + "层\n";
        }
        TEnemy enemy = EnemyTable.Instance.mEnemies[cur.mEnemyId];
        str += "当前怪物：" + enemy.mName + "\n";
        str += "最高位置：" + max.mLayerName;

        if (maxtemple > 9)
        {
            str += "10层\n";
        }
        else
        {
            str += (maxtemple + 1) + "层\n";
        }
        mBasicInfoLabel.text = str;

        // A continue result requests the next step with the updated position at once, so the
        // totals keep growing until a different result arrives.
        if (farmType == SkyTempleFarmType.STFT_Continue)
        {
            GameClient.Instance.startFarmSkyTemple(mInfo.mCurLayer, mInfo.mCurTemple);
        }
        else
        {
            // Going upstairs is offered only for a cleared layer below layer 9.
            if (mInfo.mCurTemple > 9 && mInfo.mCurLayer < 9)
            {
                ActiveUpstairsBtn(true);
            }

            string label = string.Empty;

            if (farmType == SkyTempleFarmType.STFT_Over)
            {
                label += "扫荡结束";
            }
            else
            {
                // Any result other than over means the sweep opened the mystery slot, so the slot
                // is marked unchallenged and its countdown is drawn.
                label += "你刷新了神秘层";
                mInfo.mIsMysterPass = 0;
                mInfo.mMysterious = 0;
                mBosses[10].spriteName = "m1";  //完成扫荡刷出了神秘层
                mBosses[10].MakePixelPerfect();
                mClears[10].gameObject.active = false;
                mMysteriousLabel.text = "神秘BOSS剩余时间\n" + UIManager.Instance.GetCountDownTime(SkyTempleManager.Instance.mMysteriousLifeTime, string.Empty);
            }

            // The summary lists the exp and every summed item from the whole chain.
            label += "\n获得[ffd130]" + mFarmExp.ToString() + "[-]点功勋";
            TItem titem;

            foreach (int itemid in mFarmItemsDict.Keys)
            {
                titem = ItemTable.Instance.getItemInfo(mRewardItemType, itemid);
                label += "\n" + UIManager.Instance.mStoneColorDict[titem.mQuality] + titem.mName + "x" + mFarmItemsDict[itemid];
            }


            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.text = label;
            msgBox.type = MessageBoxType.MB_OkWithoutSel;
            msgBox.callback = null;
            MessageBoxManager.Instance.MessageBox(msgBox);
        }
    }

	//显示ui界面
    public void DisplayUI()
    {
        // This is a one-shot notice, and the flag is cleared as soon as it is shown.
        if (SkyTempleManager.Instance.mIsRefreshed)
        {
            SkyTempleManager.Instance.mIsRefreshed = false;
            MessageBoxManager.Instance.MessageLabel("你刷新了神秘层");
        }

        string player = "九戒霸主";
        if (mInfo.mTopPlayerName != string.Empty)
        {
            player += "：" + mInfo.mTopPlayerName;
        }
        mPlayerLabel.text = player;

		//显示霸主信息
        int top = mInfo.mTopPlayerTemple;
        // The top player's slot is clamped to 9 for the lookup and shown counted from 1, capped at
        // 10. The label keeps its old text when no row is found.
        if (top > 9)
            top = 9;

        TSkyTemple temple = SkyTempleTable.Instance.getSkyTemple(mInfo.mTopPlayerLayer, top);

        if (temple != null)
        {
            int wcWeTemple = mInfo.mTopPlayerTemple + 1;
            if (wcWeTemple > 10)
                wcWeTemple = 10;
            mTopTempleLabel.text = "霸主成就：" + temple.mLayerName + wcWeTemple + "层";
        }

        int curlayer = mInfo.mCurLayer;
        int curtemple = mInfo.mCurTemple;
        int maxlayer = mInfo.mMaxLayer;
        int maxtemple = mInfo.mMaxTemple;

        // Once the killed mystery level reaches the highest layer, the notice is shown and the
        // value is reset to -1 so it does not repeat.
        if (SkyTempleManager.Instance.mFightOverMysterious >= maxlayer)
        {
            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.text = "当前神秘BOSS已击杀完，通关更多层可击杀更高等级神秘BOSS或刷新活动重置神秘BOSS";
            msgBox.type = MessageBoxType.MB_OkWithoutSel;
            msgBox.callback = null;
            MessageBoxManager.Instance.MessageBox(msgBox);

            SkyTempleManager.Instance.mFightOverMysterious = -1;
        }
        // The one-key sweep is clickable on any layer below the highest one reached. On the
        // highest layer it is clickable only after that layer is cleared, meaning maxtemple is
        // above 9.
        if (curlayer == maxlayer)
        {
            if (maxtemple > 9)//通关
            {
                mOneKeyClickBtn.clickEnabled = true;
            }
            else
            {
                mOneKeyClickBtn.clickEnabled = false;
            }
        }
        else
        {
            mOneKeyClickBtn.clickEnabled = true;
        }

        // The reward text is emptied before the server is asked for the reward of the current
        // position.
        mRewardLabel.text = string.Empty;
        GameClient.Instance.getSkyTempleReward(curlayer, curtemple);

        TSkyTemple cur = null;
        // The upstairs button appears only when the current layer is cleared and is not layer 9.
        if (curtemple > 9)
        {
			if (curlayer < 9)
			{
                ActiveUpstairsBtn(true);
			}
			else
			{
				ActiveUpstairsBtn(false);	
			}

            cur = SkyTempleTable.Instance.getSkyTemple(curlayer, 9);
        }
        else
        {
			ActiveUpstairsBtn(false);
            cur = SkyTempleTable.Instance.getSkyTemple(curlayer, curtemple);
        }

        TSkyTemple max = null;
        if (maxtemple > 9)
        {
            max = SkyTempleTable.Instance.getSkyTemple(maxlayer, 9);
        }
        else
        {
            max = SkyTempleTable.Instance.getSkyTemple(maxlayer, maxtemple);
        }

        mCurTempleLabel.text = cur.mLayerName;

        for (int j = 0; j < mMaxTempleNumPerLayer; j++)
        {
            // A slot is reachable when it is at or below maxtemple, or when the current layer is
            // below the highest. Slots 4 and 9 use the b sprites and the others use c, with suffix
            // 1 meaning reachable. For example, maxtemple 3 on the highest layer gives slots 4 to
            // 9 the 0 sprites.
            if (j <= maxtemple || curlayer < maxlayer)
            {
                if (j == 4 || j == 9)
                {
                    mBosses[j].spriteName = "b1";  //可打
                }
                else
                {
                    mBosses[j].spriteName = "c1";  //可打
                }
                mBosses[j].MakePixelPerfect();
            }
            else
            {
                if (j == 4 || j == 9)
                {
                    mBosses[j].spriteName = "b0";  //不可打
                }
                else
                {
                    mBosses[j].spriteName = "c0";  //不可打
                }
                mBosses[j].MakePixelPerfect();
            }

            // Slots before the current position show their clear mark, so a curtemple of 10 marks
            // all ten.
            if (j < curtemple)
            {
                mClears[j].gameObject.active = true;
            }
            else
            {
                mClears[j].gameObject.active = false;
            }
        }

        // Slot 10 shows m1 with a countdown only while a mystery exists (above -1) and has not
        // been passed. Every other case shows m0 and the activation hint.
        if (mInfo.mMysterious > -1)
        {
            if (mInfo.mIsMysterPass == 0)
            {
                mBosses[10].spriteName = "m1";  //神秘层可挑战
                mBosses[10].MakePixelPerfect();
                mClears[10].gameObject.active = false;
                mMysteriousLabel.text = "神秘BOSS剩余时间\n" + UIManager.Instance.GetCountDownTime(SkyTempleManager.Instance.mMysteriousLifeTime, string.Empty);
            }
            else
            {
                mBosses[10].spriteName = "m0";  //神秘层已经挑战过
                mBosses[10].MakePixelPerfect();
                mClears[10].gameObject.active = false;
                mMysteriousLabel.text = "神秘层:通关有几率激活";

            }
        }
        else
        {
            mBosses[10].spriteName = "m0";  //神秘层已经挑战过
            mBosses[10].MakePixelPerfect();
            mClears[10].gameObject.active = false;
            mMysteriousLabel.text = "神秘层:通关有几率激活";
        }


        //创建文本字符串
        string str = "当前位置：" + cur.mLayerName;
        if (curtemple > 9)
        {
            str += "10层\n";
        }
        else
        {
            str += (curtemple + 1) + "层\n";
        }

        TEnemy enemy = EnemyTable.Instance.mEnemies[cur.mEnemyId];
        str += "当前怪物：" + enemy.mName + "\n";
        str += "最高位置：" + max.mLayerName;

        if (maxtemple > 9)
        {
            str += "10层\n";
        }
        else
        {
            str += (maxtemple + 1) + "层\n";
        }

        mBasicInfoLabel.text = str;
        // The refresh label is rebuilt last, from mInfo's remaining refresh count and cost.
        updateUseGoldMoney();
    }

    /// <summary>
    /// Only the OK button sends the refresh request, and cancel does nothing.
    /// </summary>
    private void ProcessRefreshCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.refreshSkyTemple();
        }
    }

    private void ProcessUpstairsCallBack(bool IsClickOk, bool isSelect)
    {

        if (IsClickOk)
        {
            GameClient.Instance.upstairsSkyTemple();
        }
    }

    /// <summary>
    /// Offers a sweep through a two-button dialog. ProcessConFirmCallBack starts the sweep only on
    /// OK.
    /// </summary>
    public void confirmStartFarm() {
        sMessageBoxInfo msgBox = new sMessageBoxInfo();
        msgBox.btnText = "一键扫荡";
        msgBox.anotherBtnText = "取消";
        msgBox.text ="此层已通关，可点击一键扫荡轻松获得通关奖励。";
        msgBox.type = MessageBoxType.MB_BothWithoutSel;
        msgBox.callback = new ProcessBoxCallBack(ProcessConFirmCallBack);
        MessageBoxManager.Instance.MessageBox(msgBox);
    }

    private void ProcessConFirmCallBack(bool IsClickOk, bool isSelect){
        if (IsClickOk)
        {
            startFarmSkyTemple();
        }
    }


    //点击按钮
    private void OnGetChildrenMessage(GameObject childobj)
    {
        // Dispatches on the clicked child's name, and names not matched below are ignored.
        string objName = childobj.name;

        if (objName == "closeBtn")
        {
            UIManager.Instance.CloseUi(name);
        }
        else if (objName.Contains("boss"))
        {
            // The text after boss selects the slot, and int.Parse throws if it is not an integer.
            // A value of -1 means the mystery fight, which starts only while a mystery exists and
            // has not been passed.
            int bossid = int.Parse(objName.Replace("boss", string.Empty));

            if (bossid != -1)
            {
                GameClient.Instance.startSkyTempleFight(mInfo.mCurLayer, bossid);
            }
            else
            {
                if (mInfo.mMysterious != -1 && mInfo.mIsMysterPass != 1)
                {
                    GameClient.Instance.startSkyTempleMysterious();
                }
            }
        }
        else if (objName == "refreshBtn")
        {
            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.anotherBtnText = "取消";
            // The diamond cost is mentioned only when the refresh costs something.
            if (mInfo.mGoldMoney > 0)
            {
                msgBox.text = "您是否确定花费[ff7f32]" + mInfo.mGoldMoney.ToString() + "[-]钻石，回到都灵深渊第一层？";
            }
            else
            {
                msgBox.text = "您是否确定刷新，回到都灵深渊第一层？";
            }
            msgBox.type = MessageBoxType.MB_BothWithoutSel;
            msgBox.callback = new ProcessBoxCallBack(ProcessRefreshCallBack);
            MessageBoxManager.Instance.MessageBox(msgBox);
        }
        else if (objName == "upStairsBtn")
        {
            // No dialog is offered from layer 9. Otherwise the message names the current layer and
            // the next one, both read from slot 0.
            if (mInfo.mCurLayer >= 9)
                return;

            sMessageBoxInfo msgBox = new sMessageBoxInfo();
            msgBox.anotherBtnText = "取消";
            TSkyTemple old = SkyTempleTable.Instance.getSkyTemple(mInfo.mCurLayer, 0);
            TSkyTemple cur = SkyTempleTable.Instance.getSkyTemple(mInfo.mCurLayer+1, 0);
            msgBox.text = "你已通关[ffd130]" + old.mLayerName + "[-]，点击确定按钮前往[ffd130]" + cur.mLayerName;
            msgBox.type = MessageBoxType.MB_BothWithoutSel;
            msgBox.callback = new ProcessBoxCallBack(ProcessUpstairsCallBack);
            MessageBoxManager.Instance.MessageBox(msgBox);
        }
        else if (objName == "fightBtn")
        {
            // The fight button starts a sweep directly, without the confirmation dialog.
            startFarmSkyTemple();
        }
        else if (objName == "giftBtn")
        {
            GameClient.Instance.getSkyTempleGift();
        }
    }

    private void UpdateMysteriousLabel()
    {
        // The sprite depends only on the remaining time: any positive value shows m1 and the
        // countdown.
        if (SkyTempleManager.Instance.mMysteriousLifeTime <= 0)
        {
            mBosses[10].spriteName = "m0";  //神秘层已经消失了
            mBosses[10].MakePixelPerfect();
            mMysteriousLabel.text = "神秘层:通关有几率激活";
        }
        else
        {
            mBosses[10].spriteName = "m1";
            mBosses[10].MakePixelPerfect();
            mMysteriousLabel.text = "神秘BOSS剩余时间\n" + UIManager.Instance.GetCountDownTime(SkyTempleManager.Instance.mMysteriousLifeTime, string.Empty);
        }
    }

    

    /// <summary>
    /// Frame time accumulates so the shared countdown drops by one per elapsed second. Inside
    /// FixedUpdate, Time.deltaTime is the fixed step, and subtracting 1 instead of zeroing keeps
    /// the leftover fraction.
    /// </summary>
    private float deltatm = 0;
    void FixedUpdate()
    {
        deltatm += Time.deltaTime;

        if (deltatm > 1)
        {
            deltatm -= 1;
            SkyTempleManager.Instance.mMysteriousLifeTime -= 1;
            // The value is clamped at zero, so once it runs out each later tick keeps drawing m0.
            if (SkyTempleManager.Instance.mMysteriousLifeTime <= 0)
            {
                SkyTempleManager.Instance.mMysteriousLifeTime = 0;
            }
            UpdateMysteriousLabel();
        }
    }
}
