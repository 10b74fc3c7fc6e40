// Stand-in for the Xffect particle-effect plug-in: the effect component and the Xft types src/Xft/Affector.cs uses (nothing is emitted).
using UnityEngine;

/// <summary>
/// An effect with nothing to emit: Active shows its object, DeActive hides it at once, as a real
/// effect does when its particles have run out.
/// </summary>
public class XffectComponent : MonoBehaviour
{
    public void Initialize()
    {
    }

    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void DeActive()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
    }
}

namespace Xft
{
    public enum AFFECTORTYPE
    {
        RotateAffector,
        UVRotAffector,
    }

    public enum RSTYPE
    {
        SIMPLE,
        CURVE,
    }

    public class EffectLayer
    {
        public bool RandomStartFrame;
    }

    /// <summary>
    /// One particle, as the affectors see it.
    /// </summary>
    public class EffectNode
    {
        public EffectLayer Owner;
        public Vector2 LowerLeftUV;
        public float RotateAngle;
        public float ElapsedTime;

        public float GetElapsedTime()
        {
            return ElapsedTime;
        }
    }
}
