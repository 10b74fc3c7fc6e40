///////////////////////////////////////////////////////////////////////////////
//UiFightTips.cs
//战斗状态快捷信息脚本，负责对战斗状态快捷信息显示销毁和逻辑操作
///////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using ObneTra;
/// <summary>
/// InitTips has to be called before Show or Disappear, because it binds the labels, sliders and
/// panel by child name. Any child name that does not match leaves its field null.
/// </summary>
public class UiFightTips : MonoBehaviour
{
	//玩家姓名
	UILabel mPlayerName;
	/// <summary>
	/// NGUI colour prefix put in front of the name and level text.
	/// </summary>
	string mColor1 = "[FFE500]";
	//玩家等级
	UILabel mPlayerLevel;
	//技能名称
	UILabel mSkillName;
	//技能描述
	UILabel mSkillInfo;
	//hp
	UILabel mHpValue;
	//mp
	UILabel mMpValue;
	
	UISlider mHpBar;
	UISlider mMpBar;
	
	UIPanel mPanel;
	
	byte mCurLayer;
	public void InitTips()
	{
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		
		foreach(UILabel label in labels) {
			label.font = UIManager.Instance.MyFont;
			switch(label.gameObject.name) {
			case "name":
				mPlayerName = label;
				break;
			case "lvl":
				mPlayerLevel = label;
				break;
			case "skillName":
				mSkillName = label;
				break;
			case "skillInfo":
				mSkillInfo = label;
				break;
			case "HpValue":
				mHpValue = label;
				break;
			case "MpValue":
				mMpValue = label;
				break;
			}
		}
		
		UISlider[] sliders = this.gameObject.GetComponentsInChildren<UISlider>();
		foreach(UISlider slider in sliders) {
			switch(slider.gameObject.name) {
			case "Hp":
				mHpBar = slider;
				break;
			case "Mp":
				mMpBar = slider;
				break;
			}
		}
		
		mPanel = this.gameObject.GetComponentInChildren<UIPanel>();
		// The tip panel stays hidden until Show accepts a layer.
		mPanel.gameObject.active = false;
	}
	
	public void Show(sTipInfo info,int layer,Vector3 pos)
	{
		// The byte is promoted to int, so the difference can be negative. The tip shows when
		// mCurLayer is 0, or when it exceeds layer by 1 or 2, e.g. mCurLayer 5 with layer 3 shows
		// and with layer 5 does not.
		int temp_layer = mCurLayer - layer;
		if(mCurLayer == 0 || (temp_layer > 0 && temp_layer <= 2)){
			mPanel.gameObject.active = true;
			
			mPlayerName.text = mColor1 + info.mName;
			mPlayerLevel.text = mColor1 + "Lv" + info.mLevel.ToString();
			mHpValue.text = info.mHp.ToString() + "/" + info.mMaxHp.ToString();
			mMpValue.text = info.mMp.ToString() + "/" + info.mMaxMp.ToString();
			mSkillName.text = info.mSkillName;
			mSkillInfo.text = info.mSkillInfo;
			
			// The division is in floating point, so a maximum of 0 yields infinity or NaN instead
			// of throwing.
			mHpBar.sliderValue = (float)info.mHp / (float)info.mMaxHp;
			mMpBar.sliderValue = (float)info.mMp / (float)info.mMaxMp;
			
			// pos is applied as the panel's local position, relative to its parent.
			this.mPanel.transform.localPosition = pos;
		}
		
	}
	
	public void Disappear()
	{
		mPanel.gameObject.active = false;
		// Resetting the layer to 0 lets the next Show pass its layer check whatever layer it
		// passes.
		mCurLayer = 0;
	}

}
