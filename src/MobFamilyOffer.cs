/*
 * Runs the family lottery window: three columns of rolling digits, a cooldown countdown with a
 * paid speed-up, and a result box. The public static fields hold lottery data together with Arrive
 * flags. Update polls these flags every frame, clears each one it handles, and redraws. Clicking
 * offer locks the window through mCanOffer, starts the three RollNum columns and sends
 * FamilyOffer. When the result flag arrives, each column is told where to stop. Once all three
 * report mEnding, matching digits are highlighted, the reward box is shown and the lock is
 * released.
 */
using System;
using UnityEngine;
using ObneTra;

public class MobFamilyOffer : UiBase
{

    // 抽奖局部数据
    public UILabel mTitleName;
    public UILabel mOfferName;
    public UILabel mRankName;
    public UILabel mExplainTxt;
    public UILabel mPersonalMax;
    public UILabel mPersonalRank;
    public UILabel mPersonalTotal;
    public UILabel mRemain;
    public UILabel mLuckNum;
    public UILabel mReardTxt;
    public UILabel mRemainTime;

    public UILabel mTxt1;
    public UILabel mTxt2;
    public UILabel mTxt3;

    public UIGrid mRollFirstGrid;
    public UIGrid mRollSecondGrid;
    public UIGrid mRollThirdGrid;

    public UISprite mSelNumFirst;
    public UISprite mSelNumSecond;
    public UISprite mSelNumThird;

    public GameObject mNumTemplate;

    /// <summary>
    /// One message box description is reused for both the speed-up prompt and the result box, and
    /// it is overwritten before each show.
    /// </summary>
    sMessageBoxInfo mBoxInfo = new sMessageBoxInfo();
    /// <summary>
    /// The three result digits, one per column; each is looked up as a child name in its grid, so
    /// it must be 0 to 9 to be found.
    /// </summary>
    static public int mNum1 = 0;
    static public int mNum2 = 0;
    static public int mNum3 = 0;

    public struct COfferBaseData
    {
        public int sOfferNum;		// 本周剩余抽奖次数
        public int sVIPOfferLimit;  // VIP抽奖总次数
        public int sSingleMax;		// 单次最大抽奖
        public int sPlayerFav;		// 个人国王好感度
        public int sFavRank;		// 个人好感度排名
        public long sCD;			// 倒计时
        public int sCanOffer;       // 玩家积分是否超出了军团的总积分
        public int sLuckNum;		// 幸运数字
        public int sRewardSilver;	// 抽奖奖励-金币
        public int sRewardCredit;	// 抽奖奖励-声望
    }

    /// <summary>
    /// Being static, this data is shared by every instance and survives the window closing.
    /// </summary>
    static public COfferBaseData mBaseData = new COfferBaseData();
    static public bool mBaseInfoArrive = false;
    static public bool mTimeInfoArrive = false;
    static public long mQueryTime = 0;
    static public long mJoinSettledQueryTime = 0;
    /// <summary>
    /// Any value of zero or more makes an offer click send the request without starting the rolls.
    /// </summary>
    static public long mOfferLimitTime = -1;
    /// <summary>
    /// DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole local
    /// seconds.
    /// </summary>
    static public long GetSystemSeconds
    {
        get { return System.DateTime.Now.Ticks / 10000000; }
    }
    static public long mSettledTime = 0;
    static public bool mJoinSettledTimeArrive = false;
    static public bool mAcceleratePriceArrive = false;
    static public bool mOfferResultArrive = false;
    static public bool mWeekSettleResultArrive = false;
    static public string mWeekSettleResult = String.Empty;
    static public int mAcceleratePrice = -1;
    /// <summary>
    /// False while the columns are rolling; this blocks base-data redraws, the rank button and new
    /// offers.
    /// </summary>
    static public bool mCanOffer = true;

    // 抽奖结果数据
    static public int mUltimate = 0;
    static public int mOriginalSum = 0;
    static public int mOfferFactor = 0;
    static public int mSilver = 0;
    static public int mCredit = 0;
    static public bool mOfferStateArrive = false;

