using UnityEngine;
using ObneTra;

/// <summary>
/// Added to a fighter that died: its sprites blink for a moment, then the fighter and its blood
/// bar are hidden.
/// </summary>
public class DeathDispear : MonoBehaviour
{
    const float BlinkStep = 0.1f;
    float mStartTime;
    float mBlinkTime;
    exSprite[] mSprites;

    void Start()
    {
        mStartTime = Time.time;
        mBlinkTime = GameClient.Instance.SpeedConvert(0.8f);
        mSprites = GetComponentsInChildren<exSprite>();
    }

    void Update()
    {
        float elapsed = Time.time - mStartTime;
        if (elapsed >= mBlinkTime)
        {
            SaveBloodBar save = GetComponent<SaveBloodBar>();
            if (save != null && save.BloodBar != null)
            {
                save.BloodBar.SetActiveRecursively(false);
            }
            gameObject.SetActiveRecursively(false);
            return;
        }
        bool show = ((int)(elapsed / BlinkStep)) % 2 == 1;
        foreach (exSprite sprite in mSprites)
        {
            if (sprite != null)
            {
                sprite.enabled = show;
            }
        }
    }
}
