using UnityEngine;

/// <summary>
/// Sets the fill of a fighter's blood bar (the filled sprite of the bar prefab) to the current
/// life over the life the bar started from.
/// </summary>
public class ChangeBloodBar : MonoBehaviour
{
    int mMaxLife;
    UIFilledSprite mBar;

    public void Init(int maxLife)
    {
        InitEx(maxLife, maxLife);
    }

    /// <summary>
    /// For a fighter that enters the fight hurt: a full bar is maxLife, and it starts at
    /// curLife.
    /// </summary>
    public void InitEx(int maxLife, int curLife)
    {
        mMaxLife = maxLife;
        Change(curLife);
    }

    public void Change(int curLife)
    {
        if (mBar == null)
        {
            mBar = GetComponentInChildren<UIFilledSprite>();
            if (mBar == null)
            {
                return;
            }
        }
        mBar.fillAmount = mMaxLife > 0 ? Mathf.Clamp01((float)curLife / mMaxLife) : 0f;
    }
}
