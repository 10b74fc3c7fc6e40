/*
 * Forwards each non-empty line of a text resource to ChangeSceneMgr as a loading tip, keeping file
 * order.
 */
using UnityEngine;

namespace ObneTra
{
    public class LoadingTipsTab
    {
        public LoadingTipsTab()
        {
            

        }
        static LoadingTipsTab m_self = null;
        public static LoadingTipsTab Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new LoadingTipsTab();
                }
                return m_self;
            }
        }

        /// <summary>
        /// 加载Tips结果资源，不可被load content调用
        /// </summary>
        /// <param name="szText"></param>
        /// <returns></returns>
        public bool LoadTipsTable(string szText)
        {            
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            // No header line is skipped here, so the first line is also added as a tip; carriage
            // returns and double quotes are removed first.
            foreach (string szLine in lines)
            {
                if (szLine == string.Empty || szLine == null)
                {
                    continue;
                }

                ChangeSceneMgr.Instance.AddLoadingTips(szLine);
            }
            return true;
        }
    }

}
