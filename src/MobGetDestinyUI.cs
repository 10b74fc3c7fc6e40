/*
 * Runs a window that sends destiny-compose requests through GameClient, shows the returned items
 * in paged grid slots, and lights star sprites up to the current step. OpenWindow hides the stars,
 * asks the server for bag, compose and gold-use data, and reopens the shared
 * UIManager.mCanGetDestiny gate. UpdateItems, DisplayDestinyWindow, DisplayNpcInfo and
 * DisplayIBLabel then draw that state, while the public fields mSteps and mCostMoney are only read
 * here. Child buttons report clicks by name to OnGetChildrenMessage. The nested OneKeyBuyStar
 * singleton holds auto-compose state, which Update polls each frame and CloseWindow resets.
 */
using UnityEngine;
using System.Collections.Generic;

using ObneTra;

public class MobGetDestinyUI : UiBase
{
    /// <summary>
    /// Lazily created singleton shared by every instance of this window; it outlives a close, so
    /// CloseWindow must call Resum or auto-compose would carry into the next open.
    /// </summary>
    public  class OneKeyBuyStar
    {
        private static OneKeyBuyStar self = null;
        /// <summary>
        /// While true, BuyStar sends nothing and the onekeyStar click leaves the toggle unchanged.
        /// </summary>
        public bool mIsFifthStar;
        public bool mStartBuy;
        /// <summary>
        /// Time.time of the last tick that passed the cooldown, kept even when no request was sent.
        /// </summary>
        public float mElapseTime;
        /// <summary>
        /// 0 means auto-compose is off; the first onekeyStar click raises it to 1, and any nonzero
        /// value makes the next click call Resum.
        /// </summary>
        public uint mToggle;

        private OneKeyBuyStar()
        {
            mIsFifthStar = false;
            mStartBuy = false;
            mElapseTime = 0;
            mToggle = 0;
        }

        public bool StartBuy
        {
            set
            { 
                mStartBuy = value;
            }

            get
            {
                return mStartBuy;
            }

        }

        public uint Toggle
        {
            set
            {
                mToggle = value;
            }

            get
            {
                return mToggle;
            }

        }

        public static OneKeyBuyStar Instance()
        {
            if (self == null)
            {
                self = new OneKeyBuyStar();
            }
            return self;
        }
        /// <summary>
        /// Stops auto-compose but keeps mElapseTime, so the 0.3 s cooldown still counts from the
        /// last accepted tick.
        /// </summary>
        public void Resum()
        {
            StartBuy = false;
            Toggle = 0;
        }

        /// <summary>
        /// Runs every frame from Update. Example: with mElapseTime = 10.0, calls at 10.2 do
        /// nothing; at 10.31 with mStartBuy true it sends only if the shared gate is open, and it
        /// restarts the cooldown either way.
        /// </summary>
        public void BuyStar()
        {
            if ((Time.time - mElapseTime) > 0.3 && !mIsFifthStar && mStartBuy) // CD = 300ms
            {
                if (UIManager.Instance.mCanGetDestiny)
                {
                    // Closes the shared gate before sending so at most one compose request is in
                    // flight; no further request leaves here or from npcBtn until something sets
                    // the gate true again.
                    UIManager.Instance.mCanGetDestiny = false;
                    GameClient.Instance.composeDestiny();
                }
                mElapseTime = Time.time;
            }
        }
    }
    
    public UILabel  mInfoLabel;
    public UILabel mNpcLabel;
    public UILabel mCostLabel;
    public UISprite mNpcImg;
    public UISprite mIbBtn;
    /// <summary>
    /// Both arrays are indexed by mSteps in DisplayNpcInfo, so they share order and length (seven)
    /// and mSteps must stay in 0..6.
    /// </summary>
    private string[] mNames= new string[]{"白羊座","金牛座","巨蟹座","天蝎座","狮子座","双子座","蛇夫座"};
    private string[] mColor = new string[]{"[daeaee]","[15f158]","[16d8e1]","[9d51e5]","[ff7200]","[fbfa00]","[cd1926]"};

