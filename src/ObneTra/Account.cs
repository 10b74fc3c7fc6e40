/*
 * Builds one account record from a raw byte buffer. It reads fields at the given offset and
 * advances that offset through the ref parameter, so the caller can parse the next record from the
 * same buffer. The layout is fixed: a 1-byte valid flag, a 64-byte UTF-8 name, 1-byte gender and
 * job, then 16-bit and 32-bit integers and two floats. That comes to 145 bytes in all.
 */
using UnityEngine;

namespace ObneTra{
	public class Account
	{
		public bool mValid;
		public string mMainRoleName;
		public int mGender;
		public RoleJob mJob;
		public short mLevel;
		public int mPlayerIndex;
		public int mMoney;
		public int mGoldMoney;
		public int mSophisticate;
		public int mVitality;
		public int mMapID;
		public float mMapX;
		public float mMapY;
		public int mBattlePoint;
		public int mGuideStep;
		public int mWrapId;
		public int mWrapTime;
		public short mVipLevel;
		public short mTempVipLevel;
		public int mBuyVitalityNum;
		public int mBuyMoneyNum;
		public int mArenaPoint;
		public int mDestinyFragmentNum;
		public int mGoldMoneyPurchased;
		public int mGoldMoneyNeedPurchased;
		public Account(byte[]data,ref int offset)
		{
			mValid=(data[offset]==1);
			++offset;
			// The whole 64-byte field is decoded and NUL characters are stripped, so a shorter
			// name comes back without its padding. The offset always advances by 64.
			mMainRoleName = System.Text.Encoding.UTF8.GetString(data,offset,64).Replace("\0",string.Empty);
			offset+=64;
			mGender = data[offset];
			++offset;
			mJob=(RoleJob)data[offset];
			++offset;
			// A job value of 0 is only logged; parsing still goes on.
			if(mJob == 0)
			{
				Global.DebugLogError("Account data[offset]-->"+data[offset]);
				Global.DebugLogError("Account mJob-->"+mJob);
			}
			
			// BitConverter reads in the machine's byte order, so the buffer must use that same
			// order.
			mLevel = System.BitConverter.ToInt16(data,offset);
			offset+=2;
			mPlayerIndex = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mMoney = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mGoldMoney = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mSophisticate = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mVitality = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mMapID = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			// Map position is stored as two 32-bit floats.
			mMapX = System.BitConverter.ToSingle(data,offset);
			offset+=4;
			mMapY = System.BitConverter.ToSingle(data,offset);
			offset+=4;
			mBattlePoint = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mGuideStep = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mWrapId = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mWrapTime = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mVipLevel = System.BitConverter.ToInt16(data,offset);
			offset+=2;
			mTempVipLevel = System.BitConverter.ToInt16(data,offset);
			offset+=2;
			mBuyVitalityNum = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mBuyMoneyNum = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mArenaPoint = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mDestinyFragmentNum = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mGoldMoneyPurchased = System.BitConverter.ToInt32(data,offset);
			offset+=4;
			mGoldMoneyNeedPurchased = System.BitConverter.ToInt32(data,offset);
			// The offset now sits 145 bytes past where this record began: 67 single bytes, then 2
			// + 24 + 8 + 16 + 4 + 24 bytes of numbers.
			offset+=4;
		}
	}
} ;// namespace ObneTra
