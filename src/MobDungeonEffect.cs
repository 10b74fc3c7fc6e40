/*
 * Plays a short sprite flipbook on this object. Every 0.15 seconds the frame number rises by one,
 * and after frame 4 the object is destroyed.
 */
using UnityEngine;

public class MobDungeonEffect : MonoBehaviour
{
    const string mName = "bz004_0";
    UISprite mSprite = null;
    int mnIdx = 0;

    float mfTime = 0;
	void Start () 
    {
        mSprite = gameObject.GetComponent<UISprite>();
	}
	
	void Update () 
    {
        if(mSprite != null && mfTime >0.15f)
        {
            mnIdx++;
            if(mnIdx > 4)
            {
                Destroy(gameObject);
            }
            mSprite.spriteName = mName + mnIdx;
            mSprite.MakePixelPerfect();
            mfTime = 0;             
        }
        mfTime += Time.deltaTime;
	}
}
