/*
 * Handles local account login and registration, switching between login, register, forgot-password
 * and account-list panels on one window. OpenWindow shows the login panel prefilled from saved
 * credentials, or the register panel when no username is saved. Child buttons report clicks
 * through OnGetChildrenMessage, dispatched by object name. Login and register check their input
 * first, then run coroutines that send HTTP requests while sendObj is shown as a busy indicator. A
 * successful login sends a JSON string with the credentials and session to ntModule via
 * SendMessage and closes the window. A successful registration chains straight into a login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobLocalLoginUI : UiBase
{
	public GameObject LoginObj;
   public GameObject RegObj;
   public GameObject ForgetObj;
   public GameObject AccountListObj;
   public GameObject sendObj;
   public GameObject roundObj;

   public MobUITauch AccountPage;
   public UIGrid AccountGrid;
   public GameObject AccountObj;

   public UIInput NameInput;
   public UIInput PassWordInput;

   public UIInput RegNameInput;
   public UIInput RegPassWordInput1;
    public UIInput RegPassWordInput2;

    private void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
    }

	void Start()
	{
	}
	
	void Update()
	{
        // Spins the busy indicator by 100 degrees per second around z in the negative direction,
        // independent of frame rate.
        roundObj.transform.Rotate(0, 0, -Time.deltaTime * 100);
	}
	public override void OpenWindow()
	{
       base.OpenWindow();
       ForgetObj.SetActive(false);
       // Drops any account rows left from a previous opening, so a stale dropdown never reappears.
       AccountGrid.ClearActivedChild();
       AccountListObj.SetActive(false);
       sendObj.SetActive(false);   
       // A saved username means a returning user, so the login panel is shown with both fields
       // filled from ConfigManager.
       if (ConfigManager.Instance.Username != string.Empty)
		{
			LoginObj.SetActive(true);
			RegObj.SetActive(false);
           NameInput.text = ConfigManager.Instance.Username;
           PassWordInput.text = ConfigManager.Instance.Password;
		}
		else
		{
			LoginObj.SetActive(false);
			RegObj.SetActive(true);
		}
	}
	public override void CloseWindow()
	{
		base.CloseWindow();
	}
    void OnGetChildrenMessage(GameObject childobj)
   {
       if (childobj.name == "btnLogin")
       {
           // Checks run in a fixed order and stop at the first failure: empty name, empty
           // password, name length 3–18, then password length 4–32. A two-character name therefore
           // gets the length message, not a request.
           if (NameInput.text == string.Empty)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "用户名不能为空";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (PassWordInput.text == string.Empty)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "密码不能为空";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (NameInput.text.Length < 3 || NameInput.text.Length > 18)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "用户名应为3-18个字符";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (PassWordInput.text.Length < 4 || PassWordInput.text.Length > 32)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "密码应为4-32个字符";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           // Reached only when every check passed; the coroutine owns the busy indicator from
           // here.
           StartCoroutine(HttpLogin(NameInput.text, PassWordInput.text));
       }
       else if (childobj.name == "btnReg")
       {
           LoginObj.SetActive(false);
           RegObj.SetActive(true);
       }
       else if (childobj.name == "btnForget")
       {
           LoginObj.SetActive(false);
           ForgetObj.SetActive(true);
       }
       else if (childobj.name == "btncloseForget")
       {
           LoginObj.SetActive(true);
           ForgetObj.SetActive(false);
       }
       else if (childobj.name == "btnStartLogin")
       {
           LoginObj.SetActive(true);
           RegObj.SetActive(false);
       }
       else if (childobj.name == "btnStartReg")
       {
           if (RegNameInput.text == string.Empty)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "用户名不能为空";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           // Both password fields must be filled and equal before any length check. That is why
           // only the first field is length-checked below: by then the two are identical.
           if (RegPassWordInput1.text == string.Empty | RegPassWordInput2.text == string.Empty)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "密码不能为空";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (RegPassWordInput1.text != RegPassWordInput2.text)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "两次输入的密码不一致";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (RegNameInput.text.Length < 3 || RegNameInput.text.Length > 18)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "用户名应为3-18个字符";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           if (RegPassWordInput1.text.Length < 4 || RegPassWordInput1.text.Length > 32)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "密码应为4-32个字符";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               return;
           }
           // Registers with the first password field, which equals the second after the checks
           // above.
           StartCoroutine(HttpReg(RegNameInput.text, RegPassWordInput1.text));
       }
       else if (childobj.name == "btnOpenList")
       {
           // The dropdown only toggles when saved logins exist. Closing clears the rows before
           // hiding; opening shows the list first and then rebuilds it.
           if (ConfigManager.Instance.LoginList.Count > 0)
           {
               if (AccountListObj.activeSelf)
               {
                   AccountGrid.ClearActivedChild();
                   AccountListObj.SetActive(!AccountListObj.activeSelf);
               }
               else
               {
                   AccountListObj.SetActive(!AccountListObj.activeSelf);
                   setAccountList();
               }
           }
       }
       else if (childobj.name == "Accountback")
       {
           // The row's first UILabel holds the account name set in setAccountList. The stored
           // password for that name is filled in and the dropdown is closed.
           string account = childobj.transform.parent.gameObject.GetComponentInChildren<UILabel>().text;
           NameInput.text = account;
           PassWordInput.text = getPassword(account);
           AccountGrid.ClearActivedChild();
           AccountListObj.SetActive(!AccountListObj.activeSelf);
       }
   }

   /// <summary>
   /// Returns the password of the first saved login whose name matches exactly, or an empty string
   /// when none does.
   /// </summary>
   private string getPassword(string account)
   {
       foreach (LoginInfo item in ConfigManager.Instance.LoginList)
       {
           if (account == item.name)
           {
               return item.password;
           }
       }
       return string.Empty;

   }

   private void setAccountList()
   {
       AccountGrid.ClearActivedChild();
       // j counts down from the list size, so rows are named with two digits in descending order.
       // With three logins, for example, the names are "03", "02" and "01".
       int j = ConfigManager.Instance.LoginList.Count;
       foreach (LoginInfo item in ConfigManager.Instance.LoginList)
       {
           GameObject TiliElementClone = AccountGrid.AddChildFromTemplate(AccountObj, (j).ToString("d2"), true);
           UISlicedSprite background = TiliElementClone.GetComponentInChildren<UISlicedSprite>();
           // Alternates row backgrounds: even j uses back1 and odd j uses back2.
           if (j % 2 == 0)
           {
               background.spriteName = "back1";
           }
           else
           {
               background.spriteName = "back2";
           }
           MobUIClickButton button = TiliElementClone.GetComponentInChildren<MobUIClickButton>();
           // Points the row button's messages at this window so a click on it reaches
           // OnGetChildrenMessage as "Accountback".
           button.mSendMessageObj = this.gameObject;
           UILabel label = TiliElementClone.GetComponentInChildren<UILabel>();
           label.font = mFont;
           label.text = item.name;
           j--;
       }
       // Integer ceiling of Count/4, so each page holds four accounts: 4 logins give 1 page, 5
       // give 2, and 8 give 2.
       AccountPage.PageCount = (ConfigManager.Instance.LoginList.Count - 1) / 4 + 1;
       AccountGrid.Reposition();
   }

   IEnumerator HttpLogin(string username, string password)
   {
       // The indicator is hidden again at the end of this coroutine on every response path.
       sendObj.SetActive(true);
       // Both credentials are URL-escaped so that characters such as & or = cannot break the query
       // string.
       string login = "http://login.api.example/client.php?aid=YOUR_APP_ID&from=appstore&ip=192.168.1.1&passport=" + WWW.EscapeURL(username) + "&password=" + WWW.EscapeURL(password);
       WWW www = new WWW(login);
       yield return www;
       if (www.error == null)
       {
           Json.JsonObject loginResult = new Json.JsonObject(www.text);
           // Status 1 is success and 2, 3 and 4 each show their own message. Any other value shows
           // nothing.
           int state = (int)loginResult["Status"].Number;

           if (state == 1)
           {
               
               Json.JsonObject appOptions = new Json.JsonObject();
               appOptions["Error"] = new Json.JsonProperty(string.Empty);
               appOptions["Username"] = new Json.JsonProperty(username);
               appOptions["Password"] = new Json.JsonProperty(password);
               // Combines the server's UID and SessionID with a colon; UID "42" and SessionID
               // "abc" give "42:abc".
               appOptions["SessionID"] = new Json.JsonProperty(loginResult["UID"].Value + ":" + loginResult["SessionID"].Value);
               // The login handler on ntModule receives the whole result as a JSON string, with
               // Error left empty on success.
               GameClient.Instance.ntModule.gameObject.SendMessage("_OnLogin", appOptions.ToString());
               UIManager.Instance.CloseUi(name);
           }
           else if (state == 2)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "密码错误";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
           }
           else if (state == 3)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "账号不存在";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
           }
           else if (state == 4)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "访问非法";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
           }
       }
       else
       {
           sMessageBoxInfo info = new sMessageBoxInfo();
           info.text = "链接服务器错误，请重新登录";
           info.type = MessageBoxType.MB_OkWithoutSel;
           info.callback = null;
           MessageBoxManager.Instance.MessageBox(info);
       }
       // Runs after CloseUi as well, so the indicator is hidden even when the window has just
       // closed.
       sendObj.SetActive(false);
   }


   IEnumerator HttpReg(string username, string password)
   {
       sendObj.SetActive(true);
       string login = "http://register.api.example/index.php";
       // The token is the MD5 of the same fields joined as a query string plus a key. It is built
       // from the raw, unescaped name and password, and is sent alongside the plain fields in the
       // form.
       string token = Utilities.EncodeMD5("passport=" + username + "&password=" + password + "&game=mojie&who=appstore&key=YOUR_REGISTER_KEY");
       WWWForm form = new WWWForm();
       form.AddField("passport", username);
       form.AddField("password", password);
       form.AddField("game", "mojie");
       form.AddField("who", "appstore");
       form.AddField("token", token);
       WWW www = new WWW(login, form);
       yield return www;

       if (www.error == null)
       {
           Json.JsonObject loginResult = new Json.JsonObject(www.text);
           int state = (int)loginResult["Status"].Number;

           if (state == 1)
           {
               // sendObj stays active here because HttpLogin shows it again and hides it when the
               // login finishes.
               StartCoroutine(HttpLogin(username, password));

           }
           else if (state == 2)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "此账号已经被注册";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               sendObj.SetActive(false);
           }
           else if (state == 3)
           {
               sMessageBoxInfo info = new sMessageBoxInfo();
               info.text = "验证错误，请重新注册";
               info.type = MessageBoxType.MB_OkWithoutSel;
               info.callback = null;
               MessageBoxManager.Instance.MessageBox(info);
               sendObj.SetActive(false);
           }
       }
       else
       {
           sMessageBoxInfo info = new sMessageBoxInfo();
           info.text = "链接服务器错误，请重新注册";
           info.type = MessageBoxType.MB_OkWithoutSel;
           info.callback = null;
           MessageBoxManager.Instance.MessageBox(info);
           sendObj.SetActive(false);
       }
   }
}
