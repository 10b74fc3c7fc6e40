/*
 * Stores each non-empty line of a text resource as a VIP description under consecutive keys from
 * 0, with no header line skipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class VipDescTable
    {
        public Dictionary<int, string> mVipDescs;

        public VipDescTable()
        {
            mVipDescs = new Dictionary<int, string>();
        }
        static VipDescTable m_self = null;
        public static VipDescTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new VipDescTable();
                }
                return m_self;
            }
        }

        public bool loadVipDescTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            int nCount = 0;
            foreach (string szLine in lines)
            {
                if (szLine == string.Empty || szLine == null)
                {
                    continue;
                }

                // Blank lines do not advance the key, so lines "A", "", "B" give 0:A and 1:B; a
                // shorter reload leaves higher keys from an earlier load.
                mVipDescs[nCount] = szLine;
                nCount += 1;
            }
            return true;
        }
    }
}
