/*
 * Shows a timed practice session: gained experience and a countdown, fed by PracticeInfo from the
 * game client. OpenWindow clears the experience total and applies the client's stored info.
 * FixedUpdate ticks the countdown once per second and closes the window on a left click, and the
 * speed-up button spends currency through the client while buy counts remain.
 */
using UnityEngine;

using ObneTra;

public class MobXiuXingUI : UiBase {
	
	public UILabel labelCost;
	public UILabel	labelExp;
	public UILabel	labelCount;
	public GameObject mNoticeTween;
	
	int leftcnt = 0;
	int lefttm = 0;
	float deltatm = 0.0f;
	
	public int mExpNumber = 0;
	
	public int	mBuyPracticeCost = 0;
	public int	mBuyExpNumber = 0;
	int			mBuyTimeLeft = 0;
	int			mBuyTimeTotal = 0;
		
	public bool mNeedNotice = false;
	
	void Awake()
	{
		mFont = ObneTra.UIManager.Instance.MyFont;
		
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		
		foreach(UILabel label in labels)
		{
			label.font = mFont;
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	public override void OpenWindow ()
	{
		mExpNumber = 0;
		
		base.OpenWindow ();
		
		mNeedNotice = true;
		
		if(GameClient.Instance.mPracticeInfo != null)
		{
			OnPraticeInfo(GameClient.Instance.mPracticeInfo);
		}
	}
	
	public void OnPraticeInfo(PracticeInfo info)
	{
		// Adds to the running total, which only OpenWindow resets.
		mExpNumber += info.mExp;
		
		lefttm = info.mTimeLeft;
		
		mBuyTimeLeft = info.mBuyNumLeft;
		mBuyTimeTotal = info.mBuyNumTotal;
		
		labelCount.text = "[e5f3f2]打坐剩余时间:[-]" + (ObneTra.UIManager.Instance.GetCountDownTime(info.mTimeLeft,false));
		
		labelExp.text = "[e5f3f2]获得经验:[-][ffd130]" + mExpNumber.ToString();
		
		// Remaining buys; the speed-up button needs at least one.
		leftcnt = info.mBuyNumLeft;
	}
	
	public void DisplayCostGoldMoney()
	{
	}
	
	void FixedUpdate()
	{
		deltatm += Time.deltaTime;
		// Counts one second per tick and keeps any leftover time; stops at zero.
		if(deltatm > 1.0f && lefttm > 0)
		{
			lefttm --;
			deltatm -= 1.0f;
			labelCount.text = "[e5f3f2]打坐剩余时间:[-]" + (ObneTra.UIManager.Instance.GetCountDownTime(lefttm,false));
		}
		
		// Any left click closes the window.
		if(Input.GetMouseButtonDown(0))
		{
			UIManager.Instance.CloseUi(name);	
		}
	}
	
	public void AddExp(int val)
	{
		mExpNumber += val;
		
		labelExp.text = "[e5f3f2]获得经验:[-][ffd130]" + mExpNumber.ToString();
	}
	
	void OnGetChildrenMessage(GameObject obj)
	{
		switch(obj.name)
		{
		case "btnspeed":
		{
			if(leftcnt <= 0)
			{
				MessageBoxManager.Instance.MessageLabel("没有剩余加速次数了！");
			}
			else
			{
				//NOTE： 加速花费钻石
				GameClient.Instance.useGoldMoney(ObneTra.UseGoldMoneyTarget.UGMT_BuyPractice,0,0);
			}
			break;
		}
		case "close":
			UIManager.Instance.CloseUi(name);
			break;
		}
	}
}
