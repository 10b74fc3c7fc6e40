/*
 * Shows the player's roles on a row of board slots, and turns a click on a board into opening
 * another window focused on that role. OpenWindow finds the current formation and fills boards in
 * order: roles in that formation first, then the remaining roles, then empty unlocked slots up to
 * the player's maximum role count, and finally locked slots for the rest. While filling, it
 * records each shown role's index in board order. OnGetChildrenMessage later reads that list,
 * using the number after the underscore in a board's name as a position in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobRoleChooseUI : UiBase {
    public GameObject[] boards;
    public UILabel creditLabel;
    public UILabel arenaLabel;
    /// <summary>
    /// Role indices in the same order as the boards they were drawn on, so entry n belongs to the
    /// n-th board; rebuilt on every OpenWindow.
    /// </summary>
    private List<int> mRoleIndexList;

    public MobRoleChooseUI() {
    }

    /// <summary>
    /// Creates mRoleIndexList, so it must run before OpenWindow or any click handling. It also
    /// gives every label under the boards the shared UI font.
    /// </summary>
    private void Awake() {
        this.mFont = UIManager.Instance.MyFont;
        foreach(GameObject obj in this.boards) {
            foreach(UILabel label in obj.GetComponentsInChildren<UILabel>()) {
                label.font = this.mFont;
            }
        }
        this.creditLabel.font = this.mFont;
        this.arenaLabel.font = this.mFont;
        this.mRoleIndexList = new List<int>();
    }

    /// <summary>
    /// Fills one board for a role: the label gets a name line and a level line, and the child
    /// sprites are chosen by their object names.
    /// </summary>
    public void OpenBlock(GameObject objBoard, Player player, Role role) {
        UILabel label;
        label = objBoard.GetComponentInChildren<UILabel>();
        if(label != null) {
            // Role ID 0 uses the player's own name (wrapped in a green colour tag) and the hero
            // atlas. Any other ID takes its name and artwork from the RoleTable entry for that ID.
            if(role.mRoleID == 0) {
                label.text = "[00FF00]" + player.mName + "[-]\r\n";
            }
            else {
                TRole roleInfo;
                roleInfo = RoleTable.Instance.mRoleInfo[role.mRoleID];
                label.text = roleInfo.mName + "\r\n";
            }
            // The level is appended after the name line, so the label always has two lines.
            label.text += role.mLevel + "级";
        }
        foreach(UISprite sprite in objBoard.GetComponentsInChildren<UISprite>()) {
            switch(sprite.name) {
            case "BoardBackground": {
                                sprite.spriteName = "RCBoard";
                                break;
                            }
            case "Icon": {
                             if(role.mRoleID == 0) {
                                 sprite.atlas = LoadData.Instance.GetAtlasByName("heroatlas");
                                 // The sprite name joins gender and job as text, e.g. gender 1 and
                                 // job 2 give "12".
                                 sprite.spriteName = player.mGender + "" + role.mJob;
                             }
                             else {
                                 TRole roleInfo;
                                 roleInfo = RoleTable.Instance.mRoleInfo[role.mRoleID];
                                 sprite.atlas = LoadData.Instance.GetAtlasByName(roleInfo.mRoleAtlasName);
                                 sprite.spriteName = roleInfo.mRoleSpriteName;
                             }
                             // Resizes the icon to the new sprite's native size, since sprites
                             // from different atlases can differ.
                             sprite.MakePixelPerfect();
                             break;
                         }
            case "IconFlash": {
                         sprite.spriteName = "RCBoardFlash";
                         break;
                     }
            }
        }
    }

    /// <summary>
    /// Clears a board's text and icons. The locked flag only changes which background sprite is
    /// shown.
    /// </summary>
    public void CloseBlock(GameObject curObj, bool locked) {
        Global.DebugLog(curObj.name);
        UILabel label;
        label = curObj.GetComponentInChildren<UILabel>();
        if(label != null) {
            label.text = String.Empty;
        }
        foreach(UISprite sprite in curObj.GetComponentsInChildren<UISprite>()) {
            switch(sprite.name) {
            case "BoardBackground": {
                                if(locked) {
                                    sprite.spriteName = "RCBoardLock";
                                }
                                else {
                                    sprite.spriteName = "RCBoard";
                                }
                                break;
                            }
            case "Icon": {
                             sprite.spriteName = String.Empty;
                             break;
                         }
            case "IconFlash": {
                         sprite.spriteName = String.Empty;
                         break;
                     }
            }
        }
    }

    public override void OpenWindow() {
        base.OpenWindow();

        GameClient client = GameClient.Instance;
        Player player = client.MyPlayer;
        if(player != null) {
            int roleConut = player.mRoles.Count;
            var formRoles = new List<Role>();
            var normalRoles = new List<Role>();
            FormationInfo fi = null;
            Formation form = player.CurFormation;
            // Picks the formation entry whose ID matches the current one. If none matches, fi
            // stays null and no board is touched, but the labels below still update.
            foreach(FormationInfo item in form.mFormations) {
                if(item.mFormationID == form.mCurFormationID) {
                    fi = item;
                    break;
                }
            }
            if(fi != null) {
                for(int i = 0; i < roleConut; ++i) {
                    Role role = player.mRoles[i];
                    // Membership is tested by role index against the formation's keys, which
                    // splits the roles into the two lists.
                    if(fi.mRoleInFormation.ContainsKey(role.mRoleIndex)) {
                        formRoles.Add(role);
                    }
                    else {
                        normalRoles.Add(role);
                    }
                }
                int boardIndex = 0;
                this.mRoleIndexList.Clear();
                foreach(Role formRole in formRoles) {
                    GameObject board = this.boards[boardIndex];
                    this.mRoleIndexList.Add(formRole.mRoleIndex);
                    OpenBlock(board, player, formRole);
                    ++boardIndex;
                }
                foreach(Role normalRole in normalRoles) {
                    // Roles that do not fit on the remaining boards are skipped.
                    if(boardIndex < this.boards.Length) {
                        GameObject board = this.boards[boardIndex];
                        this.mRoleIndexList.Add(normalRole.mRoleIndex);
                        OpenBlock(board, player, normalRole);
                        ++boardIndex;
                    }
                }
                // Empty unlocked slots continue from the first unused board. For example, with 3
                // roles, mMaxRoleNum 5 and 8 boards, boards 3 and 4 open empty and boards 5 to 7
                // are locked.
                int freeIndex = boardIndex;
                while(freeIndex < player.mMaxRoleNum && freeIndex < this.boards.Length) {
                    GameObject board = this.boards[freeIndex];
                    CloseBlock(board, false);
                    ++freeIndex;
                    boardIndex++;
                }
                int lockIndex = boardIndex;
                while(lockIndex < this.boards.Length) {
                    GameObject board = this.boards[lockIndex];
                    CloseBlock(board, true);
                    ++lockIndex;
                    boardIndex++;
                }
            }
            // Shows 2001 when mRanking is -1; otherwise shows mRanking plus one, so a stored 0
            // appears as 1.
            int myRanking = 2001;
            if(player.mRanking != -1) {
                myRanking = player.mRanking + 1;
            }
            this.arenaLabel.text = "竞技排名:" + myRanking;
            this.creditLabel.text = "声望:" + player.mCredit;
        }
    }

    public void OnGetChildrenMessage(GameObject childObj) {
        Global.DebugLog(childObj.name);
        String name = childObj.name;
        if(name.StartsWith("BoardBlock_")) {
            try {
                // The text after the first underscore is parsed as the board number, e.g.
                // "BoardBlock_2" gives 2. Text that is not a number is caught and only logged.
                int num = int.Parse(name.Split(new char[] {
                    '_'
                })[1]);
                // Only boards that were given a role in OpenWindow have an entry, so clicks on
                // empty or locked boards do nothing.
                if(num >= 0 && num < this.mRoleIndexList.Count) {
                    UIManager.Instance.MobUIOpenRoleIndex = this.mRoleIndexList[num];
                    UIManager.Instance.OpenMobUI();
                    // The role index is stored on UIManager before the new window opens, and this
                    // window closes itself afterwards.
                    UIManager.Instance.CloseUi(base.name);
                }
            }
            catch(FormatException exception) {
                Global.DebugLog(exception.Message);
            }
        }
        else {
            switch(name) {
            case "CloseBtn": {
                             UIManager.Instance.CloseUi(base.name);
                             break;
                         }
            }
        }
    }
}
