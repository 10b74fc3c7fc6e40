/*
 * Handles presses on one NPC menu entry: press highlights it, clears scene whirl and plays the
 * click sound when music is on, and release restores both, acts on the choice and closes
 * MobNpcMenuUI.
 */
using UnityEngine;

public class MobUIClickTaskLabel : MonoBehaviour
{
	public UISprite  m_LinkedSprite;
	public UISprite  m_SelSprite;
	
	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			ObneTra.UIManager.Instance.m_bSceneWhirl = false;
			m_SelSprite.enabled = true;
            if (MusicManager.Instance.IsMusicOn && ObneTra.UIManager.Instance.mClickAudio != null && ObneTra.UIManager.Instance.mClickAudio.clip != null)
            {
                ObneTra.UIManager.Instance.mClickAudio.Play();
            }
		}
		else
		{
			m_SelSprite.enabled = false;
			ObneTra.UIManager.Instance.m_bSceneWhirl = true;
            // The entry number comes from the object name, so task3 gives 3; a pending NpcMenuInfo
            // callback receives 3 once and is cleared, otherwise clickMenu receives the zero-based
            // 2.
            int nSel = int.Parse(gameObject.name.Replace("task", string.Empty));
            if (ObneTra.NpcMenuInfo.m_Callback != null)
            {
                ObneTra.NpcMenuInfo.m_Callback(nSel);
                ObneTra.NpcMenuInfo.m_Callback = null;
			}
			else
			{
                ObneTra.GameClient.Instance.clickMenu(nSel - 1);
			}
            ObneTra.UIManager.Instance.CloseUi("MobNpcMenuUI");
		}
	}
}
