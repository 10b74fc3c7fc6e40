/*
 * Runs the settings window. On open, it sets the music and hide-players checkmarks from their
 * managers and chooses the personal-centre, forum and feedback button sprites according to the
 * login account type. Clicks from child buttons arrive in OnGetChildrenMessage by object name and
 * are routed to platform entry points, message boxes, the announcement window, toggles, gift-code
 * entry or reconnecting. Several branches depend on the same account types, so supporting a new
 * account type means updating both the sprite switch and the click branches.
 */
using UnityEngine;
using ObneTra;

public class MobSettingsUI : UiBase {
    public UISprite mCloseMusicHook;
    public UISprite mHidePlayerHook;
	public UISprite mPersonalCenter;
	public UISprite mBBS;
    public UISprite mFeedback;
    public UnityEngine.GameObject btnObj;
    public UnityEngine.GameObject picObj;
	
    private void Awake() {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels) {
            label.font = mFont;
        }
    }

    public override void OpenWindow() {
        base.OpenWindow();

        // The music hook is shown when music is off, so the checkmark means muted, while the
        // player hook is shown when players are hidden.
        mCloseMusicHook.enabled = !MusicManager.Instance.IsMusicOn;
        mHidePlayerHook.enabled = ObneTra.GameClient.Instance.mActorManager.isPlayerHide;
        // The picture is hidden by default; only the AppStore case below shows it and hides btnObj
        // instead.
        picObj.SetActive(false);
        switch(ObneTra.GameClient.Instance.AccountType)
        {
            case ObneTra.AccountType.AT_91 :
                mPersonalCenter.spriteName = "91_0";
                mBBS.spriteName = "91_1";
                break;
            case ObneTra.AccountType.AT_UCAndroid:
            case ObneTra.AccountType.AT_UCIOS:
                mPersonalCenter.spriteName = "uc_0";
                break;
            case ObneTra.AccountType.AT_D:
                mPersonalCenter.spriteName = "d_0";
                break;
            case ObneTra.AccountType.AT_LeYou:
            case ObneTra.AccountType.AT_LeYouAppStore:
                mPersonalCenter.spriteName = "ly_0";
                break;
            case ObneTra.AccountType.AT_TBTIOS:
            case ObneTra.AccountType.AT_PPIOS:
                mPersonalCenter.spriteName = "tbt_0";
                mBBS.spriteName = "tbt_1";
                break;
            case ObneTra.AccountType.AT_AppStore:
                btnObj.SetActive(false);
                picObj.SetActive(true);
                break;
            // These four Android account types share the same three sprites. Their forum and
            // feedback buttons open the announcement window and the contact box rather than
            // platform pages.
            case ObneTra.AccountType.AT_OppoAndroid:
            case ObneTra.AccountType.AT_MiAndroid:
            case ObneTra.AccountType.AT_360Android:
            case ObneTra.AccountType.AT_LenovoAndroid:
                mPersonalCenter.spriteName = "ly_0";
                mBBS.spriteName = "appbtn4";
                mFeedback.spriteName = "appbtn3";
                break;
            default :
                mPersonalCenter.spriteName = "ly_0";
                mBBS.spriteName = "91_1";
            break;
        }
    }

    private void OnGetChildrenMessage(GameObject childobj) {
        // This local shadows the component's own name, so base.name is used below to close this
        // window.
        string name = childobj.name;
        switch(name)
        {
            case "closeBtn" :
                ObneTra.UIManager.Instance.CloseUi(base.name);
                break;
			case "ForumBtn" :
			// Forum handling depends on the account type: a "not yet open" message for AT_PPIOS,
			// the announcement window for the four Android stores, and the platform BBS for every
			// other type.
			if(ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_PPIOS)
			{
				ObneTra.MessageBoxManager.Instance.MessageLabel("论坛功能暂未开放");
			}
			else if(ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_OppoAndroid || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_MiAndroid || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_360Android || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_LenovoAndroid)
			{
                ObneTra.UIManager.Instance.OpenUi("MobAnnounUI", false);
			}
			else
			{
				ObneTra.GameClient.Instance.ntModule.enterAppBBS();
			}
                break;
			case "PersonalCenterBtn" :
				ObneTra.GameClient.Instance.ntModule.enterPlatform();
                break;
            case "FeedbackBtn":
                // Feedback goes to the platform page only for AT_91. The Android stores and
                // AT_Internal show the contact box; all other types show a "not yet open" label.
                if (ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_91)
                {
                    ObneTra.GameClient.Instance.ntModule.enterFeedBack();
                }
                else if (ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_OppoAndroid || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_Internal || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_MiAndroid || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_360Android || ObneTra.GameClient.Instance.AccountType == ObneTra.AccountType.AT_LenovoAndroid)
                {
                    ObneTra.sMessageBoxInfo box = new ObneTra.sMessageBoxInfo();
                    box.text = "勇士，你可以联系我们，\n互相交流、探讨获得更佳的游戏体验！\n客服邮箱：service@game.example\nQQ群：10000000 \n官方微信:gameservice";
                    box.type = ObneTra.MessageBoxType.MB_OkWithoutSel;
                    box.callback = null;
                    box.TextLineWidth = 400;
                    ObneTra.MessageBoxManager.Instance.MessageBox(box);
                }
			else
			{
				ObneTra.MessageBoxManager.Instance.MessageLabel("反馈功能暂未开放");
			}
                break;
            case "screenselboard" :
                // Each toggle flips the manager's state first, then reads it back into the hook,
                // so the checkmark follows the actual state.
                ObneTra.GameClient.Instance.mActorManager.SwitchHideAllPlayer();
                mHidePlayerHook.enabled = ObneTra.GameClient.Instance.mActorManager.isPlayerHide;
                break;
            case "soundselboard" :
                MusicManager.Instance.ChangeMusicSwitch();
                mCloseMusicHook.enabled = !MusicManager.Instance.IsMusicOn;
                break;
            case "code" :
                // Opens a two-button input box limited to 20 characters, with
                // ActiveCode.OnEnterCode as the callback and ActiveCode.actcode as the in/out
                // parameter. The settings window closes straight away, leaving the input box on
                // screen.
                sMessageBoxInfo box1 = new sMessageBoxInfo();
                box1.btnText = "确认";
                box1.anotherBtnText = "取消";
                box1.text = "礼包领取";
                box1.maxTextLen = 20;
                box1.prompt = "请输入激活码：";
                box1.callback = ActiveCode.OnEnterCode;
                box1.InOutParam = ActiveCode.actcode;
                box1.type = ObneTra.MessageBoxType.MB_BothWithoutSel;
                MessageBoxManager.Instance.MessageBoxInput(box1);
                ObneTra.UIManager.Instance.CloseUi(base.name);
                break;
		    case "contact" :
                ObneTra.sMessageBoxInfo box2 = new ObneTra.sMessageBoxInfo();
                box2.text = "勇士，你可以联系我们，\n互相交流、探讨获得更佳的游戏体验！\n客服邮箱：service@game.example\nQQ群：10000000 \n官方微信:gameservice";
                box2.type = ObneTra.MessageBoxType.MB_OkWithoutSel;
                box2.callback = null;
                box2.TextLineWidth = 400;
                ObneTra.MessageBoxManager.Instance.MessageBox(box2);
			    break;
            case "openJAW" :
                Application.OpenURL("http://www.game.example");
                break;
            case "changeAccount" :
                ObneTra.GameClient.Instance.ReConnect();
                break;
            case "openNotice":
                ObneTra.UIManager.Instance.OpenUi("MobAnnounUI", false); 
                break;
        }
    }
}
