/*
 * Holds the settings a message box opens with and the window that shows them. OpenWindow reads
 * MessageBoxManager.Instance.mInfo, shows its text in white and, from its type, shows or hides the
 * tick box and lays out one or two buttons. Child clicks arrive in OnGetChildrenMessage: OK passes
 * true and the tick state to the callback, close or cancel pass false twice, and the border
 * toggles the tick. OK, close and cancel then close the window.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

namespace ObneTra
{
    public class sMessageBoxInfo
    {
        public string text;                 // 文本内容
        public string btnText;              // 左按钮
        public string anotherBtnText;       // 右按钮
        public MessageBoxType type;         // 种类 两个按钮 团队邀请就一个按钮
        public ProcessBoxCallBack callback; // 回调
        public string InOutParam;           // 输入参数
        public string prompt;               // 提示
        public int maxTextLen;              // 文本最大长度
        public int TextLineWidth;           // 文本行宽
    }
}

public class InitMessageBoxUi : UiBase {

    public UILabel mTextLabel;
	public UISprite mOkBtn;
    public UISprite mCancelBtn;
    public UILabel mSelectText;
    public UISprite mSelectSprite;
    public UISprite mSelectBorder;

    /// <summary>
    /// OK button position recorded in Awake; the two-button layout restores it, and the one-button
    /// layout keeps its y and z but sets x to 0.
    /// </summary>
    private Vector3 mOKPos;
    //记录不提示开
    static Dictionary<string, int> bnotip;
    
    void Awake()
	{
        mFont = UIManager.Instance.MyFont;
       

        // Every child label takes the shared font and starts hidden; OpenWindow shows mTextLabel
        // again and EnableSelect shows mSelectText.
        UILabel[] uiLableArr = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel uiLabel in uiLableArr)
        {
            uiLabel.font = mFont;
            uiLabel.enabled = false;
            uiLabel.MakePixelPerfect();
        }
        
        // The tick box state is whether mSelectSprite is enabled, so it starts unticked.
        mSelectSprite.enabled = false;
        mSelectText.text = "[FED41B]不再提示[-]";
        mTextLabel.multiLine = true;  //多行
        mOKPos = mOkBtn.transform.localPosition; //这句必须卸载初始化的位置,放后,记录位置过段时间就变换了.不知道为什么
    }

    private void DisableSelect()
    {
        mSelectBorder.enabled = false;
        mSelectSprite.enabled = false;
        mSelectText.enabled = false;
    }

    private void EnableSelect()
    {
        mSelectBorder.enabled = true;
        // The tick is cleared here too, so each opening with a tick box starts unticked.
        mSelectSprite.enabled = false;
        mSelectText.enabled = true;
    }
    //设置一个按钮 
    private void SetOneBtn()
    {
        mCancelBtn.enabled = false;
        mOkBtn.transform.localPosition = new Vector3(0, mOKPos.y, mOKPos.z);
    }
    //设置两个按钮
    private void SetTwoBtn()
    {
        mCancelBtn.enabled = true;
        mOkBtn.transform.localPosition = mOKPos;
    }

	public override void OpenWindow()
	{
        base.OpenWindow();
        mTextLabel.text = "[FFFFFF]" + MessageBoxManager.Instance.mInfo.text + "[-]";
        mTextLabel.enabled = true;

        // A type other than these four leaves the tick box and buttons as they were last set.
        if (MessageBoxManager.Instance.mInfo.type == MessageBoxType.MB_OkWithSel)
        {
            EnableSelect();
            SetOneBtn();
        }
        else if (MessageBoxManager.Instance.mInfo.type == MessageBoxType.MB_OkWithoutSel)
        {
            DisableSelect();
            SetOneBtn();
        }
        else if (MessageBoxManager.Instance.mInfo.type == MessageBoxType.MB_BothWithSel)
        {
            EnableSelect();
            SetTwoBtn();
        }
        else if (MessageBoxManager.Instance.mInfo.type == MessageBoxType.MB_BothWithoutSel)
        {
            DisableSelect();
            SetTwoBtn();
        }
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null) return;

        string objname = childObj.name;
        switch (objname)
        {
            case "okBtn":
                if (MessageBoxManager.Instance.mInfo.callback != null)
                {
                    // The second argument reports whether the tick box is ticked.
                    MessageBoxManager.Instance.mInfo.callback(true,mSelectSprite.enabled);
                }
                // The callback runs before the window closes.
                UIManager.Instance.CloseUi(this.gameObject.name);
                break;
            case "closeBtn":
            case "cancelBtn":
                if (MessageBoxManager.Instance.mInfo.callback != null)
                {
                    MessageBoxManager.Instance.mInfo.callback(false,false);
                }
                UIManager.Instance.CloseUi(this.gameObject.name);
                break;
            case "border":
                // Flips the tick; the OK branch reports this state as the callback's second
                // argument.
                mSelectSprite.enabled = !mSelectSprite.enabled;
                break;
        }
    }
}
