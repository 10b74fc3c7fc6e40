/*
 * Forwards an effect's end to mParentObj by sending OnEffectFinish with true.
 */
using UnityEngine;
using ObneTra;

public class MobOnEffectOver : MonoBehaviour
{
	public GameObject mParentObj;
	private void Commit()
	{
		mParentObj.SendMessage("OnEffectFinish", true);
	}
}
