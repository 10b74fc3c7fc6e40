/*
 * Builds a hover tooltip for one passive skill slot from its PassiveSkillTable entry and the
 * server-side PassiveSkillInfo that InitTechUi assigns to mSkillInfo. The tooltip shows the name
 * and level, one attribute bonus, and the upgrade requirements. Requirements are yellow when met
 * and red when not. The text goes to the "MouseItem" object; leaving the slot hides it.
 */
using UnityEngine;
using ObneTra;

public class UIClickTech : MonoBehaviour
{
	public PassiveSkillInfo mSkillInfo;
	private GameObject mouseItem;
    public string mText;

	void Awake ()
	{
		mouseItem = GameObject.Find ("MouseItem");
	}
	void OnHover (bool isHover)
	{
		if (isHover) {
			UIManager.Instance.m_bSceneWhirl = false;
			TPassiveSkill tableInfo = PassiveSkillTable.Instance.mPassiveSkills [mSkillInfo.mSkillID];
			mText = "\n" + "[ffdd8b]" + tableInfo.mName + "（" + tableInfo.mLevel.ToString () + "级）[-]" + "\n\n";
			// The break ends the loop after the first enumerated attribute, so at most one bonus
			// line is added. Nothing is added when the converter returns an empty name.
			foreach (MagicAttribute key in tableInfo.mAttributes.Keys) {
				string att = MagicAttributeConverter.convertex ((int)key);
				if (att != string.Empty) {
					mText += "[00ff00]" + "提升" + tableInfo.mAttributes [key].ToString () + "点"+ att + "[-]" + "\n\n";
				}
				break;
			}
			mText += "[ffdd8b]" + "升级需求" + "\n";
			if (GameClient.Instance.MyMainRole.mLevel >= mSkillInfo.mLevelLimitation) {
				mText += "[ffff00]" + "人物等级" + mSkillInfo.mLevelLimitation.ToString () + "级" + "[-]" + "\n";
			} else {
				mText += "[e60011]" + "人物等级" + mSkillInfo.mLevelLimitation.ToString () + "级" + "[-]" + "\n";
			}
			if (GameClient.Instance.MyAccount.mSophisticate >= mSkillInfo.mSophisticateLimitation) {
				mText += "[ffff00]" + "功勋 " + mSkillInfo.mSophisticateLimitation.ToString () + "[-]";
			} else {
				mText += "[e60011]" + "功勋 " + mSkillInfo.mSophisticateLimitation.ToString () + "[-]";
			}
			// mouseItem is looked up once in Awake, so the MouseItem object must exist before this
			// slot wakes.
			mouseItem.SendMessage ("ActiveTechMouse", gameObject);
		} else {
			UIManager.Instance.m_bSceneWhirl = true;
			mouseItem.SendMessage ("DisActiveTech");
		}
	}
}
