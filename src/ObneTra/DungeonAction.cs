/*
 * Parses fixed-size records from a byte buffer and advances a shared ref offset. A reward item
 * takes 10 bytes: two Int32 values and an Int16 count. An action takes 17 bytes: a type byte and
 * four Int32 parameters.
 */
using System;

namespace ObneTra
{	
	public class DungeonRewardItem
	{
		public int mType;
		public int mID;
		public int mNum;
		
		public DungeonRewardItem(byte[] data,ref int offset)
		{
			mType=BitConverter.ToInt32(data,offset);
			offset+=4;
			mID=BitConverter.ToInt32(data,offset);
			offset+=4;
			// The count is stored as 16 bits, so it ranges from -32768 to 32767 even though the
			// field is an int.
			mNum=BitConverter.ToInt16(data,offset);
			offset+=2;
		}
	}
	public class DungeonAction
	{	
		public DungeonActionType	mActionType;
		public int[]			mParams;
		public DungeonAction(byte[] data,ref int offset)
		{
			mActionType=(DungeonActionType)data[offset];
			++offset;
			mParams=new int[4];
			mParams[0]=BitConverter.ToInt32(data,offset);
			offset+=4;
			mParams[1]=BitConverter.ToInt32(data,offset);
			offset+=4;
			mParams[2]=BitConverter.ToInt32(data,offset);
			offset+=4;	
			mParams[3]=BitConverter.ToInt32(data,offset);
			offset+=4;	
		}
	}
} ;// namespace ObneTra
