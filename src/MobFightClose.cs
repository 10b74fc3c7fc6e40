/*
 * Applies the shared UI font to every child label, and sets the fight renderer's bClear flag when
 * the closeBtn child reports a click.
 */
using UnityEngine;
using ObneTra;

public class MobFightClose : UiBase
{
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] Labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel t in Labels)
		{
			t.font = mFont;
		}
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
	}
	
	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void OnGetChildrenMessage(GameObject childObj)
	{
		if(childObj.name == "closeBtn" && GameClient.Instance.MyDungeon.m_FightRender.bClear == false)
		{
			GameClient.Instance.MyDungeon.m_FightRender.bClear = true;
		}
	}
}
