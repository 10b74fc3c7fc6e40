// Stand-in for NGUI's UITexture (project-modified): a widget drawing its material's whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    /// <summary>
    /// Draws the texture mirrored horizontally (u runs from 1 to 0).
    /// </summary>
    public bool uRevert = false;

    /// <summary>
    /// Scales the widget to the texture's size in pixels, then snaps it to whole pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        Texture tex = (mMat != null) ? mMat.mainTexture : null;
        if (tex != null)
        {
            Vector3 scale = cachedTransform.localScale;
            scale.x = tex.width;
            scale.y = tex.height;
            scale.z = 1f;
            cachedTransform.localScale = scale;
        }
        base.MakePixelPerfect();
    }
}
