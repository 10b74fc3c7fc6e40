/*
 * Parses a version listing of tab-separated name and md5 lines into sResStruct entries, which are
 * kept in a lazily created singleton.
 */
namespace ObneTra
{
	using System;

    public class ResEdition
    {
        private string m_strDate;
        private System.Collections.Generic.List<sResStruct> m_lstEdition = new System.Collections.Generic.List<sResStruct>();

        private ResEdition() { }
        private static ResEdition m_Instance = null;
        public static ResEdition Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ResEdition();
                }
                return m_Instance;
            }
        }

        public string getResDate
        {
            get
            {
                return m_strDate;
            }
        }

        //获取ftp版本信息的添加方法
        public System.Collections.Generic.List<sResStruct> InitEditionInfoEx(string strInfo)
        {
            string[] strEditions = strInfo.Split(new char[] { '\n' });
            int nSize = strEditions.Length;
            // The last piece after the final '\n' is skipped, so text ending in a newline yields
            // no empty entry. For example, "a\t1\nb\t2\n" splits into three pieces and yields
            // entries a and b.
            for (int i = 0; i < nSize - 1; i++)
            {
                sResStruct res;
                res = new sResStruct();

                // Removing '\r' keeps CRLF lines from leaving a carriage return at the end of the
                // md5 field.
                string[] content = strEditions[i].ToString().Replace("\r", string.Empty).Split(new char[] { '\t' });
                //获取ftp文件中存在的文件名
                res.name = content[0];
                //获取ftp文件中存在的md5
                res.md5 = content[1];
                //将获取的sResStruct对象结构体添加到内存列表中(读取文件对象)
                this.m_lstEdition.Add(res);
            }
            // Entries accumulate in the same instance list across calls, and the caller receives
            // that list itself rather than a copy.
            return this.m_lstEdition;
        }
    }
}
