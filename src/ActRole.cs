/*
 * Plays a frame animation on the UISprite of the same object, using frames taken from that
 * sprite's atlas by name prefix. The stand frames loop until more than five seconds have built up.
 * Then the attack frames play once, and the sprite returns to the first stand frame.
 * RebuildSpriteList, which runs in Awake, must fill mSprite and both name lists before Update can
 * use them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActRole : MonoBehaviour {

	/// <summary>
	/// Position in whichever list is playing; it is reset to 0 each time playback switches between
	/// the stand and attack lists.
	/// </summary>
	int 							mIndex 			= 0;
	float							mDelta			= 0f;
	float 							mDeltaAtk 		= 0f;
	List<string> 					mStandNames 	= new List<string>();
	List<string>					mAtkNames		= new List<string>();
	/// <summary>
	/// Seconds per frame, so 0.1 gives ten frames per second.
	/// </summary>
	float 							rate 			= 0.1f;
	UISprite						mSprite 		= null;
	bool							bPlayStand		= true;
	
	// Use this for initialization
	void Awake () {
		RebuildSpriteList();
	}
	void Start(){
		
	}
	// Update is called once per frame
	void Update () {
		if(bPlayStand){
			if( mStandNames.Count > 1 ){
				mDelta += Time.deltaTime;
				if (rate < mDelta){
					// Subtracting rate instead of zeroing keeps the overshoot: with rate 0.1 and
					// mDelta 0.15, 0.05 carries into the next frame.
					mDelta = rate > 0f ? mDelta - rate : 0f;
					if (++mIndex >= mStandNames.Count) mIndex = 0;
					mSprite.spriteName = mStandNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
		else{
			if(mAtkNames.Count > 0){
				mDelta += Time.deltaTime;
				if(rate < mDelta){
					mDelta = rate > 0f ? mDelta - rate : 0f;
					// Past the last attack frame, the sprite goes back to stand frame 0 and the
					// five-second timer restarts; this assumes at least one stand frame exists.
					if(++mIndex >= mAtkNames.Count ){
						mIndex = 0;
						bPlayStand = true;
						mDeltaAtk = 0.0f;
						mSprite.spriteName = mStandNames[mIndex];
						mSprite.MakePixelPerfect();
					}
					else{
						mSprite.spriteName = mAtkNames[mIndex];
						mSprite.MakePixelPerfect();		
					}
				}
			}
		}
		
		mDeltaAtk += Time.deltaTime;
		// The timer keeps counting during attack playback, but only a standing sprite with attack
		// frames starts a new attack.
		if(mDeltaAtk > 5){
			if(bPlayStand && mAtkNames.Count > 0){
				bPlayStand = false;
				mIndex = 0;
				mSprite.spriteName = mAtkNames[mIndex];
				mSprite.MakePixelPerfect();
			} 
		}
	}
	
	public void RebuildSpriteList(){
		mIndex = 0;
		if( null == mSprite )
			mSprite = GetComponent<UISprite>();
		mStandNames.Clear();
		mAtkNames.Clear();
		if (mSprite != null && mSprite.atlas != null){
			List<UIAtlas.Sprite> list = mSprite.atlas.spriteList;
			foreach (UIAtlas.Sprite sprite in list){
				if(sprite.name.StartsWith("stand01_"))
					mStandNames.Add(sprite.name);
				if(sprite.name.StartsWith("att01_"))
					mAtkNames.Add(sprite.name);
			}
			// Sorting makes the playback order follow the names, so stand01_1 plays before
			// stand01_2.
			mStandNames.Sort();
			mAtkNames.Sort();
		}
	}
	
	public void setNewAtlas(UIAtlas newAtlas){
		mSprite.atlas = newAtlas;
		mIndex = 0;
		bPlayStand = false;
		mDeltaAtk = 0.0f;
		mSprite.spriteName = mAtkNames[mIndex];
		mSprite.MakePixelPerfect();
	}
}
