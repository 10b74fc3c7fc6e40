/*
 * Drives the star stone window: one equipment panel per role in a paged grid, the stone slots of
 * the selected equipment, and a child picker for inserting a stone. OpenWindow has GameClient sort
 * the roles and fetch stone bag data, then DisplayEquipUI builds or reuses one mStoneEquip panel
 * per role and fills it through DisplayOneRoleDetail. OnAutoSelectItem picks an equipment on the
 * current page and requests its stone info, and DisplayCurEquip draws mCurEquipInfo's slots into
 * the hole objects. Clicks arrive in OnGetChildrenMessage, keyed by the clicked object's name.
 * Hole clicks set mCurSelSlotIndex, which later equip and unequip requests send, and mCurRolePage
 * indexes both mRoles and mEquipObjList, so those two lists must stay aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

/// <summary>
/// 星石系统
/// </summary>
public class MobStoneUI : UiBase {

	/// <summary>
	/// mHole4s holds all four holes in order. mHole3s leaves out mHole1 and is used for three-slot
	/// equipment, so slot indices 0..2 map to mHole0, mHole2 and mHole3.
	/// </summary>
	private List<GameObject> mHole4s = new List<GameObject>();
	private List<GameObject> mHole3s = new List<GameObject>();

	#region 材质
	public UILabel mEffectLabel;
	public GameObject mHolesObj;
	public UILabel mTextDesc;
	public GameObject mHole0;
	public GameObject mHole1;
	public GameObject mHole2;
	public GameObject mHole3;
	public UILabel [] mDescs;
	public UISprite[] mStonePics;
	public UILabel[] mAttriNames;
	public GameObject mStoneEquip;
	#endregion

	//child UI
	public GameObject mStoneChildUI;
	public UISprite[] mChildSelPics;
	public UILabel[] mChildNames;
	public UISprite[] mChildSelColor;
	public BoxCollider[] mChildBoxCollider;


	/// <summary>
	/// ProcessUnEquipCallBack compares its count with 60 and refuses to unequip into a full bag.
	/// </summary>
	public List<Item> mItems = new List<Item>();		//星石背包数据

	/// <summary>
	/// Applied as a label scale to shrink long texts such as buff lines and stone attributes.
	/// </summary>
	private Vector3 mSmallFontSize = new Vector3(26, 26, 1);

	//玩家信息
	public MobUITauch mTauch;
	public UIGrid mGrid;
	public List<Role> mRoles;
	private List<GameObject> mEquipObjList = new List<GameObject>();
	/// <summary>
	/// Index into both mRoles and mEquipObjList, so every reader assumes it lies within the role
	/// count.
	/// </summary>
	public int mCurRolePage;						//当前翻页

	//当前查看的装备信息
	public EquipStoneInfo mCurEquipInfo;			//当前选择的物品类型
	/// <summary>
	/// Set on hole clicks after the three-slot adjustment, then sent as a short with equip and
	/// unequip requests.
	/// </summary>
	private int mCurSelSlotIndex;					//当前操作的卡槽索引值
	/// <summary>
	/// The outline sprite now highlighted; DisplayOneRoleDetail leaves only this outline enabled
	/// when it redraws a panel.
	/// </summary>
	private UISprite mCurSelItem;

	//特殊位别
	private Vector3 mhole1left = new Vector3(-105.0f, 130.0f, 0.0f);
	/// <summary>
	/// Position of mHole0 when the equipment has three slots; mhole1left is used for four.
	/// </summary>
	private Vector3 mhole1center = new Vector3(0.0f, 130.0f, 0.0f);

	//buff类型
	private string[] mSzBuffName = {"之怒","祝福","传承"};
	/// <summary>
	/// Gives every child label the UI manager's font, routes touch paging messages to this object
	/// and fills both hole lists, which DisplayCurEquip needs before it runs.
	/// </summary>
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] labs = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel lab in labs)
		{
			lab.font = mFont;
		}

		mTauch.mSendMsgObj = gameObject;

		mHole4s.Add(mHole0);
		mHole4s.Add(mHole1);
		mHole4s.Add(mHole2);
		mHole4s.Add(mHole3);

		mHole3s.Add(mHole0);
		mHole3s.Add(mHole2);
		mHole3s.Add(mHole3);
	}

	#region unity main function
	/// <summary>
	/// Resets to the first page and hides the picker, and has GameClient sort the roles before
	/// mRoles is read, so panel order follows that sorted order.
	/// </summary>
	public override void OpenWindow()
	{
		base.OpenWindow();

		mCurRolePage = 0;
		mStoneChildUI.SetActiveRecursively(false);

		GameClient.Instance.sortPlayerRoles();

		GameClient.Instance.getStoneBagData();
		mRoles = GameClient.Instance.MyPlayer.mRoles;
		DisplayEquipUI();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}
	#endregion

	//翻页的时候用来通知刷新指定的装备，免去刷新页面导致重新生成模型
	public void UpdateSingleRole(Role role)
	{
		// Matches on mRoleID and redraws the panel at the same index, which relies on
		// mEquipObjList being in mRoles order.
		for(int i = 0; i < mRoles.Count; i++)
		{
			if(role.mRoleID == mRoles[i].mRoleID)
			{
				DisplayOneRoleDetail(role, mEquipObjList[i]);
			}
		}
	}

	/// <summary>
	/// Reuses existing panels for the first mRoleNum roles and instantiates new ones past the end
	/// of mEquipObjList. After the loop mEquipCount equals the role count, and surplus panels are
	/// destroyed from the back so indices stay valid: with 5 panels and 3 roles, indices 4 and then
	/// 3 are removed. The method then reselects an item, repositions the grid and resets the touch
	/// pager to page 0.
	/// </summary>
	public void DisplayEquipUI()
	{
		int count = GameClient.Instance.MyPlayer.mRoleNum;
		int mEquipCount = 0;
		for(int i = 0; i < count; i++)
		{
			mEquipCount++;
			if(mEquipObjList.Count > i)
			{
				DisplayOneRoleDetail(mRoles[i], mEquipObjList[i]);
				continue;
			}

			//如果容器少于角色数量那么重新添加
			Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
			GameObject obj = Instantiate(mStoneEquip, pos, Quaternion.identity) as GameObject;
			Transform gridTran = obj.transform;

			gridTran.parent = mGrid.transform;
			gridTran.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj.layer = 8;
			obj.name = "equip" + i.ToString();

			MobUIClickButton[] btns = obj.GetComponentsInChildren<MobUIClickButton>();

			foreach(MobUIClickButton btn in btns)
			{
				// Clicks on buttons inside the panel are sent to this window, where
				// OnGetChildrenMessage handles them.
				btn.mSendMessageObj = gameObject;
			}

			UILabel[] labs = obj.GetComponentsInChildren<UILabel>();
			foreach(UILabel lab in labs)
			{
				lab.font = mFont;
			}

			mEquipObjList.Add(obj);
			DisplayOneRoleDetail(mRoles[i], obj);
		}

		if(mEquipCount < mEquipObjList.Count)
		{
			for(int i = mEquipObjList.Count-1; i >= mEquipCount; i--)
			{
				GameObject obj = mEquipObjList[i];
				mEquipObjList.RemoveAt(i);
				Destroy(obj);
			}
		}

		OnAutoSelectItem();
		mGrid.Reposition();
		mTauch.PageCount = count;
		mTauch.CurPage = 0;
		mTauch.SwitchToNextPage(0, false);
	}

	/// <summary>
	/// First clears every equipment slot: it hides the picture and its collider, blanks the name
	/// and shows the "space" colour, keeping only mCurSelItem's outline visible. It then fills the
	/// header, the buff text and each equipped item, indexing the per-slot arrays by item.mType.
	/// </summary>
	private void DisplayOneRoleDetail(Role roleinfo, GameObject obj)
	{
		MobStoneEquip equipObj = obj.GetComponent<MobStoneEquip>();

		for(int i = 0; i < equipObj.mOutlines.Length; i++)
		{
			if(mCurSelItem != equipObj.mOutlines[i])
			{
				equipObj.mOutlines[i].enabled = false;
			}
			else
			{
				equipObj.mOutlines[i].enabled = true;
			}
			equipObj.mPics[i].GetComponent<BoxCollider>().enabled = false;
			equipObj.mItemNames[i].text = string.Empty;
			equipObj.mPics[i].enabled = false;
			equipObj.mColors[i].spriteName = "space";
			equipObj.mColors[i].MakePixelPerfect();
		}

		TRole info = RoleTable.Instance.mRoleInfo[roleinfo.mRoleID];

		string player = string.Empty;
		//add role name
		if(roleinfo.mRoleID == 0)
		{
			player += "[e5f3f2]" + GameClient.Instance.MyPlayer.mName + "[-]\n";
		}
		else
		{
			player += "[e5f3f2]" + info.mName + "[-]\n";
		}
		player += "[ffd130]" + LoadData.Instance.m_sShipTypeName[roleinfo.mJob] + "[-]";
		equipObj.mPlayerName.text = player;

		//attri
		equipObj.mAttri.spriteName = "Mob_StoneAttri" + roleinfo.mJob;


		DungeonIcon playerIcon = equipObj.mPlayerImg.gameObject.GetComponent<DungeonIcon>();
		playerIcon.icon = equipObj.mPlayerImg;
		playerIcon.mDungeonID = roleinfo.mRoleID;
		playerIcon.TableID = roleinfo.mRoleID.ToString();
		playerIcon.mAdjustSize = false;
		playerIcon.TableType = DungeonIcon.enTableType.ett_formationheadicon;

		//add stone buff effect
		string BuffName = MobStoneManager.Instance.mBuffNameDict[roleinfo.mJob];
		string label = string.Empty;
		int num = roleinfo.mElementNum;

		//计算buff数量颜色
		for(int i = 0; i < 3; i++)
		{
			int curnum = num;
			if(2 + 2*i <= num)
			{
				curnum = 2*i + 2;
				label += MobStoneManager.Instance.mJobColorDict[roleinfo.mJob];
			}
			else
			{
				label += "[D3D3D3]";	//灰色
			}
			string alnum = (2 + 2*i).ToString();
			label += ("全身星石属性+" + MobStoneManager.Instance.mRoleBuffNum[i].ToString() + "%    " + BuffName
			          + "祝福 " + curnum + "/" + alnum + "\n");
		}

		equipObj.mStoneEffectLabel.text = label;
		equipObj.mStoneEffectLabel.transform.localScale = mSmallFontSize;


		foreach(RoleEquipment item in roleinfo.mEquipments)
		{
			//如果-1，那么不显示
			if(item.mID == -1 || item.mType == -1)
				continue;

			UISprite sprite = equipObj.mPics[item.mType];
			equipObj.mPics[item.mType].GetComponent<BoxCollider>().enabled = true;
			sprite.enabled = true;
			DungeonIcon icon = sprite.GetComponent<DungeonIcon>();

			UILabel dec = equipObj.mItemNames[item.mType];
			UISprite color = equipObj.mColors[item.mType];

			TItem itemInfo = ItemTable.Instance.getItemInfo(item.mType, item.mID);
			dec.text = UIManager.Instance.mColorDict[itemInfo.mQuality] + itemInfo.mName;
			color.spriteName = "Mob_Color" + itemInfo.mQuality;
			color.MakePixelPerfect();

			icon.icon = sprite;
			icon.TableID = item.mType + "_" + item.mID + "_" + item.mType;
			// The item index carried here is read back on a picture click to request that
			// equipment's stone info.
			icon.mDungeonID = item.mItemIndex;
			icon.TableType = DungeonIcon.enTableType.ett_item;
		}
	}

	//选择当前物品显示详细信息
	private void OnSelectItem(string tableID, int itemIndex)
	{
		GameClient.Instance.getEquipStoneInfo(itemIndex);
	}
	/// <summary>
	/// Prefers the equipment of type 0 and otherwise takes the first non-empty one. Example: types
	/// [2, 0] first select 2 and then switch to 0, while [0, 2] keeps 0 because isFind is already
	/// set. It moves the highlight, then either requests stone info and shows the holes or hides
	/// them and shows an empty-equipment message.
	/// </summary>
	void OnAutoSelectItem()
	{
		Role role = mRoles[mCurRolePage];
		GameObject curEquipObj = mEquipObjList[mCurRolePage];
		MobStoneEquip equipObj = curEquipObj.GetComponent<MobStoneEquip>();

		bool isFind = false;
		int itemIndex = -1;
		foreach(RoleEquipment item in role.mEquipments)
		{
			if(item.mID == -1 || item.mType == -1)
				continue;

			if(item.mType == 0)
			{
				isFind = true;
				itemIndex = item.mItemIndex;
				if(mCurSelItem != null)
					mCurSelItem.enabled = false;
				mCurSelItem = equipObj.mOutlines[item.mType];
				mCurSelItem.enabled = true;
			}
			if(!isFind)
			{
				isFind = true;
				itemIndex = item.mItemIndex;
				if(mCurSelItem != null)
					mCurSelItem.enabled = false;
				mCurSelItem = equipObj.mOutlines[item.mType];
				mCurSelItem.enabled = true;
			}
		}
		if(itemIndex != -1)
		{
			GameClient.Instance.getEquipStoneInfo(itemIndex);

			if(!mHolesObj.active)
				mHolesObj.SetActiveRecursively(true);

			mTextDesc.text = string.Empty;
			mTextDesc.enabled = false;
		}
		else
		{
			mHolesObj.SetActiveRecursively(false);

			mTextDesc.text = "装备栏为空，无法镶嵌星石";
			mTextDesc.enabled = true;
		}
	}

	/// <summary>
	/// Three slots centre mHole0, hide mHole1, use mHole3s and show two buff tiers; otherwise the
	/// four-hole layout shows three. Tier i needs i+2 elements and gives 5+5i percent.
	/// </summary>
	public void DisplayCurEquip()
	{
		List<GameObject> mHoles = mHole4s;

		//选择孔类型
		int mCount = 2;
		if(mCurEquipInfo.mSlots.Count == 3)
		{
			//中间位置
			mHole0.transform.localPosition = mhole1center;
			mHoles = mHole3s;
			mHole1.SetActiveRecursively(false);
		}
		else
		{
			mCount = 3;

			//局域左侧
			mHole0.transform.localPosition = mhole1left;
			mHole1.SetActiveRecursively(true);
		}

		Role role = mRoles[mCurRolePage];
		string info = MobStoneManager.Instance.mBuffNameDict[role.mJob];
		string value = string.Empty;
		// A tier is coloured when i+1 < mElementNum. Example: with 3 elements and four slots,
		// tiers 0 and 1 read 2/2 and 3/3 in colour and tier 2 reads 3/4 in grey, at 5, 10 and 15
		// percent.
		for(int i = 0; i < mCount; i++)
		{
			int curnum = mCurEquipInfo.mElementNum;
			if(i + 1 < mCurEquipInfo.mElementNum)
			{
				curnum = i+2;
				value += MobStoneManager.Instance.mJobColorDict[role.mJob];
			}
			else
			{
				value += "[D3D3D3]";	//灰色
			}
			value += info + mSzBuffName[i] + "  星石属性 +" + (5 + i*5).ToString() + "%" + "  "
					+ curnum.ToString() + "/" + (i+2).ToString() + "\n";
		}

		mEffectLabel.text = value;

		// Slots are laid onto mHoles in list order, so the slot index equals the hole's position
		// in that list.
		int index = 0;

		#region
		//根据装备数据显示内容，插入，描述
		foreach(EquipmentSlotInfo stoneInfo in mCurEquipInfo.mSlots)
		{
			UILabel[] labels = mHoles[index].GetComponentsInChildren<UILabel>();
			UISprite[] sprites = mHoles[index].GetComponentsInChildren<UISprite>();
			DungeonIcon icon = mHoles[index].GetComponentInChildren<DungeonIcon>();
			foreach(UISprite sp in sprites)
			{
				if(sp.name == "stonepic")
				{
					sp.enabled = false;
					if(stoneInfo.mItemID != -1)
					{
						sp.enabled = true;
						icon.icon = sp;
						icon.TableID = stoneInfo.mItemType + "_" + stoneInfo.mItemID + "_" + stoneInfo.mItemType;
						icon.mDungeonID = stoneInfo.mItemIndex;
						// The second and third characters of the item ID form the colour key, so
						// the ID needs at least three characters or Substring throws.
						string itemid = stoneInfo.mItemID.ToString().Substring(1, 2);
						icon.mColor = MobStoneManager.Instance.mColorDict[itemid];
						icon.TableType = DungeonIcon.enTableType.ett_stoneitem;
					}
				}
				else if(sp.name == "color")
				{
					sp.enabled = false;
					if(stoneInfo.mItemID != -1)
					{
						TItem tItem = ItemTable.Instance.getItemInfo(stoneInfo.mItemType,stoneInfo.mItemID);
						sp.enabled = true;

						sp.spriteName = "Mob_Stone" + tItem.mQuality;
						sp.MakePixelPerfect();
					}
				}
			}

			foreach(UILabel lab in labels)
			{
				// Each label is cleared first so that text from the previously shown equipment
				// never stays behind.
				lab.text = string.Empty;

				if(lab.name == "desc")
				{
					if(stoneInfo.mItemID == -1)
					{
						// An empty slot shows the attribute name for its slot type followed by a
						// slot caption.
						lab.text = MobStoneManager.Instance.mSlotAttriNameDict[stoneInfo.mEquipmentSlotType] + "\n插槽";
					}
				}
				else if(lab.name == "attriname")
				{
					if(stoneInfo.mItemID == -1)
					{
						lab.text = "点击插槽\n镶嵌星石";
						lab.transform.localScale = mSmallFontSize;
					}
					else
					{
						TItem item = ItemTable.Instance.getItemInfo(stoneInfo.mItemType, stoneInfo.mItemID);
						string itemvalue = UIManager.Instance.mStoneColorDict[item.mQuality] + item.mName + "[-]\n";
						// Each attribute with a non-empty converted name adds its base value in
						// gold. When the slot has a positive extra for the same attribute, that
						// extra follows in green in parentheses.
						if(item.mAttributes.Count > 0)
						{
							foreach(int attri in item.mAttributes.Keys)
							{
								string exinfo = MagicAttributeConverter.convertex(attri);
								if(exinfo != string.Empty)
								{
									itemvalue = itemvalue + exinfo + "[ffd130]+" + MagicAttributeConverter.getAttrNum(attri, item.mAttributes[attri]) + "[-]";
									if(stoneInfo.mExtraMagicAttributes.ContainsKey(attri) &&
									   stoneInfo.mExtraMagicAttributes[attri] > 0)
									{
										itemvalue = itemvalue + 
											"([15f158]+" + MagicAttributeConverter.getAttrNum(attri, stoneInfo.mExtraMagicAttributes[attri]) + "[-])";
									}
								}
							}
						}
						lab.text = itemvalue;
						lab.transform.localScale = mSmallFontSize;
					}

				}
			}			
			
			index++;
		}
		#endregion
	}

	/// <summary>
	/// Fills up to six picker entries from the stones offered for slot num, which must already be
	/// the adjusted slot index. The remaining entries are hidden and their colliders disabled so
	/// they cannot be clicked.
	/// </summary>
	public void OpenChildWindow(int num)
	{
		mStoneChildUI.SetActiveRecursively(true);
		EquipmentSlotInfo slotinfo = mCurEquipInfo.mSlots[num];
		int index = 0;
		foreach(EquipmentSlotStoneInfo stone in slotinfo.mStones)
		{
			mChildSelPics[index].enabled = true;

			TItem info = ItemTable.Instance.getItemInfo(stone.mItemType, stone.mItemID);

			mChildNames[index].text = info.mName;

			DungeonIcon icon = mChildSelPics[index].GetComponent<DungeonIcon>();
			icon.icon = mChildSelPics[index];
			icon.TableID = stone.mItemType + "_" + stone.mItemID + "_" + stone.mItemType;
			icon.mDungeonID = stone.mItemIndex;
			string itemid = stone.mItemID.ToString().Substring(1, 2);
			icon.mColor = MobStoneManager.Instance.mColorDict[itemid];
			icon.TableType = DungeonIcon.enTableType.ett_stoneitem;

			mChildSelColor[index].enabled = true;
			mChildSelColor[index].spriteName = "Mob_Stone" + info.mQuality;
			mChildSelColor[index].MakePixelPerfect();

			mChildBoxCollider[index].enabled = true;

			index++;
		}

		for(; index < 6; index++)
		{
			mChildNames[index].text = string.Empty;
			mChildSelPics[index].enabled = false;
			mChildSelColor[index].enabled = false;

			mChildBoxCollider[index].enabled = false;
		}
	}

	public void CloseChildWindow()
	{
		mStoneChildUI.SetActiveRecursively(false);
	}

	/// <summary>
	/// Takes the absolute value of the touch page so it can index mRoles, and reselects only when
	/// the page actually changed.
	/// </summary>
	public void OnPageChanged(GameObject childObj)
	{
		if(mCurRolePage != Mathf.Abs(mTauch.CurPage))
		{
			mCurRolePage = Mathf.Abs(mTauch.CurPage);

			OnAutoSelectItem();
		}
	}

	/// <summary>
	/// Callback for the unequip confirmation. On OK it refuses when the bag holds 60 or more
	/// stones; otherwise it asks to unequip slot mCurSelSlotIndex of the current equipment.
	/// </summary>
	private void ProcessUnEquipCallBack(bool IsClickOk, bool isSelect)
	{
		if (IsClickOk)
		{
			//如果数量为60，那么先清理掉，再提交卸下的星石
			if(mItems.Count >= 60)
			{
				MessageBoxManager.Instance.MessageLabel("星石背包已满，无法卸下，请先清理星石背包");
				return;
			}
			GameClient.Instance.unequipStone(mCurEquipInfo.mItemIndex, (short)mCurSelSlotIndex);
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name. Exact names are tested first, then substrings in
	/// the order "pic", "hole" and "selHole". Contains is case-sensitive, so "selHole" does not
	/// match "hole".
	/// </summary>
	private void OnGetChildrenMessage(GameObject childobj)
	{
		string name = childobj.name;
		if(name == "closeBtn")
		{
			UIManager.Instance.CloseUi(this.name);
		}
		else if (name == "recastBtn")
		{
			UIManager.Instance.CloseUi(this.name);
			UIManager.Instance.OpenUi("MobStoneRecastUI", true);
		}
		else if (name == "combineBtn")
		{
			UIManager.Instance.CloseUi(this.name);
			UIManager.Instance.OpenUi("MobStoneCombineUI", true);
		}
		//prev
		else if (name == "prePage")
		{
			if(mCurRolePage > 0)
			{
				mCurRolePage--;
				// Paging back moves the pager by 1 and paging forward by -1, and both stay within
				// 0 and the role count minus one.
				mTauch.SwitchToNextPage(1, true);
				OnAutoSelectItem();
			}
		}
		//next
		else if (name == "nextPage")
		{
			if(mCurRolePage < mRoles.Count - 1)
			{
				mCurRolePage++;
				mTauch.SwitchToNextPage(-1, true);
				OnAutoSelectItem();
			}
		}
		else if (name == "childCloseBtn")
		{
			CloseChildWindow();
		}
		//picture，selected, display
		else if(name.Contains("pic"))
		{
			// Moves the highlight to the outline sprite that sits beside the clicked picture.
			UISprite [] effectsp = childobj.transform.parent.GetComponentsInChildren<UISprite>();
			foreach(UISprite sp in effectsp)
			{
				if(sp.name == "outline")
				{
					mCurSelItem.enabled = false;
					mCurSelItem = sp;
					mCurSelItem.enabled = true;
				}
			}
			DungeonIcon icon = childobj.GetComponent<DungeonIcon>();
			OnSelectItem(icon.TableID, icon.mDungeonID);
		}
		//hole，insert or display
		else if(name.Contains("hole"))
		{
			DungeonIcon icon = childobj.transform.parent.gameObject.GetComponentInChildren<DungeonIcon>();
			UISprite sprite = icon.gameObject.GetComponent<UISprite>();

			// The number after "hole" is parsed, and in the three-slot layout any number above 0
			// is decremented. Example: 3 becomes slot 2 and 0 stays 0.
			string holename = name.Replace("hole", string.Empty);
			int holenum = int.Parse(holename);
			if(holenum > 0 && mCurEquipInfo.mSlots.Count == 3)
			{
				holenum--;
			}
			mCurSelSlotIndex = holenum;

			//未装备的先插入，已装备的显示详细
			if(sprite.enabled)
			{
				sMessageBoxInfo info = new sMessageBoxInfo();
				info.anotherBtnText = "取消";
				info.text = "你确定要卸下星石？";
				info.type = MessageBoxType.MB_BothWithoutSel;
				info.callback = new ProcessBoxCallBack(ProcessUnEquipCallBack);
				MessageBoxManager.Instance.MessageBox(info);
			}
			else
			{
				OpenChildWindow(holenum);
			}
		}
		//select stone,exec insert
		else if(name.Contains("selHole"))
		{
			DungeonIcon icon = childobj.transform.parent.gameObject.GetComponentInChildren<DungeonIcon>();

			// The picker icon's mDungeonID holds the stone's item index set in OpenChildWindow. It
			// is sent with the equipment index and the chosen slot before the picker closes.
			int stonenum = icon.mDungeonID;
			int equipnum = mCurEquipInfo.mItemIndex;
			GameClient.Instance.equipStone(equipnum, stonenum, (short)mCurSelSlotIndex);
			CloseChildWindow();
		}
		else if(name == "attriBtn")
		{
			UIManager.Instance.OpenUi("MobPropertyUI", true);
		}
	}
}
