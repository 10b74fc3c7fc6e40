/*
 * Spawns short-lived floating combat text by cloning hidden template objects under a shared panel.
 * Awake must run first: it walks the child Transforms, keeps those whose names match a known
 * template, hides them, and scales the sprites of three of them when the Android zoom flag is set.
 * InitFont then clones the template chosen by a name key, fills its label, can attach UIPopoFont
 * to animate it, parents the clone under the panel and schedules its destruction.
 */
using UnityEngine;

public class InitMobFightFont : MonoBehaviour
{
	private GameObject	mAdd;
	
	private GameObject	mBao;
	
	private GameObject	mBlock;
	
	private GameObject	mDodge;
	
	private GameObject	mParry;
	
	private GameObject	mPu;
	
	private GameObject	mSkill;
	
	private Transform	mFather;
	
	void Awake ()
	{
		// The search includes this object itself. If two children share a matched name, the one
		// visited last is kept, though every match is hidden.
		Component[] tmparry = this.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform tm in tmparry)
		{
			switch (tm.name)
			{
				case "Panel":
					mFather = tm;
				break;
				
				case "Add":
					mAdd = tm.gameObject;
					mAdd.SetActiveRecursively(false);
				break;
				
				case "Bao":
					mBao = tm.gameObject;
					mBao.SetActiveRecursively(false);
				break;
				
				case "Block":
					mBlock = tm.gameObject;
					// Only sprites inside the Block, Dodge and ParryFont templates are scaled.
					// Clones copy their template, so each clone inherits this zoom. The root scale
					// reset in InitFont does not undo it, because the change sits on child
					// sprites.
					if (ObneTra.Global.IsAndroidZoom)
					{
                        UISprite[] list = mBlock.GetComponentsInChildren<UISprite>();
                        foreach (UISprite sp in list)
                        {
                            sp.transform.localScale *= ObneTra.Global.ZoomVal;
                        }						
					}
					mBlock.SetActiveRecursively(false);
				break;
				
				case "Dodge":
					mDodge = tm.gameObject;
					
					if (ObneTra.Global.IsAndroidZoom)
					{
						UISprite[] list = mDodge.GetComponentsInChildren<UISprite>();
						foreach (UISprite sp in list)
						{
							sp.transform.localScale *= ObneTra.Global.ZoomVal;
						}						
					}
					mDodge.SetActiveRecursively(false);
				break;
				
				case "ParryFont":
					mParry = tm.gameObject;
					
					if (ObneTra.Global.IsAndroidZoom)
					{
						UISprite[] list = mParry.GetComponentsInChildren<UISprite>();
						foreach (UISprite sp in list)
						{
							sp.transform.localScale *= ObneTra.Global.ZoomVal;
						}						
					}
					
					mParry.SetActiveRecursively(false);
				break;
				
				case "PuFont":
					mPu = tm.gameObject;
					mPu.SetActiveRecursively(false);
				break;
				
				case "SkillFont":
					mSkill = tm.gameObject;
					mSkill.SetActiveRecursively(false);
				break;
			}
		}
	}
	
    /// <summary>
	/// Initializs the font.
	/// </summary>
	/// <param name='name'>
	/// name.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='val'>
	/// Value.
	/// </param>
	public void InitFont(string name, Vector3 pos, string val)
	{
		InitFont(name, pos, val, false);
	}
	
	/// <summary>
	/// Initializs the font.
	/// </summary>
	/// <param name='name'>
	/// name.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='val'>
	/// Value.
	/// </param>
	public void InitFont(string name, Vector3 pos, string val, bool bMove)
	{
		GameObject tmOb = null;
		string value = val;
		// Some keys differ from child names: 'Parry', 'Pu' and 'Skill' pick ParryFont, PuFont and
		// SkillFont. Any other key leaves tmOb null, and the call does nothing.
		switch (name)
		{
			case "Add":
				tmOb = Instantiate(mAdd) as GameObject;
			break;
			
			case "Block":
				tmOb = Instantiate(mBlock) as GameObject;
				value = "格挡" + value;
			break;
			
			case "Dodge":
				tmOb = Instantiate(mDodge) as GameObject;
			break;
			
			case "Parry":
				tmOb = Instantiate(mParry) as GameObject;
				
				value = "反击" + value;
			break;
			
			case "Pu":
				tmOb = Instantiate(mPu) as GameObject;
			break;
			
			case "Bao":
				tmOb = Instantiate(mBao) as GameObject;
			break;
			
			case "Skill":
				tmOb = Instantiate(mSkill) as GameObject;
			break;
		}
		
		if (tmOb != null)
		{
			tmOb.SetActiveRecursively(true);
			// An empty value keeps the template label's own text. The prefixed Block and Parry
			// values are never empty.
			if (value != string.Empty)
			{
				UILabel label = tmOb.GetComponentInChildren<UILabel>();
				if (label != null)
				{
                    label.text = value;
                    label.MakePixelPerfect();
				}
			}
		
			//move font
			if (bMove)
			{
				UIPopoFont font = tmOb.AddComponent<UIPopoFont>();
				if (font != null)
				{
					font.Move();
					font.Init();
				}
			}
			
			// Parenting keeps the clone's world transform, so the local values are set afterwards.
			// This makes pos relative to the panel and forces the root scale back to 1.
			tmOb.transform.parent = mFather;
			tmOb.name = "font";
			tmOb.transform.localPosition = pos;
			tmOb.transform.localScale = new Vector3(1, 1, 1);
			
			// Every clone is destroyed 1.2 seconds after creation, whether it moves or not.
			Destroy(tmOb, 1.2f);
		}
	}
}
