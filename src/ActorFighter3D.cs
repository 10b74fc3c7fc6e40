using UnityEngine;

/// <summary>
/// A 3D fighter in a fight scene, animated by the model's Animation clips named as the fight
/// steps ask ("attack", "dam", "idle", ...).
/// </summary>
public class ActorFighter3D : Actor, ActorFighter
{
    bool mIsLeft = true;
    Animation mAnimation;

    public override void Start()
    {
        base.Start();
        mAnimation = GetComponentInChildren<Animation>();
    }

    public bool IsLeft()
    {
        return mIsLeft;
    }

    public void SetIsLeft(bool isLeft)
    {
        mIsLeft = isLeft;
    }

    public bool IsPlaying()
    {
        return mAnimation != null && mAnimation.isPlaying;
    }

    public void PlayAni(string strAniName, float speed)
    {
        if (mAnimation == null)
        {
            mAnimation = GetComponentInChildren<Animation>();
        }
        if (mAnimation == null || mAnimation[strAniName] == null)
        {
            return;
        }
        mAnimation[strAniName].speed = speed;
        mAnimation.CrossFade(strAniName);
    }

    public float GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Depth of the fighter's collider, or one unit without one.
    /// </summary>
    public float GetWidth()
    {
        BoxCollider box = GetComponentInChildren<BoxCollider>();
        return box != null ? box.size.z * box.transform.lossyScale.z : 1f;
    }

    public SpriteActInfo GetActInfo()
    {
        return new SpriteActInfo();
    }
}
