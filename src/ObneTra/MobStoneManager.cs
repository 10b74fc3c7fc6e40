/*
 * Lazily created singleton that holds lookup tables: stone colors keyed by two-digit strings,
 * element and buff names, job colors and element types, and slot attribute names. The constructor
 * fills every table once. The tables are public dictionaries, so a change made by one caller is
 * seen by all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class MobStoneManager
    {
        
        /// <summary>
        /// Keys are the two-character strings 01 to 11, matching the two ID digits the stone
        /// windows take with Substring(1, 2).
        /// </summary>
        public Dictionary<string, Color32> mColorDict;
        /// <summary>
        /// Keys 1 to 5; each value starts with an NGUI color tag so it can go straight into label
        /// text.
        /// </summary>
        public Dictionary<int, string> mFiveEleDict;
        public Dictionary<int, string> mBuffNameDict;
        /// <summary>
        /// Keys 1 to 5 give a color tag prefix only, with no text after it.
        /// </summary>
        public Dictionary<int,string> mJobColorDict;
		public Dictionary<EquipmentSlotType, string> mSlotAttriNameDict;

        /// <summary>
        /// Maps keys 1 to 5 to ItemElementType values.
        /// </summary>
        public Dictionary<int, ItemElementType> mJobToTypeDict;

        public int[] mStoneBuffNum = { 5, 10, 15 };
        public int[] mRoleBuffNum = { 15, 30, 45 };

        public MobStoneManager()
        {
            

            InitColorDict();
        }

        private static MobStoneManager m_self = null;

        /// <summary>
        /// Created on first access and reused on every later call.
        /// </summary>
        public static MobStoneManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new MobStoneManager();
                }

                return m_self;
            }
        }

        ~MobStoneManager()
        {
        }

        /// <summary>
        /// Replaces every table with a new dictionary; only the constructor calls it.
        /// </summary>
        void InitColorDict()
        {
            mColorDict = new Dictionary<string, Color32>();
            mColorDict["01"] = new Color32(255, 255, 255, 255);
            mColorDict["02"] = new Color32(255, 102, 0, 255);
            mColorDict["03"] = new Color32(255, 251, 0, 255);
            mColorDict["04"] = new Color32(12, 255, 0, 255);
            mColorDict["05"] = new Color32(187, 55, 240, 255);
            mColorDict["06"] = new Color32(0, 169, 255, 255);
            mColorDict["07"] = new Color32(255, 63, 156, 255);
            mColorDict["08"] = new Color32(154, 92, 58, 255);
            mColorDict["09"] = new Color32(253, 36, 36, 255);
            mColorDict["10"] = new Color32(20, 223, 155, 255);
            mColorDict["11"] = new Color32(63, 94, 255, 255);

            mFiveEleDict = new Dictionary<int, string>();
            mFiveEleDict[1] = "[ffcf00]圣";
            mFiveEleDict[2] = "[15f158]风";
            mFiveEleDict[3] = "[16d8e1]水";
            mFiveEleDict[4] = "[cd1926]火";
            mFiveEleDict[5] = "[ff7200]地";

            mJobColorDict = new Dictionary<int, string>();
            mJobColorDict[1] = "[ff7200]";
            mJobColorDict[2] = "[ffcf00]";
            mJobColorDict[3] = "[16d8e1]";
            mJobColorDict[4] = "[cd1926]";
            mJobColorDict[5] = "[15f158]";

            mJobToTypeDict = new Dictionary<int, ItemElementType>();
            mJobToTypeDict[1] = ItemElementType.IET_Earth;
            mJobToTypeDict[2] = ItemElementType.IET_Gold;
            mJobToTypeDict[3] = ItemElementType.IET_Water;
            mJobToTypeDict[4] = ItemElementType.IET_Fire;
            mJobToTypeDict[5] = ItemElementType.IET_Wood;

            mBuffNameDict = new Dictionary<int, string>();

            mBuffNameDict[1] = "大地";
            mBuffNameDict[2] = "圣光";
            mBuffNameDict[3] = "狂潮";
            mBuffNameDict[4] = "炙炎";
            mBuffNameDict[5] = "风灵";

			mSlotAttriNameDict = new Dictionary<EquipmentSlotType, string>();
			mSlotAttriNameDict[EquipmentSlotType.EST_AttackMag] = "法攻";
			mSlotAttriNameDict[EquipmentSlotType.EST_AttackPsy] = "普攻";
			mSlotAttriNameDict[EquipmentSlotType.EST_AttackSki] = "绝攻";
			mSlotAttriNameDict[EquipmentSlotType.EST_DefenseMag] = "法防";
			mSlotAttriNameDict[EquipmentSlotType.EST_DefensePsy] = "物防";
			mSlotAttriNameDict[EquipmentSlotType.EST_DefenseSki] = "绝防";
			mSlotAttriNameDict[EquipmentSlotType.EST_Dodge] = "闪避";
			mSlotAttriNameDict[EquipmentSlotType.EST_HitRate] = "命中";
			mSlotAttriNameDict[EquipmentSlotType.EST_Life] = "生命";
			mSlotAttriNameDict[EquipmentSlotType.EST_Parry] = "格挡";
			mSlotAttriNameDict[EquipmentSlotType.EST_StormRate] = "破击";
        }

        


    }

    
}
