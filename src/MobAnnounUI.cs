/*
 * Announcement window. Awake sets the child fonts and requests the announcement and activity
 * texts, and the two arrival callbacks store the texts in static fields. Only OnVitalityArrived
 * updates the label, placing the announcement before the activity text.
 */
using UnityEngine;
using ObneTra;

public class MobAnnounUI : UiBase
{
    public static string    mAnnoun;
    public static string    mVitality;
    public UILabel   mContent;
    public UILabel   mTitle;
    
    // Use this for initialization
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] hNGUILabelCom = transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel hUILabelCom in hNGUILabelCom)
        {
            hUILabelCom.font = mFont;
        }
        GameClient.Instance.getServerInfo(ServerInfoType.SIT_Announcement);
        GameClient.Instance.getServerInfo(ServerInfoType.SIT_Activity);
        mTitle.text = "游戏公告";
        mTitle.MakePixelPerfect();
    }
    void    Start()
    {
        
    }
    
	public override void OpenWindow()
	{
	    base.OpenWindow ();
	}

    // Update is called once per frame
    void Update()
    {

    }
    public void     OnContentArrived(string text)
    {
        mAnnoun = text;
    }
    public void     OnVitalityArrived(string text)
    {
        mVitality = text;
        // If this arrives before OnContentArrived, mAnnoun is null and concatenates as empty, so
        // the announcement part is missing.
        mContent.text = mAnnoun + mVitality;
        mContent.MakePixelPerfect();
    }
    public void     OnGetChildrenMessage(GameObject childObj)
    {
        switch (childObj.name)
        {
            case "close":
                UIManager.Instance.CloseUi(this.name);
                break;
        }
    }
}
