/*
 * Shows the weekly nine-ring task board (9 rings of 9 tasks, 81 in all) from shared static
 * counters and a static task list. OpenWindow clears the arrival flags and asks the game client
 * for task data. Update waits for mRequestInfoArrive, then DisplayNineTask fills the summary
 * labels through StableData and builds one grid row per task through DisplayTask. Update also
 * counts down to mQueryTime plus mNextRefreshTime and asks for data again once that moment passes.
 * OnGetChildrenMessage handles button clicks and sends accept, abandon, commit, refresh and star
 * upgrade requests, the paid ones only after a confirmation box.
 */
using System;
using ObneTra;
using System.Collections.Generic;
using UnityEngine;

public class MobNineTaskUI: UiBase
{
	/*==========================member type==========================*/
	public UILabel mTitleName;
	
	/// <summary>
	/// One task row as shown on the board; sTaskDif is the star level, which DisplayTask handles
	/// for values 0 to 5, and sTaskParam is the progress target shown as
	/// mCurTaskProgress/sTaskParam.
	/// </summary>
	public struct Task
	{
		public string sTaskName;
		public string sTaskDesc;
		public int    sTaskDif;
		public int    sTaskParam;
		public int    sTaskID;
		public int    sSoph;
		public int    sSilver;
		public int    sPromptStarPrice;
		public string sLink;
	};
	/*==========================member variable==========================*/
	public static List<Task> mTaskTable = new List<Task>();
	/// <summary>
	/// Tasks per ring: the count divided by this gives the finished rings, and the remainder gives
	/// the position within the current ring.
	/// </summary>
	private static int mRingPerMaxNum = 9;
	
	/// <summary>
	/// When true, the next Update rebuilds the board; Update then clears it and turns on
	/// mTimeInfoArrive.
	/// </summary>
	public static bool mRequestInfoArrive = false;
	/// <summary>
	/// While true, Update shows the auto refresh countdown and asks for data again once the
	/// countdown runs out.
	/// </summary>
	public static bool mTimeInfoArrive = false;
	/// <summary>
	/// In the same whole seconds as GetSystemSeconds; adding mNextRefreshTime gives the moment of
	/// the automatic refresh.
	/// </summary>
	public static long mQueryTime = 0;
	public static int mRefreshPrice = 0;
	public static int mTaskNum = 0;
	public static int mNextRefreshTime = 0;
	/// <summary>
	/// Tasks finished this week, from 0 up to mMaxTaskNum; it drives the ring, task and completion
	/// texts.
	/// </summary>
	public static int mCurtTaskCount = 0;
	public static int mDayAcceptNum = 0;
	
	/// <summary>
	/// Index in mTaskTable of the accepted task, or negative when none is accepted; DisplayNineTask
	/// moves that task to index 0.
	/// </summary>
	public static int mCurSelectTask = -1;
	
	public static bool mProgressInfoArrive = false;
	public static int mCurTaskProgress = 0;
	
	public static int mMaxTaskNum = 81;
	/// <summary>
	/// Compared with 1 to mean the accepted task is done and can be handed in.
	/// </summary>
	public static int mCompleteTask = 0;
	
	/// <summary>
	/// Five stars; DisplayTask cuts characters from the left so the rest has as many stars as the
	/// difficulty.
	/// </summary>
	public static string mDifStar = "★★★★★";
	public static int mMaxDif = 5;
	public static int mSingleRingSilver = 0;
	public static int mUltimateSilver = 0;
	
	public UILabel mTaskIntroduce;
	public UILabel mTaskLimit;
	public UILabel mCurRing;
	public UILabel ulitmatetxt;
	
