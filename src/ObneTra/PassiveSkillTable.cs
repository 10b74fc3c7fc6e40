/*
 * Loads passive skills from a pre-split line array one slice per call, so a large table can be
 * spread over several calls, and keys each TPassiveSkill by its ID in a shared instance.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObneTra
{
    class PassiveSkillTable
    {
        public Dictionary<int, TPassiveSkill> mPassiveSkills;

        public PassiveSkillTable()
        {
            mPassiveSkills = new Dictionary<int, TPassiveSkill>();
        }

        static PassiveSkillTable m_self = null;
        public static PassiveSkillTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new PassiveSkillTable();
                }
                return m_self;
            }
        }

        public bool loadPassiveSkillTable(string[] szString, int nOffset, int nStepSize)
        {
            bool bFirst = true;

            // Only the slice with nOffset 0 contains the header line, so later slices start
            // reading at once.
            if (nOffset > 0)
            {
                bFirst = false;
            }

            int nCount = szString.Length;
            int nEndIndex = Mathf.Min((nOffset + 1) * nStepSize, nCount);
            int nStartIndex = nOffset * nStepSize;

            for (int i = nStartIndex; i < nEndIndex; i++)
            {
                string szText = szString[i];
                szText = szText.Replace("\r", string.Empty);

                if (bFirst)
                {
                    bFirst = false;
                    continue;
                }

                if (szText == string.Empty || szText == null)
                {
                    continue;
                }
                string[] blocks = szText.Split('\t');

                // No column count check is made; the whole row is passed to TPassiveSkill as
                // split, and a repeated ID replaces the earlier skill.
                TPassiveSkill t = new TPassiveSkill(blocks);
                mPassiveSkills[t.mID] = t;
            }

            return true;
        }
    }
}
