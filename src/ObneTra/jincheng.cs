/*
 * Parses the manor screen reply and a hero dungeon entry from a byte array. It moves the shared
 * ref offset past each field, so the nested ManorInfo, ManorTradingInfo and ManorFriendInfo
 * records read from the same cursor.
 */
namespace ObneTra {

	public class ManorSystemInfo {
		public bool												mOk;
		public bool												mIsSelf;
		public int												mPlayerIndex;
		public short											mPickupNumWithAward;
		public short											mPickupMaxNumWithAward;
		public int												mFriendNum;
		public int												mFriendMaxNum;
		public int												mOnlineFriendNum;
		public int												mHelpNum;
		public System.Collections.Generic.Dictionary<ManorType, ManorInfo>		mManors;
		public ManorTradingInfo									mManorTrading;
		public System.Collections.Generic.List<ManorFriendInfo>				mFriends;

		/// <summary>
		/// Reads a 26-byte header, then, only when mOk is true, three manor records and the trading
		/// record. Friend records follow only when mIsSelf is true. When mOk is false,
		/// mManorTrading stays null and both collections are empty.
		/// </summary>
		public ManorSystemInfo(byte[] data, ref int offset) {
			mOk = (data[offset] == 1);
			offset += 1;

			mIsSelf = (data[offset] == 1);
			offset += 1;

			mPlayerIndex = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mPickupNumWithAward = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mPickupMaxNumWithAward = System.BitConverter.ToInt16(data, offset);
			offset += 2;

			mFriendNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mFriendMaxNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mOnlineFriendNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mHelpNum = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mManors = new System.Collections.Generic.Dictionary<ManorType, ManorInfo>();
			mFriends = new System.Collections.Generic.List<ManorFriendInfo>();
			if (mOk == true) {
				for (int i = 0; i < 3; i++) {
					// The key comes from the loop index, so the three records must arrive in
					// ManorType order 0, 1, 2.
					mManors[(ManorType)i] = new ManorInfo(data, ref offset);
				}

				mManorTrading = new ManorTradingInfo(data, ref offset);

				if (mIsSelf == true) {
					for (int i = 0; i < mFriendNum; i++) {
						mFriends.Add(new ManorFriendInfo(data, ref offset));
					}
				}
			}
		}
	}

	public class HeroDungeonInfo {
		public int											mDungeonID;
		public bool											mOk;

		/// <summary>
		/// Reads a 5-byte record: the 32-bit dungeon id and a flag that is true only for a byte of
		/// 1.
		/// </summary>
		public HeroDungeonInfo(byte[] data, ref int offset) {
			mDungeonID = System.BitConverter.ToInt32(data, offset);
			offset += 4;

			mOk = (data[offset] == 1);
			offset += 1;
		}

		override public string ToString() {
			return "[英雄] " + mDungeonID.ToString() + (mOk ? "可以打" : "不能打");
		}
	}
}
