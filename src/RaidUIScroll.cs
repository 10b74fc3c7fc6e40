/*
 * Forwards scroll values to InitRaidUI.OnChangeSlider, caching the "RaidUI" window on first use.
 */
using UnityEngine;
using ObneTra;

public class RaidUIScroll : MonoBehaviour
{
	private InitRaidUI mScript;
	public UISprite mSliderBtn;

	void OnScroll (float val)
	{
		if (mScript == null) {
			mScript = UIManager.Instance.getwindowui ("RaidUI") as InitRaidUI;
		}
		mScript.OnChangeSlider (val);
	}
}
