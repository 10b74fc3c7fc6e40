/*
 * Parses one tab-separated row into a passive skill: ID, name, level limitation and level,
 * followed by five name/value pairs that fill mAttributes. MagicAttributeConverter.convert turns
 * each attribute name into its MagicAttribute key, and empty values count as 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    class TPassiveSkill
    {
        public int mID;
        public string mName;
        public int mLevelLimitation;
        public int mLevel;	// 等级
        public Dictionary<MagicAttribute, int> mAttributes;   // 属性列表

        public TPassiveSkill(string[] blocks)
        {
            mAttributes = new Dictionary<MagicAttribute, int>();

            int i = 0;
            this.mID = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mName = blocks[i];
            ++i;
            this.mLevelLimitation = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            this.mLevel = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
            ++i;
            // Needs 14 columns: four fixed ones plus two for each of the five pairs.
            for (int j = 0; j < 5; ++j )
            {
                string name = blocks[i];
                ++i;
                int value = int.Parse((blocks[i] == string.Empty ? "0" : blocks[i]));
                ++i;
                // When two pairs convert to the same key, the later pair's value is kept.
                this.mAttributes[(MagicAttribute)MagicAttributeConverter.convert(name)] = value;
            }
        }
    }
}
