/*
 * Shows the six equipment slots of the role selected in InitRoleUi. Start finds the "RoleUI"
 * object, and InitEquipItems must run before GetRoleItems because it creates the slot dictionary.
 * GetRoleItems maps the role's equipment into slots and UpdateItemData draws them. InitRoleUi
 * calls these last two again, in that order, whenever the selection changes.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class IntiEquipUi : MonoBehaviour
{
	public GameObject Armor;
	public GameObject Hull;
	public GameObject Keel;
	public GameObject SailPaddle;
	public GameObject Statue;
	public GameObject Weapon;
	public Role mainRole;
	private InitRoleUi m_roleUi;
	/// <summary>
	/// Fixed six keys, one per slot; a null value means the slot is empty.
	/// </summary>
	private Dictionary<GameObject,TItem> m_dicEquipItems;
	private void InitEquipItems ()
	{
		// Each slot is tagged with the item type it accepts, the same values GetRoleItems switches
		// on.
		Armor.GetComponentInChildren<UIClickItem>().SetItemType(4);
		Hull.GetComponentInChildren<UIClickItem>().SetItemType(1);
		Keel.GetComponentInChildren<UIClickItem>().SetItemType(2);
		SailPaddle.GetComponentInChildren<UIClickItem>().SetItemType(3);
		Statue.GetComponentInChildren<UIClickItem>().SetItemType(5);
		Weapon.GetComponentInChildren<UIClickItem>().SetItemType(0);
		m_dicEquipItems = new Dictionary<GameObject, TItem>();
		m_dicEquipItems[Armor] = null;
		m_dicEquipItems[Hull] = null;
		m_dicEquipItems[Keel] = null;
		m_dicEquipItems[SailPaddle] = null;
		m_dicEquipItems[Statue] = null;
		m_dicEquipItems[Weapon] = null;
	}
	
	/// <summary>
	/// Empties every slot and sets its click item's index, id and type to -1, then fills the slots
	/// from the selected role. The slot is chosen by the table record's mType, not by equip.mType;
	/// unmatched types are skipped, and a later piece of the same type replaces an earlier one.
	/// </summary>
	public void GetRoleItems ()
	{
		m_dicEquipItems[Armor] = null;
		m_dicEquipItems[Hull] = null;
		m_dicEquipItems[Keel] = null;
		m_dicEquipItems[SailPaddle] = null;
		m_dicEquipItems[Statue] = null;
		m_dicEquipItems[Weapon] = null;
		foreach (GameObject g in m_dicEquipItems.Keys) {
			UIClickItem itemuiclk = g.GetComponentInChildren<UIClickItem>();
			itemuiclk.m_nItemIndex = -1;
            itemuiclk.m_nItemID = -1;
            itemuiclk.m_nItemType = -1;
		}
		
		Role role = m_roleUi.GetSelRole ();
		
		foreach (RoleEquipment equip in role.mEquipments) {
			// -1 in either field marks an empty equipment entry.
			if(equip.mType != -1 && equip.mID != -1)
			{
				// The record must exist, since its mType is read at once.
				TItem record = ItemTable.Instance.getItemInfo(equip.mType, equip.mID);
				switch (record.mType) {
				case 4:
					m_dicEquipItems[Armor] = record;
					UIClickItem armoritemuiclk = Armor.GetComponentInChildren<UIClickItem>();
					armoritemuiclk.m_nItemIndex = equip.mItemIndex;
                    armoritemuiclk.m_nItemID = equip.mID;
                    armoritemuiclk.m_nItemType = equip.mType;
					break;
				case 1:
					m_dicEquipItems[Hull] = record;
					UIClickItem hullitemuiclk = Hull.GetComponentInChildren<UIClickItem>();
					hullitemuiclk.m_nItemIndex = equip.mItemIndex;
                    hullitemuiclk.m_nItemID = equip.mID;
                    hullitemuiclk.m_nItemType = equip.mType;
					break;
				case 2:
					m_dicEquipItems[Keel] = record;
					UIClickItem keelitemuiclk = Keel.GetComponentInChildren<UIClickItem>();
					keelitemuiclk.m_nItemIndex = equip.mItemIndex;
                    keelitemuiclk.m_nItemID = equip.mID;
                    keelitemuiclk.m_nItemType = equip.mType;
					break;
				case 3:
					m_dicEquipItems[SailPaddle] = record;
					UIClickItem sailpuiclk = SailPaddle.GetComponentInChildren<UIClickItem>();
					sailpuiclk.m_nItemIndex = equip.mItemIndex;
                    sailpuiclk.m_nItemID = equip.mID;
                    sailpuiclk.m_nItemType = equip.mType;
					break;
				case 5:
					m_dicEquipItems[Statue] = record;
					UIClickItem statueiuiclk = Statue.GetComponentInChildren<UIClickItem>();
					statueiuiclk.m_nItemIndex = equip.mItemIndex;
                    statueiuiclk.m_nItemID = equip.mID;
                    statueiuiclk.m_nItemType = equip.mType;
					break;
				case 0:
					m_dicEquipItems[Weapon] = record;
					UIClickItem weaponuiclk = Weapon.GetComponentInChildren<UIClickItem>();
					weaponuiclk.m_nItemIndex = equip.mItemIndex;
                    weaponuiclk.m_nItemID = equip.mID;
                    weaponuiclk.m_nItemType = equip.mType;
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Redraws each slot from m_dicEquipItems: filled slots load the item's atlas and sprite, get
	/// state 1 and play the hover animation once if it exists; empty slots are hidden and get state
	/// 0.
	/// </summary>
	public void UpdateItemData ()
	{
		foreach (GameObject go in m_dicEquipItems.Keys) {
			UIClickItem uiclick = go.GetComponentInChildren<UIClickItem>();
			UISprite sp = uiclick.mSprite;
			// Slots are not tied to a bag position.
			uiclick.SetBagId(-1);
			if (m_dicEquipItems[go] != null) {
				sp.atlas = LoadData.Instance.GetAtlasByName(m_dicEquipItems [go].mPicAtlas);
				sp.spriteName = m_dicEquipItems [go].mPicName;
				sp.enabled = true;
				sp.MakePixelPerfect();
				uiclick.SetItemState(1);
				if(uiclick.HoverSp != null)
				{
					Animation hoverani = uiclick.HoverSp.GetComponent<Animation>();
					if(hoverani != null)
					{
						hoverani["hoverani"].wrapMode = WrapMode.Once;
						hoverani.Play("hoverani");
					}
				}
			} else {
				// Empty slots still get the "weapon" atlas; only the sprite is disabled.
				sp.atlas = LoadData.Instance.GetAtlasByName("weapon");
				sp.enabled = false;
				uiclick.SetItemState(0);
			}
		}
	}
	
	void Start ()
	{
		// Looks the role window up by its scene name "RoleUI".
		GameObject roleui = GameObject.Find ("RoleUI");
		if (roleui == null) {
			Global.DebugLogError ("can't get roleui");
		}
		m_roleUi = roleui.GetComponent<InitRoleUi> ();
		InitEquipItems ();
		GetRoleItems ();
		UpdateItemData ();
	}
}
