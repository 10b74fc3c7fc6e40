/*
 * Fills the NPC dialogue menu each time it opens, reading the current NPC id, name, talk text and
 * menu entries from the NpcMenuInfo singleton. OpenWindow hides the arrow and the four task
 * labels, gives the portrait sprite a DungeonIcon keyed by the NPC id, and builds the talk text
 * with the player's name substituted. It then shows one label per menu entry, up to four. Each
 * label carries a MobUIClickTaskLabel whose press handler acts on the choice, while
 * CloseChildWindow clears and hides the labels and a child named closeBtn closes the window.
 */
using UnityEngine;

public class MobMenuUI:UiBase
{
	public	UISprite	m_NpcImg;
    public UILabel m_NpcTalkLabel;
	public UILabel m_task1;
	public UILabel m_task2;
	public UILabel m_task3;
	public UILabel m_task4;
    public GameObject mArrow;
    /// <summary>
    /// Applies the UIManager's shared font to each child label that GetComponentsInChildren
    /// returns.
    /// </summary>
    private void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
    }
	public override void OpenWindow( )
	{
		base.OpenWindow();
        // Everything starts hidden so entries from a previous NPC do not linger; the loop below
        // re-shows only the entries this menu has.
        mArrow.SetActiveRecursively(false);
        (m_task1).transform.gameObject.active = false;
        (m_task2).transform.gameObject.active = false;
        (m_task3).transform.gameObject.active = false;
        (m_task4).transform.gameObject.active = false;
		
		ObneTra.TTalkNpc talknpc = null;
        ObneTra.GameClient.Instance.StopShowAutoFindWay();
		// When the id has no TalkNpcTable row, or the row is null, the portrait is left untouched
		// and keeps whatever it showed before.
		if(ObneTra.TalkNpcTable.Instance.mTalkNpc.ContainsKey(ObneTra.NpcMenuInfo.Instance.m_nNpcId))
		{
			talknpc = ObneTra.TalkNpcTable.Instance.mTalkNpc[ObneTra.NpcMenuInfo.Instance.m_nNpcId];
			if(talknpc != null)
			{
				DungeonIcon item = m_NpcImg.gameObject.GetComponent("DungeonIcon") as DungeonIcon;
				// The atlas is cleared so the DungeonIcon, set to this NPC id and the menu-NPC
				// table type, supplies the image; the component is added once per sprite object
				// and reused on later opens.
				m_NpcImg.atlas = null;		
				if(item == null)
				{
					item = m_NpcImg.gameObject.AddComponent<DungeonIcon>();
				}
				item.mUnLoadAssertWhenDisable = true;
				item.icon = m_NpcImg;
				item.mDungeonID = ObneTra.NpcMenuInfo.Instance.m_nNpcId;
				item.TableType = DungeonIcon.enTableType.ett_menunpc;
			}
		}

	    // The name sits on its own first line inside an NGUI colour tag and the talk text follows;
	    // every $NAME token is replaced, so talk "Hi $NAME" for a player named P reads "Hi P".
	    string NpcMenuText = "[814c02]" + ObneTra.NpcMenuInfo.Instance.m_szName + "[-]\n";
        NpcMenuText += ObneTra.NpcMenuInfo.Instance.m_szTalk;
        NpcMenuText = NpcMenuText.Replace("$NAME", ObneTra.GameClient.Instance.MyPlayer.mName);
        m_NpcTalkLabel.text = NpcMenuText;
        m_NpcTalkLabel.enabled = true;
        m_NpcTalkLabel.MakePixelPerfect();
		// Slot i shows entry i only when the list holds more than i entries, so a two-entry list
		// shows task1 and task2 and hides the rest, and entries past the fourth never appear; each
		// label must carry a MobUIClickTaskLabel, since its sprites are toggled in both branches.
		for(int i = 0;i < 4; i++)
		{
			switch(i)
			{
			case 0:
                MobUIClickTaskLabel item1 = m_task1.transform.gameObject.GetComponent<MobUIClickTaskLabel>();
				if(i < ObneTra.NpcMenuInfo.Instance.m_MenuList.Count)
				{
                    m_task1.gameObject.active = true;
					m_task1.text = "[e6bc00]" + ObneTra.NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
                    // Only the first entry can bring up the arrow: when its text differs from the
                    // literal entry name and the account level is 10 or below.
                    if (ObneTra.NpcMenuInfo.Instance.m_MenuList[i] != "装备商店" && ObneTra.GameClient.Instance.MyAccount.mLevel <= 10)
                    {
                        mArrow.SetActiveRecursively(true);
                    }
					m_task1.enabled = true;
					item1.m_LinkedSprite.enabled = true;
					item1.m_SelSprite.enabled = true;
				}
				else
				{
					m_task1.enabled = false;
					item1.m_LinkedSprite.enabled = false;
					item1.m_SelSprite.enabled = false;
					m_task1.gameObject.active = false;
				}
				break;
				
			case 1:
                MobUIClickTaskLabel item2 = m_task2.transform.gameObject.GetComponent<MobUIClickTaskLabel>();
				if(i < ObneTra.NpcMenuInfo.Instance.m_MenuList.Count)
				{
                    m_task2.gameObject.active = true;
					m_task2.text = "[e6bc00]" + ObneTra.NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
					m_task2.enabled = true;
					item2.m_LinkedSprite.enabled = true;
					item2.m_SelSprite.enabled = true;
				}
				else
				{
					m_task2.enabled = false;
					item2.m_LinkedSprite.enabled = false;
					item2.m_SelSprite.enabled = false;
					m_task2.gameObject.active = false;
				}
				break;
			case 2:
                MobUIClickTaskLabel item3 = m_task3.transform.gameObject.GetComponent<MobUIClickTaskLabel>();
				if(i < ObneTra.NpcMenuInfo.Instance.m_MenuList.Count)
				{
                    m_task3.gameObject.active = true;
					m_task3.text = "[e6bc00]" + ObneTra.NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
					m_task3.enabled = true;
					item3.m_LinkedSprite.enabled = true;
					item3.m_SelSprite.enabled = true;
				}
				else
				{
					m_task3.enabled = false;
					item3.m_LinkedSprite.enabled = false;
					item3.m_SelSprite.enabled = false;
					m_task3.gameObject.active = false;
				}
				break;
			case 3:	
                MobUIClickTaskLabel item4 = m_task4.transform.gameObject.GetComponent<MobUIClickTaskLabel>();
				if(i < ObneTra.NpcMenuInfo.Instance.m_MenuList.Count)
				{
                    m_task4.gameObject.active = true;
					m_task4.text = "[e6bc00]" + ObneTra.NpcMenuInfo.Instance.m_MenuList[i] + "[-]";
					m_task4.enabled = true;
					item4.m_LinkedSprite.enabled = true;
					item4.m_SelSprite.enabled = true;
				}
				else
				{
					m_task4.enabled = false;
					item4.m_LinkedSprite.enabled = false;
					item4.m_SelSprite.enabled = false;
					m_task4.gameObject.active = false;
				}
				break;
            default:
                break;
			}
		}
	}
	
	/// <summary>
	/// Empties and hides all four labels, then sets m_bSceneWhirl back to true, the same value
	/// MobUIClickTaskLabel restores on release.
	/// </summary>
	public void CloseChildWindow()
	{
        m_task1.text = string.Empty;
        m_task2.text = string.Empty;
        m_task3.text = string.Empty;
        m_task4.text = string.Empty;
        (m_task1).transform.gameObject.active = false;
        (m_task2).transform.gameObject.active = false;
        (m_task3).transform.gameObject.active = false;
        (m_task4).transform.gameObject.active = false;
        ObneTra.UIManager.Instance.m_bSceneWhirl = true;
	}

    /// <summary>
    /// Child controls report here by GameObject name; only closeBtn is handled, closing this window
    /// under its own object name.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj.name == "closeBtn")
        {
            ObneTra.UIManager.Instance.CloseUi(gameObject.name);
        }
    }
}
