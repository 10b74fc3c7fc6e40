/*
 * Reads a family fight status from eight consecutive int entries of the shared protocol list, in
 * declaration order from curlvl to credit, and leaves the offset just past them.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class FamilyFightData
    {
        //false:curlvl 当前进攻关卡
        //false: maxlvl 最大进攻关卡
        //true: curJx 当前首席高度
        //true： maxJx 首席最大高度
        public int curlvl;
        public int maxlvl;
        public int curJx;
        public int maxJx;

        public int bossid;//现在挑战的boss
        public int nextbossid;
        public int money;
        public int credit;

        /// <summary>
        /// Each entry must hold a boxed int; there is no count or type check, so a shorter list
        /// throws at the first missing index.
        /// </summary>
        public FamilyFightData(List<TextProtocolData> dataList,ref int offset)
        {
            curlvl = (int)dataList[offset].mValue;
            ++offset;

            maxlvl = (int)dataList[offset].mValue;
            ++offset;

            curJx = (int)dataList[offset].mValue;
            ++offset;

            maxJx = (int)dataList[offset].mValue;
            ++offset;

            bossid = (int)dataList[offset].mValue;
            ++offset;

            nextbossid = (int)dataList[offset].mValue;
            ++offset;

            money = (int)dataList[offset].mValue;
            ++offset;

            credit = (int)dataList[offset].mValue;
            ++offset;             
        }
    }
}
