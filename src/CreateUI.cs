/*
 * Drives a character-creation screen that lets the player pick a job and gender from portrait
 * objects, type or randomize a role name, and submit it. Awake sets the defaults and builds a
 * job-by-gender table of portraits. OnGetPressMessage uses that table to move the highlight, and
 * it records the chosen job and gender. OnGUI draws the name box each frame and trims the name to
 * a length budget. OnPressStartBtn checks the name and passes it to GameClient. OnCreateResult
 * then either closes the screen or shows an error label, which the name box hides again when it is
 * focused.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class CreateUI : UiBase
{
    public GameObject mFighter;
    public GameObject mFighterMale;
    public GameObject mFightFemale;
    public GameObject mFencer;
    public GameObject mFencerMale;
    public GameObject mFencerFemale;
    public GameObject mHackbuteer;
    public GameObject mHackbuteerMale;
    public GameObject mHackbutterFemale;
    public UISprite mLimitSpr;
    public UILabel mErrorMsg;
    private int mCurJob;
    private int mCurGender;
    /// <summary>
    /// Name budget of 18: OnGUI treats it as a weighted character count, and OnPressStartBtn
    /// compares it against the UTF-8 byte length.
    /// </summary>
    private int mMaxLength;
    private GUIStyle mInputStyle;

    public Vector2 inputBoxPosition = new Vector2(549f, 541f);
    public Vector2 inputBoxSize = new Vector2(150f, 25f);

    /// <summary>
    /// Rows follow Awake's order of fighter, fencer and hackbuteer, with male at index 0 and female
    /// at index 1. OnGetPressMessage indexes rows by mJobId minus RoleJob.Fighter, so job ids must
    /// be consecutive in that same order.
    /// </summary>
    private List<List<GameObject>> mList = new List<List<GameObject>>();
    /// <summary>
    /// Portrait currently shown as selected; it is null until the first click.
    /// </summary>
    public GameObject mSel0;
    /// <summary>
    /// Other-gender partner of mSel0 in the same job; it is null until the first click.
    /// </summary>
    public GameObject mSel1;
    private string mRoleName = string.Empty;

    
    void Awake()
    {
        // The 2D layout moves the name box to a different screen position.
        if (!GameClient.Instance.isGame3D)
        {
            inputBoxPosition = new Vector2(534f, 508f);
        }

        mRoleName = string.Empty;
        // These defaults are submitted if the player never clicks a portrait.
        mCurJob = (int)RoleJob.HackButeer;
        mCurGender = (int)RoleGender.Female;
        mMaxLength = 18;
        mInputStyle = new GUIStyle();
        mInputStyle.normal.textColor = Color.white;
        mInputStyle.fontSize = 18;
        this.mErrorMsg.font = UIManager.Instance.MyFont;
        this.mErrorMsg.enabled = false;
        List<GameObject> fighterList = new List<GameObject>();
        fighterList.Add(mFighterMale);
        fighterList.Add(mFightFemale);

        List<GameObject> fencerList = new List<GameObject>();
        fencerList.Add(mFencerMale);
        fencerList.Add(mFencerFemale);

        List<GameObject> hackbuteerList = new List<GameObject>();
        hackbuteerList.Add(mHackbuteerMale);
        hackbuteerList.Add(mHackbutterFemale);

        mList.Add(fighterList);
        mList.Add(fencerList);
        mList.Add(hackbuteerList);
	}

    void OnGUI()
    {
        // Naming the next control lets the focus check below hide a stale error as soon as the
        // text field is focused.
        GUI.SetNextControlName("chat");
        if (GUI.GetNameOfFocusedControl() == "chat")
        {
            this.mErrorMsg.enabled = false;
        }
        
        mRoleName = GUI.TextField(new Rect(inputBoxPosition.x, inputBoxPosition.y, inputBoxSize.x, inputBoxSize.y),
                mRoleName, mMaxLength, mInputStyle);

        // Counts non-ASCII characters as 3 and others as 1, then cuts the name at the last
        // character that fits in mMaxLength. With six CJK characters, the count reaches 18 and
        // stops with charNum 6. With 17 ASCII letters followed by one CJK character, the count
        // reaches 20, so the CJK character is dropped and 17 characters remain.
        int length = 0;
        int charNum = 0;
        foreach (char c in mRoleName)
        {
            if (c > 128)
            {
                length += 3;
            }
            else
            {
                length += 1;
            }
            charNum += 1;

            if (length > mMaxLength)
            {
                charNum -= 1;
                break;
            }
            else if (length == mMaxLength)
            {
                break;
            }
        }

        mRoleName = mRoleName.Substring(0, charNum);
    }

    void OnPressRandomBtn(GameObject obj)
    {
        // The random name is not length-checked here; the next OnGUI pass trims it to the budget.
        mRoleName = NameTable.Instance.randomName();
    }

    public void ShowMessageBox(string str)
    {
        this.mErrorMsg.text = str;
        this.mErrorMsg.enabled = true;
    }

	void OnPressStartBtn(GameObject obj)
    {
        // The emptiness check runs before line breaks are trimmed.
        if (mRoleName == string.Empty)
        {
            ShowMessageBox("名字不能为空！");
            return;
        }

        char[] filterChar = new char[] { '\r', '\n'};
        mRoleName = mRoleName.Trim(filterChar);

        // Measuring exact UTF-8 bytes also catches two-byte characters, which OnGUI counts as only
        // 1.
        byte[] myByte = System.Text.Encoding.UTF8.GetBytes(mRoleName);
        if (myByte.Length > mMaxLength)
        {
            ShowMessageBox("名字太长了！");
            return;
        }
        
        GameClient.Instance.StartCreateRole(mRoleName, (RoleJob)mCurJob, (byte)mCurGender);
        // The name is cleared after the request is sent; the server reply arrives later through
        // OnCreateResult.
        mRoleName = string.Empty;
    }
    
    public void OnCreateResult(int result)
    {
        switch (result)
        { 
            // Success re-enables the UI camera, closes the screen and destroys it. Codes 0, 2 and
            // 3 each show a different failure message, and any other code is ignored.
            case 1:
                {
                    UIManager.Instance.UICamera.enabled = true;
                    UIManager.Instance.CloseUi("CreateUI");
                    Destroy(this.gameObject);
                    break;
                }            
            case 0:
                {
                    ShowMessageBox("创建角色失败！");
                    break;
                }
            case 2:
                {
                    ShowMessageBox("名字重复，创建角色失败！");                    
                    break;
                }
            case 3:
                {
                    ShowMessageBox("名字非法，创建角色失败！");                    
                    break;
                }
            
        }       
    }
    
    void OnGetPressMessage(GameObject childObj)
    {
        ClickCreate tempChild = childObj.GetComponent<ClickCreate>();
        // Clicking the portrait that is already selected does nothing.
        if (tempChild.mSelGroupState == (int)ClickCreate.eSelectState.iSelected && tempChild.mSelState == (int)ClickCreate.eSelectState.iSelected)
        {
            return;
        }

        // selObj1 is the clicked portrait and selObj0 is its other-gender partner. A male click
        // picks index 1 as the partner; any other gender picks index 0.
        List<GameObject> tempList = mList[tempChild.mJobId - (int)RoleJob.Fighter];
        GameObject selObj1 = tempList[tempChild.mGenderId];
        GameObject selObj0 = null;
        if (tempChild.mGenderId == (int)RoleGender.Male)
        {
            selObj0 = tempList[1];
        }
        else
        {
            selObj0 = tempList[0];
        }
        
        ClickCreate tempChild1 = selObj0.GetComponent<ClickCreate>();

        
        // Resets the previous selection's sprites. If the click moved to a different job, the
        // previous job's parent also plays the shrink animation.
        if (null != mSel0)
        {
            UISprite[] spr = mSel0.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in spr)
            {
                if (sp.name == "bg")
                {
                    sp.spriteName = "characterBG";
                    sp.MakePixelPerfect();
                }
                if (sp.name == "pic")
                {
                    sp.spriteName = mSel0.GetComponent<ClickCreate>().mGenderId.ToString();
                    sp.MakePixelPerfect();
                }
            }
            
            if (mSel0 != selObj1 && mSel0 != selObj0)
            {
                mSel0.transform.parent.GetComponent<Animation>().Play("ScaledRole");
            }
            mSel0.GetComponent<ClickCreate>().mSelGroupState = (int)ClickCreate.eSelectState.iUnSelect;
        }

        mSel0 = selObj1;
        // Only a job group that was not already selected plays the enlarge animation, so switching
        // gender within a job does not replay it.
        if (tempChild.mSelGroupState != (int)ClickCreate.eSelectState.iSelected)
        {
            mSel0.transform.parent.GetComponent<Animation>().Play("ScaleOrgRole");
        }

        if (null != mSel1)
        {
            UISprite[] spr = mSel1.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in spr)
            {
                if (sp.name == "bg")
                {
                    sp.spriteName = "characterBG";
                    sp.MakePixelPerfect();
                }
                else if (sp.name == "pic")
                {
                    sp.spriteName = mSel1.GetComponent<ClickCreate>().mGenderId.ToString();
                    sp.MakePixelPerfect();
                }
            }

            mSel1.GetComponent<ClickCreate>().mSelGroupState = (int)ClickCreate.eSelectState.iUnSelect;
        }
        mSel1 = selObj0;
        // The partner gets the plain background. Depths 1 and 2 keep it beneath the selected
        // portrait, which uses depths 3 and 4.
        UISprite[] userSpr = selObj0.GetComponentsInChildren<UISprite>();
        foreach (UISprite sp in userSpr)
        {
            if (sp.name == "bg")
            {
                sp.spriteName = "characterBG";
                sp.depth = 1;
                sp.MakePixelPerfect();
            }
            else if (sp.name == "pic")
            {
                sp.spriteName = tempChild1.mGenderId.ToString();
                sp.depth = 2;
                sp.MakePixelPerfect();
            }
        }

        UISprite[] sel = selObj1.GetComponentsInChildren<UISprite>();
        foreach (UISprite sp in sel)
        {
            if (sp.name == "bg")
            {
                sp.spriteName = "characterSelBG";
                sp.depth = 3;
                sp.MakePixelPerfect();
            }
            else if (sp.name == "pic")
            {
                // The selected picture name is the gender id followed by the job index, so gender
                // 1 with the third job gives "12".
                sp.spriteName = (tempChild.mGenderId.ToString() + (tempChild.mJobId - (int)RoleJob.Fighter).ToString());
                sp.depth = 4;
                sp.MakePixelPerfect();
            }
        }
        // Only a portrait that was not selected swaps the select and unselect animations with its
        // partner.
        if (tempChild.mSelState == (int)ClickCreate.eSelectState.iUnSelect)
        {
            Animation tempAnimation = selObj1.GetComponent<Animation>();
            tempAnimation.Play("SelRole");
            Animation tempAnimation1 = selObj0.GetComponent<Animation>();
            tempAnimation1.Play("UnSelRole");
        }

        tempChild.mSelGroupState = (int)ClickCreate.eSelectState.iSelected;
        tempChild1.mSelGroupState = (int)ClickCreate.eSelectState.iSelected;

        tempChild.mSelState = (int)ClickCreate.eSelectState.iSelected;
        tempChild1.mSelState = (int)ClickCreate.eSelectState.iUnSelect;
        // These values are what OnPressStartBtn sends to StartCreateRole.
        mCurJob = tempChild.mJobId;
        mCurGender = tempChild.mGenderId;
        
    }
}
