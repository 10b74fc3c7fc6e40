/*
 * Reads dungeon group rows from tab-separated text into TDungeonGroup objects keyed by group ID,
 * and also indexes groups with IDs below 100 by a map ID, giving map ID to group ID to group. The
 * header and blank lines are skipped, and both dictionaries live on a shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class TDungeonGroup
    {
        public int mGroupID;
        public string mBackgroundAtlasUrl;
        public string mBackgroundName;
        public string mBackgroundTitleAtlasUrl;
        public string mBackgroundTitleName;

        public TDungeonGroup(string[] blocks)
        {
            int nIndex = 0;
            // An empty ID column is read as 0; the four string columns are taken as they stand.
            this.mGroupID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mBackgroundAtlasUrl = blocks[nIndex]; ++nIndex;
            this.mBackgroundName = blocks[nIndex]; ++nIndex;
            this.mBackgroundTitleAtlasUrl = blocks[nIndex]; ++nIndex;
            this.mBackgroundTitleName = blocks[nIndex]; ++nIndex;
        }
    }

    public class DungeonGroupTable
    {
        public Dictionary<int, TDungeonGroup> mGroups;
        public Dictionary<int, Dictionary<int, TDungeonGroup>> mGroupsByMapID;

        public DungeonGroupTable()
        {
            mGroups = new Dictionary<int,TDungeonGroup>();
            mGroupsByMapID = new Dictionary<int, Dictionary<int, TDungeonGroup>>();
        }

        static DungeonGroupTable m_self = null;
        public static DungeonGroupTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new DungeonGroupTable();
                }
                return m_self;
            }
        }

        public bool loadDungeonGroupTable(string szText)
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
                // Rows need at least five columns; shorter ones are skipped.
                if (blocks.Length > 4)
                {
                    TDungeonGroup t = new TDungeonGroup(blocks);
                    // A repeated group ID replaces the earlier one in mGroups.
                    mGroups[t.mGroupID] = t;

                    // 按照地图ID分类
                    if (t.mGroupID < 100)
                    {
                        // For these groups the second column, stored in mBackgroundAtlasUrl, is
                        // read as the map ID, so it must be an integer here or int.Parse throws;
                        // e.g. a row beginning "12\t3" files group 12 under map 3.
                        int mapID = int.Parse(t.mBackgroundAtlasUrl);
                        if (!mGroupsByMapID.ContainsKey(mapID))
                        {
                            mGroupsByMapID[mapID] = new Dictionary<int, TDungeonGroup>();
                        }
                        mGroupsByMapID[mapID][t.mGroupID] = t;
                    }
                }
            }
            return true;
        }
    }
}
