/*
 * Shows two sliding info panels for fight units, one entering from the left screen edge and one
 * from the right, each with name, level, hp, qi, skill text and a job icon. Awake finds both
 * panels and their labels and sprites by child name and places them off screen. Show fills a panel
 * through SetValue and starts its enter state, and Update then moves each side through enter, show
 * and exit on its own. UpdateHp and UpdateMp refresh a panel only for the unit index Show
 * recorded, and CloseWindow returns both panels off screen and clears that index.
 */
using System;
using UnityEngine;
using ObneTra;

public class InitMobFightTips : UiBase
{
	/// <summary>
	/// Off-screen and on-screen positions of each panel, computed once in Awake; the enter and exit
	/// states move a panel between them.
	/// </summary>
	private Vector3 mVecLeftStartPos;
	private Vector3 mVecLeftEndPos;
	private Vector3 mVecRightStartPos;
	private Vector3 mVecRightEndPos;

	/// <summary>
	/// Per-side state: none is idle, enter slides in, show holds while the timer counts, and exit
	/// slides out.
	/// </summary>
	private eMoveState mLeftState = eMoveState.none;
	private eMoveState mRightState = eMoveState.none;
	private enum eMoveState
	{
		none,
		enter,
		show,
		exit,
	}
	/// <summary>
	/// Frames a side has spent in the show state; Update switches to exit once the count passes
	/// 600.
	/// </summary>
	private int mnLeftTime = 0;
	private int mnRightTime = 0;

	/// <summary>
	/// Layer of the unit on show per side; Show accepts a new unit when this is 0 or the new layer
	/// is 1 or 2 below it.
	/// </summary>
	private int mCurLeftLayer;
	private int mCurRightLayer;
	/// <summary>
	/// Index of the unit a side panel shows, or -1 for none; UpdateHp and UpdateMp change labels
	/// only when the caller's index matches.
	/// </summary>
	private int mCurLeftIndex = -1;
	private int mCurRightIndex = -1;

	/// <summary>
	/// Label and sprite references of one panel, filled by InitObj from children named name, lvl,
	/// life, qi, skill and icon.
	/// </summary>
	class sLabelTipsInfo
	{
		public GameObject father;
		public UISprite icon;
		public UILabel name;
		public UILabel lvl;
		public UILabel life;
		public UILabel qi;
		public UILabel skill;
	}
	private sLabelTipsInfo mLeftTips;
	private sLabelTipsInfo mRightTips;

	private UISprite mLeftBg;
	private UISprite mRightBg;

	void Awake()
	{
		mLeftTips = new sLabelTipsInfo();
		mRightTips = new sLabelTipsInfo();
		Transform[] TransformChildren =gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform tr in TransformChildren)
		{
			if(tr.name == "tips_l")
			{
				InitObj(mLeftTips, tr.gameObject);

				// Left panel starts 350 units past the left edge and 10 below the top;
				// Vector3.left is (-1,0,0), so subtracting 360 of it puts the end 360 to the
				// right. With screenWidth 960, x runs from -830 to -470.
				tr.transform.localPosition = new Vector3(-Global.screenWidth/2f -350, Global.screenHeight/2f -10, 0);
				mVecLeftStartPos = tr.transform.localPosition;
				mVecLeftEndPos = mVecLeftStartPos - Vector3.left*360.0f;
			}
			else if(tr.name == "tips_r")
			{
				InitObj(mRightTips, tr.gameObject);

				// Right panel starts 100 past the right edge and ends 360 to the left; with
				// screenWidth 960, x runs from 580 to 220.
				tr.transform.localPosition = new Vector3(Global.screenWidth/2f +100, Global.screenHeight/2f -10, 0);
				mVecRightStartPos = tr.transform.localPosition;
				mVecRightEndPos = mVecRightStartPos + Vector3.left*360.0f;
			}
		}

