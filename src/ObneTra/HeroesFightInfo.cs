/*
 * Reads a heroes-fight status block from the shared protocol entries. The block has no counts: it
 * always takes one cooldown entry, exactly three kill-rank pairs, a run of scalar ints, exactly
 * three soul values and four trailing ints. That makes 25 entries in all, and the offset ends just
 * after the last of them.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class HeroesFightKillsRank
    {
        public string mName;
        public int mRank;

        /// <summary>
        /// Two entries per rank: the name, then the rank.
        /// </summary>
        public HeroesFightKillsRank( List<TextProtocolData> dataList, ref int offset )
        {
            mName = ( string )dataList[ offset ].mValue;
            ++offset;

            mRank = ( int )dataList[ offset ].mValue;
            ++offset;
        }
    }

    public class HeroesFightInfo
    {
        public int mColddown;

        public List<HeroesFightKillsRank> mKillsRank;

        public string mNextFighter;
        public int mNextFighterLife;

        public int mStreakLoseNum;
        public int mBuffNum;
        public int mStrengthNum;

        public int mStreakWinMost;
        public int mStreakWinNow;

        public int mTotalWin;
        public int mTotalLose;

        public int mCridit;
        public int mMoney;

        public List< int > mSouls;

        public int mCurSoul;
        public int mCurSoulNumber;

        public int mRoleNum;

        public int mSurvival;

        /// <summary>
        /// A cast throws wherever the entry's boxed type differs from the field, an int for each
        /// number and a string for mNextFighter.
        /// </summary>
        public HeroesFightInfo( List<TextProtocolData> dataList, ref int offset )
        {
            mColddown = ( int )dataList[ offset ].mValue;
            ++offset;

            mKillsRank = new List<HeroesFightKillsRank>();

            // Fixed at three pairs with no count entry, so a different number from the sender
            // would shift every later field.
            for( int i = 0; i < 3; ++i )
            {
                HeroesFightKillsRank data = new HeroesFightKillsRank( dataList, ref offset );
                mKillsRank.Add( data );
            }

            mNextFighter = ( string )dataList[ offset ].mValue;
            ++offset;

            mNextFighterLife = ( int )dataList[ offset ].mValue;
            ++offset;

            mStreakLoseNum = ( int )dataList[ offset ].mValue;
            ++offset;

            mBuffNum = ( int )dataList[ offset ].mValue;
            ++offset;

            mStrengthNum = ( int )dataList[ offset ].mValue;
            ++offset;

            mStreakWinMost = ( int )dataList[ offset ].mValue;
            ++offset;

            mStreakWinNow = ( int )dataList[ offset ].mValue;
            ++offset;

            mTotalWin = ( int )dataList[ offset ].mValue;
            ++offset;

            mTotalLose = ( int )dataList[ offset ].mValue;
            ++offset;

            mCridit = ( int )dataList[ offset ].mValue;
            ++offset;

            mMoney = ( int )dataList[ offset ].mValue;
            ++offset;

            mSouls = new List<int>();

            // Also a fixed three entries, stored as plain ints in the order received.
            for( int i = 0; i < 3; ++i )
            {
                int soul = ( int )dataList[ offset ].mValue;
                ++offset;

                mSouls.Add( soul );
            }

            mCurSoul = ( int )dataList[ offset ].mValue;
            ++offset;

            mCurSoulNumber = ( int )dataList[ offset ].mValue;
            ++offset;

            mRoleNum = ( int )dataList[ offset ].mValue;
            ++offset;

            mSurvival = ( int )dataList[ offset ].mValue;
            ++offset;
        }
    }
}
