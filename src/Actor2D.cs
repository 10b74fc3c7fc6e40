using UnityEngine;

/// <summary>
/// An actor drawn by an ex2D sprite. It walks in the x-y plane, plays "run" while walking and
/// "idle" when it stops, and faces left by turning the sprite's parent half round.
/// </summary>
public class Actor2D : Actor
{
    public exSprite mSprite;
    protected exSpriteAnimation mAnimation;

    public override void Start()
    {
        base.Start();
        mSpeed = 200f;
        mSprite = GetComponentInChildren<exSprite>();
        mAnimation = GetComponentInChildren<exSpriteAnimation>();
        if (mSprite != null && Camera.main != null)
        {
            mSprite.renderCamera = Camera.main;
        }
    }

    /// <summary>
    /// Walks in the x-y plane; the actor keeps its own depth.
    /// </summary>
    public override void MoveTo(Vector3 pos)
    {
        if (!mMoving)
        {
            PlayClip("run", 1f);
        }
        base.MoveTo(new Vector3(pos.x, pos.y, transform.position.z));
    }

    protected override void OnArrived()
    {
        PlayClip("idle", 1f);
        base.OnArrived();
    }

    protected override void FaceTo(Vector3 pos)
    {
        if (pos.x != transform.position.x)
        {
            SetFacingLeft(pos.x < transform.position.x);
        }
    }

    /// <summary>
    /// The art faces right; facing left turns the sprite's parent ("spFather") 180 degrees about
    /// y, or the sprite itself when it has no parent of its own.
    /// </summary>
    protected void SetFacingLeft(bool left)
    {
        if (mSprite == null)
        {
            return;
        }
        Transform flip = mSprite.transform.parent;
        if (flip == null || flip == transform)
        {
            flip = mSprite.transform;
        }
        flip.localRotation = left ? Quaternion.AngleAxis(180, Vector3.up) : Quaternion.identity;
    }

    /// <summary>
    /// Plays the named clip at the given speed; a missing clip is ignored.
    /// </summary>
    protected void PlayClip(string name, float speed)
    {
        if (mAnimation == null)
        {
            return;
        }
        exSpriteAnimState state = mAnimation.GetAnimation(name);
        if (state == null)
        {
            return;
        }
        state.speed = speed;
        mAnimation.Play(name);
    }
}
