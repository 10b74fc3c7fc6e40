/*
 * Reads the result of a family learn request, whose length depends on two leading fields: the
 * validity flag and the result code.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class FamilyLearnResult
    {
        public bool mIsValid;
        public int mPosition;
        public FamilyLearnResultType mResult;
        public bool mFull;
        public bool mGotAward;
        public List<FamilyLearnMemberInfo> mMembers;

        public FamilyLearnResult( List<TextProtocolData> dataList, ref int offset )
        {
            mIsValid = ( int )dataList[ offset ].mValue == 1;
            ++offset;

            // An invalid record consumes one entry and leaves every other field at its default.
            if( mIsValid == true )
            {
                mPosition = ( int )dataList[ offset ].mValue;
                ++offset;

                mResult = ( FamilyLearnResultType )( int )dataList[ offset ].mValue;
                ++offset;

                mGotAward = false;

                // Only FLRT_Ok carries a full flag, a member count and three entries per member.
                // FLRT_GotAward sets mGotAward without reading more, and any other result stops
                // after the position and result entries with mMembers null.
                if( mResult == FamilyLearnResultType.FLRT_Ok )
                {
                    mMembers = new List< FamilyLearnMemberInfo >();
                    mFull = ( int )dataList[ offset ].mValue == 1;
                    ++offset;

                    int num = ( int )dataList[ offset ].mValue;
                    ++offset;

                    for( int i = 0; i < num; ++i )
                    {
                        FamilyLearnMemberInfo data = new FamilyLearnMemberInfo();

                        data.mShowName = ( string )dataList[ offset ].mValue;
                        ++offset;

                        // Any int casts to RoleJob, including values with no named member.
                        data.mJob = ( RoleJob )( int )dataList[ offset ].mValue;
                        ++offset;

                        data.mGender = ( int )dataList[ offset ].mValue;
                        ++offset;

                        mMembers.Add( data );
                    }
                }
                else
                if( mResult == FamilyLearnResultType.FLRT_GotAward )
                {
                    mGotAward = true;
                }
            }
        }
    }
}
