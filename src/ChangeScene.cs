/*
 * Hooks the loading screen's texture and tip label into the shared ChangeSceneMgr singleton at
 * start. Each time the window opens, it shows both and sets a fresh random tip.
 */
using UnityEngine;
using ObneTra;

public class ChangeScene : UiBase
{
    Transform mPanelTur;
    Transform mPanelTips;
    void Start()
    {
        GameObject go = GameObject.Find("LoadingTexture");
        mPanelTur = go.transform.parent;
        ChangeSceneMgr.Instance.m_loadingtex = go.GetComponent<UITexture>();
        
        go = GameObject.Find("LoadingTips");
        mPanelTips = go.transform.parent;
        ChangeSceneMgr.Instance.m_loadingtips = go.GetComponent<UILabel>();

        ChangeSceneMgr.Instance.m_loadingtips.font = UIManager.Instance.MyFont;

        // On Android the tip label is shrunk by dividing its scale by Global.ZoomVal; a ZoomVal of
        // 2 halves it.
        if (Application.platform == RuntimePlatform.Android)
            ChangeSceneMgr.Instance.m_loadingtips.transform.localScale /= Global.ZoomVal;
    }

    override public void OpenWindow()
    {
        base.OpenWindow();

        ChangeSceneMgr.Instance.m_loadingtex.enabled = true;

        //随机更换提示文字
        ChangeSceneMgr.Instance.m_loadingtips.text = ChangeSceneMgr.Instance.GetRandomTips();

		ChangeSceneMgr.Instance.m_loadingtips.enabled = true;

        // Places the tips panel at the origin with a z 150 less than the texture's panel, so the
        // two keep separate depths; a texture panel at z 0 puts the tips at z -150.
        mPanelTips.localPosition = new Vector3(0, 0, mPanelTur.localPosition.z - 150);
    }
}
