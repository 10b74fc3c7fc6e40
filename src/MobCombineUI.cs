/*
 * Runs an item-combine window. OpenWindow asks GameClient for combine data, and DisplayWindow
 * fills the target, origin-item, role and material slots from UIManager.Instance.mCurCombineInfo.
 * Child clicks arrive in OnGetChildrenMessage and are routed by object name to combine requests, a
 * role picker, or links to where materials come from. The role picker lists roles that wear a
 * matching origin item; choosing one sets mMainItemIndex, which every combine request sends.
 * mCanCombine lets only one request through per opening.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobCombineUI : UiBase {
	
	public GameObject mChildUI;
	public UILabel mIBLabel;
	public GameObject mEquipSpace;
	public GameObject mItemSpace;
	public GameObject mTargetSpace;
	public GameObject mRoles;
	public GameObject mGoldCombineBtn;
	
	
	private bool mIsRoleOpen = false;
	private Dictionary<int, UISprite> mRoleSprDict;
	private int mMainItemIndex;
	private UISprite mRoleSprite;
	private UISprite mRoleItemSprite;
	private UILabel mRoleItemLabel;
	private string mRoleItemName;
	public CombineItemInfo mCombineInfo;
	public Dictionary<string, Role> mCanSelRoleDict;
	public Dictionary<int, int> mRoleOwnedEquipIndexDict;
	public bool mCanCombine = false;
	
	/// <summary>
	/// A picker sprite named rolepic3 is stored under key 3; int.Parse throws if the text left
	/// after removing rolepic is not a number. DisplayRoleWindow expects keys 0 to 8.
	/// </summary>
	void Awake()
	{
		mCanSelRoleDict = new Dictionary<string, Role>();
		mRoleOwnedEquipIndexDict = new Dictionary<int, int>();
		mFont = UIManager.Instance.MyFont;
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		foreach ( UILabel label in labels ) {
			label.font = mFont;
		}
	
		mRoleSprDict = new Dictionary<int, UISprite>();
		UISprite[] roleSprs = mRoles.GetComponentsInChildren<UISprite>();
		foreach (UISprite spr in roleSprs)
		{
			if (spr.name.Contains("rolepic"))
				mRoleSprDict[int.Parse(spr.name.Replace("rolepic", string.Empty))] = spr;
		}
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow();
		mChildUI.SetActiveRecursively(false);
		// The combine request is re-armed on every open, so each opening allows one request.
		GameClient.Instance.getCombineItemInfo(UIManager.Instance.mCurCombineItemIndex,UIManager.Instance.mCurCombinePaperIndex);
		mCanCombine = true;
	}
	
	public override void CloseWindow()
	{
		UIManager.Instance.mCurCombineItemIndex = -1;
		UIManager.Instance.mCurCombinePaperIndex = -1;
		base.CloseWindow();
	}
	
	void CloseRoleWindow(){
		mIsRoleOpen = false;
		mChildUI.SetActiveRecursively( mIsRoleOpen );
	}
	
	void DisplayRoleWindow()
	{	
		// Both mappings are cleared on every call, even when the call closes the picker.
		mCanSelRoleDict.Clear();
		mRoleOwnedEquipIndexDict.Clear();
		mIsRoleOpen = !mIsRoleOpen;
		mChildUI.SetActiveRecursively( mIsRoleOpen );
		if (mIsRoleOpen)
		{
			// All nine slots are blanked and their icons removed, so roles from an earlier opening
			// do not stay visible.
			for(int i = 0; i < 9; i++){
				mRoleSprDict[i].atlas = null;
				DungeonIcon ico = mRoleSprDict[i].gameObject.GetComponent<DungeonIcon>();
				if( null != ico )
					Destroy( ico );
			}
			// count only advances for matching roles, so matches fill slots 0, 1, 2 and so on
			// without gaps; more than nine matches would ask for a key the dictionary does not
			// hold.
			int count = 0;
			foreach(Role role in GameClient.Instance.MyPlayer.mRoles)
			{				
				int num = GetRoleIsOwnedEqiup(role, mCombineInfo.mOriginItemType, mCombineInfo.mOriginItemID);
				if( -1 != num){
					DungeonIcon icon = mRoleSprDict[count].gameObject.GetComponent<DungeonIcon>();
					if( null == icon )
						icon = mRoleSprDict[count].gameObject.AddComponent<DungeonIcon>();
					icon.icon = mRoleSprDict[count];
					icon.mDungeonID = role.mRoleID;
					icon.TableID = role.mRoleID.ToString();
					icon.mAdjustSize = false;
					icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
					// The key is the slot's GameObject name, such as rolepic2, so a click on that
					// slot can find the role again.
					mCanSelRoleDict[icon.name] = role;
					mRoleOwnedEquipIndexDict[role.mRoleID] = num;
					++count;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the item index of the first equipment in slot ntype whose ID is in the same thousand
	/// as id (12345 and 12999 both give 12; 13000 does not). Returns -1 when nothing matches.
	/// </summary>
	int GetRoleIsOwnedEqiup(Role role, int ntype, int id)
	{
		foreach(RoleEquipment equipment in role.mEquipments)
		{
			if( equipment.mPosition == ntype && equipment.mID / 1000 == id / 1000 )
			{
				return equipment.mItemIndex;
			}
		}
		
		return -1;
	}
	
	public void DisplayWindow()
	{
		mCombineInfo = UIManager.Instance.mCurCombineInfo;
		mMainItemIndex = mCombineInfo.mMainItemIndex;
		// Every label except the four named ones is blanked before it is refilled.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		foreach( UILabel label in labels ){
			if( label.name != "titlename" && 
				label.name != "ibcomName" && 
				label.name != "comName" && 
				label.name != "itemdesc")
				label.text = string.Empty;
		}
		// The text uses colour tags: [rrggbb] starts a colour and [-] ends it.
		mIBLabel.text = "[ffcf00]消耗：[-]" + "[15f158]" + mCombineInfo.mGoldMoneyNeed.ToString() + "钻石" + "[-]";
		TItem targetItem = ItemTable.Instance.getItemInfo(mCombineInfo.mTargetItemType, mCombineInfo.mTargetItemID);
		TItem originItem = ItemTable.Instance.getItemInfo(mCombineInfo.mOriginItemType, mCombineInfo.mOriginItemID);
		// The target, origin and role slots are filled only when both items exist and materials
		// are needed. The material slots below are reset in every case.
		if( null != targetItem && null != originItem && mCombineInfo.mMaterialNum > 0)
		{
			UISprite[] targetSprs = mTargetSpace.GetComponentsInChildren<UISprite>();
			foreach ( UISprite spr in targetSprs  )
			{
				if( spr.name == "pic" ){
					DungeonIcon icon = spr.gameObject.GetComponent<DungeonIcon>();
					if( null == icon )
						icon = spr.gameObject.AddComponent<DungeonIcon>();
					icon.icon = spr;
					icon.TableID = mCombineInfo.mTargetItemType.ToString() + "_" + mCombineInfo.mTargetItemID.ToString();
					icon.TableType = DungeonIcon.enTableType.ett_item;
					UIManager.Instance.OnCreateIconBackgroundColor(spr, mCombineInfo.mTargetItemType, mCombineInfo.mOriginItemID);
				}
			}
			UILabel targetLabel = mTargetSpace.GetComponentInChildren<UILabel>();
			targetLabel.text = UIManager.Instance.mColorDict[targetItem.mQuality] + 
			targetItem.mName + "    " + targetItem.mStrengthenTime.ToString() + 
			"星" + "\n" + "[-]";
			
			// One line is added for each attribute that the converter gives a non-empty name.
			foreach ( int attrType in targetItem.mAttributes.Keys ){
				string conver = MagicAttributeConverter.convertex( attrType );
				if( conver != string.Empty){
					targetLabel.text += "[ffcf00]" + conver 
					+ "[-] " + "[15f158]+" +
					MagicAttributeConverter.getAttrNum(attrType,targetItem.mAttributes[attrType])
					+ "[-]" + "\n";
				}
			}
			targetLabel.enabled = true;
			targetLabel.MakePixelPerfect();
			
			UISprite[] sprites = mEquipSpace.gameObject.GetComponentsInChildren<UISprite>();
			UILabel[] labels2 = mEquipSpace.gameObject.GetComponentsInChildren<UILabel>();
	
			foreach ( UILabel label2 in labels2 ) {
				if( label2.name == "itemname" ){
					if( null == mRoleItemLabel )
						mRoleItemLabel = label2;
					mRoleItemName = UIManager.Instance.mColorDict[originItem.mQuality] + 
					originItem.mName + "[-]" + "\n";
					label2.text = mRoleItemName;
					// Shows 0/1 when no origin item is chosen (-1) and 1/1 otherwise.
					// OnChangeOrgItem rebuilds this same text.
					if( mMainItemIndex == -1 )
						label2.text += "[ffcf00]0/[-]" + "[ff7200]1[-]";
					else
						label2.text += "[ffcf00]1/1[-]";
				}
			}		
		
			foreach (UISprite spr in sprites)
			{
				if (spr.name == "pic")
				{
					if( spr.transform.parent.name == "item" )
					{
						// The first sprite and label found are kept so later role or item changes
						// can update them without searching again.
						if( null == mRoleItemSprite )
							mRoleItemSprite = spr;
						DungeonIcon icon = spr.gameObject.GetComponent<DungeonIcon>();
						if( null == icon )
							icon = spr.gameObject.AddComponent<DungeonIcon>();
						icon.icon = spr;
						icon.TableID = mCombineInfo.mOriginItemType.ToString() + "_" + mCombineInfo.mOriginItemID.ToString();
						icon.TableType = DungeonIcon.enTableType.ett_item;
						UIManager.Instance.OnCreateIconBackgroundColor(spr, mCombineInfo.mOriginItemType, mCombineInfo.mOriginItemID);
					}
					else if( spr.transform.parent.name == "role" )
					{
						if( null == mRoleSprite )
							mRoleSprite = spr;
						OnChangeSelPlayer(UIManager.Instance.mCurCombinePlayerRoleID);
					}
				}
			}
		}
		
		// Slots are keyed by their parent's name, so parent item2 becomes key 2. Each slot is
		// cleared, and its button number is set to -1 so a click does nothing.
		Dictionary<int, UISprite> matSprites = new Dictionary<int, UISprite>();
		UISprite[] matSpriteList = mItemSpace.GetComponentsInChildren<UISprite>();
		foreach (UISprite spr in matSpriteList)
		{
			if (spr.name == "pic"){
				int index = int.Parse(spr.transform.parent.name.Replace("item", string.Empty));
				matSprites[index] = spr;
				spr.atlas = null;
				DungeonIcon icon = spr.gameObject.GetComponent<DungeonIcon>();
				if( null != icon )
					Destroy( icon );
				MobUIClickButton btn = spr.gameObject.GetComponent<MobUIClickButton>();
				if( null != btn )
					btn.mNumber = -1;
			}
		}
		
		int counter = 0;
		// counter advances for every material, even one that is skipped, so material i always goes
		// to slot i.
		foreach (CombineMaterialInfo matInfo in mCombineInfo.mMaterials)
		{
			TItem item = ItemTable.Instance.getItemInfo( 12, matInfo.mItemID );
			if( null != item && matSprites.ContainsKey(counter)){
				DungeonIcon icon = matSprites[counter].gameObject.AddComponent<DungeonIcon>();
				icon.icon = matSprites[counter];
				icon.TableID = "12_" + matInfo.mItemID.ToString();
				icon.TableType = DungeonIcon.enTableType.ett_item;
				MobUIClickButton btn = matSprites[counter].gameObject.GetComponent<MobUIClickButton>();
				if( null != btn )
					btn.mNumber = matInfo.mDungeonID;
				UIManager.Instance.OnCreateIconBackgroundColor(matSprites[counter], 12, matInfo.mItemID);
				
				UILabel matLabel = matSprites[counter].transform.parent.gameObject.GetComponentInChildren<UILabel>();
				if( null != matLabel )
				{
					matLabel.text = UIManager.Instance.mColorDict[item.mQuality] + 
					item.mName + "[-]" + "\n" ;
					matLabel.text += "[ffcf00]" + matInfo.mItemRealNum.ToString() + "/" + "[-]";
					// Need 5 and have 3: the 5 is shown in ff7200. With 5 of 5, the other colour
					// is used.
					if( matInfo.mItemRealNum < matInfo.mItemNum ){
						matLabel.text +=  "[ff7200]" + matInfo.mItemNum.ToString() + "[-]";
					}
					else{
						matLabel.text +=  "[ffcff0]" + matInfo.mItemNum.ToString() + "[-]";
					}
				}
			}
			++counter;
		}
	}
	
	public void CombineSucess()
	{
		TItem targetItem = ItemTable.Instance.getItemInfo(mCombineInfo.mTargetItemType, mCombineInfo.mTargetItemID);
		if( null != targetItem  ){
			MessageBoxManager.Instance.MessageLabel( "恭喜您成功合成了" + targetItem.mName + "！" );
		}
		
		// Role details are requested again only when a role was picked; -1 means none.
		if( UIManager.Instance.mCurCombinePlayerIndex != -1 )
			GameClient.Instance.getRoleDetailInfo(UIManager.Instance.mCurCombinePlayerIndex, true);
		UIManager.Instance.CloseUi(name);
	}
	
	public void OnChangeOrgItem(int ItemIndex)
	{
		// This index is what the combine requests send. The label must already be cached by
		// DisplayWindow.
		mMainItemIndex = ItemIndex;
		mRoleItemLabel.text = mRoleItemName;
		if( mMainItemIndex == -1 )
			mRoleItemLabel.text += "[ffcf00]0/[-]" + "[ff7200]1[-]";
		else
			mRoleItemLabel.text += "[ffcf00]1/1[-]";
	}
	
	public void OnChangeSelPlayer(int roleID)
	{
		UIManager.Instance.mCurCombinePlayerRoleID = roleID;
		// The BoxCollider and MobUIClickButton make the role sprite clickable and send its clicks
		// back to this window.
		mRoleSprite.atlas = null;
		MobUIClickButton btn = mRoleSprite.gameObject.GetComponent<MobUIClickButton>();
		BoxCollider box = mRoleSprite.gameObject.GetComponent<BoxCollider>();
		if( null == box )
			box = mRoleSprite.gameObject.AddComponent<BoxCollider>();
		if( null == btn )
		{
			btn = mRoleSprite.gameObject.AddComponent<MobUIClickButton>();
			btn.mSendMessageObj = this.gameObject;
		}
		
		DungeonIcon icon = mRoleSprite.gameObject.GetComponent<DungeonIcon>();
		if( null == icon )
			icon = mRoleSprite.gameObject.AddComponent<DungeonIcon>();
		icon.icon = mRoleSprite;
		icon.mDungeonID = UIManager.Instance.mCurCombinePlayerRoleID;
		// With no role chosen (-1), the icon gets the MobRoleUI table ID; otherwise its table ID
		// is left empty.
		if( UIManager.Instance.mCurCombinePlayerRoleID == -1 )
			icon.TableID = "MobRoleUI";
		else
			icon.TableID = string.Empty;
		icon.mAdjustSize = false;
		icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
	}
	
	public void NoticePlayerUseGoldMoneyCombine()
	{
		sMessageBoxInfo info = new sMessageBoxInfo();
		info.btnText = string.Empty;
		info.anotherBtnText = "取消";
		info.text = "[e5f3f2]您的材料不足，你是否花费[-]" + "[15f158]" +
		mCombineInfo.mGoldMoneyNeed.ToString() + "钻石" + "[-]" + "[e5f3f2]补齐材料直接合成？";
		info.type = MessageBoxType.MB_BothWithoutSel;
		// Only a confirmed box sends the gold combine; cancelling does nothing.
		info.callback = ProcessBoxCallBack;
		MessageBoxManager.Instance.MessageBox( info );
	}
	
	void ProcessBoxCallBack(bool IsClickOk, bool  isSelect)
	{
		if( IsClickOk )
		{
			GameClient.Instance.combineItem( mMainItemIndex, mCombineInfo.mCombineItemIndex, ItemCombineOption.ICO_UseGold );
			return;
		}
	}
	
	public void OnGetChildrenMessage( GameObject childObj )
	{
		if( null == childObj )
			return;
		if( childObj.name == "closeBtn" ){
			UIManager.Instance.CloseUi( this.name );
		}
		else if( childObj.name == "comBtn" ){
			// No combine is sent without an origin item. A nonzero gold cost goes through the
			// confirmation box instead of a normal combine.
			if( mMainItemIndex == -1 ){
				TItem originItem = ItemTable.Instance.getItemInfo(mCombineInfo.mOriginItemType, mCombineInfo.mOriginItemID);
				MessageBoxManager.Instance.MessageLabel("缺少" + originItem.mName);
				return;
			}
			
			if( mCombineInfo.mGoldMoneyNeed  > 0 ){
				NoticePlayerUseGoldMoneyCombine();
				return;
			}
			
			if( mCanCombine == true )
			{
				// The flag is cleared before the request, so further clicks send nothing until
				// OpenWindow sets it again.
				mCanCombine = false;
				GameClient.Instance.combineItem( mMainItemIndex, mCombineInfo.mCombineItemIndex, ItemCombineOption.ICO_Normal );
			}
		}
		else if( childObj.name == "ibcomBtn" ){
			if( mMainItemIndex == -1 ){
				TItem originItem = ItemTable.Instance.getItemInfo(mCombineInfo.mOriginItemType, mCombineInfo.mOriginItemID);
				MessageBoxManager.Instance.MessageLabel("缺少" + originItem.mName);
				return;
			}
			if( mCanCombine == true )
			{
				mCanCombine = false;
				GameClient.Instance.combineItem( mMainItemIndex, mCombineInfo.mCombineItemIndex, ItemCombineOption.ICO_UseGold );
			}
		}
		else if( childObj.name == "pic" ){
			
			if( childObj.transform.parent.name == "role" ){
				DisplayRoleWindow();
			}
			else if( childObj.transform.parent.name.Contains("item") )
			{
				MobUIClickButton btn = childObj.GetComponent<MobUIClickButton>();
				// The window closes and the material's source opens. Numbers of 10000000 and up go
				// to the Dungeon link; smaller ones are stored and MobYXFBUI opens.
				if( null != btn && btn.mNumber != -1 ){
					UIManager.Instance.CloseUi(name);
					if( btn.mNumber >= 10000000 )
					{
						LinkTextParser.ProcessLinkEvent("Dungeon", btn.mNumber.ToString());
					}
					else{
						UIManager.Instance.m_nYXDungeonNum = btn.mNumber;
						LinkTextParser.ProcessLinkEvent("OpenUi", "MobYXFBUI");
					}
				}
			}
		}
		else if( childObj.name.Contains("rolepic") )
		{
			// Choosing a role sets the shown role and the origin item index it owns, stores the
			// player index, then closes the picker.
			if( mCanSelRoleDict.ContainsKey(childObj.name) ){
				OnChangeSelPlayer(mCanSelRoleDict[childObj.name].mRoleID);
				OnChangeOrgItem(mRoleOwnedEquipIndexDict[mCanSelRoleDict[childObj.name].mRoleID]);
				UIManager.Instance.mCurCombinePlayerIndex = mCanSelRoleDict[childObj.name].mRoleIndex;
				CloseRoleWindow();
			}
		}
		else if( childObj.name == "RoleUI" )
			CloseRoleWindow();
	}
	
}
