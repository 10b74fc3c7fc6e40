/*
 * Turns vertical drags over the chat area into scrolling of the chat layout, and clears the
 * UIManager's m_bSceneWhirl flag while the pointer is held down.
 */
using UnityEngine;

public class MobUIChatDrag : MonoBehaviour
{
  void Awake()
  {
    BoxCollider bc = gameObject.GetComponent<BoxCollider>();
    bc.center = new Vector3(0,0,-1);
  }

  void OnDrag(Vector2 delta)
  {
    float y = delta.y;
    // The delta is clamped to -1..1, so a drag of 7.5 scrolls by 1.
    if (y > 1f)
    {
      y = 1f;
    }
    else if (y < -1f)
    {
      y = -1f;
    }
    if (y != 0.0f)
    {
		ObneTra.MobChatManager.Instance.mChatUiChatLayout.OnLayoutScroll(y);
    }
  }

  void OnPress(bool isDown)
  {
	if (isDown)
	{
		ObneTra.UIManager.Instance.m_bSceneWhirl = false;
	}
	else
	{
		ObneTra.UIManager.Instance.m_bSceneWhirl = true;
	}
  }
}
