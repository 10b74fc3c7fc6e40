/*
 * Cross-fades to a named clip on the first Animation found on this object or its children, applies
 * a playback speed, and returns to "idle" once nothing is playing.
 */
using UnityEngine;
using ObneTra;

public class RoleFightAni : MonoBehaviour
{
    private bool mbIsPlay = false;
    private GameObject mAniGameObject;
    void Awake()
    {
        mAniGameObject = gameObject.GetComponentInChildren<Animation>().gameObject;
    }

	public bool IsPlayOver()
    {
        return mbIsPlay;
    }

	public void PlayAni(string strAniName, float speed)
    {
        mbIsPlay = true;
        mAniGameObject.animation.CrossFade(strAniName);

        // The speed is set on every clip of the component, not just the requested one, so the
        // later idle loop runs at the same speed. For example, PlayAni("hit", 2) also makes idle
        // play twice as fast.
        foreach (AnimationState ani in mAniGameObject.animation)
        {
            ani.speed = speed;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (mbIsPlay && !mAniGameObject.animation.isPlaying)
        {
            mAniGameObject.animation.Play("idle");
            mbIsPlay = false;
        }
    }
}
