using UnityEngine;
using ObneTra;

/// <summary>
/// Keeps the auto-find-way sprite 170 units above the player on screen while the player walks.
/// It follows the current player object again after the player is re-created.
/// </summary>
public class ActorFindWay : MonoBehaviour
{
    public GameObject mTarget;

    void LateUpdate()
    {
        if (mTarget == null)
        {
            mTarget = GameClient.Instance.PlayerObject;
            if (mTarget == null)
            {
                return;
            }
        }
        Camera cameraSc = Camera.main;
        if (!cameraSc)
        {
            return;
        }
        Vector3 screenPos = cameraSc.WorldToScreenPoint(mTarget.transform.position);
        screenPos.x *= UIManager.Instance.UICamera.orthographicSize;
        screenPos.y *= UIManager.Instance.UICamera.orthographicSize;
        transform.localPosition = new Vector3(screenPos.x - Global.screenWidth / 2f, screenPos.y - Global.screenHeight / 2f + 170, 20);
    }
}
