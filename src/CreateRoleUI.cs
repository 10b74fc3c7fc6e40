/*
 * Runs the role-creation screen: an IMGUI text field holds the name, and child button clicks
 * routed through OnGetChildrenMessage pick job and gender, roll a random name or submit.
 * Submitting checks the name and hands it to GameClient, and the result comes back into
 * OnCreateResult, which either closes the screen or shows a two-second message box that Update
 * hides. UpdateSprite repaints the job and gender buttons after clicks so the selected pair shows
 * its normal sprite.
 */
using System;
using ObneTra;
using UnityEngine;

public class CreateRoleUI : UiBase
{
    public Vector2 inputBoxPosition;
    public Vector2 inputBoxSize;
    public UISprite[] jobSprites;
    public UISprite[] femaleSprites;
    public UISprite[] maleSprites;
    public UISprite messageBoxBG;
    public UILabel messageBoxText;
    public int inputSize;

    private string mRoleName;
    /// <summary>
    /// Job numbers are 1-based: sprite index i stands for job i+1, and button names such as
    /// femaleBtn2 carry the job digit.
    /// </summary>
    private int mCurJob;
    /// <summary>
    /// 1 means female and 0 male, as set in OnGetChildrenMessage.
    /// </summary>
    private int mCurGender;
    /// <summary>
    /// The same limit caps the text field's character count and, at create time, the UTF-8 byte
    /// length of the name.
    /// </summary>
    private int mMaxLength;
    private float mShowTime;
    private bool mShow;
    private GUIStyle mInputStyle;

    void OnGUI()
    {
        // Drawn on every GUI event; the returned string replaces mRoleName, so changes made
        // elsewhere (dice roll, clearing after create) appear on the next repaint.
        mRoleName = GUI.TextField(new Rect(inputBoxPosition.x, inputBoxPosition.y, inputBoxSize.x, inputBoxSize.y), mRoleName, mMaxLength, mInputStyle);
    }

    void Start()
    {
        mRoleName = string.Empty;

        // The screen starts with job 1 and the female button selected.
        mCurJob = 1;
        mCurGender = 1;
        mMaxLength = 12;

        mShowTime = 0;
        mShow = false;
        messageBoxText.font = UIManager.Instance.MyFont;
        messageBoxText.enabled = false;
        messageBoxBG.enabled = false;

        mInputStyle = new GUIStyle();
        mInputStyle.normal.textColor = Color.white;
        mInputStyle.fontSize = inputSize;

        UpdateSprite();
    }

    /// <summary>
    /// Only the selected job's icon gets the _normal sprite and the rest get _down; a gender button
    /// is normal only when its job is selected and its gender matches, so at most one gender button
    /// across both arrays lights up.
    /// </summary>
    void UpdateSprite()
    {
        for (int i = 0; i < jobSprites.Length; ++i)
        {
            int job = i + 1;
            if (job == mCurJob)
            {
                jobSprites[i].spriteName = "job" + job + "_normal";
            }
            else
            {
                jobSprites[i].spriteName = "job" + job + "_down";
            }
        }

        for (int i = 0; i < femaleSprites.Length; ++i)
        {
            int job = i + 1;
            if (job == mCurJob && mCurGender == 1)
            {
                femaleSprites[i].spriteName = "btn_female_normal";
            }
            else
            {
                femaleSprites[i].spriteName = "btn_female_down";
            }
        }

        for (int i = 0; i < maleSprites.Length; ++i)
        {
            int job = i + 1;
            if (job == mCurJob && mCurGender == 0)
            {
                maleSprites[i].spriteName = "btn_male_normal";
            }
            else
            {
                maleSprites[i].spriteName = "btn_male_down";
            }
        }
    }

    public void Update()
    {
        if (mShow)
        {
            // Counts down the 2 seconds set in ShowMessageBox; the box hides on the first frame
            // the time drops below zero.
            mShowTime -= Time.deltaTime;
            if (mShowTime < 0)
            {
                messageBoxText.enabled = false;
                messageBoxBG.enabled = false;
                mShow = false;
            }
        }
    }

    public void ShowMessageBox(string str)
    {
        mShow = true;
        messageBoxText.enabled = true;
        messageBoxBG.enabled = true;
        // A new message while one is showing replaces the text and restarts the 2-second timer.
        mShowTime = 2;
        messageBoxText.text = str;
    }

    public void OnCreateResult(int result)
    {
        // 1 is success, 0 a general failure, 2 a duplicate name and 3 an illegal name; any other
        // value does nothing.
        switch (result)
        {
            case 1:	
                // On success the UI camera is re-enabled, the window closed and this object
                // destroyed.
                UIManager.Instance.UICamera.enabled = true;
                UIManager.Instance.CloseUi(UIManager.CreateRole_Name);

                GameObject.Destroy (this.gameObject);
                break;
            case 0:	
                ShowMessageBox ("创建角色失败！");
                break;
            case 2:	
                ShowMessageBox ("名字重复，创建角色失败！");
                break;
            case 3:	
                ShowMessageBox ("名字非法，创建角色失败！");
                break;
        }
    }

    private void OnGetChildrenMessage(GameObject obj)
    {
        string objName = obj.name;

        if (objName.StartsWith("femaleBtn"))
        {
            // The job comes from the digits after the prefix, so femaleBtn3 selects job 3 as
            // female; a name with no trailing integer makes Int32.Parse throw.
            int job = System.Int32.Parse(objName.Substring("femaleBtn".Length));
            mCurJob = job;
            mCurGender = 1;	//女
        }
        else if (objName.StartsWith("maleBtn"))
        {
            int job = System.Int32.Parse(objName.Substring("maleBtn".Length));
            mCurJob = job;
            mCurGender = 0;	//男
        }
        else if (objName == "diceBtn")
        {
            mRoleName = NameTable.Instance.randomName();
            Global.DebugLog(mRoleName);
        }
        else if (objName == "createBtn")
        {
            if (mRoleName == string.Empty)
            {
                // An empty name is rejected with a message box and nothing is sent.
                ShowMessageBox ("名字不能为空！");
            }
            else
            {
                // 去掉回车
                char[] trimChar = { '\r', '\n' };
                mRoleName = mRoleName.Trim(trimChar);

                // Length is checked in UTF-8 bytes, not characters: with a limit of 12, four
                // Chinese characters (3 bytes each) fit and a fifth does not.
                byte[] bt = System.Text.Encoding.UTF8.GetBytes(mRoleName);
                if (bt.Length > mMaxLength)
                {
                    ShowMessageBox("名字太长了！");
                    return;
                }
                GameClient.Instance.StartCreateRole(mRoleName, (RoleJob)mCurJob, (byte)mCurGender);
                // The name is cleared right after sending; the server's answer arrives later
                // through OnCreateResult.
                mRoleName = string.Empty;
            }
        }

        // Runs after every handled click except the too-long case, which returns early, so the
        // sprites follow mCurJob and mCurGender.
        UpdateSprite();
    }
}
