/*
 * Translates magic attributes between three forms: a string identifier, its integer index in a
 * fixed 52-entry table, and a display name at the same index in a parallel table. getAttrNum
 * formats a stored integer value for display, showing rate-like attributes as hundredths with a
 * percent sign. init must run before convert(string), because the lookup dictionary starts empty
 * and every lookup returns -1 until it is filled.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class MagicAttributeConverter
    {
        public MagicAttributeConverter()
        {
        }

        /// <summary>
        /// Position is the attribute's index: 0-21 are base attributes, 22-43 the same ones with an
        /// Add prefix, and 44-51 Per variants of a subset. The switch in getAttrNum depends on
        /// these positions, so inserting an entry shifts every later index.
        /// </summary>
        private static string[] mMagicAttribute = new string[] {
			"MaxLife",
			"InitMorale",
			"Command",
			"Blood",
			"Wise",
			"AttackPsy",
			"AttackSki",
			"AttackMag",
			"DefensePsy",
			"DefenseSki",
			"DefenseMag",
			"Critical",
			"CriticalEffect",
			"Dodge",
			"Parry",
			"Durable",
			"DamageUp",
			"RobustRate",
			"StormRate",
			"HitRate",
			"AntiDefenseRate",
			"KillRate",
			"AddMaxLife",
			"AddInitMorale",
			"AddCommand",
			"AddBlood",
			"AddWise",
			"AddAttackPsy",
			"AddAttackSki",
			"AddAttackMag",
			"AddDefensePsy",
			"AddDefenseSki",
			"AddDefenseMag",
			"AddCritical",
			"AddCriticalEffect",
			"AddDodge",
			"AddParry",
			"AddDurable",
			"AddDamageUp",
			"AddRobustRate",
			"AddStormRate",
			"AddHitRate",
			"AddAntiDefenseRate",
			"AddKillRate",
			"AddMaxLifePer",
			"AddInitMoralePer",
			"AddAttackPsyPer",
			"AddAttackSkiPer",
			"AddAttackMagPer",
			"AddDefensePsyPer",
			"AddDefenseSkiPer",
			"AddDefenseMagPer",
		};

        /// <summary>
        /// Must stay aligned with mMagicAttribute: entry i is the display name for identifier i.
        /// Base, Add and Per forms therefore share the same name.
        /// </summary>
        private static string[] mMagicAttriName = new string[] {
			"生命上限",
			"初始气势",
			"统率",
			"热血",
			"睿智",
			"普通攻击",
			"绝技攻击",
			"魔法攻击",
			"普通防御",
			"绝技防御",
			"魔法防御",
			"暴击",
			"暴击效果",
			"闪避",
			"格挡",
			"免伤",
			"伤害提升",
			"韧性",
			"破击",
			"命中",
			"破防",
			"必杀",
			"生命上限",
			"初始气势",
			"统率",
			"热血",
			"睿智",
			"普通攻击",
			"绝技攻击",
			"魔法攻击",
			"普通防御",
			"绝技防御",
			"魔法防御",
			"暴击",
			"暴击效果",
			"闪避",
			"格挡",
			"免伤",
			"伤害提升",
			"韧性",
			"破击",
			"命中",
			"破防",
			"必杀",
			"生命上限",
			"初始气势",
			"普通攻击",
			"绝技攻击",
			"魔法攻击",
			"普通防御",
			"绝技防御",
			"魔法防御",
		};

        private static Dictionary<string, int> mMagicAttributeDict = new Dictionary<string, int>();

        public static void init()
        {
            int index = 0;
            foreach (string attr in mMagicAttribute)
            {
                // Assigning by key instead of calling Add means a second init call rewrites the
                // same indices rather than throwing on duplicate keys.
                mMagicAttributeDict[attr] = index;
                index++;
            }
        }

        public static int convert(string attr)
        {
            int value = -1;
            if (mMagicAttributeDict.TryGetValue(attr, out value))
            {
                return value;
            }
            return -1;
        }
        /// <summary>
        /// Any out-of-range index gives an empty string, including the -1 that the string overload
        /// returns for unknown names.
        /// </summary>
        public static string convert(int attr)
        {
            if (attr >= 0 && attr < mMagicAttribute.Length)
            {
                return mMagicAttribute[attr];
            }
            return string.Empty;
        }

        public static string convertex(int attr)
        {
            if (attr >= 0 && attr < mMagicAttriName.Length)
            {
                return mMagicAttriName[attr];
            }
            return string.Empty;
        }

        public static string getAttrNum(int attr, int attrNum)
        {
            string strNum = string.Empty;
            // Listed indices are divided by 100 and get a full-width percent sign, e.g. attr 11
            // (Critical) with 1250 gives "12.5％". DamageUp (16) and AddDamageUp (38) are not
            // listed, so they, indices 0-10 and 22-32, and any out-of-range index print as plain
            // integers.
            switch (attr)
            {
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                    float attrValue = attrNum * 1.0f / 100.0f;
                    // float.ToString uses the current culture, so the decimal separator can differ
                    // by device locale.
                    strNum = attrValue.ToString() + "％";
                    break;
                default:
                    strNum = attrNum.ToString();
                    break;
            }
            return strNum;
        }
    }
}
