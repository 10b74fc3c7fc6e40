/*
 * Shows an NPC dialogue panel with the NPC's portrait, name, greeting and up to four menu entries,
 * all read from NpcMenuInfo and TalkNpcTable when the window opens. Awake applies the shared font
 * and blanks every label. OpenWindow fills the panel and shows one task label per menu entry,
 * hiding the rest. CloseWindow clears the task labels and sets UIManager's m_bSceneWhirl flag. A
 * child named CloseBtn closes the window through UIManager.
 */
using UnityEngine;
using ObneTra;

public class  InitMenuUi:UiBase {

    public UISprite m_TalkBackground;
    public UISprite m_NpcImg;
    public UILabel m_NpcName;
    public UILabel m_NpcTalkLabel;

    /// <summary>
    /// Task labels are bound to menu positions 0 to 3; each one carries a UIClickTaskLabel whose
    /// linked sprite is shown and hidden along with it.
    /// </summary>
    public UILabel m_task1;
    public UILabel m_task2;
    public UILabel m_task3;
    public UILabel m_task4;

    public UISprite m_Background;
    public UISprite m_CloseBtn;

    void  Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;

        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel label in labels)
        {
            label.font = mFont;
            label.text = string.Empty;
            label.MakePixelPerfect();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        // Task texts are blanked on close; OpenWindow rewrites only the labels that have a menu
        // entry.
        m_task1.text = string.Empty;
        m_task2.text = string.Empty;
        m_task3.text = string.Empty;
        m_task4.text = string.Empty;

		ObneTra.UIManager.Instance.m_bSceneWhirl = true;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        ObneTra.TTalkNpc tmp = null;

        GameClient.Instance.StopShowAutoFindWay();

		// If TalkNpcTable has no entry for the current NPC id, the portrait keeps the atlas and
		// sprite it already had; the name and greeting are still written.
		if (TalkNpcTable.Instance.mTalkNpc.ContainsKey (NpcMenuInfo.Instance.m_nNpcId)) {
			tmp = TalkNpcTable.Instance.mTalkNpc[NpcMenuInfo.Instance.m_nNpcId];

			if (tmp != null) {
				m_NpcImg.atlas = LoadData.Instance.GetAtlasByName (tmp.mAtlas);
				m_NpcImg.spriteName = tmp.mSpriteName;
				m_NpcImg.MakePixelPerfect ();
			}
		}

        // The name and greeting are wrapped in a colour tag closed by [-].
        m_NpcName.text = "[000000]" + NpcMenuInfo.Instance.m_szName + "[-]";
        m_NpcTalkLabel.text = "[000000]" + NpcMenuInfo.Instance.m_szTalk + "[-]";

        // The index i selects one fixed label, which is shown with its linked sprite when the menu
        // list has an entry at i and hidden otherwise. For example, with two entries, m_task1 and
        // m_task2 show entries 0 and 1, and m_task3 and m_task4 are hidden. Entries past the
        // fourth are never shown.
        for (int i = 0 ;i < 4 ;i++)
        {
            switch(i)
            {
                case 0 :
                    if (i < NpcMenuInfo.Instance.m_MenuList.Count)
                    {
                        m_task1.gameObject.active = true;
                        m_task1.text = "[ffff00]" + NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
                        m_task1.enabled = true;
                        // Each task label must carry a UIClickTaskLabel with a linked sprite,
                        // because the shown and hidden branches both reach through it.
                        m_task1.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = true;
                    }
                    else
                    {
                        m_task1.enabled = false;
                        m_task1.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = false;
                        m_task1.gameObject.active = false;
                    }
                    break;
                case 1 :
                    if (i < NpcMenuInfo.Instance.m_MenuList.Count)
                    {
                        m_task2.gameObject.active = true;
                        m_task2.text = "[ffff00]" + NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
                        m_task2.enabled = true;
                        m_task2.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = true;
                    }
                    else
                    {
                        m_task2.enabled = false;
                        m_task2.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = false;
                        m_task2.gameObject.active = false;
                    }
                    break;
                case 2 :
                    if (i < NpcMenuInfo.Instance.m_MenuList.Count)
                    {
                        m_task3.gameObject.active = true;
                        m_task3.text = "[ffff00]" + NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
                        m_task3.enabled = true;
                        m_task3.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = true;
                    }
                    else
                    {
                        m_task3.enabled = false;
                        m_task3.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = false;
                        m_task3.gameObject.active = false;
                    }
                    break;
                case 3 :
                    if (i < NpcMenuInfo.Instance.m_MenuList.Count)
                    {
                        m_task4.gameObject.active = true;
                        m_task4.text = "[ffff00]" + NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
                        m_task4.enabled = true;
                        m_task4.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = true;
                    }
                    else
                    {
                        m_task4.enabled = false;
                        m_task4.transform.gameObject.GetComponent<UIClickTaskLabel>().m_LinkedSprite.enabled = false;
                        m_task4.gameObject.active = false;
                    }
                    break;
            }
        }
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        // Only a child named CloseBtn is handled; the window is closed through UIManager by the
        // name of its game object.
        if(childObj.name == "CloseBtn")
        {
            ObneTra.UIManager.Instance.CloseUi(this.gameObject.name);
        }
    }
}
