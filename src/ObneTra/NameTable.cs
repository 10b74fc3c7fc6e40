/*
 * Builds random names by joining one entry from each of two line lists; both loaders must run
 * before randomName.
 */
using UnityEngine;

namespace ObneTra
{
    public class NameTable
    {
        private string[] mNamePart0;
        private string[] mNamePart1;

        public NameTable()
        {
        }

        static NameTable m_self = null;
        public static NameTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new NameTable();
                }
                return m_self;
            }
        }

        public bool loadNamePart0(string szText)
        {
            // Blank lines are kept, so a trailing newline adds an empty entry that randomName can
            // pick.
            mNamePart0 = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            return true;
        }

        public bool loadNamePart1(string szText)
        {
            mNamePart1 = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            return true;
        }

        public int getRandom(int start, int end)
        {
            // Scales Random.value into the span from start toward end and truncates; for start 0,
            // end 5 and value 0.73 it gives 3.
            return (int)(Random.value * (end - start) + start);
        }

        public string randomName()
        {
            int key0 = getRandom(0, mNamePart0.Length);
            int key1 = getRandom(0, mNamePart1.Length);

            return mNamePart0[key0] + mNamePart1[key1];
        }


    }

}
