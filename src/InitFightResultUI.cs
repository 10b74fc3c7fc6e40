/*
 * Shows the outcome of a dungeon fight: three reward totals that count up from zero, and up to
 * five reward item slots. OpenWindow reads the result from MessageBoxManager, resets the counters
 * and fills the slots. While the window is visible, Update waits 20 frames and then moves each
 * counter one step toward its total every frame. OnGetChildrenMessage handles the ok and replay
 * buttons and updates flags on MessageBoxManager.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitFightResultUI : UiBase {

	public GameObject mAward0;
	public GameObject mAward1;
	public GameObject mAward2;
	public GameObject mItem0;
	public GameObject mItem1;
	public GameObject mItem2;
	public GameObject mItem3;
	public GameObject mItem4;

	/// <summary>
	/// Item slots in display order, filled in Awake; OpenWindow writes rewards into them by index.
	/// </summary>
	private List<GameObject> mItems = new List<GameObject> ();
	private UILabel mExpLabel;
	private UILabel mSilverLabel;
	private UILabel mSophisticateLabel;

	/// <summary>
	/// True while the counters are still animating; Update clears it once all three counters reach
	/// their totals.
	/// </summary>
	private bool mBeginAdd = false;
	private int mExpNum = 0;
	private int mExpTempNum = 0;
	private int mSilverNum = 0;
	private int mSilverTempNum = 0;
	private int mSophNum = 0;
	private int mSophTempNum = 0;
	/// <summary>
	/// Visible frames counted since opening; the count-up starts once this reaches 20.
	/// </summary>
	private int mStartFrame = 0;

	private void Awake() {
		mFont = ObneTra.UIManager.Instance.MyFont;

		// Every child label starts hidden and scaled to 12; OpenWindow enables the labels it uses.
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels) {
			label.font = mFont;
			label.transform.localScale = new Vector3(12f, 12f, 1f);
			label.enabled = false;
		}
		mExpLabel = mAward0.GetComponentInChildren<UILabel>();
		mSilverLabel = mAward1.GetComponentInChildren<UILabel>();
		mSophisticateLabel = mAward2.GetComponentInChildren<UILabel>();

		mItems.Add (mItem0);
		mItems.Add (mItem1);
		mItems.Add (mItem2);
		mItems.Add (mItem3);
		mItems.Add (mItem4);

		MessageBoxManager.Instance.mFightResultUi = this;
	}

	public override void OpenWindow() {
		base.OpenWindow();

		mExpNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardExperience;
		mExpTempNum = 0;

		mSilverNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardMoney;
		mSilverTempNum = 0;

		mSophNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardSophisticate;
		mSophTempNum = 0;

		// Each counter starts at +0 inside a colour tag closed by [-], and Update rewrites the
		// same format.
		mExpLabel.text = "[32CD32]+0[-]";
		mSilverLabel.text = "[32CD32]+0[-]";
		mSophisticateLabel.text = "[32CD32]+0[-]";

		mExpLabel.enabled = true;
		mSilverLabel.enabled = true;
		mSophisticateLabel.enabled = true;

		mBeginAdd = true;

		mStartFrame = 0;

		int pos = 0;
		// Rewards whose item info is not found are skipped without using a slot, so the shown
		// rewards fill the slots from slot 0 upward; the slot list holds five.
		foreach (DungeonRewardItem item in MessageBoxManager.Instance.mDungeonFightResult.mItems) {
			TItem itemInfo = ItemTable.Instance.getItemInfo(item.mType, item.mID);
			if(itemInfo == null){
				continue;
			}
			UILabel label = mItems[pos].GetComponentInChildren<UILabel>();
			UISprite sprite = mItems[pos].GetComponentInChildren<UISprite>();
			sprite.atlas = LoadData.Instance.GetAtlasByName(itemInfo.mPicAtlas);
			sprite.spriteName = itemInfo.mPicName;
			label.text = "[000000]+" + item.mNum + "[-]";
			sprite.enabled = true;
			label.enabled = true;
			pos += 1;
		}

		// Slots left over after the rewards are hidden, so nothing from an earlier opening stays
		// on screen.
		for (; pos < mItems.Count; pos++) {
			UILabel label = mItems[pos].GetComponentInChildren<UILabel>();
			UISprite sprite = mItems[pos].GetComponentInChildren<UISprite>();
			sprite.enabled = false;
			label.enabled = false;
		}
	}

	private void Update() {
		if (ObneTra.UIManager.Instance.isVisible(this.name))
		{
			// Until the 20th visible frame, each frame only advances this counter.
			if (mStartFrame < 20) {
				mStartFrame += 1;
				return;
			}
			if (mBeginAdd) {
				// When all three counters already match their totals the flag is cleared, but this
				// frame still runs the clamped steps, which leave the values unchanged.
				if (mExpNum == mExpTempNum
				    && mSilverNum == mSilverTempNum
				    && mSophNum == mSophTempNum) {
					mBeginAdd = false;
				}

				// The step is one twentieth of the total when the total exceeds 20, and 1
				// otherwise; each sum is then clamped to its total. For example, 250 experience
				// steps by 12 (12, 24, … 240), and the 21st step reaches 252 and clamps to 250. A
				// total of 0 steps to 1 and clamps back to 0.
				int expAddNum = 1;
				if (mExpNum > 0 && mExpNum < 20) {
					expAddNum = 1;
				} else if (mExpNum > 20) {
					expAddNum = (int)(mExpNum / 20);
				}
				mExpTempNum += expAddNum;
				if(mExpTempNum >= mExpNum)
				{
					mExpTempNum = mExpNum;
				}
				mExpLabel.text = "[32CD32]+" + mExpTempNum + "[-]";
				
				
				// Silver and sophisticate follow the same step-and-clamp rule as experience.
				int silverAddNum = 1;
				if (mSilverNum > 0 && mSilverNum < 20) {
					silverAddNum = 1;
				} else if (mSilverNum > 20) {
					silverAddNum = (int)(mSilverNum / 20);
				}
				mSilverTempNum += silverAddNum;
				if(mSilverTempNum >= mSilverNum)
				{
					mSilverTempNum = mSilverNum;
				}
				mSilverLabel.text = "[32CD32]+" + mSilverTempNum + "[-]";
				
				int sopAddNum = 1;
				if (mSophNum > 0 && mSophNum < 20) {
					sopAddNum = 1;
				} else if (mSophNum > 20) {
					sopAddNum = (int)(mSophNum / 20);
				}
				mSophTempNum += sopAddNum;
				if(mSophTempNum >= mSophNum)
				{
					mSophTempNum = mSophNum;
				}
				mSophisticateLabel.text = "[32CD32]+" + mSophTempNum + "[-]";
			}
		}
	}
   
    public void OnGetChildrenMessage(GameObject childObj) {
        // The ok button closes the window and clears mShowFightResult; after the last fight it
        // also opens FightOverUI and resets mIsLastFight.
        if (childObj.name == "okBtn") {
            ObneTra.UIManager.Instance.CloseUi(this.name);

            MessageBoxManager.Instance.mShowFightResult = false;
            if (MessageBoxManager.Instance.mIsLastFight == true) {
                ObneTra.UIManager.Instance.OpenUi("FightOverUI", true);
                MessageBoxManager.Instance.mIsLastFight = false;
            }
        }
		else if (childObj.name == "replayBtn") {
			// Replay restarts the fight render and clears mShowedFightResult before closing this
			// window.
			GameClient.Instance.MyDungeon.m_FightRender.AgainPlayFight();
			MessageBoxManager.Instance.mShowedFightResult = false;
			ObneTra.UIManager.Instance.CloseUi(this.name);
		}
    }
}
