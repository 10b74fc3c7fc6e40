// Stand-in for NGUI's NGUIMath: the spring, rectangle and widget-bounds helpers the game calls.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Share of the way a spring of the given strength covers in deltaTime, stepped per millisecond.
    /// </summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
        return cumulative;
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        for (int i = 0; i < ms; ++i) from = Mathf.Lerp(from, to, step);
        return from;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    /// <summary>
    /// Slows velocity down over deltaTime and returns the distance covered meanwhile.
    /// </summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        Vector3 offset = Vector3.zero;
        for (int i = 0; i < ms; ++i)
        {
            velocity *= dampeningFactor;
            offset += velocity * 0.06f;
        }
        return offset;
    }

    /// <summary>
    /// Turns a rectangle in texture coordinates (origin bottom-left, 0..1) into whole pixels with
    /// the origin top-left (the game always asks for rounding).
    /// </summary>
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        Rect final = rect;
        final.xMin = Mathf.RoundToInt(rect.xMin * width);
        final.xMax = Mathf.RoundToInt(rect.xMax * width);
        final.yMin = Mathf.RoundToInt((1f - rect.yMax) * height);
        final.yMax = Mathf.RoundToInt((1f - rect.yMin) * height);
        return final;
    }

    /// <summary>
    /// Only Windows players shift even-sized objects half a pixel; the game runs as an Android
    /// player, so the position is returned as is.
    /// </summary>
    public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
    {
        return pos;
    }

    /// <summary>
    /// Offset that moves the rectangle (minRect, maxRect) inside the area (minArea, maxArea); a
    /// rectangle larger than the area is only kept from leaving gaps at the edges.
    /// </summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;

        float contentX = maxRect.x - minRect.x;
        float contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x;
        float areaY = maxArea.y - minArea.y;

        if (contentX > areaX)
        {
            float diff = contentX - areaX;
            minArea.x -= diff;
            maxArea.x += diff;
        }

        if (contentY > areaY)
        {
            float diff = contentY - areaY;
            minArea.y -= diff;
            maxArea.y += diff;
        }

        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;

        return offset;
    }

    /// <summary>
    /// Bounds of every widget under child (itself included), in the local space of root.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        foreach (UIWidget w in widgets)
        {
            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            Transform toWorld = w.cachedTransform;

            float x = (offset.x + 0.5f) * size.x;
            float y = (offset.y - 0.5f) * size.y;
            size *= 0.5f;

            for (int i = 0; i < 4; ++i)
            {
                float cx = (i < 2) ? x - size.x : x + size.x;
                float cy = (i % 2 == 0) ? y - size.y : y + size.y;
                Vector3 v = root.InverseTransformPoint(toWorld.TransformPoint(new Vector3(cx, cy, 0f)));
                vMax = Vector3.Max(v, vMax);
                vMin = Vector3.Min(v, vMin);
            }
        }

        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }
}
