/*
 * Shows a paged role creation screen in which MobUIDrag scrolls three job pages, each holding a
 * male and a female sprite. Page index 0 to 2 maps to job id 2 to 4 for the label and description.
 * Tapping a sprite, through OnSelectRole, sets mCurSelJob and mCurSelGender and brings that sprite
 * forward. The name comes from the random name table or the touch keyboard, cut to an 18-byte
 * budget, and enterBtn submits job, gender and name to the game client; OnCreateResult closes the
 * screen on success or shows a message otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MobCreateUI : UiBase
{
    public GameObject mRoles;
	public UILabel mPlayerName;
	public UISprite mMale1;
	public UISprite mFemale1;
	public UISprite mMale2;
	public UISprite mFemale2;
	public UISprite mMale3;
	public UISprite mFemale3;
	public UILabel mJobLabel;
	public UILabel mJobDesc;
	public UILabel mXingming;
	public UISprite mNextBtn;
	public UISprite mPreBtn;
	private MobUIDrag mDragScript;
	public GUIStyle mStyle;
    private TouchScreenKeyboard keyboard;
    private string mRoleName = string.Empty;
    public Vector2 inputBoxPosition = new Vector2(549, 541);
    public Vector2 inputBoxSize = new Vector2(180, 40);
	private int mCurSelPage = 0;        //0显示战士，1显示游侠，2魔法师
	int mCurSelGender;
    int mCurSelJob;
	int mMaxLength = 18;
	Dictionary<int,string> mJobLabelDict = new Dictionary<int, string>();
	Dictionary<string,string> mJobDescDict = new Dictionary<string, string>();

    void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
		mJobLabel.font = mFont;
		mJobDesc.font = mFont;

		// DisplayUI, IsPress, OnChangeFunc and the page buttons all rely on this child drag
		// script.
		mDragScript = gameObject.GetComponentInChildren<MobUIDrag>();

		mJobLabelDict[2] = "战士";
		mJobLabelDict[3] = "游侠";
		mJobLabelDict[4] = "巫师";

		mJobDescDict["战士"] = "无金不破，金属性近程物理职业，任何战斗中无往而不利的杀器，拥有高攻击和不俗的闪避能力。";
		mJobDescDict["游侠"] = "黑夜的代言人，冰属性远程物理职业，执迷于暗器之道，爆发力强，善于攻击敌人后方。";
		mJobDescDict["巫师"] = "火神祝融的后人，火属性远程法系职业，擅长各种火系仙术，法术伤害能力令人惊叹。";
    }

    // Use this for initialization
    void Start()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        mXingming.font = mFont;
		mXingming.text = "名称";
		// The screen opens with a random name, so a submit works without typing.
		mRoleName = ObneTra.NameTable.Instance.randomName();
		mPlayerName.font = mFont;
		mPlayerName.text = mRoleName;
        mStyle = new GUIStyle();
        mStyle.normal.textColor = Color.black;
        mStyle.fontSize = 18;

		// Defaults to female on job 3, the same pair that DisplayUI brings forward.
		mCurSelGender = 1;
		mCurSelJob = 3;
		mCurSelPage =1;
	}

	public override void OpenWindow() {
		base.OpenWindow();
		DisplayUI();
	}
	
	private void DisplayUI() {
		
		int prefabLen = 750;
		// Configures the drag script with three pages of length 750 and a left position two pages
		// over, at -1500.
		mDragScript.mPageNum = 3;
		mDragScript.mCurPageNumber = 2;
		mDragScript.mPageLength = prefabLen;
		mDragScript.mLeftPosx = -2 * prefabLen;
		mDragScript.SetRolePosition(1);
        
		// Every female sprite is put in front (z -2, depth 3, white) and every male sprite behind
		// (z -1, depth 2, gray), matching the female default.
		UISprite[] sprs = mRoles.GetComponentsInChildren<UISprite>();
		foreach(UISprite spr in sprs)
		{
			if (spr.name == "female")
			{
				spr.depth = 3;
				spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, spr.transform.localPosition.y, -2f);
                spr.color = Color.white;
			}
			else if (spr.name == "male")
			{
				spr.depth = 2;
				spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, spr.transform.localPosition.y, -1f);
                spr.color = Color.gray;
			}
		}
		DisplayJobDesc();
	}

    void IsPress(bool isPress)
    {
        // Relays the press state from MobCreateSelRole to the drag script.
        mDragScript.gameObject.SendMessage("IsPress", isPress);
    }

    void ChangeSelectPosZ(UISprite forward, UISprite behind)
    {
        // The front sprite is marked by both z and depth, and the rear one is tinted gray.
        forward.transform.localPosition = new Vector3(forward.transform.localPosition.x, forward.transform.localPosition.y, -2f);
        forward.color = Color.white;
        forward.depth = 3;
        behind.transform.localPosition = new Vector3(behind.transform.localPosition.x, behind.transform.localPosition.y, -1f);
        behind.color = Color.gray;
        behind.depth = 2;
    }
    

    void OnChangeFunc(GameObject obj)
    {
		// Redraws the description only when the drag script's page differs from the one shown.
		if(mDragScript.mCurPageNumber != mCurSelPage)
		{
			mCurSelPage = mDragScript.mCurPageNumber ;
			DisplayJobDesc();
		}
    }
    public void OnCreateResult(int result)
    {
        switch (result)
        {
            case 1:     //成功
				ObneTra.UIManager.Instance.UICamera.enabled=true;
				// On success the screen is closed and destroyed by its registered name before this
				// object is destroyed.
				ObneTra.UIManager.Instance.CloseUi (ObneTra.UIManager.CreateRole_Name);
				ObneTra.UIManager.Instance.DestroyUI(ObneTra.UIManager.CreateRole_Name);
                Destroy(gameObject);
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
	private void OnSelectRole(GameObject obj)
	{
		if(obj == null)
		{
			return;
		}
		// The job comes from the tapped sprite's parent name and the gender from its own name, and
		// any name other than male counts as female. A parent outside job1 to job3 changes
		// nothing.
		if(obj.transform.parent.name == "job1")
		{
            mCurSelJob = 2;
            if (obj.name == "male")
            {
                mCurSelGender = 0;
                ChangeSelectPosZ(mMale1, mFemale1);
            }
            else
            {
                mCurSelGender = 1;
                ChangeSelectPosZ(mFemale1, mMale1);
            }
		}
        else if (obj.transform.parent.name == "job2")
        {
            mCurSelJob = 3;
            if (obj.name == "male")
            {
                mCurSelGender = 0;
                ChangeSelectPosZ(mMale2, mFemale2);
            }
            else
            {
                mCurSelGender = 1;
                ChangeSelectPosZ(mFemale2, mMale2);
            }
        }
        else if (obj.transform.parent.name == "job3")
        {
            mCurSelJob = 4;
            if (obj.name == "male")
            {
                mCurSelGender = 0;
                ChangeSelectPosZ(mMale3, mFemale3);
            }
            else
            {
                mCurSelGender = 1;
                ChangeSelectPosZ(mFemale3, mMale3);
            }
        }
	}
    private void OnPressStartBtn()
    {
        // The stored name is cleared after each submit, so pressing enter again warns about an
        // empty name until a new one is set.
        if (mRoleName == string.Empty)
        {
    		ObneTra.MessageBoxManager.Instance.MessageLabel("名字不能为空！");
        }
        else
        {
            mRoleName = mRoleName.Trim('\r', '\n');                //j去掉最后一个字符：回车换行
            // Rejects names over 18 UTF-8 bytes; seven CJK characters make 21.
            byte[] tempArray = System.Text.Encoding.UTF8.GetBytes(mRoleName);
            if (tempArray.Length > mMaxLength)             //v判断字符串长度
            {
                ObneTra.MessageBoxManager.Instance.MessageLabel("名字太长了！");
            }
            else
            {
                ObneTra.GameClient.Instance.StartCreateRole(mRoleName, (ObneTra.RoleJob)mCurSelJob,(byte)mCurSelGender);
                mRoleName = string.Empty;
            }
        }
    }

    private void OnRandomName()
    {
        mRoleName = ObneTra.NameTable.Instance.randomName();
        mPlayerName.text = mRoleName;
    }

    private void DisplayJobDesc()
    {
		// Page 1 gives key 3, whose label then keys the description; a page outside 0 to 2 makes
		// the dictionary indexer throw KeyNotFoundException.
		string jobName = mJobLabelDict[mCurSelPage + 2];
		string jobDesc = mJobDescDict[jobName];
		mJobLabel.text = jobName;
		mJobDesc.text = jobDesc;
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
        {
            return;
        }
		if(childObj.name == "enterBtn")
		{
			OnPressStartBtn();
		}
		else if(childObj.name == "randomBtn")
		{
			OnRandomName();
		}
		else if(childObj.name == "nextBtn")
		{
			mDragScript.OnClickChangePage(true);
		}
		else if(childObj.name == "preBtn")
		{
			mDragScript.OnClickChangePage(false);
		}
		else if(childObj.name =="textfield")
		{
            // Closes any open keyboard first, so Update tracks only the new one.
            if (keyboard != null)
            {
                keyboard.active = false;
                keyboard = null;
            }
            keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
		}

    }

    void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.done)
            {
                keyboard.active = false;
                mRoleName = keyboard.text;

                int length = 0;
                int lenInChar = 0;
                // Uses the same budget as the submit check, counting characters above 128 as 3
                // bytes: six CJK characters stop at exactly 18, while 17 ASCII characters plus one
                // CJK character reach 20, so that last character is dropped and 17 remain.
                foreach (char c in mRoleName)
                {
                    if (c > 128)
                    {
                        length += 3;
                    }
                    else
                    {
                        length++;
                    }

                    ++lenInChar;

                    if (length > mMaxLength)
                    {
                        --lenInChar;
                        break;
                    }

                    if (length == mMaxLength)
                    {
                        break;
                    }
                }
                mRoleName = mRoleName.Substring(0, lenInChar);

                mPlayerName.text = mRoleName;
                // Clearing the keyboard stops polling until textfield opens another one.
                keyboard = null;
            }
        }

    }
}
