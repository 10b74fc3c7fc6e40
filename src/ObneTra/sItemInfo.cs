namespace ObneTra
{
    /// <summary>
    /// 节日活动的奖励和条件
    /// </summary>
    public class sItemInfo
    {
        /// <summary>
        /// Prop types whose tip can be opened. IT_OBTAINABLE is an item; every other prop type is
        /// an attribute (ModifiedAttributeType), and IT_CHECK is the one attribute with a tip.
        /// MobFestivalRewardUI writes the same values as the literals 0 and 7.
        /// </summary>
        public enum ItemType
        {
            IT_OBTAINABLE = 0,
            IT_CHECK = 7,
        }
    }
}
