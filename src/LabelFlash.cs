/*
 * Flashes a UILabel by swapping its color on fixed frame counts, then removes itself. Update
 * counts frames from a start or Reset. The flash color is set at frames 1, 9 and 17 and the
 * original color at 5, 13 and 21. The text is replaced at frame 17, and after frame 21 the
 * component destroys itself.
 */
using UnityEngine;
using ObneTra;
public class LabelFlash : MonoBehaviour
{
    int       nNum=0;
    UILabel   mLabel;
    public Color     mOrgColor;
    public bool      mIsStart=false;
    public Color     mFlashColor;
    public string mChangeText=string.Empty;

    void Awake()
    {
        nNum = 0;
        UILabel   lb = gameObject.GetComponent<UILabel>();
        if (lb == null) nNum = -1;
        mLabel = lb;
        mOrgColor = lb.color;
    }

    /// <summary>
    /// Restarts the sequence from frame zero; mOrgColor keeps its current value.
    /// </summary>
    public void Reset(Color reColor, string reText)
    {
        mIsStart = false;
        mFlashColor = reColor;
        mChangeText = reText;
        nNum = 0;
        mIsStart = true;
    }

    void Update()
    {
        if (nNum == -1) Destroy(this);
        if (mIsStart)
        {
            nNum++;
            if (nNum == 1) mLabel.color = mFlashColor;
            else if (nNum == 5) mLabel.color = mOrgColor;

            if (nNum == 9) mLabel.color = mFlashColor;
            else if (nNum == 13) mLabel.color = mOrgColor;

            if (nNum == 17)
            {
                mLabel.color = mFlashColor;
                mLabel.text = mChangeText;
            }
            else if (nNum == 21) mLabel.color = mOrgColor;
            else if (nNum > 21) Destroy(this);
        }
    }
}
