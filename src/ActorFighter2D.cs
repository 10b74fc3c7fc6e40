using UnityEngine;

/// <summary>
/// A 2D fighter in a fight scene. Fight steps drive its sprite animation by the names "attack",
/// "dam", "run" and "idle"; the attack clip is named "att01".
/// </summary>
public class ActorFighter2D : Actor2D, ActorFighter
{
    bool mIsLeft = true;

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
        return mAnimation != null && mAnimation.IsPlaying();
    }

    public void PlayAni(string strAniName, float speed)
    {
        PlayClip(strAniName == "attack" ? "att01" : strAniName, speed);
    }

    public float GetHeight()
    {
        return mSprite != null ? mSprite.height * mSprite.transform.lossyScale.y : 0f;
    }

    public float GetWidth()
    {
        return mSprite != null ? mSprite.width * mSprite.transform.lossyScale.x : 0f;
    }

    /// <summary>
    /// Fighters stop half a body width from each other, and the hit lands on the middle frame
    /// of the attack clip.
    /// </summary>
    public SpriteActInfo GetActInfo()
    {
        SpriteActInfo info = new SpriteActInfo();
        int half = (int)(GetWidth() / 2);
        info.mAttackDis = half;
        info.mDamDis = half;
        exSpriteAnimState attack = mAnimation != null ? mAnimation.GetAnimation("att01") : null;
        if (attack != null && attack.clip.frameInfos.Count > 0)
        {
            info.mKeyFrame = attack.clip.frameInfos[attack.clip.frameInfos.Count / 2].index;
        }
        return info;
    }

    /// <summary>
    /// Sent by FightRender: the left side faces right, the right side faces left.
    /// </summary>
    void ChangeDirection(bool left)
    {
        SetFacingLeft(!left);
    }

    /// <summary>
    /// Sent by FightRender: the fighter is drawn by the fight camera.
    /// </summary>
    void ChangeRenderCamera(Camera cam)
    {
        foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
        {
            sprite.renderCamera = cam;
        }
    }
}
