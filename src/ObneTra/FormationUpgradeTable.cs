/*
 * Parses a tab-separated text table into TFormationUpgrade rows, keyed by their first column and
 * held in a lazily created shared FormationUpgradeTable. loadFormationUpgradeTable strips carriage
 * returns and double quotes, skips the header line and blank lines, and passes each row with at
 * least four fields to the TFormationUpgrade constructor. That constructor reads the first four
 * columns in order. Empty cells become 0, and a non-numeric cell makes int.Parse throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    class TFormationUpgrade
    {
        public int mID;
        public int mLevelUpID;
        public int mSophisticate;
        public int mLevelLimitation;
        /// <summary>
        /// Reads blocks[0] to blocks[3] in order and ignores any further columns. Example:
        /// "7\t8\t\t30" gives ID 7, LevelUpID 8, Sophisticate 0 and LevelLimitation 30.
        /// </summary>
        public TFormationUpgrade( string[] blocks )
        {
            int i = 0;
            this.mID = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mLevelUpID = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mSophisticate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mLevelLimitation = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
        }
    }

    class FormationUpgradeTable
    {
        public Dictionary<int, TFormationUpgrade> mFormationUpgrade;

        private static FormationUpgradeTable m_self = null;
        /// <summary>
        /// Created on first access; the null check is not guarded by a lock.
        /// </summary>
        public static FormationUpgradeTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new FormationUpgradeTable();
                }
                return m_self;
            }
        }

        public FormationUpgradeTable()
        {
            mFormationUpgrade = new Dictionary< int, TFormationUpgrade>();
        }

        /// <summary>
        /// Only rows with the four columns the constructor reads are parsed. The method returns true
        /// in every case where it does not throw.
        /// </summary>
        public bool loadFormationUpgradeTable( string szText )
        {
            // When the text ends with a newline, Split leaves a trailing empty entry, which the
            // blank-line check below skips.
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split(new char[] { '\n' });
            bool isFirstLine = true;

            foreach (string line in lines)
            {
                if (isFirstLine)
                {
                    isFirstLine = false;
                    continue;

                }
                if (line == string.Empty || line == null)
                    continue;

                string[] parts = line.Split(new char[] { '\t' });
                if (parts.Length > 3)
                {
                    TFormationUpgrade FormationUpgrade = new TFormationUpgrade(parts);
                    // A later row with the same ID replaces the earlier one, and rows are added to
                    // whatever the dictionary already holds, since nothing here clears it.
                    mFormationUpgrade[FormationUpgrade.mID] = FormationUpgrade;
                }
            }

            return true;
        }
    }
}
