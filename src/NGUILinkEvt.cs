/*
 * Makes a chat link clickable: pressing stops scene rotation, and releasing restores it and, for a
 * Player link, opens the player-info panel in MobChatUI when that window is visible.
 */
using UnityEngine;
using ObneTra;

public class NGUILinkEvt : MonoBehaviour
{
    public string mSzType = string.Empty;
    public string[] mSzPram;

    void OnPress(bool isDown)
    {
        if (isDown)
            UIManager.Instance.m_bSceneWhirl = false;
        
        if (!isDown)
        {
            UIManager.Instance.m_bSceneWhirl = true;

            switch (this.mSzType)
            {
				case "Player":
					if (UIManager.Instance.isVisible("MobChatUI"))
                    {
                        MobChatUI script = UIManager.Instance.getwindowui("MobChatUI") as MobChatUI;

                        if (script != null)
                            script.ActivePlayerInfoUI(mSzPram[0], int.Parse(mSzPram[1]), int.Parse(mSzPram[2]), int.Parse(mSzPram[3]), gameObject.transform.localPosition.y + 150);
                    }
                    break;
            }
        }
    }
}
