using UnityEngine;
using ObneTra;

/// <summary>
/// The guide pointer, tagged "tagGuid": a sprite of the guide atlas with the step's tip, which
/// walks after the element it points at every frame.
/// </summary>
public class UiGuiderWalker : MonoBehaviour
{
    GuidElement mElement;
    UIWidget[] mWidgets;
    bool mEnded;

    public void Init(GuidElement element, string text)
    {
        mElement = element;
        gameObject.tag = "tagGuid";

        UIAtlas atlas = LoadData.Instance.GetAtlasByName("guid");
        if (atlas != null)
        {
            // An atlas set with no sprite name shows its first sprite.
            UISprite sprite = gameObject.AddComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.depth = 100;
            sprite.MakePixelPerfect();
        }
        if (text != string.Empty)
        {
            GameObject tip = new GameObject("tip");
            tip.layer = gameObject.layer;
            tip.transform.parent = transform;
            tip.transform.localPosition = new Vector3(0, 40, 0);
            UILabel label = tip.AddComponent<UILabel>();
            label.font = UIManager.Instance.MyFont;
            label.effectStyle = UILabel.Effect.Shadow;
            label.depth = 101;
            label.text = text;
            label.MakePixelPerfect();
        }
        mWidgets = GetComponentsInChildren<UIWidget>();
        transform.localPosition = TargetPosition();
    }

    /// <summary>
    /// True while a locking element is shown on a visible target.
    /// </summary>
    public bool IsLocked()
    {
        return !mEnded && mElement != null && mElement.mLockTarget && mElement.mTarget != null && mElement.mTarget.activeInHierarchy;
    }

    /// <summary>
    /// Hides the pointer and stops following; the owner destroys the object.
    /// </summary>
    public void EndGuid()
    {
        mEnded = true;
        ShowWidgets(false);
    }

    void LateUpdate()
    {
        if (mEnded || mElement == null)
        {
            return;
        }
        if (mElement.mTarget == null)
        {
            // The target was destroyed (a scene change, say): its step waits again.
            EndGuid();
            mElement.Recover();
            Destroy(gameObject);
            return;
        }
        // A locked element stays while its target is hidden; the pointer hides with it.
        ShowWidgets(mElement.mTarget.activeInHierarchy);
        transform.localPosition = Vector3.Lerp(transform.localPosition, TargetPosition(), Mathf.Clamp01(Time.deltaTime * 10f));
    }

    void ShowWidgets(bool show)
    {
        if (mWidgets == null)
        {
            return;
        }
        foreach (UIWidget widget in mWidgets)
        {
            widget.enabled = show;
        }
    }

    /// <summary>
    /// The target's position in this object's parent space, a little in front of it.
    /// </summary>
    Vector3 TargetPosition()
    {
        Vector3 pos = mElement.mTarget.transform.position;
        if (transform.parent != null)
        {
            pos = transform.parent.InverseTransformPoint(pos);
        }
        pos.z -= 1f;
        return pos;
    }
}
