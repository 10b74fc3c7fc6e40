/*
 * Runs a dialogue screen that types out the lines of one dialogue entry from the dialogue table,
 * one character per frame, and ends the scene after the last line has been read. OpenWindow hides
 * the other UI and takes any pending dialogue id from the UI manager. SetWordsId checks and stores
 * the id, Update grows the label text, and OnGetChildrenMessage handles clicks. After the last
 * line, the click handler triggers the dungeon action, closes this window and restores the hidden
 * UI. SetTexture fetches portrait textures and OnTextureDownLoaded places them; it checks a
 * "wordsId|line" key so that late results for another line are dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObneTra;

public class InitScreenUi : UiBase
{
    /// <summary>
    /// Index of the current line within the entry's list.
    /// </summary>
    int mCursay = 0;

    public UIClickButton mCtrlNext;
    public UISprite mCtrlBground;
    public UISprite mHeadBg;
    public UITexture mCtrlIcon;
    public UILabel mCtrlWords;

    /// <summary>
    /// Id of the dialogue entry being shown. -1 means none, and Update then does nothing.
    /// </summary>
    int mWordsId = -1;

    /// <summary>
    /// Fallback material for the portrait, built in Start. It is used when the texture widget has
    /// no material of its own.
    /// </summary>
    Material mIconMat= null;

    void Awake()
    {
        mCtrlWords.font = ObneTra.UIManager.Instance.MyFont;
        return;
    }

    // Use this for initialization
    void Start()
    {
        string mShaderStr = "Shader \"Unlit/Transparent Colored/\"{Properties{    _MainTex (\"Base (RGB), Alpha (A)\", 2D) = \"white\" {}}SubShader{    LOD 100    Tags    {        \"Queue\" = \"Transparent\"        \"IgnoreProjector\" = \"True\"        \"RenderType\" = \"Transparent\"    }                Pass    {        Cull Off        Lighting Off        ZWrite Off        Fog { Mode Off }        Offset -1, -1        ColorMask RGB        AlphaTest Greater .01        Blend SrcAlpha OneMinusSrcAlpha        ColorMaterial AmbientAndDiffuse            SetTexture [_MainTex]        {            Combine Texture * Primary        }    }}}";
        mIconMat = new Material(mShaderStr);
        return;
    }

    public bool SetWordsId(int WordsId)
    {
        // Asking for the entry already shown returns false and keeps the current line and text.
        if (WordsId == mWordsId)
        {
            return false;
        }
        // The id is cleared before the lookup, so a missing or empty entry leaves no dialogue
        // active rather than the previous one.
        mWordsId = -1;
        mCursay = 0;
        // The entry must exist and hold at least one line, because Update and the click handler
        // index its list by mCursay.
        if (ObneTra.JuqingTable.Instance.mSay.ContainsKey(WordsId) == false || ObneTra.JuqingTable.Instance.mSay[WordsId].Count == 0)
        {
            ObneTra.Global.DebugLogWarning("没有配置" + WordsId.ToString() + "对应的剧情对白");
            return false;
        }

        mWordsId = WordsId;
        SwitchDisplay();
        return true;
    }

    public override void OpenWindow()
    {
        // Other windows are hidden here and shown again by UnHideAllOpenUi once the last line is
        // dismissed.
        ObneTra.UIManager.Instance.HideAllOpenedUi();
        base.OpenWindow();
        // A pending id is taken only when no dialogue is set, and it is reset to -1 so it is used
        // once.
        if (ObneTra.UIManager.Instance.WantScreenWordsId != -1 && mWordsId == -1)
        {
            SetWordsId(ObneTra.UIManager.Instance.WantScreenWordsId);
            ObneTra.UIManager.Instance.WantScreenWordsId = -1;
        }
        mCursay = -1;
        SwitchDisplay();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Clearing the id lets the next OpenWindow accept a new pending id.
        mWordsId = -1;
    }

    private void OnTextureDownLoaded(string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
    {
        if (visible == false)
        {
            return;
        }
        // The key has the form "wordsId|line", for example "5|2", as built in SetTexture. A result
        // for another entry or line is dropped.
        string[] sinfo = name.Split('|');
        if (sinfo[0] != mWordsId.ToString())
        {
            return;
        }
        if (sinfo[1] != mCursay.ToString())
        {
            return;
        }

        Texture mPrefabTexture = obj as Texture;

        mCtrlIcon.transform.localScale = new Vector3(mPrefabTexture.width, mPrefabTexture.height, mCtrlIcon.transform.localScale.z);

        Material mNewMat = mCtrlIcon.GetComponent<UITexture>().material;
        // If the widget has no material, the shared fallback is used and tinted white so the
        // texture shows unchanged.
        if (mNewMat == null)
        {
            mNewMat = mIconMat;
            mNewMat.color = Color.white;
        }
        mCtrlIcon.gameObject.active = true;
        mHeadBg.gameObject.active = true;
        mNewMat.SetTexture("_MainTex", mPrefabTexture);
        mCtrlIcon.GetComponent<UITexture>().material = mNewMat;

        // The icon takes the head frame's size, minus 52 units in height.
        mCtrlIcon.transform.localScale = new Vector3(mHeadBg.transform.localScale.x, mHeadBg.transform.localScale.y - 52, mCtrlIcon.transform.localScale.z);

        // Speakers alternate sides. Even lines put the frame left of the background, and odd lines
        // put it right with the icon mirrored. With a 600-wide background and a 100-wide frame, x
        // is -350 or +350.
        if (mCursay % 2 == 0)
        {
            mHeadBg.transform.localPosition = new Vector3(-(mCtrlBground.transform.localScale.x + mHeadBg.transform.localScale.x) / 2, mHeadBg.transform.position.y, mHeadBg.transform.position.z);
            mCtrlIcon.uRevert = false;
        }
        else
        {
            mHeadBg.transform.localPosition = new Vector3((mCtrlBground.transform.localScale.x + mHeadBg.transform.localScale.x) / 2, mHeadBg.transform.position.y, mHeadBg.transform.position.z);
            mCtrlIcon.uRevert = true;
        }
        mCtrlIcon.transform.localPosition = mHeadBg.transform.localPosition;
        return;
    }

    private void SetTexture(string texturepath)
    {
        // Both widgets stay hidden until a texture arrives, and an empty path leaves them hidden.
        mHeadBg.gameObject.active = false;
        mCtrlIcon.gameObject.active = false;


        if (texturepath.Length == 0)
        {
            return;
        }
        // A locally cached texture is applied at once through the same callback with the same key.
        // Otherwise it is downloaded from the resource host under that key.
        Object go = DownloadManager.Instance.GetLocalResource(texturepath);
        if (go != null)
        {
            OnTextureDownLoaded(mWordsId.ToString() + "|" + mCursay.ToString(), go, eDownloadResType.T_Texture, 0);
            return;
        }

        sDownloadInfo info = new sDownloadInfo();
        info.name = mWordsId.ToString() + "|" + mCursay.ToString();
        info.type = eDownloadResType.T_Texture;
        info.callback = OnTextureDownLoaded;
        info.path = UnityNetWork.Instance.ResIPAddress + texturepath;

        DownLoadConfig.LoadDelayedRes(info);
        return;
    }

    private void SwitchDisplay()
    {
        return;
    }

    private void Update()
    {
        if (mWordsId == -1)
        {
            return;
        }

        List<JuqingInfo> mList = ObneTra.JuqingTable.Instance.mSay[mWordsId];

        // Typewriter step: each frame adds one more character. With the words "Hello" and "He"
        // shown, the label becomes "Hel". Once the whole line is shown, the next button is made
        // visible.
        int len = mCtrlWords.text.Length;
        if (mList[mCursay].words.Length == 0)
        {
            SwitchDisplay();
        }

        if (len < mList[mCursay].words.Length)
        {
            len++;
            mCtrlWords.text = mList[mCursay].words.Substring(0, len);
        }
        else
        {
            mCtrlNext.mSprite.visibleFlag = 1;
        }
    }
     void OnGetChildrenMessage(GameObject obj)
     {
         List<JuqingInfo> mList = ObneTra.JuqingTable.Instance.mSay[mWordsId];
         int len =mCtrlWords.text.Length;
         if (len < mList[mCursay].words.Length)
        {
            len = mList[mCursay].words.Length;
        }
        else
        {
             // When the line is fully shown and it is the last in the list, the scene ends.
             if (mCursay >= mList.Count - 1)
             {
                 ObneTra.GameClient.Instance.MyDungeon.ApplyDungeonAction();
                 ObneTra.UIManager.Instance.CloseUi(name);
                 ObneTra.UIManager.Instance.UnHideAllOpenUi();
                 return;
             }
             SwitchDisplay();
         }
     }
   
}
