/*
 * Reads name and path pairs from tab-separated text and registers each pair with LowDownLoad.Add,
 * in file order, through a shared instance.
 */
using UnityEngine;

namespace ObneTra
{
    public class LowDownLoadTab
    {
        public LowDownLoadTab()
        {
        }

        static LowDownLoadTab m_self = null;
        public static LowDownLoadTab Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new LowDownLoadTab();
                }
                return m_self;
            }
        }

        public bool loadLowDownLoadTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');

            // The first line is taken as a header and never registered.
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
                // Only rows with exactly two columns are used; a row with one column or with three
                // or more is skipped without notice, so a trailing tab drops the row.
                if (blocks.Length == 2)
                {
                    string strName = blocks[0];
                    string strPath = blocks[1];
                    LowDownLoad.Add(strName, strPath);
                }
                
            }
            return true;
        }
    }
}
