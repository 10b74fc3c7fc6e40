// Stand-in for NGUI's UIAtlas: a material plus a named list of sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);

        // Paddings are fractions of the outer rectangle's size.
        public float paddingLeft = 0f;
        public float paddingRight = 0f;
        public float paddingTop = 0f;
    }

    /// <summary>
    /// Unit of the sprite rectangles: pixels of the atlas texture.
    /// </summary>
    public enum Coordinates
    {
        Pixels,
    }

    [SerializeField] Material material;
    [SerializeField] List<Sprite> sprites = new List<Sprite>();

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public List<Sprite> spriteList
    {
        get { return sprites; }
        set { sprites = value; }
    }

    /// <summary>
    /// Sprite rectangles are always in pixels, so the unit is not kept.
    /// </summary>
    public Coordinates coordinates
    {
        set { }
    }

    /// <summary>
    /// First sprite with the given name, or null.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name) || sprites == null) return null;
        foreach (Sprite s in sprites)
        {
            if (s != null && s.name == name) return s;
        }
        return null;
    }
}