    /// <summary>
    /// Digits of the lucky number with the ones digit first: index 0 holds the ones digit and index
    /// 2 the hundreds digit. They stay -1 until DisplayBaseData fills them.
    /// </summary>
    static public int[] mSingleLuckNum = new int[3] {-1,-1,-1};
    static public bool mOpenOfferUI = false;

    void Awake()
    {
        // font
        mFont = UIManager.Instance.MyFont;
        // Every label gets the shared font.
        UILabel[] allLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel ul in allLabels)
        {
            ul.font = mFont;
        }

        // numgrid
        for (int i = 0; i != 11; i++)
        {
            // Each column gets eleven children named 0 to 10; child 10 is labelled 0 again, so the
            // strip reads 0 to 9 and then 0. A result digit d is later found through the child
            // named d.
            GameObject goFirstGrid = mRollFirstGrid.AddChildFromTemplate(mNumTemplate, i.ToString(), false);
            GameObject goSecondGrid = mRollSecondGrid.AddChildFromTemplate(mNumTemplate, i.ToString(), false);
            GameObject goThirdGrid = mRollThirdGrid.AddChildFromTemplate(mNumTemplate, i.ToString(), false);

            goFirstGrid.GetComponentInChildren<UILabel>().text = (i >= 10) ? (i - 10).ToString() : i.ToString();
            goSecondGrid.GetComponentInChildren<UILabel>().text = (i >= 10) ? (i - 10).ToString() : i.ToString();
            goThirdGrid.GetComponentInChildren<UILabel>().text = (i >= 10) ? (i - 10).ToString() : i.ToString();
        }
        mRollFirstGrid.Reposition();
        mRollSecondGrid.Reposition();
        mRollThirdGrid.Reposition();
        // The template is hidden once the clones exist.
        mNumTemplate.SetActiveRecursively(false);

        // static info
        mTitleName.text = "军团抽奖";
        mRankName.text = "查看排名";
        mExplainTxt.text = "每周一00:00点系统重置抽奖次数并根据当前抽奖排名军团好感及单次最高点数前三名发奖";
        mTxt1.text = "为国王献上贡品,获得国王好感";
        mTxt2.text = "国王每周公布一组幸运数字\n当抽奖数字与幸运数字相同\n抽奖奖励加成：[FF7200]600%[-]";
        mTxt3.text = "★当抽奖两个数字相同 奖励加成：[FF7200]200%[-]\n★当抽奖三个数字相同 奖励加成：[FF7200]400%[-]\n满足任一条件可获得额外奖励";

        // whole info
        mRemain.text = "您本周剩余抽奖次数：" + mBaseData.sOfferNum.ToString() + "/" + mBaseData.sVIPOfferLimit.ToString();
        // These labels show whatever static data is held at this point, which may be left over
        // from an earlier opening.
        mPersonalMax.text = "单次最高好感度：" + mBaseData.sSingleMax.ToString();
        mPersonalTotal.text = "个人国王好感度：" + mBaseData.sPlayerFav.ToString();
        mPersonalRank.text = "个人好感度排名：" + mBaseData.sFavRank.ToString();
        // The hundreds digit is printed first; before any data arrives, the label shows -1 three
        // times.
        mLuckNum.text = "幸运数字 [15f158]" + mSingleLuckNum[2].ToString() + "， " + mSingleLuckNum[1].ToString() + "， " + mSingleLuckNum[0].ToString() + "[-]";

        // button
        mOfferName.text = "抽奖";
        mRemainTime.text = string.Empty;

        // The columns stay still until an offer click enables them.
        mRollFirstGrid.GetComponent<RollNum>().enabled = false;
        mRollSecondGrid.GetComponent<RollNum>().enabled = false;
        mRollThirdGrid.GetComponent<RollNum>().enabled = false;

