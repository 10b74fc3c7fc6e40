/*
 * Plays a named clip on the first Animation found on this object or its children. Once nothing is
 * playing it switches back to "idle" and clears the playing flag.
 */
using UnityEngine;
using ObneTra;

public class RoleAttackAni : MonoBehaviour
{
    private bool mbIsPlay = false;
    private GameObject mAniGameObject;
    void Awake()
    {
        // GetComponentInChildren also searches this object itself; with no Animation anywhere,
        // Awake throws.
        mAniGameObject = gameObject.GetComponentInChildren<Animation>().gameObject;
    }

	public bool IsPlayOver()
    {
        return mbIsPlay;
    }

	public void PlayAni(string strAniName)
    {
        mbIsPlay = true;
        mAniGameObject.animation.Play(strAniName);
    }
    
    // Update is called once per frame
    void Update()
    {
        // A looping clip keeps isPlaying true, so the return to idle only happens after clips that
        // end.
        if (mbIsPlay && !mAniGameObject.animation.isPlaying)
        {
            mAniGameObject.animation.Play("idle");
            mbIsPlay = false;
        }
    }
}
