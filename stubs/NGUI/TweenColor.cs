// Stand-in for NGUI's TweenColor: tweens the colour of the widget on this object (or its first child widget).
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    /// <summary>
    /// Colour of the tweened widget; black when there is no widget.
    /// </summary>
    public Color color
    {
        get
        {
            if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
            return (mWidget != null) ? mWidget.color : Color.black;
        }
        set
        {
            if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
            if (mWidget != null) mWidget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }
}
