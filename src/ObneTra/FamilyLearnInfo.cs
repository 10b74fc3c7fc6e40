/*
 * Reads family learn status from protocol entries; a leading validity flag decides whether
 * anything else follows.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class FamilyLearnInfo
    {
        public bool mIsValid;
        public bool mHasFinished;
        public bool mCanGetAward;
        public List<FamilyLearnMemberInfo> mMembers;

        public FamilyLearnInfo( List<TextProtocolData> dataList, ref int offset )
        {
            // Only 1 counts as valid; otherwise just this entry is consumed and mMembers stays
            // null rather than empty.
            mIsValid = ( int )dataList[ offset ].mValue == 1;
            ++offset;

            if( mIsValid == true )
            {
                mHasFinished = ( int )dataList[ offset ].mValue == 1;
                ++offset;

                mCanGetAward = ( int )dataList[ offset ].mValue == 1;
                ++offset;

                mMembers = new List< FamilyLearnMemberInfo >();
                int num = ( int )dataList[ offset ].mValue;
                ++offset;

                // Members take three entries each (name, job, gender), read inline; num = 2 makes
                // a valid record 1 + 3 + 6 = 10 entries long.
                for( int i = 0; i < num; ++i )
                {
                    FamilyLearnMemberInfo data = new FamilyLearnMemberInfo();

                    data.mShowName = ( string )dataList[ offset ].mValue;
                    ++offset;

                    data.mJob = ( RoleJob )( int )dataList[ offset ].mValue;
                    ++offset;

                    data.mGender = ( int )dataList[ offset ].mValue;
                    ++offset;

                    mMembers.Add( data );
                }
            }
        }
    }
}
