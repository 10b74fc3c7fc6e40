/*
 * Runs the dungeon reward chest popup as a step machine driven by Update. OpenWindow fades the
 * chest in. A click on the chest calls RequestNextDungeonAction, plays a burst effect, and flips
 * the chest through frames box2 to box5 before fading it out. ShowAwardList fills mlstGobj from
 * the dungeon result held by MessageBoxManager and sets bGetReq. The drop step waits for both that
 * flag and the fade, then slides each reward to its slot and shows the exit button once every row
 * has landed. OnGetDungeonAward clears the rows and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitMobDungeonReward : UiBase
{
    /// <summary>
    /// Template for the chest-opening effect. It is hidden in Awake and cloned under mEffectFather
    /// on each chest click.
    /// </summary>
    GameObject mEffect = null;
    GameObject mEffectFather = null;
    /// <summary>
    /// Template row for items. ShowAwardList clones it once per item and names each clone "it",
    /// which Clear uses to tell clones from the reused rows.
    /// </summary>
    GameObject mItemObj = null;
    GameObject mBtnExit = null;
    /// <summary>
    /// These four rows are single reused rows for the non-item rewards. ShowAwardList shows and
    /// places them, and Clear hides them again.
    /// </summary>
    GameObject mObjYY = null;
    GameObject mObjJJ = null;
    GameObject mObjGold = null;
    GameObject mObjMoney = null;
    /// <summary>
    /// Fade tween added to the chest sprite in Awake. Update polls its alpha to move from box1_dis
    /// to wait_open and from box2_dis to drop.
    /// </summary>
    TweenColor mBox1 = null;
    UISprite mSprite = null;
    
    /// <summary>
    /// Slot counter for the reward layout. It is reset at the start of ShowAwardList and advanced
    /// once per added row.
    /// </summary>
    int m_curIdx = 0;   
    /// <summary>
    /// Time of the last chest frame change in the effect step.
    /// </summary>
    float mfTime = 0;

    /// <summary>
    /// Hint that is shown only while the chest waits for a click.
    /// </summary>
    GameObject m_Jian = null;

    GameObject mCurEffect = null;

    /// <summary>
    /// ShowAwardList sets this and the chest click clears it, so the award list has to arrive after
    /// the click for the drop step to start.
    /// </summary>
    bool bGetReq = false;//服务器是否返回

    /// <summary>
    /// Steps run in declared order. Update does nothing in wait_open and over; only a chest click
    /// or reopening the window leaves them.
    /// </summary>
    private enum eStep
    {
        box1_dis = 0,
        wait_open,
        effect,
        box2_dis,
        drop,
        over
    }

    /// <summary>
    /// Rewards waiting to drop, each with its target slot. AddObjToLst fills it and Clear empties
    /// it.
    /// </summary>
    List<ObneTra.sMoveInfo> mlstGobj = new List<ObneTra.sMoveInfo>();
	eStep mStep = eStep.over;

    public InitMobDungeonReward()
    {
    }

    void Awake()
    {
        ObneTra.MessageBoxManager.Instance.mDungeonRewardUi = this;
        foreach (UILabel l in GetComponentsInChildren<UILabel>())
        {
            l.font = ObneTra.UIManager.Instance.MyFont;
        }

        // Finds parts by object name; names other than those listed are ignored.
        foreach(Transform t in GetComponentsInChildren<Transform>())
        {
            if(t.name == "it")
            {
                mItemObj = t.gameObject;       
            }
            else if(t.name == "yy")
            {
                mObjYY = t.gameObject;       
            }
            else if (t.name == "jj")
            {
                mObjJJ = t.gameObject;
            }
            else if (t.name == "jin")
            {
                mObjGold = t.gameObject;
            }
            else if (t.name == "yin")
            {
                mObjMoney = t.gameObject;
            }
            else if(t.name == "box1")
            {
                // The null check keeps the repeated Awake call from OpenWindow from adding a
                // second TweenColor.
                if(mBox1 == null)
                {
                    UISprite sp = t.gameObject.GetComponent<UISprite>();
                    if(sp != null)
                    {
                        mBox1 = sp.gameObject.AddComponent<TweenColor>();
                        mBox1.from = new Color(1, 1, 1, 0);
                        mBox1.to = Color.white;
                        mBox1.duration = 1;
                        mSprite = t.gameObject.GetComponentInChildren<UISprite>();
                    }                    
                }
                // The chest stays hidden until OpenWindow shows it.
                t.gameObject.SetActiveRecursively(false);
            }
            else if(t.name == "tishi")
            {
                m_Jian = t.gameObject;
            }
            else if (t.name == "btn")
            {
                mBtnExit = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
            else if (t.name == "effect")
            {
                mEffectFather = t.gameObject;
            }
            else if (t.name == "Baoxiang")
            {
                mEffect = t.gameObject;
                t.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Awake runs again here to re-find the parts and hide the button, effect and chest before
        // the chest is shown again.
        Awake();
		mBox1.gameObject.SetActiveRecursively(true);
		m_Jian.SetActiveRecursively(false);
        // Fades from transparent to white over 1 second. Reset and Play restart the fade from the
        // beginning on every open.
        mBox1.from = new Color(1, 1, 1, 0);
        mBox1.to = Color.white;
        mBox1.duration = 1;
        mBox1.enabled = true;
        mBox1.Reset();
        mBox1.Play(true);
		// Lets the chest take a click; OnGetChildrenMessage turns this off again.
		mBox1.gameObject.GetComponent<MobUIClickButton>().clickEnabledNoColorChange = true;
        mStep = eStep.box1_dis;
        mSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Cloned item rows (named "it") are destroyed; the shared experience and currency rows are
    /// moved back to the origin and hidden so they can be reused.
    /// </summary>
    void Clear()
    {
        // Clones are told apart by the name "it" set in ShowAwardList.
        foreach(ObneTra.sMoveInfo info in mlstGobj)
        {
            if(info.obj.name == "it")
            {
                Destroy(info.obj);
            }
            else
            {
                info.obj.transform.localPosition = Vector3.zero;
                info.obj.SetActiveRecursively(false);
            }
        }
        mlstGobj.Clear();
        // A transparent colour and a disabled tween leave the chest ready for the next fade-in,
        // and the sprite goes back to frame box1.
        mBox1.color = new Color(1, 1, 1, 0);
        mBox1.enabled = false;
        mBtnExit.SetActiveRecursively(false);
        m_boxIdx = 1;
        mSprite.spriteName = "box" + m_boxIdx;
    }

    /// <summary>
    /// Picks the landing height from m_curIdx. Slots 5 and up land between -570 and -521, because
    /// the int Range excludes its max; lower slots land at -650. Even slots then move up 50. For
    /// example, slot 0 lands at -600, slot 1 at -650, and slot 6 between -520 and -471.
    /// </summary>
    float RandomPosY()
    {
        float fPos = 0;
        if(m_curIdx >= 5)
        {
            fPos = UnityEngine.Random.Range(-570, -520);
        }
        else
        {
            fPos = UnityEngine.Random.Range(-650, -650);
        }

        if ((m_curIdx % 2) == 0)
        {
            fPos = fPos + 50;
        }
        return fPos;
    }

    /// <summary>
    /// 数据投放到包里
    /// </summary>
    void AddObjToLst(GameObject obj)
    {
        // Must run before m_curIdx is advanced, since both the x and RandomPosY read the current
        // index.
        ObneTra.sMoveInfo info = new ObneTra.sMoveInfo();
        info.obj = obj;
        // Columns are 90 apart starting at -180: index 0 goes to x -180, index 4 to x 180. The
        // index wraps every 5 columns, so index 5 targets x -180 again.
        info.pos = new Vector3((m_curIdx % 5) * 90 - 180, RandomPosY(), -0.01f);
        mlstGobj.Add(info);
    }

    /// <summary>
    /// 从包里面获取奖励物品，展示UI
    /// </summary>

    public void ShowAwardList()
    {
        // Without a stored result nothing is shown and bGetReq stays unchanged, so the drop step
        // never starts.
        if (ObneTra.MessageBoxManager.Instance.mDungeonRes != null)
        {
            ObneTra.DungeonResult res = ObneTra.MessageBoxManager.Instance.mDungeonRes;
            // Rows are added in a fixed order: experience, merit, coins, diamonds, then items,
            // each taking the next slot.
            m_curIdx = 0;
            // Experience is shown for any nonzero value, while the other rewards need a positive
            // one.
            if (res.mRewardExperience != 0)
            {
                //包里加入经验
                mObjJJ.SetActiveRecursively(true);
                // Starts in its column at y 0 and later drops to the target set by AddObjToLst.
                mObjJJ.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
                UILabel lb = mObjJJ.GetComponentInChildren<UILabel>();
                if (lb != null)
                {
                    lb.text = "经验" + "[00ff00] +" + res.mRewardExperience;
                }
                AddObjToLst(mObjJJ);
                m_curIdx++;
            }

            if (res.mRewardSophisticate > 0)
            {
                //加入功勋
                mObjYY.SetActiveRecursively(true);
                mObjYY.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
                UILabel lb = mObjYY.GetComponentInChildren<UILabel>();
                if (lb != null)
                {
                    lb.text = "功勋" + "[00ff00] +" + res.mRewardSophisticate;
                }
                AddObjToLst(mObjYY);
                m_curIdx++;
            }

            //加入金钱
            if (res.mRewardMoney > 0)
            {
                mObjMoney.SetActiveRecursively(true);
                mObjMoney.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
                UILabel lb = mObjMoney.GetComponentInChildren<UILabel>();
                if (lb != null)
                {
                    lb.text = "金币" + "[00ff00] +" + res.mRewardMoney;
                    
                }
                AddObjToLst(mObjMoney);
                m_curIdx++;
            }

            if (res.mRewardGoldMoney > 0)
            {
                //加入钻石
                mObjGold.SetActiveRecursively(true);
                mObjGold.transform.localPosition = new Vector3(m_curIdx * 90 - 180, 0, -0.01f);
                UILabel lb = mObjGold.GetComponentInChildren<UILabel>();
                if (lb != null)
                {
                    lb.text = "钻石" + "[00ff00] +" + res.mRewardGoldMoney;
                    
                }
                AddObjToLst(mObjGold);
                m_curIdx++;
            }

            //加物品
            foreach (ObneTra.DungeonRewardItem item in res.mItems)
            {
                // Items missing from the item table, or failing to clone, are skipped without
                // taking a slot.
                ObneTra.TItem stItem = ObneTra.ItemTable.Instance.getItemInfo(item.mType, item.mID);
                if (stItem == null)
                {
                    continue;
                }
                GameObject obj = Instantiate(mItemObj) as GameObject;
                if (obj == null)
                {
                    continue;
                }
                // The clone takes the template's parent and unit scale so it lays out beside the
                // other rows.
                obj.transform.parent = mItemObj.transform.parent;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.name = "it";

                // The start x wraps every 5 columns, like the target in AddObjToLst, so each row
                // drops straight down.
                obj.transform.localPosition = new Vector3((m_curIdx % 5) * 90 - 180, 0, -0.01f);
                UILabel lb = obj.GetComponentInChildren<UILabel>();
                if (lb != null)
                {
                    lb.text = stItem.mName + "[00ff00] *" + item.mNum;                                    
                }

                DungeonIcon ic = obj.gameObject.GetComponentInChildren<DungeonIcon>();
                if (ic != null)
                {
                    ic.icon = ic.GetComponent<UISprite>();
                    // The icon key is the item type and id joined by an underscore; for example,
                    // type 2 and id 15 give "2_15".
                    ic.TableID = stItem.mType.ToString() + "_" + stItem.mID.ToString();
                    ic.TableType = DungeonIcon.enTableType.ett_item;
                }
                AddObjToLst(obj);
                m_curIdx++;
            }
            //进入点击箱子取奖励流程
            bGetReq = true;
        }
    }
    
    public void OnGetChildrenMessage(GameObject childObj)
    {
        // Dispatches on the clicked child's name; other names do nothing.
        if(childObj.name == "box1")
        {
            // The chest click sends the next dungeon action and starts the opening frames from
            // box1.
            ObneTra.GameClient.Instance.MyDungeon.RequestNextDungeonAction();
            mStep = eStep.effect;
            m_boxIdx = 1;
            mfTime = Time.time;
            // Blocks a second click on the chest while it opens.
            childObj.gameObject.GetComponent<MobUIClickButton>().clickEnabledNoColorChange = false;
            // Clears any earlier award flag, so only a ShowAwardList call after this click lets
            // the drop step run.
            bGetReq = false;
			m_Jian.SetActiveRecursively(false);

            mCurEffect = Instantiate(mEffect) as GameObject;
            if (mCurEffect != null)
            {
                mCurEffect.SetActiveRecursively(true);
                mCurEffect.transform.parent = mEffectFather.transform;
                mCurEffect.transform.localPosition = Vector3.zero;
                mCurEffect.transform.localScale = new Vector3(1, 1, 1);
                foreach (Transform t in mCurEffect.GetComponentsInChildren<Transform>())
                {
                    // Every part of the effect clone goes on layer 8, and the clone is destroyed
                    // after 3 seconds.
                    t.gameObject.layer = 8;
                }

                Destroy(mCurEffect, 3f);
            }
        }
        else if(childObj.name == "exit")
        {
            // The exit click sends the next dungeon action and hides the button; the window itself
            // closes in OnGetDungeonAward.
            ObneTra.GameClient.Instance.MyDungeon.RequestNextDungeonAction();
            mBtnExit.SetActiveRecursively(false);
            
        }
    }

    /// <summary>
    /// 收到服务器应答后清理并关闭界面
    /// </summary>
    public void OnGetDungeonAward()
    {
        Clear();
        ObneTra.UIManager.Instance.CloseUi(this.name);
    }

    /// <summary>
    /// Current chest frame number; the sprite name is "box" followed by it.
    /// </summary>
    int m_boxIdx = 1;

    void Update()
    {
        switch(mStep)
        {
            // Waits for the fade-in to reach full alpha, then shows the hint and waits for a
            // click.
            case eStep.box1_dis:
                Color col = mBox1.color;
                if(col.a.Equals(1))
                {
                    mStep = eStep.wait_open;
					m_Jian.SetActiveRecursively(true );
                }
                break;
            case eStep.effect:
                // Every 0.25 seconds the chest advances one frame. Starting from 1 it shows box2,
                // box3, box4 and box5, and on reaching 5 it starts a 1.5 second fade-out.
                if (Time.time - mfTime > 0.25f)
                {
                    m_boxIdx++;
                    if (m_boxIdx >= 5)
                    {
                        mStep = eStep.box2_dis;
                        mBox1.from = Color.white;
                        mBox1.to = new Color(1, 1, 1, 0);
                        mBox1.duration = 1.5f;
                        mBox1.enabled = true;
                        mBox1.Reset();
                        mBox1.Play(true);                        
                    }
                    

                    mfTime = Time.time;
                    mSprite.spriteName = "box" + m_boxIdx;
                    mSprite.MakePixelPerfect();
                }
                
                break;
            case eStep.box2_dis:
                // Needs both the finished fade-out and the award list; a nearly clear chest
                // without the list keeps waiting here.
                if(mBox1.color.a < 0.05f && bGetReq)
                {
					mStep = eStep.drop;
                    mBox1.gameObject.SetActiveRecursively(false);
                }
                break;
            case eStep.drop:
                int nct = 0;
                // Entries already marked over are skipped; nct counts the ones still moving this
                // frame.
                foreach(ObneTra.sMoveInfo info in mlstGobj)
                {
                    if(info.over)
                    {
                        continue;
                    }
                    if(Vector3.Distance(info.obj.transform.localPosition, info.pos) <= 1)
                    {
                        info.over = true;
                    }
                    else
                    {
                        // Moves up to 30 units per Update call, so a row falling from y 0 to -650
                        // reaches its target after 22 calls and is marked over on the next.
                        info.obj.transform.localPosition = Vector3.MoveTowards(info.obj.transform.localPosition,
                            info.pos, 30);
                        ++nct;
                    }
                }
                // When nothing moved this frame, every row has landed; an empty list ends the step
                // at once.
                if(nct == 0)
                {
                    mStep = eStep.over;
                    mBtnExit.SetActiveRecursively(true);
                }
                break;
        }
    }
}
