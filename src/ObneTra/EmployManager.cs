/*
 * Lazily created singleton holding the tavern data plus the currently selected tip and page, where
 * the page starts at 1; Instance creates it on first use.
 */
namespace ObneTra
{
    public class EmployManager
    {
        private static EmployManager m_self = null;

        public Tavern mTavernInfo;
        public int mCurSelTip;
        public int mCurSelPage = 1;
        public static EmployManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new EmployManager();
                }
                return m_self;
            }
        }
    }
}
