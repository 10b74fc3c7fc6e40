/*
 * First-recharge prompt window: sets child fonts at load, closes on closeBtn, and on enterBtn
 * opens the Mob0APPRecharge window before closing itself.
 */
using UnityEngine;

public class MobFirstRecharge : UiBase
{
    // Use this for initialization
    void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] hNGUILabelCom = transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel hUILabelCom in hNGUILabelCom)
        {
            hUILabelCom.font = mFont;
        }
    }
    void    Start()
    {
        
    }
   
    // Update is called once per frame
    void Update()
    {

    }
	public override void OpenWindow()
	{
	    base.OpenWindow ();
	}
	
	public override void CloseWindow()
	{
	    base.CloseWindow ();
	}
    void    OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
            return;
        if (childObj.name == "closeBtn")
        {
            ObneTra.UIManager.Instance.CloseUi(this.name);
        }
        else if (childObj.name == "enterBtn")
        {
            ObneTra.UIManager.Instance.OpenUi("Mob0APPRecharge", false);
            ObneTra.UIManager.Instance.CloseUi(this.name);
        }
    }
}
