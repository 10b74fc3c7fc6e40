/*
 * Shows this object's UISprite only while the pointer hovers over it; Awake hides it so it starts
 * invisible.
 */
using UnityEngine;

public class UIPicOnHover : MonoBehaviour {

    public GameObject mSendMsgObj = null;
    UISprite mSprite;

    void Awake()
    {
        mSprite = gameObject.GetComponent<UISprite>();
        mSprite.enabled = false;
    }
    void OnHover(bool isHover)
    {
        if (isHover)
        {
            mSprite.enabled = true;
        }
        else
        {
            mSprite.enabled = false;
        }
    }
}
