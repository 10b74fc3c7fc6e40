/*
 * While hovered, shows the main role's experience and the account vitality out of 200 in two
 * optional labels, and hides them again on exit.
 */
using UnityEngine;
using ObneTra;

public class UIExpOnHover : MonoBehaviour {

    public UILabel mExpLabel;
    public UILabel mActLabel;


    void OnHover(bool bHover)
    {
        if (bHover)
        {
            if (mExpLabel != null)
            {
                // A maximum of -1 prints the current value twice, for example 500/500, in place of
                // a maximum.
                if (GameClient.Instance.MyMainRole.mMaxExperience == -1)
                {
                    mExpLabel.text = GameClient.Instance.MyMainRole.mCurExperience.ToString() + "/" + GameClient.Instance.MyMainRole.mCurExperience.ToString(); 
                }
                else
                { 
                    mExpLabel.text = GameClient.Instance.MyMainRole.mCurExperience.ToString() + "/" + GameClient.Instance.MyMainRole.mMaxExperience.ToString();
                }
                mExpLabel.enabled = true;
            }
            if (mActLabel != null)
            {
                mActLabel.text = GameClient.Instance.MyAccount.mVitality.ToString() + "/200";
                mActLabel.enabled = true;
            }
        }
        else
        {
            // The labels are only disabled, so their last text stays until the next hover.
            if (mExpLabel != null) { mExpLabel.enabled = false; }
            if (mActLabel != null) { mActLabel.enabled = false; }
        }
    }

}
