/*
 * Loads talking NPC rows from tab-separated text into TTalkNpc objects keyed by ID in a shared
 * TalkNpcTable. The loader strips quotes and carriage returns and splits each line on tabs, and
 * the constructor reads seven columns in order: ID, name, message, model URL, model scale, atlas
 * and sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    // 副本邻居NPC表
    public class TTalkNpc
    {
        public int mID;
        public string mName;
        public string mMessage;
        public string mModelUrl;
        public float mModelScale;
        public string mAtlas;
        public string mSpriteName;

        public TTalkNpc(string[] blocks)
        {
            int nIndex = 0;
            // An empty ID column is read as 0, so several rows with empty IDs collapse onto key 0
            // and only the last stays.
            this.mID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            // The text columns are kept as read, including empty ones.
            this.mName = blocks[nIndex]; ++nIndex;
            this.mMessage = blocks[nIndex]; ++nIndex;
            this.mModelUrl = blocks[nIndex]; ++nIndex;
            // float.Parse uses the invariant culture, so a decimal point is read the same on every
            // device locale.
            this.mModelScale = float.Parse(blocks[nIndex], System.Globalization.CultureInfo.InvariantCulture); ++nIndex;
            this.mAtlas = blocks[nIndex]; ++nIndex;
            // Columns beyond the seventh are ignored.
            this.mSpriteName = blocks[nIndex]; ++nIndex;
        }        
    }

    public class TalkNpcTable
    {
        /// <summary>
        /// Kept across loads; reloading overwrites matching IDs only.
        /// </summary>
        public Dictionary<int, TTalkNpc> mTalkNpc;

        public TalkNpcTable()
        {
            mTalkNpc = new Dictionary<int, TTalkNpc>();
        }

        static TalkNpcTable m_self = null;
        public static TalkNpcTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new TalkNpcTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// Skips the header and blank lines, and ignores rows with fewer than seven columns. A
        /// repeated ID keeps the last row.
        /// </summary>
        public bool loadTalkNpcTable(string szText)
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
                if (blocks.Length > 6)
                {
                    TTalkNpc t = new TTalkNpc(blocks);
                    mTalkNpc[t.mID] = t;
                }
            }
            return true;
        }
    }
}
