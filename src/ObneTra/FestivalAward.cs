namespace ObneTra
{
    /// <summary>
    /// 节日活动的奖励
    /// </summary>
    public class FestivalAward
    {
        /// <summary>
        /// Main IDs of award items that MobActiveUI shows in their own way. They are item types:
        /// a title award is the gift pack (ItemType.IT_Gift), a stone award a stone
        /// (ItemType.IT_Stone).
        /// </summary>
        public enum sAwardIDDef
        {
            AID_TITLE = 13,
            AID_STONE = 14,
        }
    }
}
