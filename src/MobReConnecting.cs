/*
 * Shows a reconnecting notice with animated dots. Once six seconds have passed since the window
 * opened, it calls ntModule.login once for that opening.
 */
using UnityEngine;
using ObneTra;


public class MobReConnecting : UiBase
{
    private UILabel mLabelTips = null;
    private int mCounter = 0;

    private float showtime;
    private bool bOpen;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        UILabel[] arr = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in arr)
        {
            if (l.name == "Label")
                mLabelTips = l;
            l.font = mFont;
        }
    }

    void Update()
    {
        mCounter++;
        string txt = string.Empty;


        // The counter advances once per frame and wraps after 220, so the dot count (counter / 30)
        // runs from 0 to 7. At 95 it shows three dots.
        if (mCounter > 220)
            mCounter = 0;

        int count = mCounter / 30;
        for (int i = 0; i < count; i++)
        {
            txt += ".";
        }
        mLabelTips.text = "您的网络状况不佳，正在恢复中" + txt;

        // bOpen limits login to one call per opening; OpenWindow resets it along with the start
        // time.
        if (Time.time - showtime > 6f && !bOpen)
        {
            GameClient.Instance.ntModule.login("{}");
            bOpen = true;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        showtime = Time.time;
        bOpen = false;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }
    public void CloseChildWindow()
    {

    }

    public void OpenChildWindow()
    {

    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
    }
}
