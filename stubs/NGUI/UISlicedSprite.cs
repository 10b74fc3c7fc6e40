// Stand-in for NGUI's UISlicedSprite: a nine-sliced sprite, freely scaled, so pixel-perfect keeps its size.
using UnityEngine;

public class UISlicedSprite : UISprite
{
    /// <summary>
    /// Keeps the current size; only rounds position and scale to whole pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        pos.x = Mathf.RoundToInt(pos.x);
        pos.y = Mathf.RoundToInt(pos.y);
        pos.z = Mathf.RoundToInt(pos.z);
        cachedTransform.localPosition = pos;

        Vector3 scale = cachedTransform.localScale;
        scale.x = Mathf.RoundToInt(scale.x * 0.5f) << 1;
        scale.y = Mathf.RoundToInt(scale.y * 0.5f) << 1;
        scale.z = 1f;
        cachedTransform.localScale = scale;
    }
}
