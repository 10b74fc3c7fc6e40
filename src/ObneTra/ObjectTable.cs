using System.Collections.Generic;

namespace ObneTra
{
    // 副本动画物件
    public class TObject
    {
        public int mID;
        public string mResUrl;      // bundle path under the res root

        public TObject(string[] blocks)
        {
            this.mID = int.Parse(blocks[0]);
            this.mResUrl = blocks[1];
        }
    }

    /// <summary>
    /// Columns of objects (one header line): 0 ID · 1 ResUrl (bundle path, e.g.
    /// "object/x.unity3D").
    /// </summary>
    public class ObjectTable
    {
        public Dictionary<int, TObject> mObjects;

        public ObjectTable()
        {
            mObjects = new Dictionary<int, TObject>();
        }

        static ObjectTable m_self = null;
        public static ObjectTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new ObjectTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// The first line is a header. Rows with fewer than two columns are ignored; a later row
        /// with the same id replaces the earlier one.
        /// </summary>
        public void loadTable(string szText)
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
                string[] blocks = szLine.Split('\t');
                if (blocks.Length >= 2)
                {
                    TObject t = new TObject(blocks);
                    mObjects[t.mID] = t;
                }
            }
        }
    }
}
