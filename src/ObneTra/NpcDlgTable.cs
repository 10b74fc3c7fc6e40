/*
 * Stores NPC dialogue lines, each tagged with a level, loaded from tab-separated text with the
 * level in the first column and the line in the second. RandomGetDlg returns a random line from
 * the leading entries whose level is at or below the one given.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObneTra
{
    public class NpcDlgTable
    {
        struct SDlgInfo
        {
            public int nLvl;
            public string strDlg;
        }

        public NpcDlgTable()
        {
            m_lstDlg = new List<SDlgInfo>();
        }

        //singleton

        private static NpcDlgTable mInstance = null;
        public static NpcDlgTable Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new NpcDlgTable();
                }

                return mInstance;
            }
        }
        //members
        List<SDlgInfo> m_lstDlg;

        public void loadTable(string szText)
        {
            string[] items = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split(new char[] { '\n' });
            if (items.Length > 0)
            {
                // Each call appends to the list, so loading the same text twice duplicates every
                // line.
                foreach (string str in items)
                {
                    string[] attrs = str.Split(new char[] { '\t' });
                    // Lines with fewer than two fields, such as a trailing empty line, and rows
                    // with empty dialogue are skipped. The first field must parse as an integer.
                    if (attrs.Length > 1)
                    {
                        if (attrs[1] == string.Empty)
                            continue;

                        SDlgInfo info = new SDlgInfo();
                        info.nLvl = int.Parse(attrs[0]);
                        info.strDlg = attrs[1];
                        m_lstDlg.Add(info);
                    }
                }
            }
        }

        public string RandomGetDlg(int nLvl)
        {
            int nMax = 0;
            // Counting stops at the first entry above nLvl, so the table should be in ascending
            // level order, e.g. levels 1, 1, 5, 10 with nLvl 6 give nMax 3.
            foreach (SDlgInfo info in m_lstDlg)
            {
                if (nLvl < info.nLvl)
                {
                    break;
                }
                nMax++;
            }
            // Unity's integer Random.Range excludes the maximum, so the index falls in 0..nMax-1.
            int nRandomIndex = Random.Range(0, nMax);
            return m_lstDlg[nRandomIndex].strDlg;
        }
    }
}
