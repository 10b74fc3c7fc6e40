/*
 * Parses enemy rows from tab-separated text into TEnemy objects keyed by ID in a shared
 * EnemyTable. Each row holds an ID, name and reward ID, then nine slot cells, then a model URL and
 * three floats, 16 columns in all, which is why the loader only accepts rows with more than 15.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class TEnemy
    {
        public int mID;
        public string mName;
        public int mRewardID;
        /// <summary>
        /// Nine slots, indexed like the nine cells; a slot with no valid cell holds -1 in both
        /// arrays.
        /// </summary>
        public int[] mRoles;
        public int[] mOrder;
        public string mModelUrl;
        public float mModelScale;
        public float mViewRange;
        public float mMoveRange;

        public TEnemy(string[] blocks)
        {
            int nIndex = 0;
            this.mID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;
            this.mName = blocks[nIndex]; ++nIndex;
            this.mRewardID = int.Parse(blocks[nIndex] == string.Empty ? "0" : blocks[nIndex]); ++nIndex;

            mRoles = new int[9];
            mOrder = new int[9];
            for (int i = 0; i < 9; i++ )
            {
                // Each cell is expected as "role,order"; e.g. "105,2" gives role 105 and order 2,
                // "105," gives order 0, and an empty cell splits into one piece and gives -1 for
                // both.
                string szContent = blocks[nIndex].Replace("\"", string.Empty); ++nIndex;
                string[] pieces = szContent.Split(',');
                if (pieces.Length == 2)
                {
                    mRoles[i] = int.Parse(pieces[0] == string.Empty ? "0" : pieces[0]);
                    mOrder[i] = int.Parse(pieces[1] == string.Empty ? "0" : pieces[1]);
                }
                else
                {
                    mRoles[i] = -1;
                    mOrder[i] = -1;
                }
            }

            this.mModelUrl = blocks[nIndex]; ++nIndex;
            // An empty or non-numeric float column throws, unlike the integer columns above, which
            // read as 0 when empty.
            this.mModelScale = float.Parse(blocks[nIndex], System.Globalization.CultureInfo.InvariantCulture); ++nIndex;
            this.mViewRange = float.Parse(blocks[nIndex], System.Globalization.CultureInfo.InvariantCulture); ++nIndex;
            this.mMoveRange = float.Parse(blocks[nIndex], System.Globalization.CultureInfo.InvariantCulture); ++nIndex;
        }
    }

    public class EnemyTable
    {
        public Dictionary<int, TEnemy> mEnemies;

        public EnemyTable()
        {
            mEnemies = new Dictionary<int, TEnemy>();
        }
        static EnemyTable m_self = null;
        public static EnemyTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new EnemyTable();
                }
                return m_self;
            }
        }

        public bool loadEnemyTable(string szText)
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
                // Header and blank lines never reach this split.
                string[] blocks = szLine.Split('\t');
                if (blocks.Length > 15)
                {
                    TEnemy t = new TEnemy(blocks);
                    // A repeated ID replaces the earlier enemy.
                    mEnemies[t.mID] = t;
                }
            }
            return true;
        }
    }
}
