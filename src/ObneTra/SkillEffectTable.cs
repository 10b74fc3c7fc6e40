using System;
using System.Collections.Generic;

namespace ObneTra
{
    /// <summary>
    /// Columns of skills_c (one header line): 0 ID · 1 Name · 2 Level · 3 Description ·
    /// 4 StateIDs ("a,b") · then for Near, Far_phy and Far_magic in turn (5-10, 11-16, 17-22):
    /// AEffect · AEffectPos · AEffectLoop · DEffect · DEffectPos · DEffectLoop. Effects are bundle
    /// file names under effect/ (e.g. "X.unity3D"), positions eAEffectPos / eDEffectPos names,
    /// loops 0 or 1.
    /// </summary>
    public class SkillEffectTable
    {
        private class TSkillEffect
        {
            public string mName;
            public int mLevel;
            public string mDes;
            public List<int> mStateIDs;
            // Index 0 Near (Assault, Frigate), 1 Far_phy (Sniper), 2 Far_magic (Ghost, Oracle),
            // as Battle.InitSkill reads it.
            public List<EffectInfo> mEffects;
        }

        private static eAttackType[] mAttackTypes = new eAttackType[] {
            eAttackType.Near,
            eAttackType.Far_phy,
            eAttackType.Far_magic,
        };

        private Dictionary<int, TSkillEffect> mSkills;

        public SkillEffectTable()
        {
            mSkills = new Dictionary<int, TSkillEffect>();
        }

        static SkillEffectTable m_self = null;
        public static SkillEffectTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new SkillEffectTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// The first line is a header. Rows with fewer than 23 columns are ignored; a later row
        /// with the same id replaces the earlier one.
        /// </summary>
        public void LoadTable(string szText)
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
                if (blocks.Length < 23)
                {
                    continue;
                }

                int nID = int.Parse(blocks[0]);
                TSkillEffect skill = new TSkillEffect();
                skill.mName = blocks[1];
                skill.mLevel = int.Parse(blocks[2] == string.Empty ? "0" : blocks[2]);
                skill.mDes = blocks[3];
                skill.mStateIDs = new List<int>();
                foreach (string state in blocks[4].Split(','))
                {
                    if (state != string.Empty)
                    {
                        skill.mStateIDs.Add(int.Parse(state));
                    }
                }
                skill.mEffects = new List<EffectInfo>();
                int i = 5;
                foreach (eAttackType type in mAttackTypes)
                {
                    EffectInfo info = new EffectInfo();
                    info.eAttackType = type;
                    info.m_strAEffect = blocks[i];
                    info.m_eAEffectPos = toEnum<eAEffectPos>(blocks[i + 1]);
                    info.m_bAEffectLoop = blocks[i + 2] == "1";
                    info.m_strDEffect = blocks[i + 3];
                    info.m_eDEffectPos = toEnum<eDEffectPos>(blocks[i + 4]);
                    info.m_bDEffectLoop = blocks[i + 5] == "1";
                    skill.mEffects.Add(info);
                    i += 6;
                }
                mSkills[nID] = skill;
            }
        }

        /// <summary>
        /// A name or a number; an empty or unknown cell gives the enum's 0 value.
        /// </summary>
        private static T toEnum<T>(string cell) where T : struct
        {
            T value;
            Enum.TryParse<T>(cell, true, out value);
            return value;
        }

        /// <summary>
        /// Empty for an unknown skill (CAddSkillFont then shows nothing).
        /// </summary>
        public string GetSkillName(int nID)
        {
            TSkillEffect skill;
            return mSkills.TryGetValue(nID, out skill) ? skill.mName : string.Empty;
        }

        public string GetSkillDes(int nID)
        {
            TSkillEffect skill;
            return mSkills.TryGetValue(nID, out skill) ? skill.mDes : string.Empty;
        }

        public int GetSkillLvl(int nID)
        {
            TSkillEffect skill;
            return mSkills.TryGetValue(nID, out skill) ? skill.mLevel : 0;
        }

        /// <summary>
        /// The three effects of a skill (Near, Far_phy, Far_magic), or null for an unknown skill.
        /// </summary>
        public List<EffectInfo> GetEffectInfos(int nID)
        {
            TSkillEffect skill;
            return mSkills.TryGetValue(nID, out skill) ? skill.mEffects : null;
        }

        public EffectInfo GetEffectInfo(int nID, eAttackType type)
        {
            TSkillEffect skill;
            if (mSkills.TryGetValue(nID, out skill))
            {
                foreach (EffectInfo info in skill.mEffects)
                {
                    if (info.eAttackType == type)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The states a skill may apply, or null for an unknown skill.
        /// </summary>
        public List<int> GetStateID(int nID)
        {
            TSkillEffect skill;
            return mSkills.TryGetValue(nID, out skill) ? skill.mStateIDs : null;
        }
    }
}
