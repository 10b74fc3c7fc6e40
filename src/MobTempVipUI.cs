/*
 * A window that applies the shared UI font to its labels on wake and closes itself when a child
 * named okBtn or closeBtn is reported through OnGetChildrenMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobTempVipUI : UiBase
{
	static Dictionary<string, int> dr;
	
    private void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
		
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }
    public void OnGetChildrenMessage(GameObject childObj)
    {
		// A null child is ignored, and any name other than the two buttons does nothing.
		if (childObj == null)
		{
			return;
		}
		string name = childObj.name;
		switch(name)
		{
		    case "okBtn":
			case "closeBtn":
                UIManager.Instance.CloseUi(this.name);
				break;
		}
    }
    
}
