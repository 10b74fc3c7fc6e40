/*
 * Turns a flat list of decoded protocol entries into objects for sutra escort state, escortor
 * friends, rob targets, envoys and action notices. Every constructor takes the shared list and a
 * ref offset and reads its fields in a fixed order starting at offset. It leaves offset on the
 * first entry it did not read, so list types can call item constructors back to back and callers
 * can chain further parsers. Each list is preceded by a count entry giving how many item records
 * follow. Each value is unboxed with a direct cast, so the entry order and boxed types must match
 * what the sender wrote exactly.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class BuddhistSutraInfo
    {
		/// <summary>
		/// Shared by all instances and not set from the data; 15 * 60 evaluates to 900.
		/// </summary>
		public static int mCostTime = 15 * 60;

        public int mBuddhistTime;

        public int mRobTime;
        public int mEscortorTime;

        public int mRobColdDown;
        public int mBuddhistColdDown;

        public int mClearColdDownGoldMoney;
        public int mSpeedUpGoldMoney;

        public int mBuddhistNum;
        public List<BuddhistPlayer> mBuddhistPlayers;

		/// <summary>
		/// Consumes eight scalar entries, then three per player; with mBuddhistNum = 2 the offset
		/// moves forward by 8 + 2 * 3 = 14.
		/// </summary>
		public BuddhistSutraInfo( List<TextProtocolData> dataList, ref int offset)
		{
            // Casting an object to int only unboxes a boxed int; another boxed type throws
            // InvalidCastException, null throws NullReferenceException, and an index past the list
            // end throws ArgumentOutOfRangeException.
            mBuddhistTime = (int)dataList[offset].mValue;
			++offset;

			mRobTime = (int)dataList[offset].mValue;
			++offset;

			mEscortorTime = (int)dataList[offset].mValue;
			++offset;

			mRobColdDown = (int)dataList[offset].mValue;
			++offset;

			mBuddhistColdDown = (int)dataList[offset].mValue;
			++offset;

			mClearColdDownGoldMoney = (int)dataList[offset].mValue;
			++offset;

			mSpeedUpGoldMoney = (int)dataList[offset].mValue;
			++offset;

			mBuddhistNum = (int)dataList[offset].mValue;
			++offset;

			// The count is read before the players, so a zero or negative mBuddhistNum leaves an
			// empty list and consumes nothing further.
			mBuddhistPlayers = new List<BuddhistPlayer>();
			for(int i = 0; i < mBuddhistNum; ++i)
			{
				// Each BuddhistPlayer advances the same offset, so the next player starts where
				// the previous one stopped.
				mBuddhistPlayers.Add( new BuddhistPlayer(dataList, ref offset));
			}
		}
    }

    public class BuddhistPlayer
    {
        public string mName;
        public int mTime;
        public int mQuality;

        /// <summary>
        /// Three consecutive entries per player; a null entry passes the string cast and leaves
        /// mName null.
        /// </summary>
        public BuddhistPlayer(List<TextProtocolData> dataList, ref int offset)
		{
			mName = (string)dataList[offset].mValue;
			++offset;
			
			mTime = (int)dataList[offset].mValue;
			++offset;
			
			mQuality = (int)dataList[offset].mValue;
			++offset;
		}
    }

    public class EscortorFriendInfo
    {
        /// <summary>
        /// Static and not filled from the data, so it stays 5 unless other code assigns it.
        /// </summary>
        public static int mMaxTimes = 5;

        public string mName;
        public int mTimes;

        /// <summary>
        /// Two entries per friend: the name, then the count.
        /// </summary>
        public EscortorFriendInfo(List<TextProtocolData> dataList, ref int offset)
		{
			mName = (string)dataList[offset].mValue;
			++offset;
			
			mTimes = (int)dataList[offset].mValue;
			++offset;
		}
    }

    public class EscortorFriendList
    {
        public int mNum;
        public List<EscortorFriendInfo> mList;

        /// <summary>
        /// Consumes 1 + 2 * mNum entries; mNum = 3 moves the offset by 7.
        /// </summary>
        public EscortorFriendList(List<TextProtocolData> dataList, ref int offset)
		{
			mNum = (int)dataList[offset].mValue;
			++offset;
			
			mList = new List<EscortorFriendInfo>();
			
			for(int i = 0; i < mNum; ++i)
			{
				mList.Add( new EscortorFriendInfo(dataList, ref offset));
			}
		}
    }

    public class RobPlayerList
    {
        public int mNumber;
        public List<RobPlayerInfo> mList;

        /// <summary>
        /// Consumes 1 + 8 * mNumber entries, because each RobPlayerInfo reads eight.
        /// </summary>
        public RobPlayerList(List<TextProtocolData> dataList, ref int offset)
		{
			mNumber = (int)dataList[offset].mValue;
			++offset;
			
			mList = new List<RobPlayerInfo>();
			
			for(int i = 0; i < mNumber; ++i)
			{
				mList.Add( new RobPlayerInfo(dataList, ref offset));
			}
		}
    }

	public class RobPlayerInfo
	{
		public string mName;
		public int mLv;
		public int mTime;
		public int mQuality;
		public int mMoney;
		public int mCredit;
		public string mEscortor;
		public int mRobed;

		/// <summary>
		/// Eight entries in a fixed order that mixes types: a name, five ints, the escortor name,
		/// then one more int, so the sender's order must match field for field.
		/// </summary>
		public RobPlayerInfo(List<TextProtocolData> dataList, ref int offset)
		{
			mName = (string)dataList[offset].mValue;
			++offset;
			
			mLv = (int)dataList[offset].mValue;
			++offset;
			
			mTime = (int)dataList[offset].mValue;
			++offset;

            mQuality = (int)dataList[offset].mValue;
            ++offset;
			
			mMoney = (int)dataList[offset].mValue;
			++offset;
			
			mCredit = (int)dataList[offset].mValue;
			++offset;
			
			mEscortor = (string)dataList[offset].mValue;
			++offset;

			mRobed = (int)dataList[offset].mValue;
			++offset;
		}
	}

	public class EnvoyInfo
	{
		/// <summary>
		/// Static tables not read from the data; g_envoyname and both effect arrays below hold five
		/// entries each.
		/// </summary>
		public static string[] g_envoyname =
		{
			"佛罗多",
			"金霹",
			"勒苟拉斯",
			"阿拉贡",
			"甘道夫",			
		};
		public static int[]    g_envoyeffect ={1,2,4,7,10};
        public static int[] g_envoyCreditEffect = { 1, 2, 4, 7, 10 };

		public int mType;
		public int mNextNeedGoldMoney;
		public int mBaseMoney;
        public int mBaseCredit;

        /// <summary>
        /// Four int entries: type, next gold cost, base money and base credit.
        /// </summary>
        public EnvoyInfo(List<TextProtocolData> dataList, ref int offset)
        {
            mType = (int)dataList[offset].mValue;
            ++offset;

            mNextNeedGoldMoney = (int)dataList[offset].mValue;
            ++offset;

            mBaseMoney = (int)dataList[offset].mValue;
            ++offset;

            mBaseCredit = (int)dataList[offset].mValue;
            ++offset;
        }
	}

    public class ActionNoticeInfo
    {
        public bool mIsRead;
        public ActionNoticeType mType;

        public string mName;
        public int mParam0;
        public int mParam1;

        /// <summary>
        /// Always reads a read flag and a type, then a tail chosen by the type: two ints for the
        /// two OVER notices, a name and two ints for the two ROBED notices, and only a name for the
        /// two FIGHT_ROBED notices.
        /// </summary>
        public ActionNoticeInfo(List<TextProtocolData> dataList, ref int offset)
        {
            // Only the value 1 counts as read; 0, 2 or any other int gives false.
            mIsRead = (int)dataList[offset].mValue == 1 ? true : false;
            ++offset;

            int type = (int)dataList[offset].mValue;
            ++offset;

            mType = (ActionNoticeType)type;
            // A type with no case consumes just the two header entries and leaves mName null and
            // both params 0, so the next notice starts right after the type entry.
            switch (mType)
            {
                case ActionNoticeType.ANT_BUDDHISTSUTRA_OVER:
                        {
                            mParam0 = (int)dataList[offset].mValue;
                            ++offset;

                            mParam1 = (int)dataList[offset].mValue;
            ++offset;                     
                        }
                        break;

                case ActionNoticeType.ANT_ESCORTOR_OVER:
                        {
                            mParam0 = (int)dataList[offset].mValue;
                            ++offset;
                                
                            mParam1 = (int)dataList[offset].mValue;
            ++offset;                                      
                        }
                        break;

                case ActionNoticeType.ANT_BUDDHIST_ROBED:
                        {
                            mName = (string)dataList[offset].mValue;
                            ++offset;
                                
                            mParam0 = (int)dataList[offset].mValue;
                            ++offset;
                                    
                            mParam1 = (int)dataList[offset].mValue;
                            ++offset;
                                                                           
                        }
                        break;

                case ActionNoticeType.ANT_ESCORTOR_ROBED:
                        {
                            mName = (string)dataList[offset].mValue;
                            ++offset;
                                
                            mParam0 = (int)dataList[offset].mValue;
                            ++offset;
                                    
                            mParam1 = (int)dataList[offset].mValue;
            ++offset;
                                                                            
                        }
                        break;

                case ActionNoticeType.ANT_FIGHT_ROBED:
                {
                    mName = (string)dataList[offset].mValue;
                    ++offset;
                }
                break;

                case ActionNoticeType.ANT_ESCORTOR_FIGHT_ROBED:
                {
                    mName = (string)dataList[offset].mValue;
                    ++offset;
                }
                break;
            }
        }
    }

    public class ActionNoticeList
    {
        public int mNumber;
        public List<ActionNoticeInfo> mList;

        /// <summary>
        /// Gives an empty notice list without touching any protocol data.
        /// </summary>
        public ActionNoticeList()
        {
            mNumber = 0;
            mList = new List<ActionNoticeInfo>();
        }

        /// <summary>
        /// Notices consume two to five entries each, so the offset after the list depends on the
        /// notice types, not only on mNumber.
        /// </summary>
        public ActionNoticeList(List<TextProtocolData> dataList, ref int offset)
		{
			mNumber = (int)dataList[offset].mValue;
			++offset;
			
			mList = new List<ActionNoticeInfo>();
			
			for(int i = 0; i < mNumber; ++i)
			{
				mList.Add( new ActionNoticeInfo(dataList, ref offset));
			}
		}
    }
}
