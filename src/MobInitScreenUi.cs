/*
 * Plays a scripted dialogue sequence as a full-screen window, taking one conversation from
 * JuqingTable.Instance.mSay by id and stepping through its lines. OpenWindow or SetWordsId selects
 * the conversation, SwitchDisplay moves to the next line and sets up the speaker portrait, and
 * Update reveals the text one character per frame except on Android, where the whole line appears
 * at once. Clicks arrive in OnGetChildrenMessage, which either finishes the current line, moves to
 * the next, or closes the window. Closing applies the dungeon action and unhides the windows
 * hidden on open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObneTra;

public class MobInitScreenUi : UiBase {
    public MobUIClickButton mCtrlNext;
    public UISprite mCtrlBground;
    public UISprite mHeadBg;
    public GameObject mCtrlIcon;
    public UILabel mCtrlWords;
    public UILabel mNoticeContinue;
    /// <summary>
    /// Number of characters of the current line already copied into mCtrlWords; once it reaches the
    /// line's length, the continue prompt appears.
    /// </summary>
    private int mWordsIndex;
    /// <summary>
    /// Index of the line being shown in the conversation; -1 means none yet, so the first
    /// SwitchDisplay moves it to 0.
    /// </summary>
    private int mCursay = -1;
    /// <summary>
    /// Id of the active conversation, or -1 when none is loaded; Update, SwitchDisplay and
    /// reopening all check for -1.
    /// </summary>
    private int mWordsId = -1;

    void Awake() {
        mFont = ObneTra.UIManager.Instance.MyFont;
        mCtrlWords.font = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels) {
            label.font = mFont;
        }
    }

    private void Start() {
        if (Global.IsAndroid) {
            mCtrlWords.transform.localPosition -= Vector3.forward * 200f;
            mNoticeContinue.transform.localPosition -= Vector3.forward * 100f;
        }
    }

    /// <summary>
    /// Returns false without resetting anything if this id is already active. For an id that is
    /// missing or has no lines, it logs a warning and leaves mWordsId at -1, so nothing is
    /// displayed.
    /// </summary>
    public bool SetWordsId(int WordsId) {
        if (WordsId == mWordsId) {
            return false;
        }
        mWordsId = -1;
        mCursay = -1;

        if (!JuqingTable.Instance.mSay.ContainsKey(WordsId) || JuqingTable.Instance.mSay[WordsId].Count == 0) {
            Global.DebugLogWarning("没有配置" + WordsId + "对应的剧情对白");
            return false;
        }
        mWordsIndex = 0;
        mWordsId = WordsId;

        SwitchDisplay();
        return true;
    }

    public override void OpenWindow() {
        UIManager.Instance.HideAllOpenedUi();
        mCursay = -1;
        // A conversation requested through UIManager is loaded only when none is active; the
        // request is cleared so it is not replayed on the next open.
        if (UIManager.Instance.WantScreenWordsId != -1 && mWordsId == -1) {
            SetWordsId(UIManager.Instance.WantScreenWordsId);
            UIManager.Instance.WantScreenWordsId = -1;
        } else {
            SwitchDisplay();
        }
        base.OpenWindow();
    }

    public override void CloseWindow() {
        base.CloseWindow();
        mWordsId = -1;
    }

    private void SwitchDisplay() {
        if (mWordsId == -1) {
            return;
        }
        mHeadBg.gameObject.active = false;

        List<JuqingInfo> sayList = JuqingTable.Instance.mSay[mWordsId];
        // If the last line has already been shown, this goes to the click handler with no sender.
        // Since that line is fully typed, the handler closes the window.
        if (mCursay >= sayList.Count - 1) {
            OnGetChildrenMessage(null);
            return;
        }

        mCursay++;
        if (sayList[mCursay].words.Length == 0) {
            SwitchDisplay();
        }

        mNoticeContinue.enabled = false;
        mCtrlNext.mSprite.visibleFlag = 0;
        mCtrlWords.text = string.Empty;
        mWordsIndex = 0;
        DungeonIcon dicon = null;
        dicon = mCtrlIcon.GetComponent<DungeonIcon>();
        dicon.mUnLoadAssertWhenDisable = true;
        mCtrlIcon.gameObject.active = false;
        if (dicon.icon != null) {
            dicon.icon.atlas = null;
            dicon.icon.spriteName = string.Empty;
        }

        // Head lines show a portrait. A line with bRight false places it at the left edge, and one
        // with bRight true places it at the right edge, flipped with x scale -1. For example, with
        // screenWidth 960 and icon scale.x 200, x is -380 on the left and 380 on the right.
        if (sayList[mCursay].mType == wordsDisplayType.Head) {
            mCtrlIcon.gameObject.active = true;
            if (!sayList[mCursay].bRight) {
                int lid = 0;
                int.TryParse(sayList[mCursay].targetnpcid, out lid);
                
                dicon.DungeonID = lid;
                mCtrlIcon.transform.parent.parent.localPosition =
                    new Vector3((-Global.screenWidth + mCtrlIcon.transform.localScale.x) / 2f, 0f, mCtrlIcon.transform.parent.parent.localPosition.z);
                mCtrlIcon.transform.parent.transform.localScale = new Vector3(1f, 1f, mCtrlIcon.transform.parent.transform.localScale.z);
                // An unparsable or zero npc id on the left shows the player's own half-body
                // portrait instead of an npc.
                if (lid == 0) {
                    dicon.DungeonID = -1;
                    dicon.TableType = DungeonIcon.enTableType.ett_myhalfbody;
                } else {
                    dicon.TableType = DungeonIcon.enTableType.ett_talknpc;
                }
            } else {
                int lid = 0;
                int.TryParse(sayList[mCursay].targetnpcid, out lid);
                if (lid == 0) {
                    lid = -1;
                }
                dicon.DungeonID = lid;
                dicon.TableType = DungeonIcon.enTableType.ett_talknpc;
                mCtrlIcon.transform.parent.parent.localPosition =
                    new Vector3((Global.screenWidth - mCtrlIcon.transform.localScale.x) / 2f, 0f, mCtrlIcon.transform.parent.parent.localPosition.z);
                mCtrlIcon.transform.parent.transform.localScale = new Vector3(-1f, 1f, mCtrlIcon.transform.parent.transform.localScale.z);
            }
        }


        // Android skips the typing effect. The full line is shown with $NAME replaced by the role
        // name in green markup, and mWordsIndex is set to the end, so the line counts as fully
        // revealed.
        if (Global.IsAndroid) {
            mCtrlWords.text = sayList[mCursay].words;
            mCtrlWords.text = mCtrlWords.text.Replace("$NAME", "[00ff00]" + GameClient.Instance.MyAccount.mMainRoleName + "[-]");
            mWordsIndex = mCtrlWords.text.Length;
        }
    }

    private void Update() {
        if(Global.IsAndroid) {
            return;
        }
        if (mWordsId == -1) {
            return;
        }

        List<JuqingInfo> sayList = JuqingTable.Instance.mSay[mWordsId];

        if (sayList[mCursay].words.Length == 0) {
            SwitchDisplay();
        }

        // Each frame adds one visible character. A "[" copies through the matching "]" in one
        // step, so markup tags never appear half-written. A "$" writes the coloured role name and
        // skips five characters, the length of "$NAME".
        if (mWordsIndex < sayList[mCursay].words.Length) {

            if (sayList[mCursay].words.Substring(mWordsIndex,1).Equals("[")) {
                while (mWordsIndex < sayList[mCursay].words.Length) {
                    mCtrlWords.text += sayList[mCursay].words[mWordsIndex];
                    if(sayList[mCursay].words.Substring(mWordsIndex++,1).Equals("]")) {
                        break;
                    }
                }
            } else if (sayList[mCursay].words.Substring(mWordsIndex, 1).Equals("$")) {
                mCtrlWords.text += "[00ff00]" + GameClient.Instance.MyAccount.mMainRoleName + "[-]";
                mWordsIndex += 5;
            } else {
                mCtrlWords.text += sayList[mCursay].words[mWordsIndex];
                mWordsIndex++;
            }
        } else {
            // The line is fully revealed, so the continue hint and next button are shown.
            mNoticeContinue.enabled = true;
            mCtrlNext.mSprite.visibleFlag = 1;
        }
    }

    private void OnGetChildrenMessage(GameObject obj) {
        // The "btnover" button skips the rest of the conversation and closes the window
        // immediately.
        if (obj != null && obj.name == "btnover") {
            GameClient.Instance.MyDungeon.ApplyDungeonAction();
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.UnHideAllOpenUi();
            return;
        }

        List<JuqingInfo> sayList = JuqingTable.Instance.mSay[mWordsId];
        int num = mWordsIndex;
        // A click during typing calls Update repeatedly until the current line is complete,
        // instead of advancing. Only a click after the line is complete moves on.
        if (num < sayList[mCursay].words.Length) {
            while (mWordsIndex < sayList[mCursay].words.Length) {
                Update();
            }
        } else {
            if (mCursay >= sayList.Count - 1) {
                GameClient.Instance.MyDungeon.ApplyDungeonAction();
                UIManager.Instance.CloseUi(name);
                UIManager.Instance.UnHideAllOpenUi();
            } else {
                SwitchDisplay();
            }
        }
    }
}
