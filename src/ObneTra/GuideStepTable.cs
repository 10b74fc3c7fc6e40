/*
 * Builds, from tab-separated text, a per-step set of UI names, where each guide step number maps
 * to a dictionary whose keys are the names and whose values are all 1. Rows with the same step
 * merge into one set. A fifth column, when present, sets the single mWordsId field, so the last
 * such row read decides its value.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObneTra
{
    public class GuideStepTable
    {
        /// <summary>
        /// Kept across calls, so loading again adds names to existing steps rather than replacing
        /// them.
        /// </summary>
        public Dictionary<int, Dictionary<string, int>> mGuideStepUILimited;
        /// <summary>
        /// Stays -1 until a row with five or more columns is loaded.
        /// </summary>
        public int mWordsId = -1;
        public GuideStepTable()
        {
            mGuideStepUILimited = new Dictionary<int, Dictionary<string, int>>();
        }

        static GuideStepTable m_self = null;
        public static GuideStepTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new GuideStepTable();
                }
                return m_self;
            }
        }

        public bool loadGuideStepTable(string szText)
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
                // Rows need at least four columns: columns 0 and 1 are skipped, column 2 is the
                // step number and column 3 a comma-separated list; e.g. "x\ty\t7\tBtnA,BtnB" adds
                // BtnA and BtnB to step 7.
                if (blocks.Length > 3)
                {
                    int nStep = 0;
                    string szUIContent = string.Empty;
                    int nIndex = 0;
                    ++nIndex;
                    ++nIndex;                   
                    nStep = int.Parse(blocks[nIndex]); ++nIndex; 
                    szUIContent = blocks[nIndex]; ++nIndex;
                    string[] uis = szUIContent.Replace("\"", string.Empty).Split(',');

                    Dictionary<string, int> dict = null;
                    if (mGuideStepUILimited.ContainsKey(nStep))
                    {
                        dict = mGuideStepUILimited[nStep];
                    }
                    else
                    {
                        dict = new Dictionary<string, int>();
                        mGuideStepUILimited[nStep] = dict;
                    }
                    foreach (string notUsed in uis)
                    {
                        dict[notUsed] = 1;
                    }

                    if (blocks.Length > 4)
                    {
                        mWordsId = int.Parse(blocks[nIndex]); ++nIndex;
                    }
                }
            }
            return true;
        }
    }

}
