/*
 * Component holding UI sprite and label references plus an integer role ID, with no logic of its
 * own.
 */
using UnityEngine;

public class InitEmployInfo : MonoBehaviour {
	public UISprite 	mCharacter;
	public UILabel 		mInfo;
	public UILabel 		mOfferInfo;
	public UISprite 	mJobImg;
    public UISprite mRecommend;
	public int 			mRoleID = -1;
}
