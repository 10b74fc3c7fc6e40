using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    // 物品表的一行
    public class TItem
    {
        public int mType;
        public int mID;
        public string mName;
        public string mDescription;
        public int mQuality;                // 品质 1-5
        public string mPicAtlas;
        public string mPicName;
        public int mLevelLimitation;
        public int mJobLimitation;          // 职业位掩码
        public int mBuyPrice;
        public int mBuyGoldPrice;
        public int mSellPrice;
        public int mSellSophisticatePrice;
        public int mStrengthenTime;
        public Dictionary<int, int> mAttributes;       // MagicAttribute -> value
        public Dictionary<int, int> mSubAttributes;    // MagicAttribute -> value

        /// <summary>
        /// Reads the columns in the order given on ItemTable. An empty numeric cell reads as 0.
        /// The two attribute columns may be absent, which gives empty dictionaries.
        /// </summary>
        public TItem(string[] blocks)
        {
            int i = 0;
            this.mType = toInt(blocks[i]);
            ++i;
            this.mID = toInt(blocks[i]);
            ++i;
            this.mName = blocks[i];
            ++i;
            this.mDescription = blocks[i];
            ++i;
            this.mQuality = toInt(blocks[i]);
            ++i;
            this.mPicAtlas = blocks[i];
            ++i;
            this.mPicName = blocks[i];
            ++i;
            this.mLevelLimitation = toInt(blocks[i]);
            ++i;
            this.mJobLimitation = toInt(blocks[i]);
            ++i;
            this.mBuyPrice = toInt(blocks[i]);
            ++i;
            this.mBuyGoldPrice = toInt(blocks[i]);
            ++i;
            this.mSellPrice = toInt(blocks[i]);
            ++i;
            this.mSellSophisticatePrice = toInt(blocks[i]);
            ++i;
            this.mStrengthenTime = toInt(blocks[i]);
            ++i;
            this.mAttributes = toAttributes(blocks, i);
            ++i;
            this.mSubAttributes = toAttributes(blocks, i);
        }

        private static int toInt(string cell)
        {
            return int.Parse(cell == string.Empty ? "0" : cell);
        }

        /// <summary>
        /// A cell "5,120;13,300" gives {5: 120, 13: 300}. Entries without exactly two parts are
        /// skipped; a repeated attribute keeps the later value.
        /// </summary>
        private static Dictionary<int, int> toAttributes(string[] blocks, int i)
        {
            Dictionary<int, int> attributes = new Dictionary<int, int>();
            if (i >= blocks.Length)
            {
                return attributes;
            }
            foreach (string entry in blocks[i].Split(';'))
            {
                string[] pair = entry.Split(',');
                if (pair.Length != 2)
                {
                    continue;
                }
                attributes[int.Parse(pair[0])] = toInt(pair[1]);
            }
            return attributes;
        }
    }

    /// <summary>
    /// Columns of the 16 item files (itemweapon ... itemlottery), one header line each:
    /// 0 Type · 1 ID · 2 Name · 3 Description · 4 Quality · 5 PicAtlas · 6 PicName ·
    /// 7 LevelLimitation · 8 JobLimitation (job bit mask) · 9 BuyPrice · 10 BuyGoldPrice ·
    /// 11 SellPrice · 12 SellSophisticatePrice · 13 StrengthenTime · 14 Attributes ·
    /// 15 SubAttributes (14 and 15: "attr,value;attr,value", attr a MagicAttribute number).
    /// </summary>
    public class ItemTable
    {
        public enum eType
        {
            // Fragments, like every type-13 item, have one shared row with id 1.
            Fragment = 13,
        }

        // <type, <id, item>>
        public Dictionary<int, Dictionary<int, TItem>> mItems;

        public ItemTable()
        {
            mItems = new Dictionary<int, Dictionary<int, TItem>>();
        }

        static ItemTable m_self = null;
        public static ItemTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new ItemTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// Loads slice nOffset of one file's raw lines, indexes nOffset*nStepSize up to
        /// (nOffset+1)*nStepSize. Line 0 of the file is its header. Lines still carry '\r' and
        /// quotes, which are removed here. Rows with fewer than 14 columns are ignored; a later
        /// row with the same type and id replaces the earlier one.
        /// </summary>
        public bool loadItemTable(string[] szString, int nOffset, int nStepSize)
        {
            int nStart = nOffset * nStepSize;
            int nEnd = Mathf.Min((nOffset + 1) * nStepSize, szString.Length);

            for (int i = nStart; i < nEnd; i++)
            {
                if (i == 0)
                {
                    continue;
                }
                string szLine = szString[i].Replace("\r", string.Empty).Replace("\"", string.Empty);
                string[] blocks = szLine.Split('\t');
                if (blocks.Length >= 14)
                {
                    TItem t = new TItem(blocks);
                    if (!mItems.ContainsKey(t.mType))
                    {
                        mItems[t.mType] = new Dictionary<int, TItem>();
                    }
                    mItems[t.mType][t.mID] = t;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null when the type or the id is unknown.
        /// </summary>
        public TItem getItemInfo(int type, int id)
        {
            Dictionary<int, TItem> items;
            TItem item;
            if (mItems.TryGetValue(type, out items) && items.TryGetValue(id, out item))
            {
                return item;
            }
            return null;
        }
    }
}
