/*
 * Loads the dungeon table in slices of a pre-split line array, so a large table can be read over
 * several calls, and indexes each parsed TDungeon both by its ID and by its group ID. The slice
 * starting at index 0 skips the header line and empties only the group index; mDungeons is kept,
 * and every slice adds to both dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class DungeonTable
    {
        public Dictionary<int, TDungeon> mDungeons;     // 副本表
        /// <summary>
        /// Group ID to the dungeons of that group, in the order their rows were read.
        /// </summary>
        public Dictionary<int, List<TDungeon>> mDungeonGroups; 

        public DungeonTable()
        {
            mDungeons = new Dictionary<int, TDungeon>();
            mDungeonGroups = new Dictionary<int, List<TDungeon>>();
        }
        static DungeonTable m_self = null;
        public static DungeonTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new DungeonTable();
                }
                return m_self;
            }
        }

        public bool loadDungeonTable(string[] szString, int nOffset, int StepSize)
        {
            bool bFirst = false;

            int nStart = nOffset * StepSize;
            int count = szString.Length;
            int nEnd = Mathf.Min((nOffset + 1) * StepSize, count);

            if (nStart == 0)
            {
                mDungeonGroups.Clear();
                bFirst = true;
            }

            for (int i = nStart; i < nEnd ; i++ )
            {
                string szLine = szString[i];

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
                // Only rows with at least 22 tab-separated columns are parsed; shorter rows are
                // skipped without notice.
                if (blocks.Length > 21)
                {
                    TDungeon t = new TDungeon(blocks);
                    mDungeons[t.mID] = t;
                    if (!mDungeonGroups.ContainsKey(t.mDungeonGroupID))
                    {
                        mDungeonGroups[t.mDungeonGroupID] = new List<TDungeon>();
                    }
                    mDungeonGroups[t.mDungeonGroupID].Add(t);
                }
            }

            return true;
        }
    }
}