    public GameObject spacesPrefab;
    public GameObject spaces;
    public GameObject mStars;
    public GameObject mDots;
    public GameObject mBtnEffect;
    public GameObject mOneKeyStar;
    public GameObject mNoticeTween;
    public List<Item> mItems;

    public int mSteps;
    public int mCostMoney;

    /// <summary>
    /// Page index to slot index to slot object, rebuilt on every DisplayDestinyWindow call.
    /// </summary>
    private Dictionary<int, Dictionary<int, GameObject>> mGameObjDict;
    /// <summary>
    /// Star number, parsed from a sprite name of the form "starN", mapped to its sprite.
    /// </summary>
    private Dictionary<int, UISprite> mStarsDict;

    /// <summary>
    /// Page i is placed at x = -372 + i * 620, so page 2 sits at 868.
    /// </summary>
    private float mSpaceBeginPosX = -372;
    private float mSpacePosY = -156;
    private int mSpaceWidth = 620;

    /// <summary>
    /// -1 means no count has arrived yet, and the parameterless DisplayIBLabel draws nothing until
    /// both are set.
    /// </summary>
    public int mUsed = -1;
    public int mTotalNum = -1;
    /// <summary>
    /// The paging maths maps slot j of page i to item i * 15 + j, which assumes each page prefab
    /// holds this many slots.
    /// </summary>
    private int mMaxPerPage = 15;

    /// <summary>
    /// Cached page objects keyed by page index; they survive between redraws and are destroyed only
    /// when fewer pages are needed.
    /// </summary>
    private Dictionary<int, GameObject> mSpaceOjbDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Set on each open so DisplayIBLabel may start the notice tween; nothing in this class clears
    /// it.
    /// </summary>
    public bool mNeedNotice = false;

