/*
 * Shows the player's family summary and routes its buttons. OnShow disables the money button,
 * hides the announcement editor and requests family info. FixedUpdate re-requests when
 * ms_infoChanged is set. Once ms_InfoArrived is set, it fills the name, master, money,
 * announcement, members, level, experience and events from the static ms_info. It also sets the
 * scroll page count and shows the editor if the player has permission.
 */
using UnityEngine;
using ObneTra;
public class pageFamilyInfo : UIPage
{
  /// <summary>
  /// Shared with pageFamilyBuild and pageFamilyMember, which read its family name, mCanGetMoney and
  /// mSelfPost.
  /// </summary>
  public static FamilyInfo ms_info;
  public static bool ms_InfoArrived = false;
  public static bool ms_infoChanged = false;
  public UILabel	    lblTongName;
  public UILabel		lblMaster;
  public UILabel		lblLvl;
  public UILabel		lblExp;
  public UILabel		lblMember;
  public UILabel		lblAnnounce;
  public UILabel        lblMoney;
  public UILabel        lblEvent;
  public MobUIClickButton	    btnGetMoney;
  public MobUITauch mTouch;
  public GameObject btnAlterAnnounce;

  void Start()
  {
    UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
    foreach (UILabel l in labels)
    {
      l.font = UIManager.Instance.MyFont;
    }
    // The edit button stays hidden until FixedUpdate has checked the player's permission.
    btnAlterAnnounce.SetActiveRecursively(false);
  }

  void OnAlterAnnounce(bool isok, bool isel)
  {
    if (isok)
    {
      // The edited text comes back in the message box's mInfo.text.
      GameClient.Instance.modifyFamilyAnnouncement(MessageBoxManager.Instance.mInfo.text);
    }
  }

  void OnGetChildrenMessage(GameObject obj)
  {
	  switch (obj.name)
	  {
		  case "btnTongList":
        UIManager.Instance.OpenUi("MobTongApplyUI", true);
			  break;

		  case "alterannounce":
        sMessageBoxInfo info = new sMessageBoxInfo();
        info.btnText = "确定修改";
        info.anotherBtnText = "取消修改";
        info.prompt = "编辑内容：";
        info.text = "修改宣言";
        info.maxTextLen = 100;
        info.callback = OnAlterAnnounce;
        info.type = ObneTra.MessageBoxType.MB_BothWithoutSel;
			  MessageBoxManager.Instance.MessageBoxInput(info);
			  break;
		  case "btnMoney":
			  GameClient.Instance.getFamilyMoney();
			  break;
      case "btnLeaveTong":
        sMessageBoxInfo info1 = new sMessageBoxInfo();
        info1.btnText = "确定";
        info1.anotherBtnText = "取消";
        info1.text = "您确定要离开军团吗";
        info1.callback = OnLeaveTong;
        info1.type = ObneTra.MessageBoxType.MB_BothWithoutSel;
        MessageBoxManager.Instance.MessageBox(info1);
			  break;
	  }
  }

  void OnLeaveTong(bool IsClickOk, bool isSelect)
  {
	  if (IsClickOk)
	  {
		  GameClient.Instance.quitFamily();
	  }
  }

  void FixedUpdate()
  {
    // A change re-requests the data and clears the arrived flag, so this step draws nothing even
    // though the code below still runs.
    if (ms_infoChanged)
    {
      GameClient.Instance.getFamilyInfo();
      ms_infoChanged = false;
      ms_InfoArrived = false;
    }
    if (ms_InfoArrived)
    {
      ms_InfoArrived = false;
      lblTongName.text = ms_info.mFamilyName.ToString();
      // The player's cached family name is updated before the empty check. An empty name is stored
      // too, and this UI then closes itself by its object name.
      GameClient.Instance.MyPlayer.mFamilyName = lblTongName.text;
      if (string.IsNullOrEmpty(ms_info.mFamilyName))
      {
        UIManager.Instance.CloseUi(name);
        return;
      }
      lblMaster.text = ms_info.mMasterName.ToString();
      lblMoney.text = "赏金："+ms_info.mFamilyMoney.ToString()+"金币";
      // An empty announcement shows a placeholder line.
      if (ms_info.mAnnouncement.Length == 0)
      {
        lblAnnounce.text = "团长什么都没有写";
      }
      else
      {
        lblAnnounce.text = ms_info.mAnnouncement;
      }

      lblMember.text = ms_info.mMemberNum.ToString() + "/" + ms_info.mMemberMaxNum.ToString();
      lblLvl.text = ms_info.mLevel.ToString();
      lblExp.text = ms_info.mExperience.ToString() + "/" + ms_info.mMaxExperience.ToString();

      string evtxt = string.Empty;

      foreach (FamilyEventInfo info in ms_info.mFamilyEvent)
      {
        // Each event becomes one line through FamilyEventName.getEventDesc.
        evtxt += FamilyEventName.getEventDesc(info) + "\n";
      }
      if (evtxt.Length == 0)
      {
        lblEvent.text = "军团今日什么都没有发生";
      }
      else
      {
        lblEvent.text = evtxt;
      }
      // Page count is rounded up. Example: text height 250 and page size 100 give (250+99)/100 = 3
      // pages. The height is measured on the new text.
      Vector2 lineRange = lblEvent.relativeSize * UILabel.FontZoom;
      float txtHeight = lineRange.y * lblEvent.font.size;

      // The page count goes to the MobUITauch on the event label's parent, and only if that
      // component exists.
      MobUITauch touch = lblEvent.transform.parent.GetComponent<MobUITauch>();
      if (touch != null)
      {
        touch.PageCount = (int)((txtHeight + touch.PageSize - 1) / touch.PageSize);
      }
      btnGetMoney.clickEnabled = ms_info.mCanGetMoney;
      // The announcement edit button needs the FP_SetAnnouncement permission bit for the player's post.
      btnAlterAnnounce.SetActiveRecursively((FamilyPermissionConvertor.permissionFromPost(ms_info.mSelfPost) & (int)FamilyPermissions.FP_SetAnnouncement) != 0 ? true : false);
    }

    // This runs every step, so the money button follows later changes to mCanGetMoney.
    if (ms_info != null)
    {
      btnGetMoney.clickEnabled = ms_info.mCanGetMoney;
    }
  }

  public override void OnShow()
  {
    base.OnShow();
    btnGetMoney.clickEnabled = false;
    GameClient.Instance.getFamilyInfo();
    ms_InfoArrived = false;
    ms_infoChanged = false;
    btnAlterAnnounce.SetActiveRecursively(false);
  }

  public override void OnHide()
  {
    base.OnHide();
  }
}
