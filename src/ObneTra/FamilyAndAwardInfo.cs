/*
 * Turns server replies into client-side models for families, daily tasks, login rewards, game
 * goals and watering, and formats some of them as padded UI rows. The byte-array constructors read
 * fixed-width fields with BitConverter and 64-byte UTF-8 name slots. The token-list constructors
 * read one TextProtocolData entry per value. Every constructor takes offset by ref and moves it
 * past what it read, so callers can parse records back to back and a list and its entries share
 * one cursor. The ToString methods build table rows by centering each column with
 * FamilyMemberInfo.PadLeftRight, which measures text with the current UI font.
 */
namespace ObneTra {

	public class FamilyEventName {
		/// <summary>
		/// Builds a colored one-line description of a family event for display. What mParams means
		/// depends on mType: arena, post, donation and family-level events use param 0, while the
		/// boss-rank event reads param 1. Unknown event types give an empty string.
		/// </summary>
		public static string getEventDesc(FamilyEventInfo eventinfo) {
			switch (eventinfo.mType) {
			case FamilyEventType.FET_GotDestinyQuality3:
				// mParams[0] and mParams[1] together identify the item looked up in ItemTable, and
				// mParams[2] is shown as the quantity after the X.
				TItem item = ItemTable.Instance.getItemInfo(eventinfo.mParams[0], eventinfo.mParams[1]);
				return string.Format("[ffff00]{0}[-]获得橙色星命:[ff8000]{1}X{2}[-]",eventinfo.mName,item.mName,eventinfo.mParams[2]);
			case FamilyEventType.FET_ArenaRankUpgrade:
				return string.Format("[ffff00]{0}[-]竞技场排名至:[ff8000]{1}[-]",eventinfo.mName,eventinfo.mParams[0]);
			case FamilyEventType.FET_BossFightLucky:
				return string.Format("[ffff00]{0}[-]在世界BOSS活动中获得幸运奖",eventinfo.mName);
			case FamilyEventType.FET_BossFightRank:
				return string.Format("[ffff00]{0}[-]世界BOSS排名：[ffff00]{1}[-]",eventinfo.mName,eventinfo.mParams[1]);
			case FamilyEventType.FET_PostUpgrade:
				return string.Format("[ffff00]{0}[-]职位变更为：[ffff00]{1}[-]",eventinfo.mName, FamilyMemberInfo.PostToName((FamilyMemberPost)eventinfo.mParams[0]));
			case FamilyEventType.FET_Donate:
				return string.Format("[ffff00]{0}[-]贡献了：[ffff00]{1}点[-]贡献度", eventinfo.mName, eventinfo.mParams[0]);
			case FamilyEventType.FET_FamilyLevelUpgrade:
				return string.Format("军团等级提升到：[ffff00]{0}[-]级", eventinfo.mParams[0]);
			case FamilyEventType.FET_JoinFamily:
				return string.Format("[ffff00]{0}[-]加入了军团", eventinfo.mName);
			case FamilyEventType.FET_QuitFamily:
				return string.Format("[ffff00]{0}[-]离开了军团", eventinfo.mName);
			case FamilyEventType.FET_DismissFromFamily:
				// Argument order is reversed here: the removed member (mParamDescription) fills
				// {0} and the member who removed them (mName) fills {1}.
				return string.Format("[ffff00]{0}[-]被[ffff00]{1}[-]请出了军团",eventinfo.mParamDescription, eventinfo.mName);
			case FamilyEventType.FET_ModifyAnnouncement:
				return string.Format("[ffff00]{0}[-]修改了军团宣言", eventinfo.mName);
			case FamilyEventType.FET_ChangeMaster:
				return string.Format("[ffff00]{0}[-]将长职位移交给了[ffff00]{1}[-]",eventinfo.mName, eventinfo.mParamDescription);
			case FamilyEventType.FET_MemberTalk:
				return string.Format("[ffff00]{0}[-]军团留言：[ffffff]{1}[-]", eventinfo.mName, eventinfo.mParamDescription);
			default:			
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Maps a member post to a fixed permission value. The values fall from master to elder to
	/// sub-elder to normal member, and any post not listed gives 0.
	/// </summary>
	public class FamilyPermissionConvertor {
		private const int		Permission_Master = 255;
		private const int		Permission_Elder = 222;
		private const int		Permission_SubElder = 216;
		private const int		Permission_Normal = 192;

		static public int permissionFromPost(FamilyMemberPost post) {
			switch (post) {
			case FamilyMemberPost.FMP_Master:
				return Permission_Master;
			case FamilyMemberPost.FMP_Elder:
				return Permission_Elder;
			case FamilyMemberPost.FMP_Normal:
				return Permission_Normal;
			case FamilyMemberPost.FMP_SubElder:
				return Permission_SubElder;
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// One row of the family browse list, read from a 145-byte record: rank, level, two 64-byte
	/// names, member count, member cap and an applied flag.
	/// </summary>
	public class FamilyListInfo {
		public int						mRank;
		public int						mLevel;
		public string					mFamilyName;
		public string					mMasterName;
		public int						mMemberNum;
		public int						mMemberMaxNum;
		public bool						mHasApplied;

		public FamilyListInfo(byte[] data, ref int offset) {
			mRank = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mLevel = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			// Names live in fixed 64-byte UTF-8 slots. Replace drops every NUL in the slot, not
			// only the trailing padding.
			mFamilyName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
			offset += 64;

			mMasterName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
			offset += 64;

			mMemberNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMemberMaxNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			// Only a byte of exactly 1 counts as applied; 0 or any other value reads as false.
			mHasApplied = (data[offset] == 1);
			offset += 1;
		}

		/// <summary>
		/// Produces one table row of centered columns, with the numbers giving each column's width
		/// for PadLeftRight; the member column reads like "12/30".
		/// </summary>
		override public string ToString() {
			string str = string.Empty;
			str += FamilyMemberInfo.PadLeftRight(mRank.ToString(), 92);
			str += FamilyMemberInfo.PadLeftRight(mFamilyName, 196);
			str += FamilyMemberInfo.PadLeftRight(mLevel.ToString(), 133);
			str += FamilyMemberInfo.PadLeftRight(mMasterName, 170);
			str += FamilyMemberInfo.PadLeftRight(mMemberNum.ToString() + "/" + mMemberMaxNum.ToString(), 120);
			return str;
		}

	}

	public class FamilyList {
		public int							mCreateMoney;
		public int							mCreateGoldMoney;
		public int							mCreateLevelLimitation;
		public int							mBeginIndex;
		public int							mMaxNum;
		public int							mNum;
		public System.Collections.Generic.List<FamilyListInfo>		mFamilies;

		/// <summary>
		/// Reads a 22-byte header, then mNum FamilyListInfo records from the same cursor. For
		/// example, mNum = 3 moves offset by 22 + 3 × 145 = 457 bytes. A zero or negative mNum
		/// leaves mFamilies empty.
		/// </summary>
		public FamilyList(byte[] data, ref int offset) {
			mCreateMoney = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mCreateGoldMoney = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			// This field is only 2 bytes wide, unlike its neighbours; reading it as Int32 would
			// shift every later field.
			mCreateLevelLimitation = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mBeginIndex = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMaxNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mFamilies = new System.Collections.Generic.List<FamilyListInfo>();
			for (int i = 0; i < mNum; i++) {
				mFamilies.Add(new FamilyListInfo(data, ref offset));
			}
		}
	}

	/// <summary>
	/// One entry of the family event log. It has 86 fixed bytes (a 64-byte name, 16-bit level and
	/// VIP level, job and type bytes, three 32-bit params and a 32-bit length), followed by that
	/// many UTF-8 description bytes.
	/// </summary>
	public class FamilyEventInfo {
		public string						mName;
		public int							mLevel;
		public int							mVipLevel;
		public RoleJob						mJob;
		public FamilyEventType				mType;
		public int[]						mParams; //3个参数
		public string						mParamDescription;
		public FamilyEventInfo(byte[] data, ref int offset) {
			mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
			offset += 64;

			mLevel = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mVipLevel = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mJob = (RoleJob)data[offset];
			offset += 1;

			mType = (FamilyEventType)data[offset];
			offset += 1;

			mParams = new int[3];
			for (int i = 0; i < 3; ++i) {
				mParams[i] = System.BitConverter.ToInt32(data, offset);
				offset += 4;
			}

			// A length of zero or less means no description bytes follow, so offset stays just
			// past the length field. For example, len = 10 makes the whole record 96 bytes.
			int len = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			if (len > 0) {
				// The description is not a padded slot like the name, so no NULs are stripped from
				// it.
				mParamDescription = System.Text.Encoding.UTF8.GetString(data, offset, len);
				offset += len;
			}
			else {
				mParamDescription = string.Empty;
			}			
		}

		override public string ToString() {
			return "军团动态：" + mName + " - " + mLevel.ToString() + " - " + mVipLevel.ToString();
		}
	}

	public class FamilyInfo {
		public string						mFamilyName;
		public string						mMasterName;
		public int							mLevel;
		public int							mExperience;
		public int							mMaxExperience;
		public int							mMemberNum;
		public int							mMemberMaxNum;
		public int							mFamilyMoney;
		public bool							mCanGetMoney;
		public FamilyMemberPost				mSelfPost;
		public string						mAnnouncement;
		public System.Collections.Generic.List<FamilyEventInfo>		mFamilyEvent;

		/// <summary>
		/// The wire order differs from the field order. After the money flag come the announcement
		/// length and the event count, then this member's own post byte, then the announcement
		/// bytes, and finally eventNum FamilyEventInfo records. Everything before the announcement
		/// is 162 bytes.
		/// </summary>
		public FamilyInfo(byte[] data, ref int offset) {
			mFamilyName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
			offset += 64;

			mMasterName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
			offset += 64;

			mLevel = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mExperience = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMaxExperience = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMemberNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMemberMaxNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mFamilyMoney = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mCanGetMoney = (data[offset] == 1);
			offset += 1;

			int announcementLength = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			int eventNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mSelfPost = (FamilyMemberPost)data[offset];
			offset += 1;

			// The length read earlier decides how many bytes are consumed here; a length of zero
			// yields an empty string.
			mAnnouncement = System.Text.Encoding.UTF8.GetString(data, offset, announcementLength);
			offset += announcementLength;

			mFamilyEvent = new System.Collections.Generic.List<FamilyEventInfo>();
			for (int i = 0; i < eventNum; i++) {
				mFamilyEvent.Add(new FamilyEventInfo(data, ref offset));
			}
		}

	}

	public class FamilyMemberInfo {
		public FamilyMemberPost				mPost;
		public int							mLevel;
		public RoleJob						mJob;
		public int							mMeritorious;
		public string						mPlayerName;
		public int							mLastLogoutTime;

		/// <summary>
		/// Reads a 79-byte member record. The post is a 32-bit value here, while the event and
		/// application records keep the job in a single byte.
		/// </summary>
		public FamilyMemberInfo(byte[] data, ref int offset) {

			mPost = (FamilyMemberPost)System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mLevel = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mJob = (RoleJob)data[offset];
			offset += 1;

			mMeritorious = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mPlayerName = System.Text.Encoding.UTF8.GetString(data, offset, 64);
			offset += 64;
			// TrimEnd removes only trailing NUL padding, unlike the Replace used for list, family
			// and event names.
			mPlayerName = mPlayerName.TrimEnd('\0');

			// OfflineTmToDesc and ToString treat 0 here as online and any other value as seconds
			// offline.
			mLastLogoutTime = System.BitConverter.ToInt32(data, offset);
			offset += 4;
		}

		/// <summary>
		/// Midnight on 1 January 1970, parsed from text.
		/// </summary>
		static public System.DateTime startTime = System.DateTime.Parse("1970-01-01 00:00:00 ");
		/// <summary>
		/// Centers st in a column of count width by padding spaces on both sides. The text and a
		/// single space are measured with the UI font and scaled by the font size (times ZoomVal
		/// when Android zoom is on). The spare width is then divided by the space width to get how
		/// many spaces fit. Text already as wide as count is returned unchanged.
		/// </summary>
		static public string PadLeftRight(string st, int count)
		{
			UnityEngine.Vector2 vt = UIManager.Instance.MyFont.CalculatePrintedSize(st, true);
			
			UnityEngine.Vector2 vSpace = UIManager.Instance.MyFont.CalculatePrintedSize(" ", false);
			
			float fVal = 0;
			if (Global.IsAndroidZoom)
			{
				fVal = UIManager.Instance.MyFont.size * Global.ZoomVal;
			}
			else
			{
				fVal = UIManager.Instance.MyFont.size;
			}
			
			vt.x *= fVal;
			vSpace.x *= fVal;
			
			if (vt.x < count)
			{
				// Worked example: count 92, text "12" measuring 20 and a space measuring 5 give
				// len = (92 − 20) / 5 = 14 (14.4 truncated) and total = 16. PadLeft(2 + 7) and
				// PadRight(16) then put 7 spaces on each side.
				int len = (int)((count - vt.x) / vSpace.x);
				float total = len + st.Length;	//总共有的字符
				// Half of the spare spaces go on the left. In the example above, 3 chars plus 10 spaces
				// gives total 13, and PadLeft(3+5) puts 5 spaces before the text. PadRight then
				// fills the line to 13.
				st = st.PadLeft((int)(st.Length + len / 2));
				return st.PadRight((int)total);
			}		
			
			return st;
		}

		//离线时间
		static public string OfflineTmToDesc(int tm)
		{
			// Zero is reserved for a member who is online now. Any other value, including a
			// negative one, goes through the duration buckets below.
			if (tm == 0)
			{
				return "在线";
			}
			else
			{
				int second_delt = tm;	//-- 离线时长，单位：秒
				// Thresholds are 86400, 259200 and 604800 seconds, that is one, three and seven
				// days. For example, tm = 100000 fails the first test and lands in the three-day
				// bucket.
				if (second_delt < 86400)
				{
					return "一天以内";
				}
				else if (second_delt < 259200)
				{
					return "三天以内";
				}
				else if (second_delt < 604800)
				{
					return "七天以内";
				}
				else
				{
					return "七天以前";
				}	
			}
		}

		/// <summary>
		/// Builds a member row of six centered columns, with the job column taken from
		/// m_sShipTypeName at the job's numeric value. Only offline members get their last column
		/// wrapped in the [808080] tag; online members (mLastLogoutTime 0) do not.
		/// </summary>
		override public string ToString() {
			string str = string.Empty;
			str += PadLeftRight(PostToName(mPost), 114);			
			str += PadLeftRight(mPlayerName, 165);
			str += PadLeftRight(mLevel.ToString(), 70);
			str += PadLeftRight(LoadData.Instance.m_sShipTypeName[(int)mJob], 136);
			str += PadLeftRight(mMeritorious.ToString(), 206);
			if (mLastLogoutTime == 0)
			{
				str += PadLeftRight(OfflineTmToDesc(mLastLogoutTime), 120);
			}
			else
			{
				str += "[808080]" + PadLeftRight(OfflineTmToDesc(mLastLogoutTime), 120) + "[-]";
			}
			
			return str;
		}

		/// <summary>
		/// Puts the color prefix that mColorDict holds for the post's numeric value before the
		/// post's name and adds a closing [-]. An unknown post gives a bare "?" with no color tags.
		/// </summary>
		static public string PostToName(FamilyMemberPost post) {
			switch(post) {
			case FamilyMemberPost.FMP_Elder:
				return UIManager.Instance.mColorDict[(int)post] + "副团长[-]";
			case FamilyMemberPost.FMP_Master:
				return UIManager.Instance.mColorDict[(int)post] + "团长[-]";
			case FamilyMemberPost.FMP_Normal:
				return UIManager.Instance.mColorDict[(int)post] + "普通[-]";
			case FamilyMemberPost.FMP_SubElder:
				return UIManager.Instance.mColorDict[(int)post] + "精英[-]";
			default:
				return "?";
			}
		}
	}

	public class FamilyConstructInfo {
		public int							mLevel;
		public int							mExperience;
		public int							mMaxExperience;
		public int							mSelfMeritorious;
		public int							mBaseFamilyMoney;
		public int							mFamilyLevelAddition;
		public int							mSelfMeritoriousAddition;
		public int							mRank;
		public int							mMoneyToMeritorious;
		public bool							mCanGetFamilyMoney;

		public int							mCurMaxMemberNum;
		public int							mCurFamilyLevelAddtion;
		public int							mNextMaxMemberNum;
		public int							mNextFamilyLevelAddtion;

		/// <summary>
		/// Reads a 53-byte record: nine 32-bit values, a one-byte can-collect flag, then four
		/// 32-bit values for the current and next level's member cap and bonus.
		/// </summary>
		public FamilyConstructInfo(byte[] data, ref int offset) {
			mLevel = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mExperience = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMaxExperience = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mSelfMeritorious = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mBaseFamilyMoney = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mFamilyLevelAddition = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mSelfMeritoriousAddition = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mRank = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMoneyToMeritorious = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mCanGetFamilyMoney = (data[offset] == 1);
			offset += 1;

			mCurMaxMemberNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mCurFamilyLevelAddtion = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mNextMaxMemberNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mNextFamilyLevelAddtion = System.BitConverter.ToInt32(data, offset);
			offset += 4;
		}
	}

	public class FamilyApplicationInfo {
		public string						mName;
		public int							mLevel;
		public int							mVipLevel;
		public RoleJob						mJob;
		public int							mApplyTime;
		public string						mMessage;

		/// <summary>
		/// Reads a 64-byte name, 16-bit level and VIP level, a job byte, a 32-bit apply time, then
		/// a 32-bit message length and that many UTF-8 bytes, 77 + length bytes in all.
		/// </summary>
		public FamilyApplicationInfo(byte[] data, ref int offset) {
			mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).TrimEnd('\0');
			offset += 64;

			mLevel = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mVipLevel = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mJob = (RoleJob)data[offset];
			offset += 1;

			mApplyTime = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			int mesLen = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mMessage = System.Text.Encoding.UTF8.GetString(data, offset, mesLen);
			offset += mesLen;
		}

		/// <summary>
		/// Shows only name, level and job; the apply time and message are not part of the row.
		/// </summary>
		override public string ToString() {
			string str = string.Empty;
			str += FamilyMemberInfo.PadLeftRight(mName, 164);
			str += FamilyMemberInfo.PadLeftRight(mLevel.ToString(), 106);
			str += FamilyMemberInfo.PadLeftRight(LoadData.Instance.m_sShipTypeName[(int)mJob], 167);
			return str;
		}
	}

	public class FamilyNotice {
		public FamilyNoticeType				mFamilyNoticeType;
		public string						mName;
		public string						mTargetName;
		public bool							mApprovalOk;

		/// <summary>
		/// Every notice takes 129 bytes: a type byte, a 64-byte name and a 64-byte tail whose
		/// meaning depends on the type.
		/// </summary>
		public FamilyNotice(byte[] data, ref int offset) {
			mFamilyNoticeType = (FamilyNoticeType)data[offset];
			offset += 1;

			mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).TrimEnd('\0');
			offset += 64;

			switch (mFamilyNoticeType) {
			case FamilyNoticeType.FNT_ApprovalFamilyApplication:
				// For approvals, only the first byte of the tail is the result flag, but all 64
				// bytes are skipped so the next record stays aligned. mTargetName stays null in
				// this case.
				mApprovalOk = (data[offset] == 1);
				offset += 64;
				break;
			default:
				// Every other notice type reads the tail as a target name, and mApprovalOk keeps
				// its default of false.
				mTargetName = System.Text.Encoding.UTF8.GetString(data, offset, 64).TrimEnd('\0');
				offset += 64;
				break;
			}
		}
	}

	public class GameGoalTarget {
		public GameGoalType					mType;
		public int							mCurValue;
		public int							mMaxValue;
		public int[]						mParams;

		/// <summary>
		/// Here offset counts list entries, not bytes. It reads type, current value, max value and
		/// a parameter count, then that many parameter tokens, so a count of 2 consumes 6 tokens. A
		/// count of zero or less leaves mParams null rather than empty.
		/// </summary>
		public GameGoalTarget(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mType = (GameGoalType)(int)dataList[offset].mValue;
			offset += 1;

			mCurValue = (int)dataList[offset].mValue;
			offset += 1;

			mMaxValue = (int)dataList[offset].mValue;
			offset += 1;

			int len = (int)dataList[offset].mValue;
			offset += 1;

			if (len > 0) {
				mParams = new int[len];
				for (int i = 0; i < len; i++) {
					mParams[i] = (int)dataList[offset].mValue;
					offset += 1;
				}
			}
		}
	}

	public class GameGoalAward {
		public GameGoalAwardType			mType;
		public int[]						mParams;

		/// <summary>
		/// Always consumes four tokens: the award type and exactly three parameters.
		/// </summary>
		public GameGoalAward(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mType = (GameGoalAwardType)(int)dataList[offset].mValue;
			offset += 1;

			mParams = new int[3];
			for (int i = 0; i < 3; i++) {
				mParams[i] = (int)dataList[offset].mValue;
				offset += 1;
			}
		}
	}

	public class GameGoal {
		public int							mID;
		public string						mTitle;
		public GameGoalAwardStatus			mStatus;
		public System.Collections.Generic.List<GameGoalTarget>		mTargets;
		public System.Collections.Generic.List<GameGoalAward>		mAwards;

		/// <summary>
		/// Token layout is id, title string, target count, the targets, award count, the awards,
		/// then the status. The status comes after all nested records, so it is read only once both
		/// loops have moved offset past them.
		/// </summary>
		public GameGoal(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mID = (int)dataList[offset].mValue;
			offset += 1;

			mTitle = (string)dataList[offset].mValue;
			offset += 1;

			mTargets = new System.Collections.Generic.List<GameGoalTarget>();
			mAwards = new System.Collections.Generic.List<GameGoalAward>();

			int num1 = (int)dataList[offset].mValue;
			offset += 1;
			for (int i = 0; i < num1; i++) {
				mTargets.Add(new GameGoalTarget(dataList, ref offset));
			}

			int num2 = (int)dataList[offset].mValue;
			offset += 1;
			for (int i = 0; i < num2; i++) {
				mAwards.Add(new GameGoalAward(dataList, ref offset));
			}

			mStatus = (GameGoalAwardStatus)(int)dataList[offset].mValue;
			offset += 1;
		}
	}

	public class GameGoalAwardInfo {
		public System.Collections.Generic.List<GameGoal>					mGoals;

		public GameGoalAwardInfo(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mGoals = new System.Collections.Generic.List<GameGoal>();

			// The leading token is the goal count. Each goal then reads its own variable-length
			// run from the shared offset.
			int num = (int)dataList[offset].mValue;
			offset += 1;
			for (int i = 0; i < num; i++) {
				mGoals.Add(new GameGoal(dataList, ref offset));
			}
		}
	}

	public class DailyAwardInfo {
		
		public int mActivity;
		public bool[] mAwardGet;
		public int[] mCurValue;
		public int[] mMaxValue;
		
		/// <summary>
		/// Consumes 45 tokens: the activity value, eight reward-claimed flags (true only for 1),
		/// then 18 current/max pairs interleaved as cur0, max0, cur1, max1 and so on.
		/// </summary>
		public DailyAwardInfo(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset)
		{
			mActivity = (int)dataList[offset].mValue;
			offset += 1;

			mAwardGet = new bool[8];
			mCurValue = new int[18];
			mMaxValue = new int[18];

			for (int i = 0; i < 8; ++i) {
				mAwardGet[i] = (int)dataList[offset].mValue == 1;
				offset += 1;
			}

			for (int i = 0; i < 18; ++i) {
				mCurValue[i] = (int)dataList[offset].mValue;
				offset += 1;

				mMaxValue[i] = (int)dataList[offset].mValue;
				offset += 1;
			}
		}
		
		/// <summary>
		/// The 18-entry static tables here (names, UI names, level requirements, action counts,
		/// sprite names) match the 18 slots of mCurValue and mMaxValue in length. The 8-entry
		/// reward tables match mAwardGet.
		/// </summary>
		public static string[] g_dailyname = {  "登录礼包",
			"强化装备",
			"普通副本",
			"升级技能",
			"训练",
			"获取橙星",
			"竞技场",
			"招财",
			"合成装备",
			"精英副本",
			"庄园收获",
			"世界BOSS" ,
			"庄园贸易" ,
			"获取紫星" ,
			"地域探险"  ,
			"占卜" ,
			"王者之战" ,
			"九戒之王"};
		
		
		public static string[] g_dailyopenui = {"MobGiftUI",
			 "MobStrengthUI",
			 "MobDungeonBoardUI",
			 "MobKejiUI",
			 "MobPeiYangUI",
			 "MobGetDestinyUI",
			 "MobArenaUI",
			 "MobBuyMoneyUI",
			 "MobRoleUI",
			"MobYXFBUI",
			"MobGardenUI",    //庄园
			"MobDailyActionUI", //世界BOSS
			"MobGardenUI",    //庄园贸易
			"MobGetDestinyUI",    //获取紫色
			 "MobNineTaskUI",    //地域探险
			 "MobGetDestinyUI",
			 "MobDailyActionUI",   //王者之战
			"MobSkyTempleUI"		//九戒之王
		};
		
		/// <summary>
		/// Thresholds rise in steps of 25 from 25 to 200, eight entries like the reward value and
		/// sprite tables.
		/// </summary>
		public static int[] g_rewardRequire = {25,50,75,100,125,150,175,200};
		
		public static string[]g_rewardvalue = {
			"20体力",
			"40000金币",
			"200声望",
			"20钻石",
			"50000金币",
			"5000功勋",
			"50体力",
			"50钻石",
		};
		
		public static string[] g_rewardSprName = {"Mob_Tili",
													"Mob_Silver",
													"Mob_Credit",
													"Mob_Gold",
			"Mob_Silver",
			"Mob_Sph",
			"Mob_Tili",
			"Mob_Gold"
		};
		
		public static int[] g_dailyLevelRequire = {	
			1,   5,  1,   5,  17,   25,  20,  21,  20,  22,  30,
			20,  30, 25,  25, 25,   40,  45
		};
		public static int[] g_dailyActionNumber = {	
			20,  2,  2,   2,  2,   4,   2,  2,   5,   2,   1,
			4,   1,  3,   1,  1,   8,   2
		};
		
		public static string[] g_dailySprName = {
				"daily1",
				"daily2",
				"daily3",
				"daily4",
				"daily5",
				"daily12",
				"daily7",
				"daily6",
				"daily8",
				"daily9",
				"daily10",
				"daily11",
				"daily10",
				"daily12",
				"daily13",
				"daily14",
				"daily15",
				"daily16"};
	}
	
	public class DailyLoginInfo
	{
		public int				mDay;
		public bool				mCanGetAward;
		public bool				mIsGotAward;
		
		/// <summary>
		/// Reads three tokens: the day number and two flags, each true only when its token is 1.
		/// </summary>
		public DailyLoginInfo(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset)
		{
			mDay = (int)dataList[offset].mValue;
			offset += 1;
			
			mCanGetAward = ((int)dataList[offset].mValue == 1);
			offset += 1;
			
			mIsGotAward = ((int)dataList[offset].mValue == 1);
			offset += 1;
		}
	}

	public class AwardDescBuilder
	{
		/// <summary>
		/// Maps an award type key to its display word. GoldMoneyEx shares GoldMoney's text, and
		/// unknown keys give an empty string.
		/// </summary>
		public static string buildDesc(string awardType)
		{
			switch (awardType) {
			case "Vitality":
				return "体力";
			case "Money":
				return "金币";
			case "GoldMoney":
				return "钻石";
			case "Sophisticate":
				return "功勋";
			case "Credit":
				return "声望";
			case "Experience":
				return "经验";
			case "GoldMoneyEx":
				return "钻石";
			default:
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Uses the same keys as buildDesc, but Money and GoldMoney map to different words here, so
		/// the two methods are not interchangeable.
		/// </summary>
		public static string buildSpr(string awardType)
		{
			switch (awardType) {
			case "Vitality":
				return "体力";
			case "Money":
				return "银币";
			case "GoldMoney":
				return "金币";
			case "Sophisticate":
				return "功勋";
			case "Credit":
				return "声望";
			case "Experience":
				return "经验";
			case "GoldMoneyEx":
				return "金币";
			default:
				return string.Empty;
			}
		}
	}
	
	public class DailyLoginAwardInfo
	{
        /// <summary>
        /// Shared by all instances and keyed by day. Each parse overwrites the days it reads but
        /// never clears the rest, so days missing from the latest data keep older entries.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> g_rewardvalue = new System.Collections.Generic.Dictionary<int, string>();
        public static System.Collections.Generic.Dictionary<int, string> g_rewardSpr = new System.Collections.Generic.Dictionary<int, string>();

		public int			mDays;
		public System.Collections.Generic.List<DailyLoginInfo> mLoginInfo;
		
		/// <summary>
		/// Token layout is mDays, a day count, then for each day three DailyLoginInfo tokens, an
		/// award count and that many type-string/amount pairs.
		/// </summary>
		public DailyLoginAwardInfo(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset)
		{
			mDays = (int)dataList[offset].mValue;
			offset += 1;
			
			int count = (int)dataList[offset].mValue;
			offset += 1;
			
			mLoginInfo = new System.Collections.Generic.List<DailyLoginInfo>();
			for (int i = 0; i < count; ++i) {
				DailyLoginInfo info = new DailyLoginInfo(dataList, ref offset);
				mLoginInfo.Add(info);
				
				int awardNumber = (int)dataList[offset].mValue;
				offset += 1;
				
				string value = string.Empty;
				for (int a = 0; a < awardNumber; ++a) {
					string awardType = (string)dataList[offset].mValue;
					offset += 1;
					
					int param = (int)dataList[offset].mValue;
					offset += 1;
					
					// Each award adds one line of amount followed by its word. g_rewardSpr is
					// overwritten on every award, so a day keeps the last award's sprite text. For
					// example, (Money, 1000) then (Vitality, 20) give two lines, with the Vitality
					// word as the sprite.
					value = value + param.ToString() + AwardDescBuilder.buildDesc(awardType) + "\n";
					g_rewardSpr[info.mDay] = AwardDescBuilder.buildSpr(awardType);
				}
				
				if (value != string.Empty) { 
					// Drops the newline after the last line. A day with no awards stores an empty
					// string and writes no sprite entry.
					value = value.Substring(0, value.Length - 1);
				}
				
				g_rewardvalue[info.mDay] = value;
			}
		}
	}

	public class FamilyWaterInfo {
		public class WaterInfo {
			public string					mName;
			public int						mGoldMoneyNeed;
			public int						mWaterProduced;
		}

		public class AwardInfo {
			public string					mName;
			public int						mWaterNeed;
			public int						mCredit;
		}

		public bool						mHasInfo;
		public int						mWater;
		public bool						mHasWatered;
		public System.Collections.Generic.List<WaterInfo>	mWaterInfo;
		public System.Collections.Generic.List<AwardInfo>	mAwardInfo;

		/// <summary>
		/// If the leading flag token is not 1, only that token is consumed, both lists stay empty
		/// and mWater keeps 0. Otherwise it reads the water amount, the watered flag, a count of
		/// three-token WaterInfo entries, then a count of three-token AwardInfo entries.
		/// </summary>
		public FamilyWaterInfo(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mHasInfo = ((int)dataList[offset].mValue == 1);
			offset += 1;
			
			mWaterInfo = new System.Collections.Generic.List<WaterInfo>();
			mAwardInfo = new System.Collections.Generic.List<AwardInfo>();
			if (mHasInfo) {
				mWater = (int)dataList[offset].mValue;
				offset += 1;
				
				mHasWatered = ((int)dataList[offset].mValue == 1);
				offset += 1;
				
				int mWaterNum = (int)dataList[offset].mValue;
				offset += 1;
				for (int i = 0; i < mWaterNum; i++) {
					WaterInfo info = new WaterInfo();
					
					info.mName = (string)dataList[offset].mValue;
					offset += 1;
					
					info.mGoldMoneyNeed = (int)dataList[offset].mValue;
					offset += 1;
					
					info.mWaterProduced = (int)dataList[offset].mValue;
					offset += 1;
					
					mWaterInfo.Add(info);
				}
				
				int mAwardNum = (int)dataList[offset].mValue;
				offset += 1;
				for (int i = 0; i < mAwardNum; i++) {
					AwardInfo info = new AwardInfo();
					
					info.mName = (string)dataList[offset].mValue;
					offset += 1;
					
					info.mWaterNeed = (int)dataList[offset].mValue;
					offset += 1;
					
					info.mCredit = (int)dataList[offset].mValue;
					offset += 1;
					
					mAwardInfo.Add(info);
				}
			}
		}
	}

	public class FamilyWaterResult {
		public bool						mIsValid;
		public FamilyWaterResultType	mResult;
		public int						mCurWater;
		
		/// <summary>
		/// Consumes one, two or three tokens. An invalid result stops after the flag with mCurWater
		/// left at 0, a valid non-Ok result sets mCurWater to -1, and only Ok reads the current
		/// water amount.
		/// </summary>
		public FamilyWaterResult(System.Collections.Generic.List<TextProtocolData> dataList, ref int offset) {
			mIsValid = ((int)dataList[offset].mValue == 1);
			offset += 1;
			
			if (mIsValid) {
				mResult = (FamilyWaterResultType)(int)dataList[offset].mValue;
				offset += 1;
				
				if (mResult == FamilyWaterResultType.FWRT_Ok) {
					mCurWater = (int)dataList[offset].mValue;
					offset += 1;
				}
				else {
					mCurWater = -1;
				}
			}
		}
	}

	/// <summary>
	/// Has no parsing constructor; callers fill the three fields directly.
	/// </summary>
	public class FamilyLearnMemberInfo {
		public string						mShowName;
		public RoleJob						mJob;
		public int							mGender;

		public FamilyLearnMemberInfo() {
		}
	}

}
