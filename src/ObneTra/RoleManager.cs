/*
 * Decodes character roles from a server buffer. Role reads a fixed 123-byte block of stats and
 * counts, then the equipment records, then the destiny records, all through the caller's shared
 * offset. The order of reads must therefore match the sender's layout exactly. RoleEquipment
 * follows the attribute, sub-item and element layout of an inventory Item, but with a one-byte
 * position and a combine flag, and reuses SubItem for its nested records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ObneTra
{
    public class RoleEquipment
    {
        public int mItemIndex;
        public int mType;
        public int mID;
        public int mPosition;
        public bool mCanCombine;
        public Dictionary<int, int> mAddMagicAttributes;
        public List<SubItem> mSubItems;
        public Dictionary<ItemElementType, int> mElements;//元素附加量

        /// <summary>
        /// The header is 14 bytes: three 32-bit values, a one-byte position and a one-byte flag
        /// where only 1 means true. Then come a 16-bit count of 6-byte attribute pairs, the
        /// sub-item and element count bytes, the sub-items, and two-byte element pairs. With no
        /// attributes, sub-items or elements the record is 14 + 2 + 2 = 18 bytes.
        /// </summary>
        public RoleEquipment(byte[] data, ref int offset)
        {
            mItemIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mType = BitConverter.ToInt32(data, offset); offset += 4;
            mID = BitConverter.ToInt32(data, offset); offset += 4;
            mPosition = data[offset]; offset += 1;
            mCanCombine = data[offset] == 1; offset += 1;
            ushort n16Num = BitConverter.ToUInt16(data, offset); offset += 2;
            mAddMagicAttributes = new Dictionary<int, int>();
            for (int i = 0; i < n16Num; i++)
            {
                int type = BitConverter.ToUInt16(data, offset); offset += 2;
                int value = BitConverter.ToInt32(data, offset); offset += 4;
                mAddMagicAttributes[type] = value;
            }

            // Both counts are read before any sub-item, so element pairs begin only after the last
            // SubItem.
            byte n8ExtNum = data[offset]; offset += 1;
            byte n8EleNum = data[offset]; offset += 1;

            mSubItems = new List<SubItem>();
            for (int i = 0; i < n8ExtNum; i++)
            {
                mSubItems.Add(new SubItem(data, ref offset));
            }

            mElements = new Dictionary<ItemElementType, int>();
            for (int i = 0; i < n8EleNum; i++)
            {
                ItemElementType itemEle = (ItemElementType)data[offset]; offset += 1;
                // The element amount is a single byte (0 to 255), and a repeated element type
                // keeps the last amount.
                int value = data[offset]; offset += 1;
                mElements[itemEle] = value;
            }
        }
    }

    public class RoleDestiny
    {
        public int mType;
        public int mID;

        /// <summary>
        /// A fixed 8-byte record: a 32-bit type, then a 32-bit id.
        /// </summary>
        public RoleDestiny(byte[] data, ref int offset)
        {
            mType = BitConverter.ToInt32(data, offset); offset += 4;
            mID = BitConverter.ToInt32(data, offset); offset += 4;
        }
    }

    public class Role
    {
        //====== 角色基本属性
        public int mRoleIndex;
        public int mRoleID;
        public int mLife;
        public int mMorale;
        public int mJob;
        public int mLevel;
        public int mSkillID;

        //====== 角色属性
        //====== 角色命令属性
        public int mCommand;//统御力
        public int mBlood;//血统
        public int mWise;//智力

        //====== 角色攻击属性
        public int mAttackPsy;//物理攻击力
        public int mAttackSki;//技巧攻击力
        public int mAttackMag;//魔法攻击力

        //====== 角色防御属性
        public int mDefensePsy;//物理防御
        public int mDefenseSki;//技法防御
        public int mDefenseMag;//魔法防御

        //====== 角色战斗属性
        public int mCritical;// 暴击值/看破值
        public int mCriticalEffect;//暴击有效值/打破力
        public int mDodge;//闪避值/命中值
        public int mParry;//招架值
        public int mDurable;//耐久
        public int mDamageUp;//物理损伤提高率
        public int mRobustRate;//强健几率
        public int mStormRate;//暴风雨几率
        public int mHitRate;//命中几率
        public int mAntiDefenseRate;//反防御几率
        public int mKillRate;//必杀几率

        //====== 角色经验相关
        public int mCurExperience;//当前经验值
        public int mMaxExperience;//最大经验值

        //====== 角色附加元素相关
        public int mElementNum;

        //====== 角色当前装备属性
        public int mEquipmentNum;
        public List<RoleEquipment> mEquipments;

        //====== 角色当前天命属性
        public int mDestinyNum;
        public List<RoleDestiny> mDestiny;

        //====== 判断角色资源是否下载OK
        public bool bDownloadOK;

        /// <summary>
        /// The fixed part is 16 bytes of index, id, life and morale, and a one-byte job. Then come
        /// 24 32-bit values from level through max experience (96 bytes), a 16-bit element count,
        /// and 32-bit equipment and destiny counts: 123 bytes in all before the variable-length
        /// records.
        /// </summary>
        public Role(byte[] data, ref int offset)
        {
            mRoleIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mRoleID = BitConverter.ToInt32(data, offset); offset += 4;
            mLife = BitConverter.ToInt32(data, offset); offset += 4;
            mMorale = BitConverter.ToInt32(data, offset); offset += 4;
            // Job is a single byte, unlike the 4-byte stats around it. Reading it with any other
            // width would misalign every later field.
            mJob = data[offset]; offset += 1;
			if (mJob == 0)
			{
				Global.DebugLogError("MapPlayerInfo data[offset]-->" + data[offset]);
				Global.DebugLogError("MapPlayerInfo mJob-->" + mJob);
			}
            mLevel = BitConverter.ToInt32(data, offset); offset += 4;
            mSkillID = BitConverter.ToInt32(data, offset); offset += 4;

            mCommand = BitConverter.ToInt32(data, offset); offset += 4;
            mBlood = BitConverter.ToInt32(data, offset); offset += 4;
            mWise = BitConverter.ToInt32(data, offset); offset += 4;

            mAttackPsy = BitConverter.ToInt32(data, offset); offset += 4;
            mAttackSki = BitConverter.ToInt32(data, offset); offset += 4;
            mAttackMag = BitConverter.ToInt32(data, offset); offset += 4;

            mDefensePsy = BitConverter.ToInt32(data, offset); offset += 4;
            mDefenseSki = BitConverter.ToInt32(data, offset); offset += 4;
            mDefenseMag = BitConverter.ToInt32(data, offset); offset += 4;

            mCritical = BitConverter.ToInt32(data, offset); offset += 4;
            mCriticalEffect = BitConverter.ToInt32(data, offset); offset += 4;
            mDodge = BitConverter.ToInt32(data, offset); offset += 4;
            mParry = BitConverter.ToInt32(data, offset); offset += 4;
            mDurable = BitConverter.ToInt32(data, offset); offset += 4;
            mDamageUp = BitConverter.ToInt32(data, offset); offset += 4;
            mRobustRate = BitConverter.ToInt32(data, offset); offset += 4;
            mStormRate = BitConverter.ToInt32(data, offset); offset += 4;
            mHitRate = BitConverter.ToInt32(data, offset); offset += 4;
            mAntiDefenseRate = BitConverter.ToInt32(data, offset); offset += 4;
            mKillRate = BitConverter.ToInt32(data, offset); offset += 4;

            mCurExperience = BitConverter.ToInt32(data, offset); offset += 4;
            mMaxExperience = BitConverter.ToInt32(data, offset); offset += 4;

            // Only the element count is stored; no element data follows it in this record.
            mElementNum = BitConverter.ToInt16(data, offset); offset += 2;

            // The counts are signed, and a count of zero or less reads no records. All equipment
            // records come before any destiny record.
            mEquipmentNum = BitConverter.ToInt32(data, offset); offset += 4;
            mDestinyNum = BitConverter.ToInt32(data, offset); offset += 4;

            mEquipments = new List<RoleEquipment>();
            mDestiny = new List<RoleDestiny>();

            for (int i = 0; i < mEquipmentNum; i++)
            {
                RoleEquipment temp = new RoleEquipment(data, ref offset);
                mEquipments.Add(temp);
            }

            for (int i = 0; i < mDestinyNum; i++)
            {
                RoleDestiny temp = new RoleDestiny(data, ref offset);
                mDestiny.Add(temp);
            }
        }
    }
}
