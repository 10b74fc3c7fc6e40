/*
 * Forwards scroll deltas over this object to the chat window's OnChangeSlider, looking the window
 * up once and caching it.
 */
using UnityEngine;
using ObneTra;

public class NGUIScrollEvt : MonoBehaviour
{

    public GameObject objSlider;

    initChatUI mScript;

    void OnScroll(float val)
    {
        if (mScript == null)
            mScript = UIManager.Instance.getwindowui("uichat") as initChatUI;

        mScript.OnChangeSlider(val);
    }

}
