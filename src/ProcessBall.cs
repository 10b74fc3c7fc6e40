/*
 * On wake, finds the child sprite and label, makes sure the sprite's parent object has an
 * Animation component, and hides the sprite and label; Update does nothing.
 */
using UnityEngine;
using ObneTra;


public class ProcessBall : MonoBehaviour
{
    private UISprite m_ball;
    private UILabel m_lable;
    private GameObject m_ratateball;

    void Awake()
    {
        m_ball = gameObject.GetComponentInChildren<UISprite>();
        m_lable = gameObject.GetComponentInChildren<UILabel>();
        m_ratateball = m_ball.transform.parent.gameObject;

        if (m_ratateball.gameObject.GetComponent<Animation>() == null)
        {
            m_ratateball.gameObject.AddComponent<Animation>();
        }
        SetEnable(false);
    }

    void SetEnable(bool enable)
    {
        m_ball.enabled = enable;
        m_lable.enabled = enable;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
