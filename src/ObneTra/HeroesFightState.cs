/*
 * Parses tab-separated text into THeroesFightState rows keyed by their ID, held in a shared
 * instance. The header line and blank lines are skipped, and every other line is split on tabs and
 * handed to the constructor, which reads seven fixed columns in order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{ 
    public class THeroesFightState
    {
    	public int		mID;          // ID
        public int      mType;          // 状态加成的类型
    	public string	mName;	        // 状态名
        public string   mAttribute;     // 加成属性
        public int      mEffect;        // 影响的血量数值
        public int      mEffectLast;    // 状态效果持续时间
        public int      mQuality;       // 状态属性品级

        /// <summary>
        /// Expects at least seven columns; a missing column or a non-numeric value in a numeric
        /// column makes it throw, which ends the whole load with the rows read so far kept.
        /// </summary>
        public THeroesFightState(string[] blocks)
        {
            int nIndex = 0;
            this.mID = int.Parse(blocks[nIndex]); ++nIndex;
            this.mType = int.Parse(blocks[nIndex]); ++nIndex;
            this.mName = blocks[nIndex]; ++nIndex;
            this.mAttribute = blocks[nIndex]; ++nIndex;
            // Integer division truncates toward zero: 1250 becomes 12 and -150 becomes -1.
            this.mEffect = int.Parse(blocks[nIndex]) / 100; ++nIndex;
            this.mEffectLast = int.Parse(blocks[nIndex]); ++nIndex;
            this.mQuality = int.Parse(blocks[nIndex]); ++nIndex;
        } 
    }

    public class HeroesFightStateTable
    {
        /// <summary>
        /// Kept across loads, so reloading overwrites matching IDs and leaves others in place.
        /// </summary>
        public Dictionary<int, THeroesFightState> mHeroesFightStateDict;

        public HeroesFightStateTable()
        {
            mHeroesFightStateDict = new Dictionary<int, THeroesFightState>();
        }

        static HeroesFightStateTable m_self = null;
        public static HeroesFightStateTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new HeroesFightStateTable();
                }
                return m_self;
            }
        }

        public bool loadHeroesFightStateTable(string szText)
        {            
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
			
			bool bFirst = true;
			foreach (string szLine in lines)
			{
				if (bFirst)
				{
					bFirst = false;
					continue;
				}
				if (szLine == string.Empty || szLine == null)
				{
					continue;
				}
				string[] blocks = szLine.Split('\t');
                THeroesFightState t = new THeroesFightState(blocks);
                // A repeated ID replaces the row read earlier.
                mHeroesFightStateDict[t.mID] = t;
            }
            return true;
        }
    }
}
