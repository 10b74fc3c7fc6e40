/*
 * On Android, widens the object's x scale to match the screen's aspect ratio.
 */
using UnityEngine;
using ObneTra;

public class MobAndroidSize : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        if (Global.IsAndroid)
        {
			// Vector3.left points along negative x, so x grows by width*768/height - 1024; a
			// 1280x720 screen adds about 341.
			transform.localScale -= Vector3.left*(Global.screenWidth*768f/Global.screenHeight - 1024f);
        }
   
    }
}
