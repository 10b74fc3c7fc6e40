/*
 * Turns one named clip of an exSpriteAnimation on this GameObject into an NGUI UIAtlas. Each frame
 * becomes an atlas sprite with its pixel rect and padding taken from the frame's trim offset. The
 * UISprite is then moved to the first frame's offset, given the atlas, and RebuildSpriteList is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpriteEx2D : UISpriteAnimation
{
    /// <summary>
    /// Clip looked up in the exSpriteAnimation; null makes BuildFromEx2d do nothing.
    /// </summary>
    public string aniname = "stand01";

    public UISpriteEx2D() {}

    //< exSpriteAnimation 的动画对象构建UIsprite
    public void BuildFromEx2d(exSpriteAnimation ea)
    {
        if( aniname == null )
        {
            return;
        }

        if (mSprite == null) mSprite = GetComponent<UISprite>();
        if ( mSprite == null )
        {
            return;
        }

        // Stops the ex2D component's updates so it no longer drives the sprite.
        ea.enabled = false;

        UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
        if ( atlas == null ) 
        {
            atlas = gameObject.AddComponent<UIAtlas>();
        }

        List<UIAtlas.Sprite> sprites = new List<UIAtlas.Sprite>();
        exSpriteAnimState s = ea.GetAnimation( aniname );
        float oldX = 0f;
        float oldH = 0f;
        
        foreach ( exSpriteAnimClip.FrameInfo fi in s.clip.frameInfos )
        {
            UIAtlas.Sprite sp = new UIAtlas.Sprite();
            // Named by element index, so frames reusing one element share a name.
            sp.name = fi.index.ToString();
            sp.inner = NGUIMath.ConvertToPixels( 
                fi.atlas.elements[fi.index].coords, 
                fi.atlas.material.mainTexture.width,
                fi.atlas.material.mainTexture.height,
                true
                );
            sp.outer = sp.inner;
  
            // Clamped to 1 so the padding divisions below never divide by zero.
            float width = Mathf.Max( 1, sp.outer.width );
            float height = Mathf.Max( 1, sp.outer.height );


            float L, R, B;
            L = -fi.atlas.elements[fi.index].trimRect.center.x - width / 2f;
            R = fi.atlas.elements[fi.index].trimRect.center.x - width / 2f;
            B = fi.atlas.elements[fi.index].trimRect.center.y - height / 2f;
            // Example: width 100, trim center x 10 gives R = 10 - 50 = -40 and paddingLeft = -0.4.
            sp.paddingLeft =  R / width;
            sp.paddingRight = L/ width;
            sp.paddingTop = B /height;

            // 存入UIAtlas.Sprite列表
            sprites.Add( sp );

            // 第一帧调整初始位置
            if ( oldX == 0f )
            {
                // A frame whose trim center x is 0 leaves oldX at 0, so the next frame is checked.
                oldX = -fi.atlas.elements[fi.index].trimRect.center.x;
                oldH = height / 2f;
            }
        }

        // 调整初始位置
        mSprite.gameObject.transform.localPosition = new Vector3( oldX, oldH, 0f );

        // build atlas
        atlas.coordinates = UIAtlas.Coordinates.Pixels;
        atlas.spriteList = sprites;
        // The material comes from the first frame's atlas only.
        atlas.spriteMaterial = s.clip.frameInfos[0].atlas.material;
        
        atlas.spriteMaterial.shader = Shader.Find( "Unlit/Transparent Colored" );
        mSprite.atlas = atlas;

        RebuildSpriteList();

    }



}
