/*
 * Sets up the action buttons shown for one family member. SetOperation decides from the target,
 * the player's own post and a bit flag which buttons are active, then refreshes the grid layout
 * and makes each button clickable only while it is active. Clicks on kick and transmaster open
 * confirmation boxes whose callbacks send the request for targetPlayerName. targetPlayerName,
 * targetPosition and myPosition must be set before SetOperation is called.
 */
using UnityEngine;
using ObneTra;

public class TongUIOperation : MonoBehaviour {

    /// <summary>
    /// Optional buttons; any left null is skipped by SetOperation.
    /// </summary>
    public GameObject kick;
    public GameObject leavetong;
    public GameObject transmaster;
    public GameObject agree;
    public GameObject disagree;
    public GameObject doApply;

    public string targetPlayerName;
    public FamilyMemberPost targetPosition;
    public FamilyMemberPost myPosition;

    private int mFlag = 0;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
    }

    public void SetOperation(int flag)
    {
        mFlag = flag;

        // Nothing is offered for the player's own entry, or when the player's post does not
        // compare greater than the target's; the whole object is deactivated.
        if (targetPlayerName == GameClient.Instance.MyPlayer.mName || myPosition <= targetPosition)
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            bool bActive = false;

            if (kick != null)
            {
                // Bit 0x2 shows kick, 0x20 shows transmaster and 0x8 shows both agree and
                // disagree. Flag 0x0A, for example, shows kick, agree and disagree and hides
                // transmaster. leavetong is always hidden here.
                bActive = ((flag & 0x00000002) == 0) ? false : true;
                kick.SetActiveRecursively(bActive);
            }

            if (leavetong != null)
            {
                leavetong.SetActiveRecursively(false);
            }

            if (transmaster != null)
            {
                bActive = ((flag & 0x00000020) == 0) ? false : true;
                transmaster.SetActiveRecursively(bActive);
            }
            
            if (agree != null)
            {
                agree.SetActiveRecursively((flag & 0x00000008) == 0 ? false : true);
            }

            if (disagree != null)
            {
                disagree.SetActiveRecursively((flag & 0x00000008) == 0 ? false : true);
            }


            if (doApply != null)
            {
                // The apply button shows only when pageFamilyInfo.ms_info has a null or empty
                // family name.
                doApply.SetActiveRecursively(
                    string.IsNullOrEmpty(pageFamilyInfo.ms_info.mFamilyName)
                    );
            }
        }

        // Runs in both branches. It repositions the grid, marks active widgets as changed, and
        // sets each button's clickEnabled to whether its widget is active, so hidden buttons
        // cannot be clicked.
        UIWidget[] widget = GetComponentsInChildren<UIWidget>();
        UIGrid t = GetComponent<UIGrid>();
        t.Reposition();
        foreach (UIWidget w in widget)
        {
            if (w.gameObject.active)
            {
                w.MarkAsChanged();
                w.CheckParent();
            }
            MobUIClickButton tt = w.GetComponentInChildren<MobUIClickButton>();
            if (tt != null)
            {
                tt.clickEnabled = w.gameObject.active;
            }
        }
        UIPanel.HideWidgets(gameObject, false);
    }

    /// <summary>
    /// Kick confirmation callback; only the confirm result sends the dismissal, and OnTransMaster
    /// works the same way for the master change.
    /// </summary>
    void OnKickMember(bool isok, bool issel)
    {
        if (isok)
        {
            GameClient.Instance.dismissFamilyMember(targetPlayerName);
        }
    }

    void OnTransMaster(bool isok, bool issel)
    {
        if (isok)
        {
            GameClient.Instance.changeFamilyMaster(targetPlayerName);
        }
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        switch(obj.name)
        {
            case "kick":
                {
                    sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                    msgBoxInfo.btnText = "确定";
                    msgBoxInfo.anotherBtnText = "取消";
                    msgBoxInfo.text = "您确定将[ffff00]" + targetPlayerName +  "[-]请出军团吗";
                    msgBoxInfo.callback = OnKickMember;
                    msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                    MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                }
                break;
            case "leavetong":
                break;
            case "transmaster":
                {
                    sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                    msgBoxInfo.btnText = "确定";
                    msgBoxInfo.anotherBtnText = "取消";
                    msgBoxInfo.text = "您确定将团长职位移交给[ffff00]" + targetPlayerName + "[-]吗";
                    msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                    msgBoxInfo.callback = OnTransMaster;
                    MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                }
                break;
            case "agree":
                break;
            case "disagree":
                break;
        }
    }
}
