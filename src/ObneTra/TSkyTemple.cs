/*
 * Loads sky temple rows into a two-level lookup, layer number to temple number to row, and answers
 * lookups for a layer and temple pair. The header and blank lines are skipped, and every other
 * line must have at least four columns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{ 
    public class TSkyTemple
    {
    	public int		mLayer;         // 天空神殿的层数
    	public int		mTemple;	    // 天空神殿的编号
    	public string	mLayerName;	    // 层名称
        public int      mEnemyId;       // 第三关敌人ID
        public TSkyTemple(string[] blocks)
        {
            int nIndex = 0;
            // Empty numeric columns are not defaulted, so an empty layer, temple or enemy ID
            // column throws.
            this.mLayer = int.Parse(blocks[nIndex]); ++nIndex;
            this.mTemple = int.Parse(blocks[nIndex]); ++nIndex;
            this.mLayerName = blocks[nIndex]; ++nIndex;
            this.mEnemyId = int.Parse(blocks[nIndex]); ++nIndex;
        }
    }
    public class SkyTempleTable
    {
        public Dictionary<int, Dictionary<int, TSkyTemple>> mSkyTempleDict;

        public SkyTempleTable()
        {
            mSkyTempleDict = new Dictionary<int, Dictionary<int, TSkyTemple>>();
        }

        static SkyTempleTable m_self = null;
        public static SkyTempleTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new SkyTempleTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// Returns null when either the layer or the temple within it is missing, instead of
        /// throwing.
        /// </summary>
        public TSkyTemple getSkyTemple(int layer, int temple)
        {
            if (mSkyTempleDict.ContainsKey(layer) && mSkyTempleDict[layer].ContainsKey(temple))
            {
                return mSkyTempleDict[layer][temple];
            }
            return null;
        }

        public bool loadSkyTempleTable(string szText)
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
                // No column count check guards this, so a short row throws and ends the load.
                TSkyTemple t = new TSkyTemple(blocks);
                if (!mSkyTempleDict.ContainsKey(t.mLayer))
                {
                    mSkyTempleDict[t.mLayer] = new Dictionary<int, TSkyTemple>();
                }
                // E.g. a row "3\t2\tName\t501" is stored at [3][2]; a repeated pair replaces the
                // earlier row.
                mSkyTempleDict[t.mLayer][t.mTemple] = t;
            }
            return true;
        }
    }
}