    void Awake()
    {
        // Applies the shared UIManager font to every child label once, when the component is
        // created.
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
        mItems = new List<Item>();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Rebuilds the star map and hides all stars before any server data arrives.
        ClearStars();
        mOneKeyStar.SetActiveRecursively(true);
        mNeedNotice = true;
        mNoticeTween.SetActiveRecursively(false);
        GameClient.Instance.getDestinyBagData(1);
        GameClient.Instance.getComposeInfo();
        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_UpgradeDestinyStep, 0, 0);
        // Reopens the compose gate so a manual click or auto-compose can send the first request.
        UIManager.Instance.mCanGetDestiny = true;
        StartEffect();
    }

    /// <summary>
    /// Forces the button animation and every child particle system to loop; CloseWindow deactivates
    /// the object again.
    /// </summary>
    private void StartEffect()
    {
        mBtnEffect.SetActiveRecursively(true);
        Animation anim = mBtnEffect.GetComponentInChildren<Animation>();
        anim.wrapMode = WrapMode.Loop;
        anim.Play();
        ParticleSystem[] particleSystems = mBtnEffect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem fx in particleSystems)
        {
            fx.loop = true;
            fx.Play();
        }
    }

    private void ClearStars()
    {
        mStarsDict = new Dictionary<int, UISprite>();
        UISprite[] sprites = mStars.GetComponentsInChildren<UISprite>();
        foreach(UISprite sprite in sprites)
        {
            // Each sprite under mStars must be named "star" plus an integer or int.Parse throws; a
            // repeated number keeps the last sprite found.
            mStarsDict[int.Parse(sprite.name.Replace("star", string.Empty))] = sprite;
            sprite.enabled = false;
        }
    }

    /// <summary>
    /// Buckets items by table quality 1..5 and joins the buckets from quality 5 down to 1, keeping
    /// the original order within each quality. Items with no table entry or a quality outside 1..5
    /// are dropped from mItems altogether.
    /// </summary>
    private void SortItems()
    {
        List<Item> items0 = new List<Item>();
        List<Item> items1 = new List<Item>();
        List<Item> items2 = new List<Item>();
        List<Item> items3 = new List<Item>();
        List<Item> items4 = new List<Item>();
        List<Item> items5 = new List<Item>();

        for(int i=0; i<mItems.Count; i++)
        {
            TItem item = ItemTable.Instance.getItemInfo(mItems[i].mType, mItems[i].mID);
            if(item==null)
            {
                continue;
            }

            switch(item.mQuality)
            {
                case 1:items0.Add(mItems[i]);break;
                case 2:items1.Add(mItems[i]);break;
                case 3:items2.Add(mItems[i]);break;
                case 4:items3.Add(mItems[i]);break;
                case 5:items4.Add(mItems[i]);break;
            }
        }
        foreach(Item item in items4)
        {
            items5.Add(item);
        }
        foreach (Item item in items3)
        {
            items5.Add(item);
        }
        foreach (Item item in items2)
        {
            items5.Add(item);
        }
        foreach (Item item in items1)
        {
            items5.Add(item);
        }
        foreach (Item item in items0)
        {
            items5.Add(item);
        }

        mItems = items5;
    }

    /// <summary>
    /// Matches on mID alone: a known ID gains one count with no re-sort, while a new ID is appended
    /// as a destiny-type Item and the list is re-sorted. Always returns true.
    /// </summary>
    public bool UpdateItems(int nID)
    {
        for(int i=0; i<mItems.Count; i++)
        {
            if(nID == mItems[i].mID)
            {
                mItems[i].mItemNum++;
                return true;
            }
        }
        Item item = new Item((int)ItemType.IT_Destiny, 1, nID);
        mItems.Add(item);
        SortItems();
        return true;
    }

    /// <summary>
    /// The page count is Count / 15 + 1, so 0 items give one page, 15 items give two with nothing
    /// on the second, and 16 give two.
    /// </summary>
    public void DisplayDestinyWindow()
    {
        mGameObjDict = new Dictionary<int, Dictionary<int, GameObject>>();

        int numberpage = mItems.Count / mMaxPerPage;
        // The paging controller is expected on the parent of spaces and receives the page count at
        // the end.
        MobUITauch touch = spaces.transform.parent.gameObject.GetComponent<MobUITauch>();
        int mspaceCount = 0;

        for(int i=0; i<=numberpage; i++)
        {
            mspaceCount++;
            if (!mSpaceOjbDict.ContainsKey(i))
            {
                Vector3 pos = new Vector3(mSpaceBeginPosX + i * mSpaceWidth, mSpacePosY, 0f);
                GameObject obj = Instantiate(spacesPrefab, pos, Quaternion.identity) as GameObject;
                Transform tf = obj.transform;
                tf.parent = spaces.transform;
                tf.localScale = new Vector3(1f, 1f, 1f);
                tf.localPosition = pos;
                obj.layer = 8;
                obj.name = "space" + i.ToString();
                mSpaceOjbDict[i] = obj;
            }

            Dictionary<int,GameObject> dic = new Dictionary<int,GameObject>();

            // Every click button on the page reports to this window; its parent's name "spaceN"
            // supplies the slot key.
            MobUIClickButton[] buttons = mSpaceOjbDict[i].GetComponentsInChildren<MobUIClickButton>();
            foreach (MobUIClickButton button in buttons)
            {
                button.mSendMessageObj = gameObject;
                // Slot keys must run from 0 to Count - 1, because the fill loop below looks up
                // mGameObjDict[i][j] for each j under Count.
                dic[int.Parse(button.transform.parent.name.Replace("space", string.Empty))] = button.transform.parent.gameObject;
            }
            mGameObjDict[i] = dic;
        }
        
        // Destroys cached pages beyond the needed count, starting from the highest index, so the
        // page dictionary keys stay contiguous from 0.
        if( mspaceCount < mSpaceOjbDict.Count)
        {
            for(int i=(mSpaceOjbDict.Count-1); i>=mspaceCount; i--)
            {
                Destroy(mSpaceOjbDict[i]);
                mSpaceOjbDict.Remove(i);
            }
        }


        for(int i=0; i<mGameObjDict.Count; i++)
        {
            for (int j = 0; j < mGameObjDict[i].Count; j++)
            {
                // Global item index for this slot, for example page 1 slot 3 gives 1 * 15 + 3 =
                // 18.
                int num = i * mMaxPerPage + j;
                UISprite[] sprites = mGameObjDict[i][j].GetComponentsInChildren<UISprite>();
                UILabel[] labels = mGameObjDict[i][j].GetComponentsInChildren<UILabel>();
                if(num< mItems.Count)
                {
                    TItem item = ItemTable.Instance.getItemInfo(mItems[num].mType, mItems[num].mID);
                    foreach(UISprite sprite in sprites)
                    {
                        sprite.enabled = true;
                        if(sprite.name == "pic")
                        {
                            DungeonIcon dungonIcon = sprite.gameObject.GetComponent<DungeonIcon>();
                            if(dungonIcon == null)
                            {
                                dungonIcon = sprite.gameObject.AddComponent<DungeonIcon>();
                            }

                            dungonIcon.icon = sprite;
                            // The tip key joins item type, ID and index with underscores; the
                            // "pic" click handler passes it to MobTipsUI.
                            dungonIcon.TableID = mItems[num].mType.ToString() + "_" + mItems[num].mID.ToString() + "_" + mItems[num].mItemIndex.ToString();
                            dungonIcon.TableType = DungeonIcon.enTableType.ett_item;

                            BoxCollider collider = sprite.GetComponent<BoxCollider>();
                            if (collider != null)
                            {
                                collider.enabled = true;
                            }
                            MobUIClickButton clickButton = sprite.gameObject.GetComponent<MobUIClickButton>();
                            string pic = item.mPicName;
                            // Picture names beginning "721" get a tint chosen by quality (5, 4, or
                            // any other), and other pictures stay white. The name must have at
                            // least three characters or Substring throws.
                            if (pic.Substring(0, 3) == "721")
                            {
                                clickButton.m_bWhiteColor = false;
                                if (item.mQuality == 5)
                                {
                                    clickButton.mOrgColor = new Color32(255, 181, 000, 240);
                                }
                                else if (item.mQuality == 4)
                                {
                                    clickButton.mOrgColor = new Color32(191, 57, 255, 240);
                                }
                                else
                                {
                                    clickButton.mOrgColor = new Color32(55, 121, 255, 240);
                                }
                            }
                            else
                            {
                                clickButton.m_bWhiteColor = true;
                                clickButton.mOrgColor = Color.white;
                            }
                        }
                        else if(sprite.name == "numbg")
                        {
                            // The count background shows only for stacks above one, matching the
                            // num label below.
                            if (mItems[num].mItemNum > 1)
                            {
                                sprite.enabled = true;
                            }
                            else
                            {
                                sprite.enabled = false;
                            }
                        }
                        else if(sprite.name == "effect")
                        {
                            sprite.enabled = true;
                        }
                    }
                    foreach (UILabel label in labels)
                    {
                        label.font = mFont;
                        if (label.name == "name")
                        {
                            // UIManager.mColorDict must hold a color tag for every quality shown,
                            // or the lookup throws.
                            label.text = UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]";
                            label.enabled = true;
                            label.MakePixelPerfect();
                        }
                        if (label.name == "num")
                        {
                            if (mItems[num].mItemNum > 1)
                            {
                                label.text = "[daeaee]" + mItems[num].mItemNum.ToString() + "[-]";
                                label.enabled = true;
                            }
                            else
                            {
                                label.enabled = false;
                            }
                        }
                    }

                }
                else
                {
                    // Empty slots keep their frame but lose the collider (so a click opens no
                    // tip), the atlas, the count, the effect and every label.
                    foreach (UISprite sprite in sprites)
                    {
                        sprite.enabled = true;
                        if (sprite.name == "pic")
                        {
                            BoxCollider collider = sprite.GetComponent<BoxCollider>();
                            if (collider != null)
                            {
                                collider.enabled = false;
                            }
                            sprite.atlas = null;
                        }
                        else if (sprite.name == "numbg")
                        {
                            sprite.enabled = false;
                        }
                        else if (sprite.name == "effect")
                        {
                            sprite.enabled = false;
                        }
                    }
                    foreach (UILabel label in labels)
                    {
                        label.enabled = false;
                    }
                }
            }
        }
        // Hands the page total to the paging controller and resets it to the first page.
        touch.PageCount = (numberpage + 1);
        touch.UpdateCurSlot(0, 0);
    }

    /// <summary>
    /// Shows every star whose number is at most num and hides the rest; with num = 3, stars 1 to 3
    /// are lit, and star 0 too if present.
    /// </summary>
    private void DisplayStar(int num)
    {
        foreach(int count in mStarsDict.Keys)
        {
            if(count<=num)
            {
                mStarsDict[count].enabled = true;
            }
            else
            {
                mStarsDict[count].enabled = false;
            }
        }
    }

    public void DisplayIBLabel()
    {
        if (mUsed != -1 && mTotalNum != -1)
        {
            DisplayIBLabel(mUsed, mTotalNum);
        }
    }
    /// <summary>
    /// Rebuilds the label from current account money plus the given counts, and caches the counts
    /// for the parameterless overload.
    /// </summary>
    public void DisplayIBLabel(int used, int totalnum)
    {
        mInfoLabel.text = "[ff7f32]钻石：" + GameClient.Instance.MyAccount.mGoldMoney.ToString() + "[-]\n[e5f3f2]金币：[-][ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString() + "[-]\n\n[e5f3f2]召唤 [-][ff7200]狮子座[-][ffd130] (" + used.ToString() + "/" + totalnum.ToString() + ")\n[-]";
        mUsed = used;
        mTotalNum = totalnum;
        mInfoLabel.enabled = true;
        // The paid button is hidden only when both the normal and the temporary VIP level are
        // below 4.
        if (GameClient.Instance.MyAccount.mVipLevel < 4 && GameClient.Instance.MyAccount.mTempVipLevel<4)
        {
            mIbBtn.transform.parent.gameObject.SetActiveRecursively(false);
            mInfoLabel.text += "[cd1926]VIP4级开放召唤功能";
            mNoticeTween.SetActiveRecursively(false);
        }
        else
        {
            mIbBtn.transform.parent.gameObject.SetActiveRecursively(true);
            // The notice tween starts only after an open and only when the used count is above
            // zero.
            if(mNeedNotice && mUsed>0)
            {
                mNoticeTween.SetActiveRecursively(true);
                TweenPosition effect = mNoticeTween.GetComponent<TweenPosition>();
                effect.Play(true);
            }
        }

        mInfoLabel.MakePixelPerfect();
    }

    public void DisplayNpcInfo()
    {
        // A numbered sprite name is set only for steps 1 to 6; mSteps outside 0..6 throws at the
        // array lookups below.
        if (mSteps > 0 && mSteps < 7)
        {
            mNpcImg.spriteName = mSteps.ToString();
            mNpcImg.enabled = true;
            mNpcImg.MakePixelPerfect();
        }
        DisplayIBLabel();
        DisplayStar(mSteps);
        mNpcLabel.text = mColor[mSteps] + mNames[mSteps] + "[-]\n[daeaee]费用：[-]";
        mNpcImg.spriteName = mNames[mSteps];
        mNpcImg.MakePixelPerfect();
        // The cost is wrapped in a red tag when account money is below mCostMoney and in a green
        // tag otherwise.
        if(GameClient.Instance.MyAccount.mMoney < mCostMoney)
        {
            mNpcLabel.text += "[cd1926]";
        }
        else
        {
            mNpcLabel.text += "[15f158]";
        }
        mNpcLabel.text += mCostMoney.ToString() + "[-]";
        mNpcLabel.enabled = true;
        mNpcLabel.MakePixelPerfect();
        mCostLabel.text = "[ff7200]200钻石[-][e5f3f2]/每次[-]";
        mCostLabel.enabled = true;
    }

    /// <summary>
    /// On OK it sends the paid request; when the checkbox was also ticked it switches off future
    /// confirmations and saves the config.
    /// </summary>
    public void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_UpgradeDestinyStep, 0, 0);
            if(isSelect)
            {
                ConfigManager.Instance.CheckUseIBCallDestiny = false;
                ConfigManager.Instance.SaveConfig();
            }
        }
    }
    public override void CloseWindow()
    {
        // Sends a pickup of all destiny with -1 as the target, then hides every slot sprite and
        // label before base cleanup.
        GameClient.Instance.pickupDestiny(-1, PickupDestinyOption.PDO_All);
        mBtnEffect.SetActiveRecursively(false);
        
        UISprite[] sprites = spaces.GetComponentsInChildren<UISprite>();
        foreach(UISprite sprite in sprites)
        {
            sprite.enabled = false;
        }

        UILabel[] labels = spaces.GetComponentsInChildren<UILabel>();
        foreach(UILabel label in labels)
        {
            label.enabled = false;
        }
        // Stops auto-compose so the shared singleton does not keep sending while the window is
        // closed.
        OneKeyBuyStar.Instance().Resum();
        base.CloseWindow();
    }

    public void Update()
    {
        OneKeyBuyStar.Instance().BuyStar();
    }
    /// <summary>
    /// Dispatches on the clicked child's name; names the branches do not list are ignored.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if(childObj.name == "closeBtn")
        {
            UIManager.Instance.OpenUi("MobDestinyBagUI", true);
        }
        else if(childObj.name == "onekeyStar")
        {
            // Blocks only when all three are below their thresholds, so VIP 4, temporary VIP 4 or
            // level 50 is enough.
            if (GameClient.Instance.MyAccount.mVipLevel < 4
                && GameClient.Instance.MyAccount.mLevel < 50
                && GameClient.Instance.MyAccount.mTempVipLevel<4)
            {
                MessageBoxManager.Instance.MessageLabel("需要VIP4或者50级以上才能使用");
                return;
            }

            // The first click starts auto-compose and sets the toggle, and the next click calls
            // Resum.
            if (!OneKeyBuyStar.Instance().mIsFifthStar)
            {
                if (OneKeyBuyStar.Instance().mToggle == 0)
                {
                    OneKeyBuyStar.Instance().mStartBuy = true;
                    OneKeyBuyStar.Instance().mToggle++;
                }
                else
                {
                    OneKeyBuyStar.Instance().Resum();
                }
            }
        }
        else if(childObj.name == "ibBtn")
        {
            // Shows a confirmation with a checkbox while the config flag is on, and otherwise
            // spends immediately.
            if (ConfigManager.Instance.CheckUseIBCallDestiny)
            {
                sMessageBoxInfo boxInfo = new sMessageBoxInfo();
                boxInfo.text = "您是否确定使用200点钻石召唤 狮子座?";
                boxInfo.type = MessageBoxType.MB_BothWithSel;
                boxInfo.callback = ProcessBoxCallBack;
                MessageBoxManager.Instance.MessageBox(boxInfo);
            }
            else
            {
                GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_UpgradeDestinyStep, 0, 0);
            }
        }
        else if(childObj.name == "npcBtn")
        {
            // A manual compose is refused while auto-compose runs or a request is already pending.
            if(OneKeyBuyStar.Instance().mStartBuy== false && UIManager.Instance.mCanGetDestiny)
            {
                UIManager.Instance.mCanGetDestiny = false;
                GameClient.Instance.composeDestiny();
            }
        }
        else if(childObj.name == "pic")
        {
            // Opens the item tip only if the tips window exists and the clicked picture carries a
            // DungeonIcon, which only filled slots have.
            UiBase wnd = UIManager.Instance.getwindowui("MobTipsUI");
            if(wnd!=null && childObj.GetComponent<DungeonIcon>() != null)
            {
                MobTipsUI ui = wnd as MobTipsUI;
                ui.TipType = MobTipsUI.enToolTipType.enTT_Item;
                ui.TipId = childObj.GetComponent<DungeonIcon>().TableID;
                ui.mTipItemRoom = MobTipsUI.ItemRoom.IR_DEST_UNGET;
                UIManager.Instance.OpenUi("MobTipsUI", true);
            }
        }
    }
}
