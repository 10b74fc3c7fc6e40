namespace ObneTra
{
    /// <summary>
    /// 战斗中角色的提示信息. Filled by FightRender for each fighter and shown by the fight tips.
    /// </summary>
    public class sTipInfo
    {
        public string mName;
        public RoleJob mJob;
        public int mLevel;
        public int mHp;
        public int mMaxHp;
        public int mMp;
        public int mMaxMp;
        public string mSkillName;
        public string mSkillInfo;
    }
}
