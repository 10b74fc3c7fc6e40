/*
 * Pressing closes MobTipsUI and stops scene rotation until release. Both press and release call
 * CanMove(false) on the player's Actor when one exists.
 */
using UnityEngine;
using ObneTra;
public class UIDisableWhirl : MonoBehaviour {

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            UIManager.Instance.CloseUi("MobTipsUI");
            UIManager.Instance.m_bSceneWhirl = false;
        }
        else
        {
            UIManager.Instance.m_bSceneWhirl = true;
        }
        GameObject player = GameClient.Instance.PlayerObject;
        if (player != null)
        {
            Actor instance = player.GetComponentInChildren<Actor>();
            if (instance != null)
                instance.CanMove(false);
        }
    }
}
