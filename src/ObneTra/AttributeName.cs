/*
 * Holds display text for money grades and modified attributes, and maps a few attribute codes to
 * icon names for the UI.
 */
namespace ObneTra
{
    public class AttributeName
    {
        public static string[] g_MoneyGradeName = new string[] { "普通", "进阶", "中级", "高级", "大师" };

        /// <summary>
        /// Slot 0 is an empty string. Entries are reached by position, so reordering them changes
        /// which name each index returns.
        /// </summary>
        public static string[] g_AttributeName = new string[]
        {
        string.Empty                     ,
        "金币"                 ,
        "钻石"                 ,
        "功勋"               ,
        "体力"               ,
        "声望"                ,
        "命格碎片"        ,
        "武魂"            ,
        "经验"               ,
        "等级"                ,
        "排名"                ,
        "连胜场次"   ,
        "经验"               ,
        "竞技场次数" ,
        "最高排行"    ,
        "新手指引步数",
        "战力",
        "体力的次数",
        "买钱的次数",
        "背包是否满"
        };

        /// <summary>
        /// Casts the int code to ModifiedAttributeType and returns a sprite name for six
        /// attributes. Every other code returns null, so callers must handle a missing icon.
        /// </summary>
        public static string getAttributeIcon(int attr)
        {
            switch ((ModifiedAttributeType)attr)
            {
                case ModifiedAttributeType.MAT_Money: return "icon";
                case ModifiedAttributeType.MAT_GoldMoney: return "Mob_Gold";
                case ModifiedAttributeType.MAT_Credit: return "credit";
                case ModifiedAttributeType.MAT_Sophisticate: return "shopitise";
                case ModifiedAttributeType.MAT_Vitality: return "vility";
                case ModifiedAttributeType.MAT_MainRoleExperience: return "经验";
            }
            return null;
        }
    }
}
