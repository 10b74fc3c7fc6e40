/*
 * Lists the current festival's entries, each with an icon loaded by atlas URL and sprite name, a
 * description and a start-to-end date. OpenWindow hides the row template and sends the festival
 * request. Update waits for MobActiveUI.mEntryDataArrive, sets the page count for three entries
 * per page and rebuilds the grid. A row's button stores the entry ID in
 * MobFestivalRewardUI.mCurSelect and requests that entry's rewards. Update then opens the reward
 * window once MobActiveUI.mRewardContextArrive is set, leaving that flag for the reward window to
 * consume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobFestivalUI : UiBase
{
	public GameObject mEntryTemplate;
	
	public UILabel mTitleName;
	
	public UIGrid mEntryGrid;
	
	public MobUITauch mUITauch;
	
	public struct EntryInfo
    {
        public int    sEntryID;
		public string sEntryDesc;
		public string sEntryIconParam0;
		public string sEntryIconParam1;
		public long	  sStartTime;
		public long	  sEndTime;
    }
	
	public static List<EntryInfo> mEntryGather = new List<EntryInfo>();
	
	public static bool mEntryDataArrive = false;
	
	public static string mFestivalName = string.Empty;
	
	public static int mEntryNum = 0;
	
	public static bool mOpenRewardUI = false;
	
	UIAtlas mAtlas = null;
	
	// Use this for initialization
	void Awake()
	{
		mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
		
		mAtlas = this.GetComponentInChildren<UISprite>().atlas;
	}
	
	void DisplayEntry(GameObject container, MobActiveUI.EntryInfo entry)
	{
		DungeonIcon iconScript = container.transform.FindChild("icon").GetComponent<DungeonIcon>();
		
		if (iconScript == null)
		{
			iconScript = container.transform.FindChild("icon").gameObject.AddComponent<DungeonIcon>();
		}
		
		iconScript.TableType = DungeonIcon.enTableType.eet_url_name;
		iconScript.iconAtlasUrl = entry.sEntryIconParam0;
		iconScript.iconName = entry.sEntryIconParam1;
		iconScript.UpdateSprite();
		
		// Descriptions hold a literal backslash-n pair, which is turned into a real line break.
		container.transform.FindChild("desc").GetComponent<UILabel>().text = entry.sEntryDesc.Replace("\\n", "\n");
		container.transform.FindChild("date").GetComponent<UILabel>().text = ConvertTime(entry.sStartTime) + "至"
																			+ ConvertTime(entry.sEndTime);
	}
	
	static public string ConvertTime(long time)
	{
		// The argument is taken as Unix seconds plus 28800, which is eight hours in seconds. So
		// time 0 becomes 1970-01-01 08:00 and prints year 1970, month 1, day 1, hour 8. Minutes
		// and seconds are dropped.
		DateTime finalTime = DateTime.Parse("1970-01-01 00:00:00 ");
		
		//Beijing Time in china = Current Time + 8 Hour Time
        finalTime = finalTime.AddSeconds(time + 28800);
		
        return string.Format("[ffff00]{0}年{1}月{2}日{3}时[-]", finalTime.Year.ToString(),
														finalTime.Month.ToString(),
														finalTime.Day.ToString(),
														finalTime.Hour.ToString());
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void Display()
	{
		mTitleName.text = MobActiveUI.mFestivalName;
		int key = 0;
		foreach (MobActiveUI.EntryInfo entry in MobActiveUI.mEntryGather)
		{
			GameObject container = mEntryGrid.AddChildFromTemplate(mEntryTemplate, key.ToString(), false);
			DisplayEntry(container, entry);
			key++;
		}
		
		// Removes rows left from a longer earlier list, deleting key after key until a delete
		// fails.
		while (true)
		{
			if (!mEntryGrid.DelChildrenWithName(key.ToString()))
			{
				break;
			}
			
			key++;
		}
		
		mEntryGrid.Reposition();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (MobActiveUI.mEntryDataArrive)
		{
			MobActiveUI.mEntryDataArrive = false;
			// Ceiling of mEntryNum / 3: 6 entries give 2 pages, 7 give 3 and 0 gives 0. It uses
			// the reported mEntryNum, not the count of mEntryGather.
			int temp = (MobActiveUI.mEntryNum % 3) == 0 ? MobActiveUI.mEntryNum / 3 : MobActiveUI.mEntryNum / 3 + 1;
			mUITauch.PageCount = temp;
			Display();
		}
		
		// mRewardContextArrive is left set here, so the reward window's own Update still sees it
		// and draws its grids.
		if (mOpenRewardUI && MobActiveUI.mRewardContextArrive)
		{
			mOpenRewardUI = false;
			UIManager.Instance.OpenUi("MobFestivalRewardUI", false);
		}
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow ();
		mEntryTemplate.SetActiveRecursively(false);
		GameClient.Instance.FestivalOpen();
	}
	
	void	OnGetChildrenMessage(GameObject obj)
    {
		switch (obj.name)
        {
			case "close":
				UIManager.Instance.CloseUi(this.name);
			break;
			
			case "btn":
				// The button's parent row is named by its index into mEntryGather.
				int parentname = int.Parse(obj.transform.parent.name);
				mOpenRewardUI = true;
				MobFestivalRewardUI.mCurSelect = MobActiveUI.mEntryGather[parentname].sEntryID;
				
				//request festival info
				GameClient.Instance.FestivalRewardOpen(MobActiveUI.mEntryGather[parentname].sEntryID);
				
				
			break;
		}
	}
}
