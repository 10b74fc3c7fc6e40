/*
 * Holds sprite and label references set in the Unity Inspector; the class has no logic of its own.
 */
using UnityEngine;

public class MobStoneEquip : MonoBehaviour
{
    public UISprite[] mPics;
    public UISprite[] mOutlines;
    public UILabel[] mItemNames;
    public UISprite[] mColors;
    public UILabel mPlayerName;
    public UISprite mPlayerImg;
    public UILabel mStoneEffectLabel;
    public UISprite mAttri;
}