        mSelNumFirst.enabled = false;
        mSelNumSecond.enabled = false;
        mSelNumThird.enabled = false;

    }

    void Start()
    {

    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        // The countdown, speed-up and result flags are cleared on open. mBaseInfoArrive is not
        // cleared, so base data that arrived while the window was closed is still shown.
        mTimeInfoArrive = false;
        mAcceleratePriceArrive = false;
        mOfferResultArrive = false;
    }

    void DisplayBaseData()
    {
        // A negative cooldown means there is no countdown, so the button label is reset.
        if (mBaseData.sCD < 0)
        {
            mOfferName.text = "抽奖";
            mRemainTime.text = string.Empty;
        }

        mRemain.text = "您本周剩余抽奖次数：[DA70D6]" + mBaseData.sOfferNum.ToString() + "/" + mBaseData.sVIPOfferLimit.ToString() + "[-]";
        mPersonalMax.text = "单次最高好感度：[15f158]" + mBaseData.sSingleMax.ToString() + "[-]";
        mPersonalTotal.text = "个人国王好感度：[15f158]" + mBaseData.sPlayerFav.ToString() + "[-]";
        mPersonalRank.text = "个人好感度排名：[15f158]" + mBaseData.sFavRank.ToString() + "[-]";


        // Splits the lucky number into decimal digits and pads with zeros to three. For 57, index
        // 0 gets 7 and index 1 gets 5, then index 2 is set to 0, so the label reads 0, 5, 7. For
        // zero, the loop does not run and all three entries are padded with 0.
        int temp = mBaseData.sLuckNum;
        int bitNum = 0;
        while (temp != 0)
        {
            mSingleLuckNum[bitNum] = temp % 10;
            ++bitNum;
            temp /= 10;
        }
        // 不是三位数就补0
        int num = bitNum;
        for (int i = 0; i < 3 - bitNum; ++i)
        {
            mSingleLuckNum[num++] = 0;
        }

        mLuckNum.text = "幸运数字 [87CEEB]" + mSingleLuckNum[2].ToString() + "， " +
                                               mSingleLuckNum[1].ToString() + "， " +
                                               mSingleLuckNum[0].ToString() + "[-]";
        mReardTxt.text = "本次抽奖奖励：[ffff00]" + mBaseData.sRewardSilver.ToString() + "金币 " + 
                           mBaseData.sRewardCredit.ToString() + "声望[-]";
    }

    void Update()
    {
        // base data
        if (mBaseInfoArrive)
        {
            // Each flag is cleared as it is handled, so one arrival is processed once.
            mBaseInfoArrive = false;

            // New base data restarts the countdown from the current query time and cooldown.
            mTimeInfoArrive = true;

            // 如果在抽奖过程中收到消息，不刷新界面
            if (mCanOffer)
            {
                DisplayBaseData();
            }
            // With no offers left, the cooldown is set to -1 so the countdown below ends at once.
            if (mBaseData.sOfferNum <= 0)
            {
                mBaseData.sCD = -1;
            }
        }

        // count down
        if (mTimeInfoArrive)
        {
            // Remaining seconds are query time plus cooldown minus now; a query at 1000 with a
            // cooldown of 300, checked at 1250, leaves 50. Once this goes negative, sCD becomes 0
            // and the button returns to the offer label; otherwise it shows the speed-up label
            // with the time. The check repeats every frame while mTimeInfoArrive stays true.
            long leftTime = mQueryTime + mBaseData.sCD - GetSystemSeconds;
            if (leftTime < 0)
            {
                mBaseData.sCD = 0;

                mOfferName.text = "抽奖";
                mRemainTime.text = string.Empty;
            }
            else
            {
                mOfferName.text = "加速";
                mRemainTime.text = UIManager.Instance.GetCountDownTime((int)leftTime, true) + "[-]";
            }
        }

        // accelerate
        if (mAcceleratePriceArrive)
        {
            mAcceleratePriceArrive = false;

            // Confirming calls AccelerateCallBack, which sends FamilyAccelerateOffer(0); the offer
            // click itself sends 1 while a cooldown runs.
            mBoxInfo.btnText = "确定";
            mBoxInfo.anotherBtnText = "取消";

            mBoxInfo.text = "本次刷新花费[f08519]" + mAcceleratePrice.ToString() + "钻石[-]";
            mBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
            mBoxInfo.callback = AccelerateCallBack;
            mBoxInfo.TextLineWidth = 250;
            MessageBoxManager.Instance.MessageBox(mBoxInfo);
        }

        // offer result
        if (mOfferResultArrive)
        {
            mOfferResultArrive = false;

            if (mBaseData.sOfferNum <= 0)
            {
                mBaseData.sCD = -1;
            }

            // roll
            mRollFirstGrid.GetComponent<RollNum>().mInfoArrive = true;
            // Each column is flagged that its digit is known and told where to stop. The first
            // argument grows by 0.2 per unit of digit value and by 0.6 per column, so digit 5
            // gives 3.0, 3.6 and 4.2 across the three columns.
            mRollFirstGrid.GetComponent<RollNum>().controlRoll(mNum1 * 0.2f + 2, mNum1);
            mRollSecondGrid.GetComponent<RollNum>().mInfoArrive = true;
            mRollSecondGrid.GetComponent<RollNum>().controlRoll(mNum2 * 0.2f + 2.6f, mNum2);
            mRollThirdGrid.GetComponent<RollNum>().mInfoArrive = true;
            mRollThirdGrid.GetComponent<RollNum>().controlRoll(mNum3 * 0.2f + 3.2f, mNum3);
        }

        // after offer action
        if (mRollFirstGrid.GetComponent<RollNum>().mEnding && mRollSecondGrid.GetComponent<RollNum>().mEnding && mRollThirdGrid.GetComponent<RollNum>().mEnding)
        {
            // 当两个或三个相同时，除了滚动到的数字突出来，选中框也要显示
            if (mNum1 == mNum2 && mNum1 == mNum3)
            {
                mSelNumFirst.enabled = true;
                mSelNumSecond.enabled = true;
                mSelNumThird.enabled = true;
                mRollFirstGrid.transform.FindChild(mNum1.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollSecondGrid.transform.FindChild(mNum2.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollThirdGrid.transform.FindChild(mNum3.ToString()).GetComponent<TweenScale>().enabled = true;
            }
            else if (mNum1 == mNum2 && mNum1 != mNum3)
            {
                // The pair checks cover first with second and first with third; the
                // second-with-third branch is reached only when the first digit matches neither.
                mSelNumFirst.enabled = true;
                mSelNumSecond.enabled = true;
                mRollFirstGrid.transform.FindChild(mNum1.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollSecondGrid.transform.FindChild(mNum2.ToString()).GetComponent<TweenScale>().enabled = true;
            }
            else if (mNum1 != mNum2 && mNum1 == mNum3)
            {
                mSelNumFirst.enabled = true;
                mSelNumThird.enabled = true;
                mRollFirstGrid.transform.FindChild(mNum1.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollThirdGrid.transform.FindChild(mNum3.ToString()).GetComponent<TweenScale>().enabled = true;
            }
            else if (mNum2 == mNum3)
            {
                mSelNumSecond.enabled = true;
                mSelNumThird.enabled = true;
                mRollSecondGrid.transform.FindChild(mNum2.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollThirdGrid.transform.FindChild(mNum3.ToString()).GetComponent<TweenScale>().enabled = true;
            }

            // The first column is compared with the hundreds digit, matching the order of the
            // label; this can re-enable highlights already set above.
            if (mNum1 == mSingleLuckNum[2] && mNum2 == mSingleLuckNum[1] && mNum3 == mSingleLuckNum[0])
            {
                mSelNumFirst.enabled = true;
                mSelNumSecond.enabled = true;
                mSelNumThird.enabled = true;
                mRollFirstGrid.transform.FindChild(mNum1.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollSecondGrid.transform.FindChild(mNum2.ToString()).GetComponent<TweenScale>().enabled = true;
                mRollThirdGrid.transform.FindChild(mNum3.ToString()).GetComponent<TweenScale>().enabled = true;
            }

            // Resetting mEnding keeps this block from running again on the next frame.
            mRollFirstGrid.GetComponent<RollNum>().mEnding = false;
            mRollSecondGrid.GetComponent<RollNum>().mEnding = false;
            mRollThirdGrid.GetComponent<RollNum>().mEnding = false;

            // show result message box
            string rewardSilver = "金币:[ffff00]" + mSilver.ToString() + "[-]";
            // The box shows mUltimate, then mOriginalSum times mOfferFactor, then the silver and
            // credit rewards, all read from the statics.
            string rewardCredit = "声望:[ffff00]" + mCredit.ToString() + "[-]";
            mBoxInfo.btnText = "确定";
            mBoxInfo.text = "本次抽奖获得国王好感:\n[00ff00]" +
                mUltimate.ToString() + "(" + mOriginalSum.ToString() +
                "X" + mOfferFactor.ToString() + ")[-]" + "\n\t奖励\n" 
                + rewardSilver + "\n" + rewardCredit;
            mBoxInfo.type = MessageBoxType.MB_OkWithoutSel;
            mBoxInfo.callback = OfferResultCallBack;
            mBoxInfo.TextLineWidth = 250;
            MessageBoxManager.Instance.MessageBox(mBoxInfo);

            // refresh
            mCanOffer = true;
            // After the lock is released and the columns are disabled, DisplayBaseData redraws,
            // covering base data that arrived mid-roll and was skipped.
            mRollFirstGrid.GetComponent<RollNum>().enabled = false;
            mRollSecondGrid.GetComponent<RollNum>().enabled = false;
            mRollThirdGrid.GetComponent<RollNum>().enabled = false;
            DisplayBaseData();
        }
    }

    void OfferResultCallBack(bool isok, bool bsel)
    {
        if (isok)
        {
            // On confirm, the three highlighted digit children stop tweening and get back a scale
            // of 75, found by the same digit names; the box is then closed by name.
            Transform ts = mRollFirstGrid.transform.FindChild(mNum1.ToString());
            ts.GetComponent<TweenScale>().enabled = false;
            ts.transform.localScale = new Vector3(75, 75, 1);

            Transform ts1 = mRollSecondGrid.transform.FindChild(mNum2.ToString());
            ts1.GetComponent<TweenScale>().enabled = false;
            ts1.transform.localScale = new Vector3(75, 75, 1);

            Transform ts2 = mRollThirdGrid.transform.FindChild(mNum3.ToString());
            ts2.GetComponent<TweenScale>().enabled = false;
            ts2.transform.localScale = new Vector3(75, 75, 1);

            UIManager.Instance.CloseUi("MobMessageBoxUI");
        }
    }

    void AccelerateCallBack(bool isok, bool bsel)
    {
        if (isok)
        {
            GameClient.Instance.FamilyAccelerateOffer(0);
        }
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        // Dispatches on the clicked child's exact name.
        switch(obj.name)
        {
            case "close":
                UIManager.Instance.CloseUi(this.name);
                break;
            case "rank_btn":
                // The rank list opens only while no roll is running.
                if (mCanOffer)
                {
                    UIManager.Instance.OpenUi("MobFamilyOfferRank", true);
                }
                break;
            case "offer":
                // A cooldown at or below zero allows an offer; a positive cooldown makes the click
                // ask for a speed-up instead.
                if (mBaseData.sCD <= 0)
                {
                    // 在军团内才能抽奖
                    if (!string.IsNullOrEmpty(GameClient.Instance.MyPlayer.mFamilyName))
                    {
                        // 不能抽奖的情况
                        if ( mBaseData.sOfferNum <= 0 || mOfferLimitTime >= 0 || mBaseData.sCanOffer == 0)
                        {
                            // In the blocked cases the request is still sent, but the columns are
                            // neither started nor locked.
                            GameClient.Instance.FamilyOffer();
                        }
                        else
                        {
                            // Ignored while a roll is already running.
                            if (mCanOffer)
                            {
                                mSelNumFirst.enabled = false;
                                mSelNumSecond.enabled = false;
                                mSelNumThird.enabled = false;

                                mCanOffer = false;
                                
                                RollNum RollFirstNum = mRollFirstGrid.GetComponent<RollNum>();
                                // Each column's state is reset with resumeData before it is
                                // enabled, and the request is sent after all three columns are
                                // started.
                                RollFirstNum.resumeData();
                                RollFirstNum.enabled = true;

                                RollNum RollSecondNum = mRollSecondGrid.GetComponent<RollNum>();
                                RollSecondNum.resumeData();
                                RollSecondNum.enabled = true;

                                RollNum RollThirdNum = mRollThirdGrid.GetComponent<RollNum>();
                                RollThirdNum.resumeData();
                                RollThirdNum.enabled = true;

                                GameClient.Instance.FamilyOffer();
                            }
                        }
                    }
                }
                else
                {
                    GameClient.Instance.FamilyAccelerateOffer(1);
                }
                break;
        }
    }
}
