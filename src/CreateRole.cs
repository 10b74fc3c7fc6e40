/*
 * Runs a character creation screen: the player picks one of three jobs (cursel 2 to 4), a gender
 * for that job, and a typed or random name, then submits them to the game client, and
 * OnCreateResult handles the reply. jobselgender keeps one gender per job, indexed by cursel - 2,
 * so returning to a job restores its gender through setGender. bSend is set on submit and cleared
 * by the reply, and while it is set the selection handlers only show a wait message. Update runs a
 * frame countdown armed in Start and reads the touch keyboard result into the name label.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRole : UiBase {
	public GameObject objectCamera;
	public GameObject grouptweener;
	public GameObject groupRole;
	public GameObject groupRoleBtns;
	public GameObject groupInput;
	public UILabel selgenderLabel;
	public UILabel playerName;
	public GameObject inputName;
	public UISprite jobDescSpr;
	public UISprite sprMan;
	public UISprite sprWoman;
	public UISprite[] selRole;
	public UISprite[] roleLight;
	private int presel;
	private int selgender;
	private bool isClickDone;
	/// <summary>
	/// Job id of the current selection, 2 to 4; the per-job arrays here are indexed by cursel - 2.
	/// </summary>
	private int cursel = 2;
	private int mMaxLength = 18;
	/// <summary>
	/// Starting at -1 keeps Update's countdown idle until Start arms it.
	/// </summary>
	private int nDestoryCounter = -1;

	/// <summary>
	/// Per-job gender, 0 male and 1 female; job1 starts male and the other two start female.
	/// </summary>
	private int[] jobselgender = {0,1,1};

	private TouchScreenKeyboard keyboard;

	private bool bSend;

	void Awake()
	{
		mFont = ObneTra.UIManager.Instance.MyFont;
		
		playerName.font = mFont;
	}

	Dictionary<int,string> mJobDescDict = new Dictionary<int, string>();
	bool bShowPro = true;

	// Use this for initialization
	void Start () 
	{
		mJobDescDict[2] = "战士：\n拥有努曼诺尔血统的人类战士，使用双手巨剑作为武器，体格健壮，攻高血厚。";
		mJobDescDict[3] = "游侠：\n来自北方幽暗密林中的游侠，使用弓箭作为武器，爆发力强，暴击高闪避高。";
		mJobDescDict[4] = "巫师：\n他们来自海外，是中土大陆上最睿智的种族，使用魔杖作为武器，群体攻击力强。";

		// Update decrements this once per frame and fires when it drops below zero, so 40 gives 41
		// frames before loading is flagged done and MobStartGame is destroyed.
		nDestoryCounter = 40;
		
		selgender = 0 ;
		cursel = 2 ;

		sprMan.spriteName = "mansel";
		sprWoman.spriteName = "womanunsel";
		
		jobDescSpr.spriteName = "info1";
		// Matches job1 and its default male gender, so only the first light is shown.
		roleLight[0].enabled = true;
		roleLight[1].enabled = false;
		roleLight[2].enabled = false;
		roleLight[0].spriteName="mansel1";
	}

	public void OnCreateResult(int result)
	{
		// Any reply ends the pending request, so the screen takes input again even after a
		// failure.
		bSend = false;
		switch(result)
		{
		case 1:     //成功
			ObneTra.UIManager.Instance.UICamera.enabled=true;
			ObneTra.UIManager.Instance.CloseUi (name);
			Destroy(gameObject);
			ObneTra.UIManager.Instance.DestroyUI(ObneTra.UIManager.CreateRole_Name);
			// The bundle path is built from this object's name.
			ObneTra.DownloadManager.Instance.UnloadRes("ui/"+name+".unity3D");
			break;
		case 0:     //失败
			ObneTra.MessageBoxManager.Instance.MessageLabel("创建角色失败！");
			break;
		case 2:     //重名错误
			ObneTra.MessageBoxManager.Instance.MessageLabel("名字重复，创建角色失败！");
			break;
		case 3:     //名字非法
			ObneTra.MessageBoxManager.Instance.MessageLabel("名字非法，创建角色失败！");
			break;
		}
		
	}

	private void selMan()
	{
		if(bSend)
		{
			ObneTra.MessageBoxManager.Instance.MessageLabel("创建角色中，请稍候！");
			return;
		}
		
		int idx = cursel - 2;
		// Does nothing when the current job already holds male; otherwise stores male for this job
		// only, so the other jobs keep their choices.
		if(jobselgender[idx] != 0)
		{
			sprMan.spriteName="mansel";
			sprWoman.spriteName="womanunsel";
			jobselgender[idx] = 0;
			selgender = 0;
			selRole[idx].spriteName="man"+(idx+1);
			selRole[idx].MakePixelPerfect();
			roleLight[idx].spriteName="mansel"+(idx+1);
			roleLight[idx].MakePixelPerfect();
		}
	}

	private void selWoman()
	{
		if(bSend)
		{
			ObneTra.MessageBoxManager.Instance.MessageLabel("创建角色中，请稍候！");
			return;
		}
		
		int idx = cursel - 2;
		// Sprite names append idx + 1, so choosing female on job2 (cursel 3, idx 1) gives woman2
		// and womansel2.
		if(jobselgender[idx] != 1)
		{
			sprMan.spriteName="manunsel";
			sprWoman.spriteName="womansel";
			jobselgender[idx] = 1;
			selgender = 1;
			selRole[idx].spriteName="woman"+(idx+1);
			selRole[idx].MakePixelPerfect();
			roleLight[idx].spriteName="womansel"+(idx+1);
			roleLight[idx].MakePixelPerfect();
		}
	}

	private void setGender()
	{
		// Redraws the gender buttons and this job's light from jobselgender without changing it;
		// used after switching job.
		int idx = cursel - 2;
		if(jobselgender[idx] == 0)
		{
			sprMan.spriteName = "mansel";
			sprWoman.spriteName="womanunsel";
			roleLight[idx].spriteName="mansel"+(idx+1);
			roleLight[idx].MakePixelPerfect();
		}
		else
		{
			sprMan.spriteName = "manunsel";
			sprWoman.spriteName="womansel";
			roleLight[idx].spriteName="womansel"+(idx+1);
			roleLight[idx].MakePixelPerfect();
		}
		selgender  = jobselgender[cursel - 2];
	}

	private void setRoleLight()
	{
		foreach(UISprite spr in roleLight)
		{
			spr.enabled = false;
		}
	}

	private void OnGetChildrenMessage(GameObject obj)
	{
		if(bSend)
		{
			ObneTra.MessageBoxManager.Instance.MessageLabel("创建角色中，请稍候！");
			return;
		}

		switch(obj.name)
		{
		case "job1":
			cursel = 2;
			jobDescSpr.spriteName = "info1";
			
			// Each job case shows only its own light, then setGender restores that job's stored
			// gender.
			selgender = jobselgender[cursel-2];
			roleLight[0].enabled = true;
			roleLight[1].enabled = false;
			roleLight[2].enabled = false;
			setGender();
			break;
		case "job2":
			cursel = 3;
			jobDescSpr.spriteName = "info2";
			selgender = jobselgender[cursel-2];
			roleLight[0].enabled = false;
			roleLight[1].enabled = true;
			roleLight[2].enabled = false;
			setGender();
			break;
		case "job3":
			cursel = 4;
			jobDescSpr.spriteName = "info3";
			selgender = jobselgender[cursel-2];
			roleLight[0].enabled = false;
			roleLight[1].enabled = false;
			roleLight[2].enabled = true;
			setGender();
			break;
		case "login":
			OnPressStartBtn();
			break;
		case "random":
			OnRandomName();
			inputName.SetActive(false);
			break;
		case "input":
			inputName.SetActive(false);
			// Any keyboard still open is closed first so only one is tracked, and isClickDone is
			// cleared so Update handles the new result once.
			if(keyboard != null)
			{
				keyboard.active = false;
				keyboard = null;
			}
			keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);  
			isClickDone = false;
			break;
		}
	}
	private void OnPressStartBtn()
	{
		if(playerName.text == string.Empty)
		{
			ObneTra.MessageBoxManager.Instance.MessageLabel("名字不能为空！");
		}
		else
		{
			string name = playerName.text;
			name = name.Trim('\r', '\n');                //j去掉最后一个字符：回车换行
			// Length is checked in UTF-8 bytes against mMaxLength of 18: six CJK characters make
			// 18 bytes and pass, seven make 21 and are rejected.
			byte[] tempArray = System.Text.Encoding.UTF8.GetBytes(name);
			if (tempArray.Length > mMaxLength)             //v判断字符串长度
			{
				ObneTra.MessageBoxManager.Instance.MessageLabel("名字太长了！");
			}
			else
			{
				ObneTra.GameClient.Instance.StartCreateRole(name,(ObneTra.RoleJob)cursel,(byte)selgender);
				// Blocks further selection and submission until OnCreateResult clears it.
				bSend = true;
				if(keyboard != null)
					keyboard.text = "";
			}
		}
	}

	private void OnAniGender(int gender)
	{
	}

	private void OnRandomName()
	{
		playerName.text =ObneTra.NameTable.Instance.randomName();
	}
	
	private void DisplayJobDesc()
	{
	}
	
	void Update()
	{
		if(nDestoryCounter >= 0)
		{
			nDestoryCounter--;
			if(nDestoryCounter < 0)
			{
				ObneTra.DownloadManager.Instance.m_bLoadingGameResOK = true;

				// Runs once, since the counter then stays at -1.
				GameObject obj = GameObject.Find("MobStartGame");

				if(obj != null)
				{
					Destroy(obj);
				}
			}

		}

		if(keyboard != null)
		{
			if(keyboard.done && !isClickDone)
			{
				isClickDone = true;
				keyboard.active = false;
				string tempStr = keyboard.text;
				string text = "";

				// Characters the font cannot resolve, where getUIFontByChar returns null, are
				// dropped before measuring.
				foreach(char c in tempStr)
				{
					int lenInChar = 0;
					UIFont f = mFont.getUIFontByChar(c, out lenInChar);
					if(f == null)
						continue;
					text += c;
				}

				int length = 0;
				int lenInChar2 = 0;
				foreach (char c in text)
				{
					// Counts characters above 128 as 3 bytes and others as 1, keeping as many
					// characters as fit in mMaxLength: 17 ASCII characters and then one CJK
					// character reach 20, so that character is removed and 17 remain, while six
					// CJK characters stop at exactly 18.
					if (c > 128)
					{
						length += 3;
					}
					else
					{
						length++;
					}
					
					++lenInChar2;
					
					if (length > mMaxLength)
					{
						--lenInChar2;
						break;
					}
					
					if (length == mMaxLength)
					{
						break;
					}
				}
				text = text.Substring(0,lenInChar2);

				playerName.text = text;
				keyboard = null;
			}
		}
	}

	private void aniEnd(int type)
	{
	}
}
