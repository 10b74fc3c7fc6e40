/*
 * Shows a context menu of buttons next to the mouse pointer, built from the entry list that
 * MessageBoxManager holds. OpenWindow marks the menu open and calls DisplayUI, which rebuilds one
 * button per entry and stretches the background to fit. OnGUI closes the menu on the next
 * left-button release. Button clicks come back through OnGetChildrenMessage, which acts on the
 * entry type stored on the clicked button.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitCarteUI : UiBase {
    public GameObject mBtnPrefab = null;
    public GameObject mBtns = null;

    /// <summary>
    /// Vertical spacing between buttons; Awake sets it to 22, replacing any value set in the
    /// inspector.
    /// </summary>
    public float mHeight = 0f;
    public UISprite mBackground = null;//背景

    /// <summary>
    /// Set by OpenWindow and cleared by OnGUI, so the release-to-close check fires once per
    /// opening.
    /// </summary>
    private bool isOpen = false;
    /// <summary>
    /// Offset of the last button laid out; DisplayUI reads it after the loop to size the
    /// background.
    /// </summary>
    private float nBeginPos = 0f;

    private void Awake() {
        mFont = ObneTra.UIManager.Instance.MyFont;
        mHeight = 22f;
    }

    public override void OpenWindow() {
        base.OpenWindow();

        isOpen = true;          
        DisplayUI();
    }

    public override void CloseWindow() {
        base.CloseWindow();
    }

    public void DisplayUI() {
        List<sCarteBtnInfo> btnList = MessageBoxManager.Instance.mCarteList;
        // An empty list leaves nothing to show, so the window closes at once.
        if (btnList.Count <= 0) {
            CloseWindow();
            return;
        }

        // Converts the mouse position from screen pixels to an offset from the screen centre. For
        // example, on an 800x600 screen a pointer at (500,400) gives (100,100), and the menu is
        // placed at (110,110).
        Vector3 mOpen = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
        ui.transform.localPosition = new Vector3(mOpen.x + 10, mOpen.y + 10, -10);

        // GetComponentsInChildren also returns the Transform of mBtns itself, so that one is
        // skipped while the buttons from the previous opening are destroyed.
        Transform[] childs = mBtns.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs) {
            if (child.gameObject != mBtns) {
                GameObject.Destroy(child.gameObject);
            }
        }

        for (int i = 0; i < btnList.Count; i++) {
            // Each button sits i * mHeight above the first; with a height of 22, three entries
            // land at 0, 22 and 44.
            nBeginPos = i * mHeight;
            Vector3 pos = new Vector3(0, nBeginPos, 0);

            GameObject item = (GameObject)GameObject.Instantiate(mBtnPrefab, pos, Quaternion.identity);
            item.GetComponent<UIPanel>().enabled = true;
            Transform itemForm = item.transform;
            // The button is re-parented before its scale and position are set, so both are taken
            // relative to mBtns.
            itemForm.parent = mBtns.transform;
            itemForm.localScale = new Vector3(1, 1, 1);//缩放比例为1:1:1
            itemForm.localPosition = pos;
            item.layer = 8;
            item.name = i.ToString();

            UILabel label = item.GetComponentInChildren<UILabel>();
            UISprite sprite = item.GetComponentInChildren<UISprite>();
            UIClickButton btn = item.GetComponentInChildren<UIClickButton>();

            if (label != null) {
                label.font = mFont;
                label.text = btnList[i].text;
                label.enabled = true;
            }
            sprite.enabled = true;

            if (btn != null) {
                btn.mCBType = btnList[i].type;
                // The button keeps its entry type and this object as its message target;
                // OnGetChildrenMessage reads the type back.
                btn.mSendMessageObj = this.gameObject;
            }
        }
        // nBeginPos now holds the last button's offset; for three entries this gives 44 + 22 + 10
        // = 76.
        float height = nBeginPos + mHeight + 10f;
        mBackground.transform.localScale = new Vector3(mBackground.transform.localScale.x, height, 1f);
    }

    private void OnGUI() {
        // Any left-button release while the menu is open closes it, including a release over one
        // of the menu's own buttons.
        if (isOpen && Input.GetMouseButtonUp(0)) {
            isOpen = false;
            CloseWindow();
        }
    }

    private void OnGetChildrenMessage(GameObject obj) {
        if (obj == null) {
            return;
        }
        UIClickButton btn = obj.GetComponentInChildren<UIClickButton>();
        if (btn != null) {
            switch (btn.mCBType) {
                case CarteButtonType.CB_Info://查看资料
                    break;
                case CarteButtonType.CB_Friend://好友
                    // Only the friend entry acts; it passes the player name that MessageBoxManager
                    // holds for this menu to addFriend.
                    GameClient.Instance.addFriend(MessageBoxManager.Instance.mCartePlayerName);
                    break;
                case CarteButtonType.CB_Chat://私聊
                    break;
            }
        }
    }
}
