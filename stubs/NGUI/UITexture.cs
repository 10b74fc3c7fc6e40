// Stand-in for NGUI's UITexture (project-modified): a widget drawing its material's whole texture.

public class UITexture : UIWidget
{
    /// <summary>
    /// Draws the texture mirrored horizontally (u runs from 1 to 0).
    /// </summary>
    public bool uRevert = false;
}
