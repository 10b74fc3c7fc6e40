/*
 * Holds the strengthen window's shared selection state in a lazily created singleton: selected
 * role index, selected slot type, the server's strengthen info for that item and the cooldown
 * seconds. InitStrengthUi and UIStrengthHover read and write these fields directly. Both lookups
 * resolve the selected role's equipment from that state; one falls back to the first item and
 * rewrites the slot.
 */
namespace ObneTra {
    public class UIStrengthManager
    {
        private static UIStrengthManager m_self = null;
        public static UIStrengthManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new UIStrengthManager();
                }
                return m_self;
            }
        }

        public int mSelectTipNum;           //上方角色列表的选中状态
        public int mSelectItemPosition;     //当前选中装备的栏位
        public StrengthenItemInfo mItemInfo;//当前选中装备的强化信息
        public int mCDTime;                 //强化栏冷却时间

        /// <summary>
        /// 获取当前船只选中栏位的装备，没有则取第一件装备
        /// </summary>
        public RoleEquipment GetEquipOnRoleInfo()
        {
            // A selection of -1 means no role and yields null, and a role with mEquipmentNum 0
            // also yields null.
            if (mSelectTipNum != -1)
            {
                Role role = GameClient.Instance.MyPlayer.mRoles[mSelectTipNum];
                if (role != null)
                {
                    if (role.mEquipmentNum == 0)
                    {
                        return null;
                    }
                    RoleEquipment tEquipment = null;
                    foreach (RoleEquipment rEquipment in role.mEquipments)
                    {
                        // Remembers the first non-empty entry while still scanning for an exact
                        // match on mSelectItemPosition.
                        if (tEquipment == null && rEquipment.mType != -1)
                        {
                            tEquipment = rEquipment;
                        }
                        if (rEquipment.mType != -1 && rEquipment.mType == mSelectItemPosition)
                        {
                            return rEquipment;
                        }
                    }
                    // With no match, the selection moves to the fallback: entries of types -1, 3,
                    // 0 with position 4 return the type-3 entry and set the position to 3.
                    if (tEquipment != null)
                    {
                        mSelectItemPosition = tEquipment.mType;
                    }
                    return tEquipment;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取当前船只装备
        /// </summary>
        /// <returns></returns>
        public RoleEquipment GetEquipOnRole()
        {
            // Exact lookup with no side effects: returns the entry whose type equals
            // mSelectItemPosition, or null when the role has none or the position is -1.
            if (mSelectTipNum != -1)
            {
                Role role = GameClient.Instance.MyPlayer.mRoles[mSelectTipNum];
                if (role != null)
                {
                    if (role.mEquipmentNum == 0)
                    {
                        return null;
                    }
                    foreach (RoleEquipment it in role.mEquipments)
                    {
                        if (it.mType != -1 && it.mType == mSelectItemPosition)
                        {
                            return it;
                        }
                    }
                }
            }
            return null;
        }											
    }
}
