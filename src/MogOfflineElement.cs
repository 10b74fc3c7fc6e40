/*
 * Holds one offline-notice row's two buttons and its text label.
 */
using UnityEngine;

public class MogOfflineElement : MonoBehaviour {
    public GameObject mOkBtn;
    public GameObject mCancelBtn;
    public UILabel mInfoLabel;
}
