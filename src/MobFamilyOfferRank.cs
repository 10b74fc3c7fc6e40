/*
 * Shows the family offer ranking: current and next reward thresholds, plus one colored text line
 * per ranked player. OpenWindow clears mRankInfoArrive and sends the rank request. Update polls
 * that flag each frame; once it is true, Update clears it and rebuilds all text once through
 * DisplayRank, reading the static lists and reward numbers as they then stand.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobFamilyOfferRank : UiBase
{
	public UILabel mCurFamilyReward;
	public UILabel mNextFamilyReward;
	public UILabel mCeratin;
	public UILabel mTitle;
	public UILabel mcatalo;
	public UILabel mOfferRank;
	
	
	public static List<RankInfo> FamilyRankContent = new List<RankInfo>();
	
	
	public static List<SingleInfo> mFamilySingleMax = new List<SingleInfo>();
	
	/// <summary>
	/// Indicate whether the request processe is end
	/// </summary>
	public static bool mRankInfoArrive = false;
	
	/// <summary>
	/// The fav the family current has
	/// </summary>
	public static int mCurFamilyFav = -1;
	
	public static int mCurRewardSilver = -1;
	
	public static int mCurRewardCredit = -1;
	
	/// <summary>
	/// The family attains this fav in order to get the next reward gift
	/// </summary>
	public static int mNextFamilyFav = -1;
	
	public static int mNextRewardSilver = -1;
	
	public static int mNextRewardCredit = -1;
	
	/// <summary>
	/// Holds the row color tags for ranks one to three, keyed 1 to 3 and filled in Awake.
	/// DisplayRank reads it with i + 1, only for the first three rows.
	/// </summary>
	public static Dictionary<int, string> mColor = new Dictionary<int, string>();
	
	public struct RankInfo
    {
        public string   sPlayerName;
		public int		sPlayerTotalFav;
		public int		sPlayerSingleMax;
		public int		sPlayerPos;
    }
	
	public struct SingleInfo
	{
       	public string	sName;
		public int		sPos;
	}
	
    // Use this for initialization
    void Awake()
	{
		mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
		
		mCeratin.text = "确定";
		mTitle.text = "抽奖排行榜";
		mcatalo.text = "名次         名称             总好感   单次最高抽奖";
		
		// Indexer assignment rather than Add, so a later Awake overwrites these shared static
		// entries instead of throwing on duplicate keys.
		mColor[1] = "[FF7200]";
		mColor[2] = "[9d51e5]";
		mColor[3] = "[15f158]";
    }
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow ();
		// The flag is cleared before the request, so a flag left set earlier cannot redraw old
		// data as the window opens.
		mRankInfoArrive = false;
		
		//request
		GameClient.Instance.OpenFamilyRankUI();
	}
	
	void DisplayRank()
	{
		//Current Reward
		mCurFamilyReward.text = "当前" + "军团好感度：[F0FFFF]" + mCurFamilyFav.ToString() + "[-]\n奖励：[ffff00]" 
									+ mCurRewardSilver.ToString() + "金币 "
									+ mCurRewardCredit.ToString() + "声望[-]";
		
		// The starting -1, or any negative value, hides the next-stage line. The current-stage
		// line is always written, so it shows -1 until real numbers are set.
		if (mNextFamilyFav < 0)
		{
			mNextFamilyReward.text = string.Empty;
		}
		else
		{
			mNextFamilyReward.text = "下阶段" + "军团好感度：[DA70D6]" + mNextFamilyFav.ToString() + "[-]\n奖励：[ffff00]" 
										+ mNextRewardSilver.ToString() + "金币 "
										+ mNextRewardCredit.ToString() + "声望[-]";
		}
		
		// Rows are appended to an emptied label, so a redraw replaces the old rows rather than
		// adding to them.
		mOfferRank.text = string.Empty;
		
		for (int i = 0; i != FamilyRankContent.Count; i++)
		{
			// Find returns a default SingleInfo when no name matches, and its sName is null. A
			// match only switches the last column to the highlight tag, so a player listed in
			// mFamilySingleMax gets a highlighted single-max number while other rows keep the
			// plain tag.
			SingleInfo single = mFamilySingleMax.Find(delegate(SingleInfo obj)
                                                         {
                                                             return obj.sName == FamilyRankContent[i].sPlayerName;
                                                         });
			
			string format = string.Empty;
			
			if (single.sName == null)
			{
				format = "[ffffff]";
			}
			else
			{
				format = "[ffff00]";
			}
			
			//base format
			string first = "[ffffff]";
			// Rows 0, 1 and 2 take mColor[1], [2] and [3]; later rows keep the plain tag.
			if (i < 3)
			{
				first = mColor[i + 1];
			}									
			
			string sentencefirst = first;
			// Each column is padded to a fixed width (40, 168, 118, 140) so the columns line up.
			// The two closing tags at the row end close the row tag and the last-column tag.
			sentencefirst += FamilyMemberInfo.PadLeftRight(FamilyRankContent[i].sPlayerPos.ToString(), 40);
			
			//name
			string sentencesecond = sentencefirst;
			sentencesecond += FamilyMemberInfo.PadLeftRight(FamilyRankContent[i].sPlayerName, 168);
			
			//total fav
			string sentencethird = sentencesecond;
			sentencethird += FamilyMemberInfo.PadLeftRight(FamilyRankContent[i].sPlayerTotalFav.ToString(), 118);
			
			//single max fav
			mOfferRank.text += (sentencethird + format + FamilyMemberInfo.PadLeftRight(FamilyRankContent[i].sPlayerSingleMax.ToString(), 140) + "[-][-]\n");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mRankInfoArrive)
		{
			mRankInfoArrive = false;
			DisplayRank();	
		}
	}
	
	void OnGetChildrenMessage(GameObject obj)
	{
		switch (obj.name)
		{
			case "btn":
				UIManager.Instance.CloseUi(this.name);
			break;
		}
	}
}
