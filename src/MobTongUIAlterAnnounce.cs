/*
 * A text-input dialog whose title, description, button captions and maximum length all come from
 * MessageBoxManager.Instance.mInfo when it opens. Pressing ok or cancel stores the edited text
 * back into mInfo.text, invokes mInfo.callback with true or false, and then closes the window.
 */
using UnityEngine;
using ObneTra;

public class MobTongUIAlterAnnounce : UiBase
{
    public UILabel lblEdit;
    public UILabel lblTitle;
    public MobUIClickButton btnOk;
    public MobUIClickButton btnCancel;
    public UILabel lblDesc;

    /// <summary>
    /// Gives every child label the shared UI font.
    /// </summary>
    void Awake()
    {
        UILabel[] allLabels = gameObject.GetComponentsInChildren<UILabel>();

        for (int n = 0; n < allLabels.Length; ++n)
        {
            allLabels[n].font = UIManager.Instance.MyFont;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Each button's caption is the first label found under that button's parent.
        btnOk.transform.parent.GetComponentInChildren<UILabel>().text = MessageBoxManager.Instance.mInfo.btnText;
        btnCancel.transform.parent.GetComponentInChildren<UILabel>().text = MessageBoxManager.Instance.mInfo.anotherBtnText;
        lblTitle.text = MessageBoxManager.Instance.mInfo.text;
        lblDesc.text = MessageBoxManager.Instance.mInfo.prompt;
        // The length limit applies only when the edit label carries a KeyboardInputLabel.
        KeyboardInputLabel keyBoardLabel = lblEdit.GetComponent<KeyboardInputLabel>();
        if (keyBoardLabel != null)
        {
            keyBoardLabel.mMaxLength = MessageBoxManager.Instance.mInfo.maxTextLen;
        }
    }
    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "ok":
                // The text is written before the callback runs, so the callback can read it.
                MessageBoxManager.Instance.mInfo.text = lblEdit.text;
                MessageBoxManager.Instance.mInfo.callback(true, false);
                UIManager.Instance.CloseUi(this.name);
                break;
            case "cancel":
                MessageBoxManager.Instance.mInfo.text = lblEdit.text;
                MessageBoxManager.Instance.mInfo.callback(false, false);
                UIManager.Instance.CloseUi(this.name);
                break;
        }
    }
}
