/// <summary>
/// Fight distances and timing of a 2D fighter's sprite: how far in front of a target it stops to
/// attack (mAttackDis plus the target's mDamDis) and the atlas frame index of its attack clip
/// at which the hit lands (mKeyFrame).
/// </summary>
public class SpriteActInfo
{
    public int mAttackDis;
    public int mDamDis;
    public int mKeyFrame;
}
