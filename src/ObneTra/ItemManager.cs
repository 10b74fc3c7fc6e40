/*
 * Decodes server replies about items from a byte buffer and keeps the player's bags. Each record
 * type has a constructor that reads its fields in a fixed order from data at offset and moves
 * offset past them, so records can be chained through one shared offset. Item nests SubItem
 * records, and ItemDestiny extends Item with one trailing field. BitConverter reads multi-byte
 * fields in the host's byte order. ItemManager is a lazily created singleton that holds the bag,
 * store and destiny Bag objects, and after a successful move it asks GameClient to fetch the
 * affected bags again.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class ItemMoveInfo
    {
        public bool mOk;
        public int mSrcBagType;
        public int mDstBagType;
        public int mSrcIndex;
        public int mDstIndex;

        /// <summary>
        /// Reads 7 bytes: a result flag, then the source and destination bag types as single bytes,
        /// then the source and destination slots as signed 16-bit values. For example, bytes 01 00
        /// 00 05 00 FF FF give mOk true, both bags type 0, source slot 5 and destination slot -1 on
        /// a little-endian host.
        /// </summary>
        public ItemMoveInfo(byte[] data, ref int offset)
        {
            // Only the byte value 1 counts as success; any other value, including 2, gives false.
            mOk = data[offset] == (byte)1; offset += 1;
            mSrcBagType = data[offset]; offset += 1;
            mDstBagType = data[offset]; offset += 1;
            mSrcIndex = BitConverter.ToInt16(data, offset); offset += 2;
            mDstIndex = BitConverter.ToInt16(data, offset); offset += 2;
        }
    }

    public class ItemEquipInfo
    {
        public EquipItemResult mResult;
        public int mItemIndex;
        public int mRoleIndex;

        /// <summary>
        /// Reads 9 bytes: a one-byte EquipItemResult, then a 32-bit item index and a 32-bit role
        /// index.
        /// </summary>
        public ItemEquipInfo(byte[] data, ref int offset)
        {
            mResult = (EquipItemResult)data[offset]; offset += 1;
            mItemIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mRoleIndex = BitConverter.ToInt32(data, offset); offset += 4;
        }
    }

    public class ItemUnequipInfo
    {
        public bool mOk;
        public int mRoleIndex;
        public int mEquipPosition;

        /// <summary>
        /// Reads 6 bytes. The equip position is a single byte after the 32-bit role index, so it
        /// ranges from 0 to 255.
        /// </summary>
        public ItemUnequipInfo(byte[] data, ref int offset)
        {
            mOk = data[offset] == (byte)1; offset += 1;
            mRoleIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mEquipPosition = data[offset]; offset += 1;
        }
    }

    public class ItemStrengthenInfo
    {
        public ItemStrengthenResult mResult;
        public Item mNewItem;

        public ItemStrengthenInfo(byte[] data, ref int offset)
        {
            mResult = (ItemStrengthenResult)data[offset]; offset += 1;
            // An Item record follows the result byte only for these four results. For any other
            // result mNewItem stays null and offset has moved forward by just one byte.
            if (mResult == ItemStrengthenResult.ISR_Ok || 
                mResult == ItemStrengthenResult.ISR_DoubleLevel ||
                mResult == ItemStrengthenResult.ISR_NoFee ||
                mResult == ItemStrengthenResult.ISR_NoColddown)
            {
                mNewItem = new Item(data, ref offset);
            }
        }
    }

    public class StrengthenItemInfo
    {
        //====== 强化栏的物品属性
        public int mItemType;
        public int mItemID;

        //====== 属性数据
        public int mColddown;
        public int mMoney;
        public short mLevelLimitation;
        public ItemStrengthenResult mResult;

        //====== 特殊强化信息
        public int mMoneyEx;
        public ItemStrengthenResult mResultEx;

        /// <summary>
        /// Reads a fixed 24-byte record: four 32-bit values (16 bytes), a 16-bit level limit, a
        /// result byte, a 32-bit mMoneyEx and a second result byte.
        /// </summary>
        public StrengthenItemInfo(byte[] data, ref int offset)
        {
            mItemType = BitConverter.ToInt32(data, offset); offset += 4;
            mItemID = BitConverter.ToInt32(data, offset); offset += 4;
            mColddown = BitConverter.ToInt32(data, offset); offset += 4;
            mMoney = BitConverter.ToInt32(data, offset); offset += 4;
            mLevelLimitation = BitConverter.ToInt16(data, offset); offset += 2;
            mResult = (ItemStrengthenResult)data[offset]; offset += 1;
            mMoneyEx = BitConverter.ToInt32(data, offset); offset += 4;
            mResultEx = (ItemStrengthenResult)data[offset]; offset += 1;
        }
    }

    public class StrengthenItemColddown
    {
        //====== 属性数据
        public int mColddown;
        public byte mCanStrengthenCount;

        /// <summary>
        /// Reads 5 bytes: a 32-bit cooldown and a one-byte count, so mCanStrengthenCount ranges
        /// from 0 to 255.
        /// </summary>
        public StrengthenItemColddown(byte[] data, ref int offset)
        {
            mColddown = BitConverter.ToInt32(data, offset); offset += 4;
            mCanStrengthenCount = data[offset]; offset += 1;
        }
    }
    

    public class SubItem
    {
        public int mItemIndex;
        public int mItemType;
        public int mItemID;
        public Dictionary<int, int> mAddMagicAttributes;
        public Dictionary<int, int> mExtraMagicAttributes;

        /// <summary>
        /// Reads a 12-byte header of three 32-bit values, then two attribute lists. Each list is a
        /// 16-bit count followed by that many pairs of a 16-bit type and a 32-bit value. One added
        /// attribute and no extra ones take 12 + 2 + 6 + 2 = 22 bytes.
        /// </summary>
        public SubItem(byte[] data, ref int offset)
        {
            mItemIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mItemType = BitConverter.ToInt32(data, offset); offset += 4;
            mItemID = BitConverter.ToInt32(data, offset); offset += 4;

            mAddMagicAttributes = new Dictionary<int, int>();
            ushort n16Num = BitConverter.ToUInt16(data, offset); offset += 2;
            for (int i = 0; i < n16Num; i++)
            {
                // The type is read unsigned, so dictionary keys fall in 0 to 65535.
                int type = BitConverter.ToUInt16(data, offset); offset += 2;
                int value = BitConverter.ToInt32(data, offset); offset += 4;
                // Assigning through the indexer means a repeated type keeps the last value instead
                // of throwing, while offset still moves past every pair.
                mAddMagicAttributes[type] = value;
            }

            mExtraMagicAttributes = new Dictionary<int, int>();
            n16Num = BitConverter.ToUInt16(data, offset); offset += 2;
            for (int i = 0; i < n16Num; i++)
            {
                int type = BitConverter.ToUInt16(data, offset); offset += 2;
                int value = BitConverter.ToInt32(data, offset); offset += 4;
                mExtraMagicAttributes[type] = value;
            }
        }

        /// <summary>
        /// Returns 0 for an attribute the sub-item does not carry, so a caller cannot tell a
        /// missing attribute from one stored as 0.
        /// </summary>
        public int getExtraMagicAttribute(int attr)
        {
            if(mExtraMagicAttributes.ContainsKey(attr))
            {
                return mExtraMagicAttributes[attr];
            }
            return 0;
        }
    }

    public class Item
    {
        public int mItemIndex;
        public int mType;
        public int mID;
        public int mItemNum;
        public int mPosition;
        public Dictionary<int, int> mAddMagicAttributes;
        public List<SubItem> mSubItems;
        public Dictionary<ItemElementType, int> mElements;//元素附加量

        /// <summary>
        /// Builds an item without buffer data. mItemIndex and mPosition stay 0, and the dictionary
        /// and list fields stay null, so code that reads mAddMagicAttributes, mSubItems or
        /// mElements must handle null for items made this way.
        /// </summary>
        public Item(int nType, int nNum, int nID)
        {
            mType = nType;
            mItemNum = nNum;
            mID = nID;
        }

        /// <summary>
        /// Reads a 16-byte header in which count and position are unsigned 16-bit values. Then come
        /// the added-attribute list (a 16-bit count and 6 bytes per entry) and two count bytes. An
        /// item with no attributes, one 22-byte sub-item and two elements spans 16 + 2 + 2 + 22 + 4
        /// = 46 bytes.
        /// </summary>
        public Item(byte[] data, ref int offset)
        {
            mItemIndex = BitConverter.ToInt32(data, offset); offset += 4;
            mType = BitConverter.ToInt32(data, offset); offset += 4;
            mID = BitConverter.ToInt32(data, offset); offset += 4;
            mItemNum = BitConverter.ToUInt16(data, offset); offset += 2;
            mPosition = BitConverter.ToUInt16(data, offset); offset += 2;
           
            mAddMagicAttributes = new Dictionary<int,int>();
            ushort n16Num = BitConverter.ToUInt16(data, offset); offset += 2;
            for (int i = 0; i < n16Num; i++)
            {
                int type = BitConverter.ToUInt16(data, offset); offset += 2;
                int value = BitConverter.ToInt32(data, offset); offset += 4;
                mAddMagicAttributes[type] = value;
            }

            // Both counts are read before any sub-item, so the element pairs only begin after the
            // last SubItem record.
            byte n8ExtNum = data[offset]; offset += 1;
            byte n8EleNum = data[offset]; offset += 1;

            // The collections are created even when a count is zero, so items parsed from a buffer
            // never hold null collections.
            mSubItems = new List<SubItem>();
            for (int i = 0; i < n8ExtNum; i++)
            {
                mSubItems.Add(new SubItem(data, ref offset));
            }

            mElements = new Dictionary<ItemElementType, int>();
            for (int i = 0; i < n8EleNum; i++)
            {
                // Each element entry is two bytes. The amount is one unsigned byte (0 to 255), and
                // a repeated element type keeps the last amount.
                ItemElementType itemEle = (ItemElementType)data[offset]; offset += 1;
                int value = data[offset]; offset += 1;
                mElements[itemEle] = value;
            }
        }

    }

    public class ItemDestiny : Item
    {
        public int mExperience;
        /// <summary>
        /// The base constructor reads the whole Item layout first, so the 4-byte experience value
        /// sits right after the item's last element pair.
        /// </summary>
        public ItemDestiny(byte[] data, ref int offset)
            : base(data, ref offset)
        {
            mExperience = BitConverter.ToInt32(data, offset); offset += 4;
        }
    }

    public class ItemManager
    {
        //====== 玩家物品相关数据
        Bag m_PlayerBag;
        Bag m_PlayerStore;
        Bag m_PlayerDestiny;

        public ItemManager()
        {
        }

        /// <summary>
        /// Created on first access to Instance. The constructor does nothing, so the bags stay null
        /// until MyBag, MyStore or MyDestiny are assigned.
        /// </summary>
        static ItemManager m_self = null;
        public static ItemManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new ItemManager();
                }
                return m_self;
            }
        }

        public Bag MyBag
        {
            set
            {
                m_PlayerBag = value;
            }
            get
            {
                return m_PlayerBag;
            }
        }

        public Bag MyStore
        {
            set
            {
                m_PlayerStore = value;
            }
            get
            {
                return m_PlayerStore;
            }
        }

        public Bag MyDestiny
        {
            set
            {
                m_PlayerDestiny = value;
            }
            get
            {
                return m_PlayerDestiny;
            }
        }

        /// <summary>
        /// On success, re-requests bag contents from GameClient rather than moving items locally.
        /// It sends one request when source and destination are the same bag type and two when they
        /// differ; a failed move sends nothing.
        /// </summary>
        public void MoveItemResult(ItemMoveInfo moveResult)
        {
            if (moveResult.mOk)
            {
                if (moveResult.mSrcBagType == moveResult.mDstBagType)
                {
                    GameClient.Instance.getBagData(moveResult.mSrcBagType);
                }
                else
                {
                    GameClient.Instance.getBagData(moveResult.mSrcBagType);
                    GameClient.Instance.getBagData(moveResult.mDstBagType);
                }
            }
        }
    }

}