		// Backgrounds are told apart by their direct parent's name, so a bg sprite nested deeper
		// under a panel is not picked up.
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();	
		foreach(UISprite t in sprites)
		{
			if(t.name == "bg")
			{
				if(t.transform.parent.name == "tips_l")
				{
					mLeftBg = t;
				}
				else if(t.transform.parent.name == "tips_r")
				{
					mRightBg = t;
				}
			}
		}
	}

	private void InitObj(sLabelTipsInfo info, GameObject obj)
	{
		info.father = obj;
		UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
		foreach(UILabel l in labels)
		{
			// Every label in the panel gets the shared UI font, including labels not matched
			// below.
			l.font = UIManager.Instance.MyFont;
			switch(l.name)
			{
				case "name":
					info.name = l;
					break;
				case "lvl":
					info.lvl = l;
					break;
				case "life":
					info.life = l;
					break;
				case "qi":
					info.qi = l;
					break;
				case "skill":
					info.skill = l;
					break;
			}
		}
		
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
		foreach(UISprite t in sprites)
		{
			if(t.name == "icon")
			{
				info.icon = t;
			}
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

		// Hands this instance to the dungeon's fight renderer each time the window opens.
		GameClient.Instance.MyDungeon.m_FightRender.m_MobFightTips = this;
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		// Resetting positions, states and indices makes a reopened window start with both panels
		// hidden and no unit bound.
		mLeftTips.father.transform.localPosition = mVecLeftStartPos;
		mRightTips.father.transform.localPosition = mVecRightStartPos;

		mLeftState = eMoveState.none;
		mRightState = eMoveState.none;

		mCurLeftIndex = -1;
		mCurRightIndex = -1;
	}

	private void SetValue(sLabelTipsInfo tips, sTipInfo info, bool left)
	{
		tips.name.text = info.mName;
		tips.lvl.text = "Lv" + info.mLevel;
		tips.life.text = info.mHp +"/" +info.mMaxHp;
		tips.qi.text = info.mMp +"/" +info.mMaxMp;
		tips.skill.text = info.mSkillName+"-"+info.mSkillInfo;
		// Jobs outside the five cases leave the icon sprite name empty.
		string tmp = string.Empty;
		switch(info.mJob)
		{
			case RoleJob.RJ_Frigate:
				tmp = "t_tanke";
				break;
			case RoleJob.RJ_Assault:
				tmp = "t_zhanshi";
				break;
			case RoleJob.RJ_Sniper:
				tmp = "t_yuancheng";
				break;
			case RoleJob.RJ_Ghost:
				tmp = "t_fashi";
				break;
			case RoleJob.RJ_Oracle:
				tmp = "t_nai";
				break;
		}
		tips.icon.spriteName = tmp;
		tips.icon.MakePixelPerfect();

		// WrapText gets the lineWidth divided by one character advance (font size, scaled by
		// ZoomVal under Android zoom, plus horizontal spacing); the base background height 185 is
		// kept for up to 3 lines, or 2 under Android zoom.
		string strTest = string.Empty;
		float tarOffsetY = 185;
		int count = 3;
		if (Global.IsAndroidZoom)
		{
			strTest = tips.skill.font.WrapText(tips.skill.text, tips.skill.lineWidth / (tips.skill.font.size * Global.ZoomVal + tips.skill.font.horizontalSpacing), true, true);
			count = 2;
		}
		else
		{
			strTest = tips.skill.font.WrapText(tips.skill.text, tips.skill.lineWidth / (tips.skill.font.size + tips.skill.font.horizontalSpacing), true, true);
		}		
		string[] delimiter = {"\n"};
		string[] result = strTest.Split(delimiter, System.StringSplitOptions.None);
		// Each line over the allowance adds one character advance to the background's y scale.
		// Example: 5 lines, count 3, font size 20, spacing 2 gives 185 + 22*2 = 229.
		if(result.Length > count)
		{
			float tarOffsetVal = 0.0f;
			if (Global.IsAndroidZoom)
			{
				tarOffsetVal = (tips.skill.font.size * Global.ZoomVal + tips.skill.font.horizontalSpacing) * (result.Length - count);
			}
			else
			{
				tarOffsetVal = (tips.skill.font.size + tips.skill.font.horizontalSpacing) * (result.Length - count);
			}
			if(left)
			{
				mLeftBg.transform.localScale = new Vector3(mLeftBg.transform.localScale.x, tarOffsetY+tarOffsetVal, 1.0f);
			}
			else
			{
				mRightBg.transform.localScale = new Vector3(mRightBg.transform.localScale.x, tarOffsetY+tarOffsetVal, 1.0f);
			}
		}
		else
		{
			if(left)
			{
				mLeftBg.transform.localScale = new Vector3(mLeftBg.transform.localScale.x, tarOffsetY, 1.0f);
			}
			else
			{
				mRightBg.transform.localScale = new Vector3(mRightBg.transform.localScale.x, tarOffsetY, 1.0f);
			}
		}
	}

	public void UpdateHp(int nIdx, bool bLeft, sTipInfo info)
	{
		// The hp label changes only for the unit on show for that side. A negative hp sets the
		// timer to 601, so in the show state the next Update passes 600 and starts the exit; in
		// the enter state the timer is reset to 0 on arrival.
		if(bLeft)
		{
			if(nIdx == mCurLeftIndex)
			{
				mLeftTips.life.text = info.mHp +"/" +info.mMaxHp;
			}
			if(info.mHp < 0)
			{
				mnLeftTime = 601;
			}
		}
		else
		{
			if(nIdx == mCurRightIndex)
			{
				mRightTips.life.text = info.mHp +"/" +info.mMaxHp;
			}
			if(info.mHp < 0)
			{
				mnRightTime = 601;
			}
		}
	}

	public void UpdateMp(int nIdx, bool bLeft, sTipInfo info)
	{
		if(bLeft)
		{
			if(nIdx == mCurLeftIndex)
			{
				mLeftTips.qi.text = info.mMp +"/" +info.mMaxMp;
			}
		}
		else
		{
			if(nIdx == mCurRightIndex)
			{
				mRightTips.qi.text = info.mMp +"/" +info.mMaxMp;
			}
		}
	}

	public void Show(sTipInfo info, int lay, bool left, int index)
	{
		// Opens this window through UIManager when hidden; if the layer check passes, the side's
		// content is replaced and its enter state restarts, so a panel in show or exit slides back
		// in from where it is.
		if(!this.visible)
		{
			UIManager.Instance.OpenUi(this.name, true);
		}
		
		if(left)
		{
			int diff = mCurLeftLayer - lay;
			if(mCurLeftLayer == 0 || (diff > 0 && diff <= 2))
			{
				SetValue(mLeftTips, info, left);
				mLeftState = eMoveState.enter;
				mCurLeftIndex = index;
			}
		}
		else
		{
			int diff = mCurRightLayer - lay;
			if(mCurRightLayer == 0 || (diff > 0 && diff <= 2))
			{
				SetValue(mRightTips, info, left);
				mRightState = eMoveState.enter;
				mCurRightIndex = index;
			}
		}
	}

	public void Update()
	{
		if(mLeftState == eMoveState.enter)
		{
			// MoveTowards moves at most 20 units a frame and returns the target exactly once it is
			// within reach, so the exact Vector3 comparison ends each slide; 360 units take 18
			// frames.
			if(!object.Equals(mLeftTips.father.transform.localPosition, mVecLeftEndPos))
			{
				mLeftTips.father.transform.localPosition = Vector3.MoveTowards(mLeftTips.father.transform.localPosition, mVecLeftEndPos, 20.0f);
			}
			else
			{
				mLeftState = eMoveState.show;
				mnLeftTime = 0;
			}
		}
		else if(mLeftState == eMoveState.show)
		{
			// The timer counts frames, not seconds, so the hold time depends on frame rate.
			++mnLeftTime;
			if(mnLeftTime > 600)
			{
				mLeftState = eMoveState.exit;
			}
		}
		else if(mLeftState == eMoveState.exit)
		{
			if(!object.Equals(mLeftTips.father.transform.localPosition, mVecLeftStartPos))
			{
				mLeftTips.father.transform.localPosition = Vector3.MoveTowards(mLeftTips.father.transform.localPosition, mVecLeftStartPos, 20.0f);
			}
			else
			{
				// Once back at the start, the side is idle and bound to no unit, so later hp and
				// mp updates leave its labels alone.
				mLeftState = eMoveState.none;
				mCurLeftIndex = -1;
			}
		}

		// The right side runs the same state machine independently of the left.
		if(mRightState == eMoveState.enter)
		{
			if(!object.Equals(mRightTips.father.transform.localPosition, mVecRightEndPos))
			{
				mRightTips.father.transform.localPosition = Vector3.MoveTowards(mRightTips.father.transform.localPosition, mVecRightEndPos, 20.0f);
			}
			else
			{
				mnRightTime = 0;
				mRightState = eMoveState.show;
			}
		}
		else if(mRightState == eMoveState.show)
		{
			++mnRightTime;
			if(mnRightTime > 600)
			{
				mRightState = eMoveState.exit;
			}
		}
		else if(mRightState == eMoveState.exit)
		{
			if(!object.Equals(mRightTips.father.transform.localPosition, mVecRightStartPos))
			{
				mRightTips.father.transform.localPosition = Vector3.MoveTowards(mRightTips.father.transform.localPosition, mVecRightStartPos, 20.0f);
			}
			else
			{
				mRightState = eMoveState.none;
				mCurRightIndex = -1;
			}
		}
	}
}
