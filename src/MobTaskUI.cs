/*
 * Shows the player's tasks as a paged grid with four tabs: main, side (child) and hero tasks in
 * progress, plus tasks that can be accepted. DisplayTask rebuilds the grid for one tab from the
 * TasktraceMsg dictionaries, records each cell by task id, and asks GameClient for each task's
 * extra info. UpdateOneTaskDesc fills a shown cell's description and reward labels from such info.
 * The MobUITauch component pages the grid three cells per page and reports page changes to
 * OnPageChanged, which toggles the arrows. Clicks in child objects reach OnGetChildrenMessage,
 * which switches tabs, closes the window, or hands a chosen task id to the main UI.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class MobTaskUI : UiBase
{
	/// <summary>
	/// Tab identifiers; the values 1 to 3 equal the mTaskType codes in the task dictionaries, so
	/// DisplayTask compares them directly.
	/// </summary>
	public enum ScreenTaskType
	{
		STT_Unknown=-1,
		STT_CanAccept = 0,
		STT_Main = 1,
		STT_Child = 2,
		STT_Hero = 3,
	}
	
	/// <summary>
	/// Tab header sprites, restyled by UpdateTopGrid whenever a tab is shown.
	/// </summary>
	public UISprite mMainTask;
	public UISprite mChildTask;
	public UISprite mHeroTask;
	public UISprite mCanAccTask;
	
	public UISprite mUpArrow;
	public UISprite mDownArrow;
	
    public MobUITauch mTauch;
	public UIGrid mGrid;
		
	public GameObject mElements;
	
	/// <summary>
	/// Cell of each task shown by the last DisplayTask call, keyed by task id; it is cleared on
	/// every rebuild, so UpdateOneTaskDesc ignores tasks no longer displayed.
	/// </summary>
	private Dictionary<int,GameObject> mGameObjectByTaskIdDict = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Transform values for the selected and unselected tab header; the selected header is drawn
	/// larger, 139x59 against 136x50.
	/// </summary>
	private Vector3 mSelPos = new Vector3(0,0,-1);
	private Vector3 mSelScale = new Vector3(139,59,1);
	private Vector3 mUnSelPos = new Vector3(0,0,-1);
	private Vector3 mUnSelScale = new Vector3(136,50,1);
	
	/// <summary>
	/// Main UI window, looked up lazily in OnGetChildrenMessage and kept once found.
	/// </summary>
	private MobMainUi mMainScript;

	private void Awake()
	{
		// Every child label gets the shared UI font, the touch component gets this object as the
		// target of its messages, and both arrows get depth 5.
		mFont = UIManager.Instance.MyFont;
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels)
		{
			label.font = mFont;
		}
		
		mTauch.mSendMsgObj = this.gameObject;
		
		mUpArrow.depth = 5;
		mDownArrow.depth = 5;
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow();
		
		// Picks the opening tab: main, then side, then hero, by which types appear among current
		// tasks. The can-accept tab is chosen only when there are no current tasks at all and some
		// acceptable ones exist; in every other case it falls back to the main tab, which may then
		// be empty.
		bool haveMainTask = false;
		bool haveChildTask = false;
		bool haveHeroTask = false;
		bool haveCanAcceptTask = false;
		
		if(TasktraceMsg.Instance.mCurTaskDict.Count > 0)
		{
			foreach(TaskInfo taskinfo in TasktraceMsg.Instance.mCurTaskDict.Values)
			{
				if(taskinfo.mTaskType == 1)
				{
					haveMainTask = true;
				}
				else if(taskinfo.mTaskType == 2)
				{
					haveChildTask = true;
				}
				else if(taskinfo.mTaskType == 3)
				{
					haveHeroTask = true;
				}
			}
		}
		else if(TasktraceMsg.Instance.mCanAcceptDict.Count > 0)
		{
			haveCanAcceptTask = true;
		}
		
		if(haveMainTask)
		{
			DisplayTask((int)ScreenTaskType.STT_Main);
		}
		else if(haveChildTask)
		{
			DisplayTask((int)ScreenTaskType.STT_Child);
		}
		else if(haveHeroTask)
		{
			DisplayTask((int)ScreenTaskType.STT_Hero);
		}
		else if(haveCanAcceptTask)
		{
			DisplayTask((int)ScreenTaskType.STT_CanAccept);
		}
		else
		{
			DisplayTask((int)ScreenTaskType.STT_Main);
		}
	}
	
	public override void CloseWindow()
	{
		// Hides the arrows and the template and removes the generated cells before the base close,
		// so the next open starts from an empty grid.
		mUpArrow.gameObject.active = false;
		mDownArrow.gameObject.active = false;
		mElements.SetActiveRecursively(false);
		mGrid.ClearActivedChild();
		base.CloseWindow();
	}
	
	public void UpdateTopGrid(int tasktype)
	{
		// Every header is reset to the unselected look first, then only the one matching tasktype
		// is highlighted; an unknown value leaves all of them unselected.
		mMainTask.spriteName = "pagetitle";
		mChildTask.spriteName = "pagetitle";
		mHeroTask.spriteName = "pagetitle";
		mCanAccTask.spriteName = "pagetitle";
		
		mMainTask.transform.localScale = mUnSelScale;
		mChildTask.transform.localScale = mUnSelScale;
		mHeroTask.transform.localScale = mUnSelScale;
		mCanAccTask.transform.localScale = mUnSelScale;
		
		mMainTask.transform.localPosition = mUnSelPos;
		mChildTask.transform.localPosition = mUnSelPos;
		mHeroTask.transform.localPosition = mUnSelPos;
		mCanAccTask.transform.localPosition = mUnSelPos;
		
		if((int)ScreenTaskType.STT_Main == tasktype)
		{
			mMainTask.spriteName = "pagetitle_sel";
			mMainTask.transform.localScale = mSelScale;
			mMainTask.transform.localPosition = mSelPos;
		}
		else if((int)ScreenTaskType.STT_CanAccept == tasktype)
		{
			mCanAccTask.spriteName = "pagetitle_sel";
			mCanAccTask.transform.localScale = mSelScale;
			mCanAccTask.transform.localPosition = mSelPos;
		}
		else if((int)ScreenTaskType.STT_Child == tasktype)
		{
			mChildTask.spriteName = "pagetitle_sel";
			mChildTask.transform.localScale = mSelScale;
			mChildTask.transform.localPosition = mSelPos;
		}
		else if((int)ScreenTaskType.STT_Hero == tasktype)
		{
			mHeroTask.spriteName = "pagetitle_sel";
			mHeroTask.transform.localScale = mSelScale;
			mHeroTask.transform.localPosition = mSelPos;
		}
	}
	
	public void UpdateOneTaskDesc(TaskExtraInfo info)
	{
		// Only tasks with a cell in the current view are updated; any other id is ignored.
		if(mGameObjectByTaskIdDict.ContainsKey(info.mTaskID))
		{
			GameObject taskcell = mGameObjectByTaskIdDict[info.mTaskID];
			
			UILabel[] labels = taskcell.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels)
			{
				if(label.name == "taskdesc")
				{
					label.text = "任务描述："+info.mDetail;
				}
				else if(label.name =="taskaward")
				{
					// Each reward amount is appended only when it is positive, wrapped in NGUI
					// color tags where [-] ends the color, so a task with only experience shows a
					// single entry.
					string awardstr = "[e5f3f2]任务奖励：";
					if(info.mRewardExperience>0)
					{
						awardstr += "经验 [ffd130]"+info.mRewardExperience.ToString()+"[-]  ";	
					}
					if(info.mRewardGoldMoney>0)
					{
						awardstr += "钻石 [ff7f32]"+info.mRewardGoldMoney.ToString()+"[-]  ";	
					}
					if(info.mRewardMoney>0)
					{
						awardstr += "金币 [ffd130]"+info.mRewardMoney.ToString()+"[-]  ";	
					}
					if(info.mRewardCredit>0)
					{
						awardstr += "声望 [ffd130]"+info.mRewardCredit.ToString()+"[-]  ";	
					}
					if(info.mRewardSophisticate>0)
					{
						awardstr += "功勋 [ffd130]"+info.mRewardSophisticate.ToString()+"[-]  ";	
					}
					if(info.mRewardVitality>0)
					{
						awardstr += "体力 [ffd130]"+info.mRewardVitality.ToString()+"[-]  ";	
					}

					// Items whose type and id are not found in ItemTable are left out; found ones
					// are colored by quality through UIManager's color table and shown as
					// name*count.
					if(info.mRewardItemNum>0)
					{
						foreach(TaskRewardItemInfo rewarditem in info.mRewardItems)
						{
							TItem tItem = ItemTable.Instance.getItemInfo(rewarditem.mItemType,rewarditem.mItemID);
							if(tItem != null)
							{
								awardstr += UIManager.Instance.mColorDict[tItem.mQuality] + tItem.mName + "[-]*"+ rewarditem.mItemNum +"  ";
							}
						}
					}
														
					label.text = awardstr;
				}
			}
		}
	}
	
	public void DisplayTask(int tasktype)
	{
		// The header is updated and the previous cells, id map and arrows are cleared before any
		// new cell is added, so the grid holds only this tab's tasks.
		UpdateTopGrid(tasktype);
		
		mGameObjectByTaskIdDict.Clear();
		
		mUpArrow.enabled = false;
		mDownArrow.enabled = false;
		mUpArrow.gameObject.active = false;
		mDownArrow.gameObject.active = false;
		
		mElements.SetActiveRecursively(false);
		mGrid.ClearActivedChild();
		
		int validCellNum = 0;
		
		Dictionary<int,TaskExtraInfo> extrainfoDict = TasktraceMsg.Instance.mTaskExtraInfoDict;
		
		// Current tasks: one cell per task whose type equals the tab, named "0-" plus the task id,
		// with a title that starts with the tab tag and is marked when the task is completed.
		if((int)ScreenTaskType.STT_Main == tasktype || 
			(int)ScreenTaskType.STT_Child == tasktype || 
			(int)ScreenTaskType.STT_Hero == tasktype)
		{
			Dictionary<int,TaskInfo> curTaskDict = TasktraceMsg.Instance.mCurTaskDict;
			foreach(int taskid in curTaskDict.Keys)
			{
				if(curTaskDict[taskid].mTaskType == tasktype)
				{
					validCellNum ++;
					GameObject taskcell = mGrid.AddChildFromTemplate(mElements,"0-"+taskid.ToString(),true);
					mGameObjectByTaskIdDict[taskid] = taskcell;

					UILabel[] labels = taskcell.GetComponentsInChildren<UILabel>();
					foreach(UILabel label in labels)
					{
						if(label.name == "taskname")
						{
							string fulltaskname = "[ffdd8b]";
							if((int)ScreenTaskType.STT_Main == tasktype )
							{
								fulltaskname += "[主]";
							}
							else if((int)ScreenTaskType.STT_Child == tasktype )
							{
								fulltaskname += "[支]";
							}
							else if((int)ScreenTaskType.STT_Hero == tasktype )
							{
								fulltaskname += "[精]";
							}
							
							fulltaskname += curTaskDict[taskid].mName;
							if(curTaskDict[taskid].mCompleted)
							{
								fulltaskname += "[15f158](已完成)";
							}
							
							label.text = fulltaskname;
						}
					}
					
					// Requests extra info for this task from the game client; UpdateOneTaskDesc
					// fills the cell's description and rewards from such info.
					GameClient.Instance.getTaskExtraInfo(taskid);		
				}	
			}
		}
		else if((int)ScreenTaskType.STT_CanAccept == tasktype)
		{
			Dictionary<int,TaskCanAcceptInfo> canAccDict = TasktraceMsg.Instance.mCanAcceptDict;			
			
			// Acceptable tasks are split by type so their cells come out grouped as main, then
			// side, then hero; types other than 1 to 3 are not shown. Cell names start with "1-",
			// "2-" or "3-" by type, and a title gets a red level note when the task's level
			// requirement exceeds the player's level.
			Dictionary<int,TaskCanAcceptInfo> mainTaskDic = new Dictionary<int, TaskCanAcceptInfo>();
			Dictionary<int,TaskCanAcceptInfo> childTaskDic = new Dictionary<int, TaskCanAcceptInfo>();
			Dictionary<int,TaskCanAcceptInfo> heroTaskDic = new Dictionary<int, TaskCanAcceptInfo>();
			
			foreach(int taskid in canAccDict.Keys)
			{
				if( canAccDict[taskid].mTaskType == 1)
				{
					mainTaskDic[taskid] = canAccDict[taskid];
				}	
				else if( canAccDict[taskid].mTaskType == 2)
				{
					childTaskDic[taskid] = canAccDict[taskid];
				}	
				else if( canAccDict[taskid].mTaskType == 3)
				{
					heroTaskDic[taskid] = canAccDict[taskid];
				}
			}
			
			foreach(int taskid in mainTaskDic.Keys)
			{
				validCellNum ++;
				GameObject taskcell = mGrid.AddChildFromTemplate(mElements,"1-"+taskid.ToString(),true);
				mGameObjectByTaskIdDict[taskid] = taskcell;
				
				UILabel[] labels = taskcell.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels)
				{
					if(label.name == "taskname")
					{
						label.text = "[ffdd8b][主]"+mainTaskDic[taskid].mName;
						if(mainTaskDic[taskid].mLevelLimitation > GameClient.Instance.MyAccount.mLevel)
						{
							label.text += "[cd1926]("+mainTaskDic[taskid].mLevelLimitation.ToString()+"级可接)";
						}
					}	
					GameClient.Instance.getTaskExtraInfo(taskid);							
				}				
			}
			
			foreach(int taskid in childTaskDic.Keys)
			{
				validCellNum ++;
				GameObject taskcell = mGrid.AddChildFromTemplate(mElements,"2-"+taskid.ToString(),true);
				mGameObjectByTaskIdDict[taskid] = taskcell;
				
				UILabel[] labels = taskcell.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels)
				{
					if(label.name == "taskname")
					{
						label.text = "[ffdd8b][支]"+childTaskDic[taskid].mName;
						if(childTaskDic[taskid].mLevelLimitation > GameClient.Instance.MyAccount.mLevel)
						{
							label.text += "[cd1926]("+childTaskDic[taskid].mLevelLimitation.ToString()+"级可接)";
						}
					}
					GameClient.Instance.getTaskExtraInfo(taskid);								
				}				
			}

			foreach(int taskid in heroTaskDic.Keys)
			{
				validCellNum ++;
				GameObject taskcell = mGrid.AddChildFromTemplate(mElements,"3-"+taskid.ToString(),true);
				mGameObjectByTaskIdDict[taskid] = taskcell;
				
				UILabel[] labels = taskcell.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels)
				{
					if(label.name == "taskname")
					{
						label.text = "[ffdd8b][精]"+heroTaskDic[taskid].mName;
						if(heroTaskDic[taskid].mLevelLimitation > GameClient.Instance.MyAccount.mLevel)
						{
							label.text += "[cd1926]("+heroTaskDic[taskid].mLevelLimitation.ToString()+"级可接)";
						}
					}
					GameClient.Instance.getTaskExtraInfo(taskid);								
				}				
			}			
		}
		
		// Lays out the new cells before paging is reset to the first page.
		mGrid.Reposition();
		
		// Rounds up to whole pages of three: 7 cells give (7+2)/3 = 3 pages, 3 cells give 1, and
		// no cells give 0.
		mTauch.PageCount = (validCellNum + 2) / 3;
		mTauch.CurPage = 0 ;
		mTauch.SwitchToNextPage(0, false);
		
		// The down arrow shows only when there is more than one page; the up arrow stays hidden on
		// the first page.
		if(validCellNum > 3)
		{
			mDownArrow.gameObject.active = true;
			mDownArrow.enabled = true;			
		}		
	}
	
	public void OnPageChanged(GameObject obj)
	{
		// The page index is taken as an absolute value. On the first page the up arrow is hidden
		// and the down arrow shown if more pages exist; on later pages the up arrow shows and the
		// down arrow hides on the last page. Example: with 3 pages, page 2 shows only the up
		// arrow.
		MobUITauch taucher = obj.GetComponent<MobUITauch>();
		int CurPage = Mathf.Abs(taucher.CurPage);
		if(CurPage <= 0)
		{
			mUpArrow.enabled = false;
			mUpArrow.gameObject.active = false;
			if(taucher.PageCount > 1)
			{
				mDownArrow.enabled = true;
				mDownArrow.gameObject.active = true;
			}
		}
		else
		{
			mUpArrow.enabled = true;
			mUpArrow.gameObject.active = true;
			if(CurPage < taucher.PageCount-1)
			{
				mDownArrow.enabled = true;
				mDownArrow.gameObject.active = true;
			}
			else
			{
				mDownArrow.enabled = false;
				mDownArrow.gameObject.active = false;
			}
		}
	}
	
	public void OnGetChildrenMessage(GameObject childObj)
	{
		string objName = childObj.name;
		// Routes clicks by the child object's name; each tab button rebuilds the grid for its own
		// tab.
		if("closeBtn" == objName)
		{
			UIManager.Instance.CloseUi(this.name);
		}
		else if("maintaskBtn" == objName)
		{
			DisplayTask((int)ScreenTaskType.STT_Main);
		}
		else if("childtaskBtn" == objName)
		{
			DisplayTask((int)ScreenTaskType.STT_Child);
		}
		else if("herotaskBtn" == objName)
		{
			DisplayTask((int)ScreenTaskType.STT_Hero);
		}
		else if("canacctaskBtn" == objName)
		{
			DisplayTask((int)ScreenTaskType.STT_CanAccept);
		}
		else if("autoBtn" == objName)
		{
			// The task cell is the button's grandparent, and its name, set in DisplayTask as a
			// type prefix, '-' and the task id, is split to recover the id: "2-105" gives 105. A
			// name without a number after '-' makes the parse throw.
			GameObject parentObj1 = childObj.transform.parent.transform.parent.gameObject;
			string namestr = parentObj1.name;
			int taskid = int.Parse(namestr.Split(new char[]{'-'})[1]);
			
			// Records the chosen task and sets the change flag before the main UI is notified.
			TasktraceMsg.Instance.mCurTaskUiSelTaskid = taskid ;
			TasktraceMsg.Instance.mChangeTaskIdByTaskUI = true;
			// The main UI script is looked up only once, and only while that window is visible. If
			// it was never found, the call below is skipped.
			if(mMainScript == null && UIManager.Instance.isVisible( "MobMainUI"))
			{
				mMainScript = UIManager.Instance.getwindowui("MobMainUI") as MobMainUi;
			}
			if(mMainScript != null)
			{
				mMainScript.TaskInfoChanged();
			}
		}
	}
}
