/*
 * Shows the result panel of a dungeon fight. On opening, it finds and hides its named children,
 * reads the result from MessageBoxManager, shows the victory or failure banner, and lays out
 * entries for experience, the mSophNum reward, money and each reward item. Each shown entry starts
 * on a row at y 0 and is queued with a target position, and Update slides the queued entries
 * toward their targets. The buttons close the panel and either continue or replay the fight, and
 * Clear destroys cloned item entries and moves the fixed ones back to the origin.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

namespace ObneTra
{
    /// <summary>
    /// One entry of the slide-in animation: the object, its target local position, and whether it
    /// has arrived.
    /// </summary>
    class sMoveInfo
    {
        public GameObject obj;
        public Vector3 pos;
        public bool over;

        public sMoveInfo()
        {
            over = false;
        }
    }
}

public class InitMobDungeonOver : UiBase
{
    /// <summary>
    /// Reward amounts and the outcome, copied from MessageBoxManager's fight result in InitData.
    /// </summary>
    int mExpNum;
    int mSilverNum;
    int mSophNum;
    bool mbIsWin;

    GameObject mVictory;
    GameObject mFailure;

    GameObject mItemObj;
    GameObject mObjYY; //功勋
    GameObject mObjJJ; //经验
    GameObject mObjGold;
    GameObject mObjMoney;
    bool mMoveStart;

    /// <summary>
    /// Slot counter. Each shown entry takes the next slot, which chooses its column and its target
    /// row.
    /// </summary>
    int m_curIdx;

    List<sMoveInfo> mlstGobj = new List<sMoveInfo>();
    private bool mbIsOpen;

	/// <summary>
	/// Gives every label the shared font and finds the named children, hiding each one found, so
	/// only entries that InitData turns on are seen. The it child serves as the template cloned for
	/// each item.
	/// </summary>
	void Awake()
	{
        UILabel[] UILabels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in UILabels)
		{
            label.font = UIManager.Instance.MyFont;
		}

        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            if (t.name == "Victory")
            {
                mVictory = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "Failure")
            {
                mFailure = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "it")
            {
                mItemObj = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "yy")
            {
                mObjYY = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "jj")
            {
                mObjJJ = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "jin")
            {
                mObjGold = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "yin")
            {
                mObjMoney = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
        }
        
	}

    /// <summary>
    /// Target row for the current slot. Slots 5 and up get a random integer y from -570 up to but
    /// not including -520, lower slots get -650, and even slots are then raised by 50; for example,
    /// slot 0 gives -600 and slot 1 gives -650.
    /// </summary>
    float RandomPosY()
    {
        float posY = 0;
        if (m_curIdx >= 5)
        {
            posY = UnityEngine.Random.Range(-570, -520);
        }
        else
        {
            posY = UnityEngine.Random.Range(-650, -650);
        }

        if (m_curIdx % 2 == 0)
        {
            posY += 50;
        }

        return posY;
    }

    void AddObjToLst(GameObject obj)
    {
        sMoveInfo info = new sMoveInfo();
        info.obj = obj;
        // Columns are 90 apart, from -180 to 180, and wrap every five slots; for example, slot 7
        // is column 2, at x 0.
        info.pos = new Vector3((m_curIdx % 5) * 90 - 180, RandomPosY(), -0.01f);
        mlstGobj.Add(info);
    }

    /// <summary>
    /// Re-runs Awake so that entries from an earlier result are hidden again before InitData shows
    /// the current one.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow();
        Awake();
        InitData();
    }

	public void InitData()
    {
		mExpNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardExperience;
        mSilverNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardMoney;
		mSophNum = MessageBoxManager.Instance.mDungeonFightResult.mRewardSophisticate;
		mbIsWin = MessageBoxManager.Instance.mDungeonFightResult.mWin;

		// Both banners are activated, and the unused one is moved out to x 9999.
		mVictory.SetActiveRecursively(true);
		mFailure.SetActiveRecursively(true);
		if(mbIsWin)
		{
			mVictory.transform.localPosition = new Vector3(0, 180, 0);
			mFailure.transform.localPosition = new Vector3(9999, 0, 0);
		}
		else
		{
			mFailure.transform.localPosition = new Vector3(0, 180, 0);
			mVictory.transform.localPosition = new Vector3(9999, 0, 0);
		}

        // A fixed entry appears for a positive amount; for example, with no experience and no
        // mSophNum reward, the money entry takes slot 0 at x -180.
        m_curIdx = 0;
        if (mExpNum > 0)
        {
            mObjJJ.SetActiveRecursively(true);
            mObjJJ.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
            UILabel label = mObjJJ.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = "经验"+"[00ff00] +"+mExpNum.ToString();
            }
            
            AddObjToLst(mObjJJ);

            m_curIdx++;
        }

        if (mSophNum > 0)
        {
            mObjYY.SetActiveRecursively(true);
            mObjYY.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
            UILabel label = mObjYY.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = "功勋"+"[00ff00] +"+mSophNum.ToString();
            }

            AddObjToLst(mObjYY);

            m_curIdx++;

        }

        if (mSilverNum > 0)
        {
            mObjMoney.SetActiveRecursively(true);
            mObjMoney.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
            UILabel label = mObjMoney.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = "金币"+"[00ff00] +"+mSilverNum.ToString();
            }

            AddObjToLst(mObjMoney);

            m_curIdx++;
        } 

		// Items whose table lookup fails get no entry and use no slot. Each clone is named it so
		// Clear can tell clones from the fixed entries.
		foreach(DungeonRewardItem item in  MessageBoxManager.Instance.mDungeonFightResult.mItems)
		{
            TItem itemInfo = ItemTable.Instance.getItemInfo(item.mType, item.mID);

			if(itemInfo == null)
			{
			}
			else
			{
                GameObject itemObj = UnityEngine.Object.Instantiate(mItemObj) as GameObject;

                if (itemObj == null)
                {
                    continue;
                }

                itemObj.SetActiveRecursively(true);
                itemObj.transform.parent = mItemObj.transform.parent;
                itemObj.transform.localScale = new Vector3(1, 1, 1);
                itemObj.name = "it";
                itemObj.transform.localPosition = new Vector3((m_curIdx % 5) * 90 - 180, 0, -0.01f);

                UILabel itemLabel = itemObj.GetComponentInChildren<UILabel>();
                if (itemLabel != null)
                {
                    itemLabel.text = itemInfo.mName + "[00ff00] *" + item.mNum.ToString();
                }

                DungeonIcon cpn = itemObj.gameObject.GetComponentInChildren<DungeonIcon>();
                if (cpn != null)
                {
                    cpn.icon = cpn.GetComponent<UISprite>();
                    // The icon's table key has the form <type>_<id>.
                    cpn.TableID = itemInfo.mType.ToString() + "_" + itemInfo.mID.ToString();
                    cpn.TableType = DungeonIcon.enTableType.ett_item;
                }
                AddObjToLst(itemObj);

                        m_curIdx++;
				
			}
		}

        // Lets Update start sliding the queued entries.
        mMoveStart = true;
    }
    

	/// <summary>
	/// Destroys entries named it and moves the fixed entries back to the origin; those stay active
	/// until Awake hides them at the next opening.
	/// </summary>
	void Clear()
	{
        foreach (sMoveInfo info in mlstGobj)
        {
            if (info.obj.name == "it")
            {
                Destroy(info.obj);
            }
            else
            {
                info.obj.transform.localPosition = Vector3.zero;
            }
        }

        mlstGobj.Clear();
	}

	/// <summary>
	/// btn_GoOn closes the panel and clears the result flag. After the last fight it opens the
	/// reward window, and on a loss it posts a fight-failed notice with the player's level.
	/// btn_Replay asks the fight renderer to replay, resets mShowedFightResult and closes the
	/// panel.
	/// </summary>
	public void OnGetChildrenMessage(GameObject childObj)
	{
        if (childObj.name == "btn_GoOn")
		{

			UIManager.Instance.CloseUi(this.name);
            MessageBoxManager.Instance.mShowFightResult = false;
            if (MessageBoxManager.Instance.mIsLastFight)
            {
                UIManager.Instance.OpenUi("MobDungeonReward", true);
				MessageBoxManager.Instance.mIsLastFight = false;
            }

            Clear();
            if (!mbIsWin)
            {
                MobNoticeUI.PostEvent(TUINotice.enNoticeReason.enr_fight_failed, GameClient.Instance.MyAccount.mLevel, 0, null);
            }
		}
        else if (childObj.name == "btn_Replay")
        {

            GameClient.Instance.MyDungeon.m_FightRender.AgainPlayFight();
            MessageBoxManager.Instance.mShowedFightResult = false;
            UIManager.Instance.CloseUi(this.name);
            Clear();
        }
    }
    
    /// <summary>
    /// Moves each unfinished entry up to 30 units per frame toward its target. An entry within 1
    /// unit is marked over and left where it is, and the animation stops on the first frame that
    /// moves nothing.
    /// </summary>
    void Update()
    {
        if (mMoveStart)
        {
            int moveNum = 0;
            foreach (sMoveInfo info in mlstGobj)
            {
                if (info.over)
                    continue;
                if (Vector3.Distance(info.obj.transform.localPosition, info.pos) <= 1)
                {
                    info.over = true;
                    continue;
                }
                else
                {
                    info.obj.transform.localPosition = Vector3.MoveTowards(info.obj.transform.localPosition, info.pos, 30);
                    moveNum++;
                }
            }

            if (moveNum == 0)
            {
                mMoveStart = false;
            }
        }

    }
}
