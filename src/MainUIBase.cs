/*
 * Supplies empty virtual hooks for main-screen windows such as MainUI; a subclass overrides the
 * ones it reacts to, and the rest do nothing.
 */
using ObneTra;
using UnityEngine;

public class MainUIBase : UiBase
{		
    public virtual void PlayerPropChanged(ModifiedAttributeType stype, string newval, bool bAdd)
    {
    }
    public virtual void ActiveExitDungeonBtn(bool bActive)
    {
    }
    public virtual void TaskInfoChanged()
    {
    }
	
    public virtual void BeginGuid()
    {        
    }
	
	public virtual void HideLeftBtns(bool bHide)
	{
	
	}
	
	public virtual void ChangeOneKeyMark(string markname)
	{
		
	}
}