	public GameObject mTaskTemplate;
	public GameObject mTaskRegion;
	public UIGrid mTaskGrid;
	/*==========================member function==========================*/
	void Awake()
	{	
		// Applies the shared font to every child label, then sets the fixed captions of the title
		// and the region buttons.
		mFont = ObneTra.UIManager.Instance.MyFont;
        // setFonts
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel n in labels)
        {
            n.font = mFont;
        }
		mTitleName.text = "秘域探险";
		mTaskRegion.transform.FindChild("refreshbtntxt").GetComponent<UILabel>().text = "手动刷新";
		mTaskRegion.transform.FindChild("promptbtntxt").GetComponent<UILabel>().text = "提升星级";
		mTaskRegion.transform.FindChild("prompttxt").GetComponent<UILabel>().text = "提升当前任务星级:";
	}
	
	public override void OpenWindow()
	{
		 base.OpenWindow();
		
		// Hides the row template so that only the copies made in DisplayNineTask are visible.
		mTaskTemplate.SetActiveRecursively(false);
		
		// Clearing both flags stops Update from drawing old data or counting down until new data
		// is flagged.
		mRequestInfoArrive = false;
		mTimeInfoArrive = false;
		
		ObneTra.GameClient.Instance.onNineTaskOpen();
	}
	
	/// <summary>
	/// Fills the limit, ring, progress and reward labels from the counters. With mCurtTaskCount at
	/// 20, the ring is 20/9+1 = 3, the task is 20%9+1 = 3, and the reward ring is also 3. At 81
	/// every task is done, and the reward ring stays at 81/9 = 9 instead of 10.
	/// </summary>
	void StableData()
	{
		int curtTaskCount = mCurtTaskCount ;
		// The daily accept count appears only while the week is unfinished; the reset line is
		// appended in both cases.
		if(curtTaskCount < mMaxTaskNum)
		{
			mTaskLimit.text = "今日可接取：[ffff00]" + mDayAcceptNum.ToString() + "[-]个任务\n";
		}else
		{
			mTaskLimit.text = string.Empty;
		}
		
		mTaskLimit.text += "活动重置时间：每周一凌晨0点\n";
		int curRound =(int) (mCurtTaskCount/mRingPerMaxNum)+1;
		int curTask = (int)(mCurtTaskCount%mRingPerMaxNum)+1;
		// Full completion is checked first, so it wins over the accepted-task and out-of-accepts
		// messages.
		if(curtTaskCount >= mMaxTaskNum)
		{
			mCurRing.text = "[ffff00]本周所有任务已全部完成！[-]";
		}else if(mCurSelectTask < 0)
		{
			if(mDayAcceptNum <= 0)
			{
				mCurRing.text = "今天的日常任务已经做完了";
			}else
			{
				mCurRing.text = "当前可接：第[ffff00]" + curRound.ToString() + "[-]环第[ffff00]" + curTask.ToString() + "[-]项任务";
			}
		}else
		{
			mCurRing.text = "正在进行：第[ffff00]" + curRound.ToString() + "[-]环第[ffff00]" + curTask.ToString() + "[-]项任务";
		}
		
		mTaskIntroduce.text = "每周共9环，每环9项任务\n您已完成：[ffff00]" + curtTaskCount.ToString() + "[-]/81项任务";
		
		string nextring  = mCurtTaskCount < mMaxTaskNum ? (mCurtTaskCount/mRingPerMaxNum + 1).ToString() : (mCurtTaskCount/mRingPerMaxNum).ToString();
		
		ulitmatetxt.text = "完成第[ffff00]" + nextring + "[-]环可获得：\n[ffff00]" + mSingleRingSilver.ToString() + "[-]金币+[9d51e5]单环神秘奖励[-]\n完成全部9环可额外获得：\n[ffff00]"+ mUltimateSilver.ToString() + "[-]金币+[FF7200]终极神秘奖励[-]";
	}
	
	/// <summary>
	/// Sets up one grid row. Each of the row's buttons is first hidden and then shown according to
	/// state, and the text line is built from name, description, progress, rewards and stars. It
	/// also shows the region's promote and refresh buttons, which DisplayNineTask hides beforehand.
	/// </summary>
	void DisplayTask(GameObject obj, Task task, int index)
	{
		string add_soph ="";
		string add_silver = "";
		// The reward parts read mTaskTable[index], which is the same entry as task because
		// DisplayNineTask passes rows in list order; a reward of zero is left out.
		if(mTaskTable[index].sSoph > 0)
		{
			add_soph = "经验[ffff00]" + mTaskTable[index].sSoph.ToString() + "[-]";
		}
		if(mTaskTable[index].sSilver > 0)
		{
			add_silver = "金币[ffff00]" + mTaskTable[index].sSilver.ToString() + "[-]";
		}
		
		// The difficulty picks the colour string used for the name and the stars.
		string color = ObneTra.UIManager.Instance.mColorDict[task.sTaskDif] ;
		
		obj.transform.FindChild("rectback").gameObject.active = true;
		obj.transform.FindChild("acquiretxt").gameObject.active = false;
		obj.transform.FindChild("acquirebtn").gameObject.active = false;
		obj.transform.FindChild("acquirebtn").GetComponent<MobUIClickButton>().clickEnabled = false;	
		obj.transform.FindChild("towardbtntxt").gameObject.active = false;
		obj.transform.FindChild("towardbtn").gameObject.active = false;
		obj.transform.FindChild("towardbtn").GetComponent<MobUIClickButton>().clickEnabled = false;
		
		// The accepted row offers go and abandon, and it offers the star upgrade only below five
		// stars.
		if(index == mCurSelectTask)
		{
			if(task.sTaskDif < 5)
			{
				mTaskRegion.transform.FindChild("promptbtn").GetComponent<MobUIClickButton>().clickEnabled = true;
				mTaskRegion.transform.FindChild("promptbtn").gameObject.active = true;
				mTaskRegion.transform.FindChild("promptbtntxt").gameObject.active = true;
				mTaskRegion.transform.FindChild("prompttxt").gameObject.active = true;
			}
			obj.transform.FindChild("towardbtntxt").gameObject.active = true;
			obj.transform.FindChild("towardbtntxt").GetComponent<UILabel>().text = "前往";
			obj.transform.FindChild("towardbtn").gameObject.active = true;
			obj.transform.FindChild("towardbtn").GetComponent<MobUIClickButton>().clickEnabled = true;
			
			obj.transform.FindChild("acquiretxt").gameObject.active = true;
			obj.transform.FindChild("acquiretxt").GetComponent<UILabel>().text = "放弃";
			obj.transform.FindChild("acquirebtn").gameObject.active = true;
			obj.transform.FindChild("acquirebtn").GetComponent<MobUIClickButton>().clickEnabled = true;
		}
		
		// With no task accepted and accepts left, every row offers accept.
		if(mCurSelectTask < 0  && mDayAcceptNum > 0)
		{
			obj.transform.FindChild("acquiretxt").gameObject.active = true;
			obj.transform.FindChild("acquirebtn").gameObject.active = true;
			obj.transform.FindChild("acquirebtn").GetComponent<MobUIClickButton>().clickEnabled = true;
			obj.transform.FindChild("acquiretxt").GetComponent<UILabel>().text = "接受";
		}
		
		if(mDayAcceptNum > 0 && mCurtTaskCount < mMaxTaskNum)
		{
			mTaskRegion.transform.FindChild("refreshbtntxt").gameObject.active = true;
			mTaskRegion.transform.FindChild("refreshbtn").gameObject.active = true;
			mTaskRegion.transform.FindChild("refreshbtn").GetComponent<MobUIClickButton>().clickEnabled = true;
		}
		
		// Overrides the acquire label text set above whenever the accepted task is complete;
		// OnGetChildrenMessage then commits instead of abandoning.
		if(mCompleteTask == 1)
		{
			obj.transform.FindChild("acquiretxt").GetComponent<UILabel>().text = "完成";
		}
		
		// For sTaskDif 3, dif is 2 and Substring(2) keeps three stars, and the reputation shown is
		// 3*5 = 15. Only the accepted row shows live progress, in green when it is done; every
		// other row shows 0 in red.
		int dif = mMaxDif - task.sTaskDif;
		string starformat = mDifStar.Substring(dif);
		string col = (mCompleteTask == 1 && index == mCurSelectTask) ? "[00ff00]" : "[ff0000]";
		obj.transform.FindChild("tasktxt").gameObject.active = true;
		obj.transform.FindChild("tasktxt").GetComponent<UILabel >().text = 
		                                                                   color + task.sTaskName
		                                                                   + ": [-]" + task.sTaskDesc
		                                                                   + col + "    (" + (index == mCurSelectTask ? mCurTaskProgress.ToString():"0") + "/" + task.sTaskParam.ToString() + ")[-]"
		                                                                   + "\n任务奖励："+ add_soph + add_silver + "    声望[ffff00]X" + (task.sTaskDif*5).ToString() + "[-]"
		                                                                   + "\n任务星级：" + color + starformat;
	}
	
	/// <summary>
	/// Rebuilds the whole board: summary labels, region buttons hidden until DisplayTask enables
	/// them, one row per task, and leftover rows removed.
	/// </summary>
	void DisplayNineTask()
	{
		//reset 
		StableData();
		mTaskRegion.transform.FindChild("refreshtxt").gameObject.active = true;
		mTaskRegion.transform.FindChild("promptbtn").gameObject.active = false;
		mTaskRegion.transform.FindChild("promptbtntxt").gameObject.active = false;
		mTaskRegion.transform.FindChild("prompttxt").gameObject.active = false;
		mTaskRegion.transform.FindChild("promptbtn").GetComponent<MobUIClickButton>().clickEnabled = false;
		mTaskRegion.transform.FindChild("refreshbtntxt").gameObject.active = false;
		mTaskRegion.transform.FindChild("refreshbtn").gameObject.active = false;
		mTaskRegion.transform.FindChild("refreshbtn").GetComponent<MobUIClickButton>().clickEnabled = false;
		
		// Swaps the accepted task into slot 0 so it is listed first, and mCurSelectTask becomes 0;
		// later clicks use this new index.
		if(mCurSelectTask > 0 && mCurSelectTask < mTaskTable.Count)
		{
			Task temp = mTaskTable[0];
			mTaskTable[0] = mTaskTable[mCurSelectTask];
			mTaskTable[mCurSelectTask] = temp;
			mCurSelectTask = 0;
		}
		
		int index = 0;
		foreach(Task val in mTaskTable)
		{
			// Rows are named by their list index, and the acquire click parses this name back to
			// pick the task.
			GameObject obj =  mTaskGrid.AddChildFromTemplate(mTaskTemplate, index.ToString(), false);
		    DisplayTask(obj,val,index);
			index ++;
		}
			
		// Deletes rows named index, index+1 and so on until a name is not found, which clears rows
		// left from a longer earlier list.
		while(true)
		{
			bool bhas =  mTaskGrid.DelChildrenWithName(index.ToString());
	        if(!bhas)
			{
				break;
			}
			index ++;
		}
		
		mTaskGrid.Reposition();
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Local time in whole seconds: DateTime ticks are 100 nanoseconds each, so dividing by
	/// 10,000,000 converts them to seconds.
	/// </summary>
	public static  long GetSystemSeconds
	{
		get 
		{
			return System.DateTime.Now.Ticks / (10 * 1000 * 1000);
		}
	}
	
	void Update () {
		
		int curtTaskCount = mCurtTaskCount;
		// Handles each data arrival once, then starts the countdown.
		if(mRequestInfoArrive)
		{
			mRequestInfoArrive = false;
			mTimeInfoArrive = true;
			DisplayNineTask();
		}
		
		// When the week is complete, every task row is hidden and the countdown text is turned
		// off; this repeats every frame while the count stays at the maximum.
		if(curtTaskCount >= mMaxTaskNum)
		{
			int index = 0;
			foreach(Task val in mTaskTable)
			{
				GameObject obj =  mTaskGrid.AddChildFromTemplate(mTaskTemplate, index.ToString(), false);
				obj.SetActiveRecursively(false);
				index ++;
			}
			mTaskRegion.transform.FindChild("refreshtxt").gameObject.active = false;
		}

		
		// Once the refresh time has passed, asks for fresh data once and stops the countdown until
		// the next arrival.
		if(mTimeInfoArrive && GetSystemSeconds  > mQueryTime + mNextRefreshTime)
		{
			ObneTra.GameClient.Instance.onNineTaskOpen();
			mTimeInfoArrive = false;
		}
		
		// Otherwise shows the remaining seconds, clamped at zero; for a query at 1000 with 300
		// seconds to wait, seen at 1200, it shows 100.
		if(mTimeInfoArrive && GetSystemSeconds <= (mQueryTime + mNextRefreshTime))
		{
            long refreshtime = (mQueryTime + mNextRefreshTime) - GetSystemSeconds;
            if (refreshtime <= 0)
                refreshtime = 0;
			mTaskRegion.transform.FindChild("refreshtxt").GetComponent<UILabel>().text =  
			    ObneTra.UIManager.Instance.GetCountDownTime((int)refreshtime,true) + "[-]后自动刷新";
		}
	}
	
	/// <summary>
	/// Shows a confirm or cancel box whose answer goes to ProcessEventExCallBack; it is used for
	/// the abandon question.
	/// </summary>
	public void DisplayMessage(string content)
	{
		sMessageBoxInfo inf = new sMessageBoxInfo();
        inf.btnText = "确定";
		inf.anotherBtnText = "取消";
        inf.text = content;
        inf.type = MessageBoxType.MB_BothWithoutSel;
        inf.callback = ProcessEventExCallBack;
        ObneTra.MessageBoxManager.Instance.MessageBox(inf);
	}
	
	/// <summary>
	/// On OK, tells the client to cancel the accepted task with its ID and index; it does nothing
	/// if no task is accepted by then.
	/// </summary>
	void ProcessEventExCallBack(bool isOk, bool isSelect)
    {
        if (isOk) // ok
        {
			if(mCurSelectTask < 0)
			{
				return;
			}
			ObneTra.GameClient.Instance.onNineTaskCancel(mTaskTable[mCurSelectTask].sTaskID,mCurSelectTask);
        }
    }
	
	/// <summary>
	/// Sends the refresh request only if the price confirmation was accepted.
	/// </summary>
	void DoRefreshCallBack(bool isok , bool bsel)
	{
		if(isok)
		{
			ObneTra.GameClient.Instance.onNineTaskGoldRefresh();
		}
	}
	
	/// <summary>
	/// Sends the star upgrade request only if the price confirmation was accepted.
	/// </summary>
	void DoUpgradeCallBack(bool isok,bool bsel)
	{
		if(isok)
		{
			ObneTra.GameClient.Instance.onNineTaskUpgrade();
		}
	}
	
	/// <summary>
	/// Routes clicks from the child buttons by object name.
	/// </summary>
	void OnGetChildrenMessage(GameObject obj)
	{
		sMessageBoxInfo mb = null;
		switch(obj.name)
		{
			case "towardbtn":
			         LinkTextParser ltp = new LinkTextParser();
			         // Go follows the accepted task's link text, which is parsed into a type and a
			         // parameter and handed to the link handler.
			         string txt = mTaskTable[mCurSelectTask].sLink;
			         string type = string.Empty, param = string.Empty;
			         ltp.Parse(txt, ref type, ref param);
					 LinkTextParser.ProcessLinkEvent(type,param);
			break;
			case "close":
			         ObneTra.UIManager.Instance.CloseUi("MobNineTaskUI");
			break;
			case "promptbtn":
				{
					mb = new  sMessageBoxInfo();
                    mb.btnText = "确定";
                    mb.anotherBtnText = "取消";
                    // Shows the accepted task's upgrade price; the upgrade request waits for
                    // DoUpgradeCallBack.
                    mb.text = "提升星级花费[f08519]" + mTaskTable[mCurSelectTask].sPromptStarPrice.ToString() + "钻石[-]";
                    mb.type = MessageBoxType.MB_BothWithoutSel;
                    mb.callback = DoUpgradeCallBack;
                    ObneTra.MessageBoxManager.Instance.MessageBox(mb);
				}
			break;
			case "refreshbtn":
				{
					// With no daily accepts left it only shows a short notice; otherwise it asks
					// to confirm the refresh price.
					if(mDayAcceptNum <= 0)
					{
						MessageBoxManager.Instance.MessageLabel("您今天日常任务已达上限");
					}else
					{
						mb = new  sMessageBoxInfo();
                        mb.btnText = "确定";
                        mb.anotherBtnText = "取消";
                        mb.text = "本次刷新花费[f08519]" + mRefreshPrice.ToString() + "钻石[-]";
                        mb.type = MessageBoxType.MB_BothWithoutSel;
                        mb.callback = DoRefreshCallBack;
                        ObneTra.MessageBoxManager.Instance.MessageBox(mb);
					}
					
				}
			break;
			case "acquirebtn":
			{
				 // The checks run in order: a completed task is handed in, an accepted one is
				 // offered for abandon, and a new task is accepted only when none is accepted.
				 if(mCompleteTask == 1)
				 {
				 	ObneTra.GameClient.Instance.onNineTaskCommit();
				 }else if(mCurSelectTask >= 0)
				 {
					DisplayMessage("确定放弃任务");
				 }else if(mCurSelectTask < 0)
				 {
				 	if(mDayAcceptNum > 0)
                    {
                        // Parses the parent row's name as its index in mTaskTable, matching the
                        // index string DisplayNineTask passes when it creates each row.
                        int index = int.Parse(obj.transform.parent.name);
                        ObneTra.GameClient.Instance.onNineTaskAccept(mTaskTable[index].sTaskID, index);
                    }else
                    {
                     	MessageBoxManager.Instance.MessageLabel("您今天日常任务已达上限");   
                    }
				 }
				
			}
			break;
		}
	}
}
