/*
 * Parses formation rows into TFormation objects held by ID in a shared FormationTable. Each row
 * has six leading columns (ID, name, level, passive skill ID, attack priority, level limit)
 * followed by nine position cells, fifteen in all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{ 
    public class TFormation
    {
    	public int		 mID;                                       // 阵型ID
    	public string	 mName;                                     // 阵型名
        public int       mLevel;                                    // 阵型等级
    	public int		 mPassiveSkillID;	                        // 阵型被动技能ID
        public int       mAttackPriority;                           // 阵型攻击优先级
    	public int	     mLevelLimitation;	                        // 阵型等级限制
    	/// <summary>
    	/// Nine entries, one per position column in column order; -1 marks a blank cell, while
    	/// blank leading columns read as 0.
    	/// </summary>
    	public int[]	 mPosition;	                                // 阵型位置
        public TFormation(string[] blocks)
        {
            int nIndex = 0;
            // Empty integer columns among the first six read as 0 rather than throwing;
            // non-numeric text still throws FormatException.
            this.mID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mName = blocks[nIndex]; ++nIndex;
            this.mLevel = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mPassiveSkillID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mAttackPriority = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mLevelLimitation = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            // Position i comes from column 6 + i; e.g. cells "", "3", "" give -1, 3, -1 for
            // positions 0 to 2.
            mPosition = new int[9];
            for (int i = 0; i < 9; i++)
            {
                if (blocks[nIndex] == string.Empty)
                {
                    mPosition[i] = -1;
                }
                else
                {
                    mPosition[i] = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]);
                }
                ++nIndex;
            }
            
        }
    }
    public class FormationTable
    {
        /// <summary>
        /// Kept across loads, so reloading replaces rows with matching IDs and leaves the rest.
        /// </summary>
        public Dictionary<int, TFormation> mFormations;

        public FormationTable()
        {
            mFormations = new Dictionary<int, TFormation>();
        }

        static FormationTable m_self = null;
        public static FormationTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new FormationTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// The header line is skipped, quotes and carriage returns are stripped, and rows with
        /// fewer than 15 columns are ignored. A repeated ID overwrites the earlier row.
        /// </summary>
        public bool loadFormationTable(string szText)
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
				// A row with exactly 15 columns carries all nine position cells; further columns
				// are ignored.
				string[] blocks = szLine.Split('\t');
                if (blocks.Length > 14)
                {
                    TFormation t = new TFormation(blocks);
                    mFormations[t.mID] = t;
                }
            }
            return true;
        }
    }
}
