using UnityEngine;
using ObneTra;

/// <summary>
/// A floating text over the player (money or experience gained): it rises from above the
/// player's head for a moment and is then destroyed.
/// </summary>
public class AddPlayerInfo : MonoBehaviour
{
    public GameObject target;
    public Actor actor;

    const float LifeTime = 1.5f;
    const float RiseSpeed = 60f;
    float mStartTime;

    void Start()
    {
        mStartTime = Time.time;
    }

    void LateUpdate()
    {
        float elapsed = Time.time - mStartTime;
        if (target == null || elapsed > LifeTime)
        {
            Destroy(gameObject);
            return;
        }
        Camera cameraSc = Camera.main;
        if (!cameraSc)
        {
            return;
        }
        // Above the head as the name label: the actor's height in 3D, 160 units in 2D.
        Vector3 pos = target.transform.position;
        if (GameClient.Instance.isGame3D && actor != null)
        {
            pos.y += actor.height;
        }
        else
        {
            pos.y += 160f;
        }
        Vector3 screenPos = cameraSc.WorldToScreenPoint(pos);
        screenPos.x *= UIManager.Instance.UICamera.orthographicSize;
        screenPos.y *= UIManager.Instance.UICamera.orthographicSize;
        transform.localPosition = new Vector3(screenPos.x - Global.screenWidth / 2f, screenPos.y - Global.screenHeight / 2f + elapsed * RiseSpeed, 20);
    }
}
