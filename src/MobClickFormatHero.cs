/*
 * Formation or bench slot for dragging roles: pressing an unlocked, filled slot hands its sprite
 * to the MouseItem object, and dropping such a slot onto an unlocked one asks the client to place
 * that role there.
 */
using UnityEngine;
using ObneTra;

public class MobClickFormatHero : MonoBehaviour
{
	private GameObject mouseItem;
	public UISprite mSprite;
	public bool mIsActive = false;
	public bool mIsBench = false;
	public bool mIsLocked = true;
	public int mRoleIndex = -1;
	public int mCurFormationId = -1;

	void Awake()
	{
		mouseItem = GameObject.Find("MouseItem");
	}

	void OnPress(bool isDown)
	{
        if (isDown)
        {
			UIManager.Instance.m_bSceneWhirl = false;
			mouseItem.SendMessage("DisActiveLabel");
			if(!mIsLocked && mIsActive)
			{
				mouseItem.SendMessage("ActiveFormationMouse",mSprite );
			}
		}
        else
        {
			UIManager.Instance.m_bSceneWhirl = true;
			mouseItem.SendMessage("DisActiveMouse");
        }
	}

	void OnDrop(GameObject drag)
	{
		if(drag == null)
		{
			return;
		}
		
		MobClickFormatHero formatHero = drag.GetComponent<MobClickFormatHero>();
		
		if(formatHero == null)
		{
			return;
		}
		
		if(formatHero.mIsLocked == true || formatHero.mIsActive == false)
			return;
		
		if(!mIsLocked)
		{
			if(formatHero.mIsBench && mIsBench)
				return;
			
			if(formatHero.mRoleIndex != -1)
			{
				int index;
				if(mIsBench)
				{
					index = -1;
				}
				else
				{
					// Field slots take their index from the parent name with pos removed, so pos4
					// gives 4; a bench target passes -1, and int.Parse throws on a non-numeric
					// remainder.
					index = int.Parse(transform.parent.name.Replace("pos", string.Empty));
				}
				GameClient.Instance.placeRoleInFormation(formatHero.mRoleIndex, this.mCurFormationId, index);
			}
		}
	}
}
