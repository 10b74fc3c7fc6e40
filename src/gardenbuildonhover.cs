/*
 * Swaps a garden sprite to its highlighted variant while the pointer hovers and pauses scene
 * rotation through UIManager. It also reports hover, unhover and release to mSendMsgObj by message
 * name.
 */
using UnityEngine;
using ObneTra;

public class GardenBuildOnHover : UnityEngine.MonoBehaviour
{
    public GameObject mSendMsgObj;

    private UISprite mSprite;
    private Vector3 mpos;

    void Awake()
    {
        mSprite = gameObject.GetComponent<UISprite>();
        // Keeps only the original depth. x and y are pinned to zero and restored after each
        // MakePixelPerfect.
        mpos = new UnityEngine.Vector3(0,0,mSprite.transform.localPosition.z);
        mSprite.transform.localPosition = mpos;
    }

    void OnHover(bool isHover)
    {
        if(isHover)
        {
            UIManager.Instance.m_bSceneWhirl = false;
            // The highlighted sprite is the object name plus _S.
            mSprite.spriteName = mSprite.name + "_S";
            mSprite.MakePixelPerfect();
            mSprite.transform.localPosition = mpos;

            mSendMsgObj.SendMessage("OnGetActiveObj",gameObject);

           
        }
        else
        {
            UIManager.Instance.m_bSceneWhirl = true;
            mSprite.spriteName = mSprite.name;
            mSprite.MakePixelPerfect();
            mSprite.transform.localPosition = mpos;

            mSendMsgObj.SendMessage("OnGetDisActiveObj", gameObject);
        }
    }

    void OnPress(bool isPress)
    {
        if(!isPress)
        {            
            mSendMsgObj.SendMessage("OnPickUpMaterial", gameObject.name);
        }

    }
}
