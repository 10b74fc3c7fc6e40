// Stand-in for the ex2D sprite plug-in: the plane, sprite, atlas and sprite-animation types the game uses (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class exPlane : MonoBehaviour
{
    public float width;
    public float height;
    public Camera renderCamera;
}

/// <summary>
/// Empty in this stub: the sprite holds no atlas or frame index and never builds or draws a mesh,
/// whereas the ex2D sprite renders an atlas element on its plane.
/// </summary>
public class exSprite : exPlane
{
}

public class exAtlas
{
    public class Element
    {
        public Rect coords;
        public Rect trimRect;
    }

    public Element[] elements = new Element[0];
    public Material material;
}

public class exSpriteAnimClip
{
    public enum StopAction
    {
        DoNothing,
        BackToFirstFrame,
        DisableAndbBackToFirstFrame,
        Destroy,
    }

    public class FrameInfo
    {
        public exAtlas atlas;
        public int index;
        public float length;
    }

    public string name = string.Empty;
    public float length;
    public WrapMode wrapMode = WrapMode.Once;
    public StopAction stopAction = StopAction.DoNothing;
    public List<FrameInfo> frameInfos = new List<FrameInfo>();

    /// <summary>
    /// The frame shown at a time from the clip start (already wrapped into the clip); null for a
    /// clip without frames.
    /// </summary>
    public FrameInfo GetFrameAt(float time)
    {
        float end = 0f;
        foreach (FrameInfo frame in frameInfos)
        {
            end += frame.length;
            if (time < end)
            {
                return frame;
            }
        }
        return frameInfos.Count > 0 ? frameInfos[frameInfos.Count - 1] : null;
    }
}

public class exSpriteAnimState
{
    public exSpriteAnimClip clip;
    public string name;
    public float length;
    public float speed = 1f;
    public WrapMode wrapMode;
    public exSpriteAnimClip.StopAction stopAction;
    public float time;

    public exSpriteAnimState(exSpriteAnimClip animClip)
    {
        clip = animClip;
        name = animClip.name;
        length = animClip.length;
        wrapMode = animClip.wrapMode;
        stopAction = animClip.stopAction;
    }
}

/// <summary>
/// Plays its first clip from the start, or the clip last given to Play: time advances by speed, a
/// looping clip wraps, and any other clip applies its stop action at the end.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
    public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();

    private Dictionary<string, exSpriteAnimState> mStates;
    private exSpriteAnimState mCurrent;
    private bool mPlaying;

    public exSpriteAnimState GetAnimation(string name)
    {
        Init();
        exSpriteAnimState state;
        mStates.TryGetValue(name, out state);
        return state;
    }

    public exSpriteAnimState GetCurrentAnimation()
    {
        Init();
        return mCurrent;
    }

    /// <summary>
    /// Restarts the named clip from its first frame; an unknown name is ignored.
    /// </summary>
    public void Play(string name)
    {
        exSpriteAnimState state = GetAnimation(name);
        if (state == null)
        {
            return;
        }
        mCurrent = state;
        mCurrent.time = 0f;
        mPlaying = true;
    }

    public bool IsPlaying()
    {
        return mPlaying;
    }

    public exSpriteAnimClip.FrameInfo GetCurFrameInfo()
    {
        Init();
        if (mCurrent == null)
        {
            return null;
        }
        float time = mCurrent.time;
        if (mCurrent.wrapMode == WrapMode.Loop && mCurrent.length > 0f)
        {
            time = Mathf.Repeat(time, mCurrent.length);
        }
        return mCurrent.clip.GetFrameAt(time);
    }

    /// <summary>
    /// Only the clock and the stop action run here; the current frame is never pushed to the
    /// sprite, so the shown frame can only be read through GetCurFrameInfo, whereas ex2D's sprite
    /// animation sets the sprite's atlas and index as it plays.
    /// </summary>
    void Update()
    {
        Init();
        if (!mPlaying)
        {
            return;
        }
        mCurrent.time += Time.deltaTime * mCurrent.speed;
        if (mCurrent.wrapMode == WrapMode.Loop || mCurrent.time < mCurrent.length)
        {
            return;
        }
        mPlaying = false;
        switch (mCurrent.stopAction)
        {
            case exSpriteAnimClip.StopAction.DoNothing:
                mCurrent.time = mCurrent.length;
                break;
            case exSpriteAnimClip.StopAction.BackToFirstFrame:
                mCurrent.time = 0f;
                break;
            case exSpriteAnimClip.StopAction.DisableAndbBackToFirstFrame:
                mCurrent.time = 0f;
                exSprite sprite = GetComponent<exSprite>();
                if (sprite != null)
                {
                    sprite.enabled = false;
                }
                break;
            case exSpriteAnimClip.StopAction.Destroy:
                Destroy(gameObject);
                break;
        }
    }

    private void Init()
    {
        if (mStates != null)
        {
            return;
        }
        mStates = new Dictionary<string, exSpriteAnimState>();
        foreach (exSpriteAnimClip clip in animations)
        {
            if (clip != null && !mStates.ContainsKey(clip.name))
            {
                mStates.Add(clip.name, new exSpriteAnimState(clip));
            }
        }
        if (animations.Count > 0 && animations[0] != null)
        {
            mCurrent = mStates[animations[0].name];
            mPlaying = true;
        }
    }
}
