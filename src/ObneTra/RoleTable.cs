/*
 * Builds a shared table of TRole records from tab-separated text, keyed by the first column.
 * loadRoleTable removes carriage returns and double quotes, skips the header line and empty lines,
 * and passes every other row to the TRole constructor, which reads the columns in a fixed order.
 * Max life and the six attack and defense values are multiplied by a float factor from the fifth
 * column and truncated to int. Empty numeric cells count as 0, and a non-numeric one makes Parse
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ObneTra
{
    public class TRole
    {
        public int mID;
        public string mName;
        public int mLevel;
        public int mSkillID;
        /// <summary>
        /// Always three entries, filled from three consecutive columns.
        /// </summary>
        public int[] mPassiveSkillID;	// 被动技能
        public int mJob;
        public int mMaxLife;
        public int mInitMorale;
        public int mCommand;
        public int mBlood;
        public int mWise;
        public int mDamageType;

	    public int mAttackPsy;
	    public int mAttackSki;
	    public int mAttackMag;

	    public int mDefensePsy;
	    public int mDefenseSki;
	    public int mDefenseMag;
        public int mCritical;   // 暴击
        public int mCriticalEffect;	// 暴击效果
        public int mDodge;  // 闪避
        public int mParry;  // 格挡
        public int mDurable;	// 耐久
		public int mDamageUp;
		public int mRobustRate;
		public int mStormRate;
		public int mHitRate;
		public int mAntiDefenseRate;
		public int mKillRate;
		public int mKillExperience;
        public int mKillMoney;
        public int mKillCredit;
        public int mKillSophisticate;

	    public string mModelUrl;
	    public float mModelScale;
	    public string mRoleAtlasName;
	    public string mRoleSpriteName;
	    public string mRoleDesc;

        /// <summary>
        /// Column order: ID, name, level, job, factor, command, blood, wise, max life, initial
        /// morale, damage type, six attack and defense values, critical through kill rate, skill
        /// ID, three passive skill IDs, four kill rewards, model URL, model scale, atlas name,
        /// sprite name and an optional description. Every column up to the sprite name must be
        /// present, or blocks[i] throws IndexOutOfRangeException.
        /// </summary>
        public TRole(string[] blocks)
        {
            mPassiveSkillID = new int[3];
            int i=0;
            this.mID = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mName = blocks[i];
			++i;
            this.mLevel = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mJob = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            float mProbability = 0;
            // InvariantCulture makes '.' the decimal separator on any device locale. The factor is
            // only a local value and is not stored.
            mProbability = float.Parse((blocks[i] == string.Empty ? "0" : blocks[i]), CultureInfo.InvariantCulture);
			++i;
            this.mCommand = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mBlood = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mWise = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            // Example: life 1000 with factor 1.25 gives 1250, and attack 10 with factor 0.333
            // gives 3, because the cast truncates toward zero. An empty factor cell gives 0, which
            // zeroes every scaled value.
            this.mMaxLife = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            this.mInitMorale = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mDamageType = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mAttackPsy = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            // In the columns, magic comes before skill for both attack and defense, which differs
            // from the order the fields are declared in.
            this.mAttackMag = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;

            this.mAttackSki = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            this.mDefensePsy = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            this.mDefenseMag = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            this.mDefenseSki = (int)(int.Parse((blocks[i] == string.Empty ? "0" : blocks[i])) * mProbability);
			++i;
            this.mCritical = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mCriticalEffect = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mDodge = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mParry = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mDurable = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mDamageUp = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mRobustRate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mStormRate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mHitRate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mAntiDefenseRate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mKillRate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mSkillID = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mPassiveSkillID[0] = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mPassiveSkillID[1] = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mPassiveSkillID[2] = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
			this.mKillExperience = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
			++i;
            this.mKillMoney = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mKillCredit = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mKillSophisticate = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;


            // String columns are taken as they are, so an empty cell stays an empty string rather
            // than becoming 0.
            this.mModelUrl = blocks[i];
			++i;
            this.mModelScale =  float.Parse((blocks[i] == string.Empty ? "0" : blocks[i]), CultureInfo.InvariantCulture);
			++i;
            this.mRoleAtlasName = blocks[i];
			++i;
            this.mRoleSpriteName = blocks[i];
			++i;
			// The description is the only optional column; when it is absent, mRoleDesc stays
			// null.
			if( i < blocks.Length )
            {
				this.mRoleDesc = blocks[i];
			}
			++i;
        }
    }


    public class RoleTable
    {
        public Dictionary<int, TRole> mRoleInfo;

        private static RoleTable m_self = null;
        public static RoleTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new RoleTable();
                }
                return m_self;
            }
        }

        public RoleTable()
        {
            mRoleInfo = new Dictionary<int, TRole>();
        }

        public void loadRoleTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split(new char[] { '\n' });
            bool isFirstLine = true;

            foreach (string line in lines)
            {
                if (isFirstLine)
                {
                    isFirstLine = false;
                    continue;
                }
                if (line == string.Empty || line == null)
                {
                    continue;
                }

                string[] parts = line.Split(new char[] { '\t' });
                // Rows reach TRole without a field-count check, so a short row throws and ends the
                // load, while rows before it remain in mRoleInfo. A later row with a duplicate ID
                // replaces the earlier one.
                TRole role = new TRole(parts);
                mRoleInfo[role.mID] = role;
            }
        }
    }
}
