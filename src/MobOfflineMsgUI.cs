/*
 * A window that lists offline action notices from UIManager.mActionNoticeList, such as finished
 * trades or escorts and interceptions by other players. Each notice becomes one grid row cloned
 * from the hidden mElement template. Each row is named by its list index, and the button handlers
 * parse that name back to find the entry. The ok button marks the notice read, refreshes the row
 * text, shows the text in a message box and reports the read to GameClient. The cancel button only
 * asks GameClient to delete the entry; this handler neither removes the row nor redraws the grid.
 */
using UnityEngine;
using ObneTra;



public class MobOfflineMsgUI : UiBase
{
    public GameObject mElement;
    public UIGrid mGrid;
    // Use this for initialization
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] lables = base.gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel lable in lables)
        {
            lable.font = mFont;
        }
    }
	
	public override void OpenWindow()
	{
		base.OpenWindow();
        // The template is hidden so that only its clones appear in the grid.
        mElement.SetActiveRecursively(false);
        DisplayWindow();
	}

    private string getNoticeString(ActionNoticeInfo info)
    {
        // Text is built as a system prefix, then a "new" tag if unread, then a sentence for the
        // notice type. mParam0 is shown as coins and mParam1 as reputation.
        string infoStr = "[系统]";
        if (false == info.mIsRead)
        {
            infoStr += "[15f158]<新>[-]";
        }
        switch (info.mType)
        {
            case ActionNoticeType.ANT_BUDDHISTSUTRA_OVER:
                {
                    infoStr += "贸易完成，获得 [ffd130]" + info.mParam0 + "[-]金币 [ffd130]" + info.mParam1 + "[-]声望";
                }
                break;
            case ActionNoticeType.ANT_ESCORTOR_OVER:
                {
                    infoStr += "护送完成，获得 [ffd130]" + info.mParam0 + "[-]金币 [ffd130]" + info.mParam1 + "[-]声望";
                }
                break;
            case ActionNoticeType.ANT_BUDDHIST_ROBED:
                {
                    infoStr += "[ffd130]" + info.mName + "[-]拦截了你，并成功夺走 [ffd130]" + info.mParam0 + "[-]金币 [ffd130]" + info.mParam1 + "[-]声望";
                }
                break;
            case ActionNoticeType.ANT_ESCORTOR_ROBED:
                {
                    infoStr += "[ffd130]" + info.mName + "[-]拦截了你的护送者，并成功夺走 [ffd130]" + info.mParam0 + "[-]金币 [ffd130]" + info.mParam1 + "[-]声望";
                }
                break;
            case ActionNoticeType.ANT_FIGHT_ROBED:
                {
                    infoStr += "贸易过程中[ffd130]" + info.mName + "[-]拦截了你，但被击退了";
                }
                break;
            case ActionNoticeType.ANT_ESCORTOR_FIGHT_ROBED:
                {
                    infoStr += "[ffd130]" + info.mName + "[-]拦截了你的护送者，但被击退了";
                }
                break;
            // An unknown type keeps just the prefix and, if unread, the new tag.
            default:
                {

                }
                break;
        }
        return infoStr;
    }

    public void DisplayWindow()
    {
        mGrid.ClearActivedChild();
        // The loop runs to mNumber rather than the list length, so mNumber must not exceed the
        // number of entries in mList.
        for (int index = 0; index < UIManager.Instance.mActionNoticeList.mNumber; ++index )
        {
            ActionNoticeInfo info = UIManager.Instance.mActionNoticeList.mList[index];
            // The clone is named by its index, for example "3". The button handlers turn that name
            // back into the list position.
            GameObject childObj = mGrid.AddChildFromTemplate(mElement, index.ToString(), true);
            MogOfflineElement element = childObj.GetComponent<MogOfflineElement>();
            string infoStr = getNoticeString(info);
            element.mInfoLabel.text = infoStr;          
        }
        // Reposition lays out the freshly added rows in the grid.
        mGrid.Reposition();
    }

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

    public void OnGetChildrenMessage(GameObject obj)
    {
        if (obj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(this.name);		
        }
        else if (obj.name == "okBtn")
        {
            // The button sits two levels below its row object, so the grandparent's name gives the
            // index. For example, a row named "2" maps to mList[2]. A non-numeric name makes
            // int.Parse throw.
            int index = int.Parse(obj.transform.parent.transform.parent.name);
            ActionNoticeInfo info = UIManager.Instance.mActionNoticeList.mList[index];
            // mIsRead is set before the text is rebuilt, so the refreshed row and the message box
            // no longer carry the new tag.
            info.mIsRead = true;
            MogOfflineElement element = obj.transform.parent.transform.parent.gameObject.GetComponent<MogOfflineElement>();
            string infoStr = getNoticeString(info);
            element.mInfoLabel.text = infoStr;
            sMessageBoxInfo mbInfo = new sMessageBoxInfo();
            mbInfo.text = infoStr;
            // An OK-only box with no callback, so nothing runs when it is dismissed.
            mbInfo.type = MessageBoxType.MB_OkWithoutSel;
            mbInfo.callback = null;
            MessageBoxManager.Instance.MessageBox(mbInfo);
            GameClient.Instance.readActionNoticeInfo(index);
        }
        else if (obj.name == "cancelBtn")
        {
            int index = int.Parse(obj.transform.parent.transform.parent.name);
            // The index comes from the row name, the same way as for okBtn.
            GameClient.Instance.deleteActionNoticeInfo(index);
        }
    }
}
