/*
 * Holds shop state shared between the shop window and its item slots: the shown shop, the selected
 * tab name, a buy-back refresh flag and the buy-back list. The single instance is created on first
 * access.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class UIShopManager
    {
        public Shop mShopInfo;//显示的商店数据

        public string mCurSelLabelName = string.Empty;

        public bool mNeedUpdateRepurchase = false;

        public List<RepurchaseItem> items = new List<RepurchaseItem>();

        private static UIShopManager m_self = null;
        public static UIShopManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new UIShopManager();
                }
                return m_self;
            }
        }
    }
}
