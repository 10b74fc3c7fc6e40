/*
 * Shows one festival exchange: reward items, required condition items with held-versus-needed
 * counts, and the remaining exchange count. Data is read from MobActiveUI's static lists. Update
 * polls MobActiveUI.mRewardContextArrive, clears it and rebuilds both grids from mGoodsTemplate
 * clones. Reward rows are named 0, 1, 2 and condition rows -1, -2, -3, so a click on a row's rect
 * can be traced by sign to the right list for a tooltip. The exchange button sends mCurSelect,
 * which MobFestivalUI sets before asking for this window.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobFestivalRewardUI : UiBase
{
	public UILabel mRemainNum;
	
	public UIGrid mConditionGrid;
	
	public UIGrid mRewardGrid;
	
	public GameObject mGoodsTemplate;
	
	public struct Props
	{
		public int	sPropsType;
		
		public int	sPropsMainID;
		
		public int	sPropsSubID;
		
		public int	sPropsCount;
		
		public int	sAmount;
	}

	public static int mRewardContentNum;
	
	public static int mCurSelect = -1;
	
	public static int mRewardConditionNum;
	
	public static int mEntryRemainNum;
	
	public static List<Props> mConditionProps = new List<Props>(); 
	
	public static List<Props> mContentProps = new List<Props>(); 
	
	public static bool mRewardContextArrive = false;
	
	UIAtlas mAtlas = null;
	
	// Use this for initialization
	void Awake()
	{
		mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
		
		// The atlas of the first UISprite found is reused in DisplayProps, for attribute icons and
		// the attribute background sprite.
		mAtlas = this.GetComponentInChildren<UISprite>().atlas;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Fills one cloned row: the amount text, the name and its background color, and the icon. Item
	/// data comes from ItemTable when sPropsType is 0; attribute data is used otherwise.
	/// </summary>
	void DisplayProps(GameObject container, MobActiveUI.Props props, bool choice)
	{
		DungeonIcon iconScript = container.transform.FindChild("icon").GetComponent<DungeonIcon>();
		
		if (iconScript == null)
		{
			// A DungeonIcon is added to the icon child only when it has none.
			iconScript = container.transform.FindChild("icon").gameObject.AddComponent<DungeonIcon>();
		}
		
		if (choice)
		{
			// With choice set, the row shows sAmount/sPropsCount. For example, 3/5 takes the first
			// tag because 5 > 3, while 5/5 or 6/5 takes the second.
			string clr = props.sPropsCount > props.sAmount ? "[ff0000]" : "[00ff00]";
			container.transform.FindChild("amount").GetComponent<UILabel>().text = clr + props.sAmount.ToString() + "/"
																					+ props.sPropsCount.ToString() + "[-]";
		}
		else {
			container.transform.FindChild("amount").GetComponent<UILabel>().text = "数量:" + props.sPropsCount.ToString();
		}
		
		//NAME
		UILabel nameLabel = container.transform.FindChild("props_name").GetComponent<UILabel>();
		UISprite nameColor = container.transform.FindChild("color").GetComponent<UISprite>();
		
		if (props.sPropsType == 0)
		{
			TItem info;
			// Main ID 13 is always looked up with sub ID 1, whatever sPropsSubID holds. If the
			// lookup yields null, the name label keeps its template text.
			if (props.sPropsMainID == 13)
			{
				info = ItemTable.Instance.getItemInfo(13, 1);
			}
			else {
				info = ItemTable.Instance.getItemInfo(props.sPropsMainID, props.sPropsSubID);
			}
			
			if (info != null)
			{
				nameLabel.text = UIManager.Instance.mColorDict[info.mQuality] + info.mName + "[-]";
				UIManager.Instance.OnCreateIconBackgroundColor(nameColor, props.sPropsMainID, props.sPropsSubID);
			}
		}
		else {
			// Nonzero types take their name from AttributeName by type index. They swap the
			// background for a fixed sprite from this window's atlas.
			nameLabel.text = AttributeName.g_AttributeName[props.sPropsType];
			container.transform.FindChild("color").GetComponent<UISprite>().spriteName = "Mob_Color2";
			container.transform.FindChild("color").GetComponent<UISprite>().atlas = mAtlas;
			container.transform.FindChild("color").GetComponent<UISprite>().depth = 4;
		}
		
		//ICON
		if (props.sPropsType != 0)
		{
			UISprite v = container.transform.FindChild("icon").GetComponent<UISprite>();
			v.atlas = mAtlas;
			v.depth = 5;
			v.color = Color.white;
			v.spriteName = AttributeName.getAttributeIcon(props.sPropsType);
			v.MakePixelPerfect();
		}
		else if (props.sPropsMainID == 14)
		{
			// Main ID 14 uses the stone-item table with an ID of the form main_sub_main, e.g.
			// 14_3_14. Other items use main_sub, e.g. 5_2.
			iconScript.TableID = props.sPropsMainID.ToString() + "_" + props.sPropsSubID.ToString() + "_" + props.sPropsMainID.ToString();
			iconScript.TableType = DungeonIcon.enTableType.ett_stoneitem;
		}
		else {
			iconScript.TableID = props.sPropsMainID.ToString() + "_" + props.sPropsSubID.ToString();
			iconScript.TableType = DungeonIcon.enTableType.ett_item;
		}
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow ();
		// The template itself stays hidden; Display only clones it.
		mGoodsTemplate.SetActiveRecursively(false);
	}
	
	void Display()
	{
		int key = 0;
		foreach(MobActiveUI.Props props in MobActiveUI.mContentProps)
		{
			GameObject container = mRewardGrid.AddChildFromTemplate(mGoodsTemplate, key.ToString(), false);
			DisplayProps(container, props, false);
			key++;
		}
		
		// Deletes rows named by the following keys until a delete fails, which removes rows left
		// from an earlier, longer list. With rows 0 to 4 present and 3 rewards now, rows 3 and 4
		// are removed and the loop stops at 5.
		while (true)
		{
			if (!mRewardGrid.DelChildrenWithName(key.ToString()))
			{
				break;
			}
			
			key++;
		}
		
		mRewardGrid.Reposition();
		
		// Condition rows count down from -1, so their names never collide with reward rows and the
		// rect handler can tell the two apart by sign.
		key = -1;
		Debug.Log ("condition :" + MobActiveUI.mConditionProps.Count.ToString());
		foreach (MobActiveUI.Props props in MobActiveUI.mConditionProps)
		{
			GameObject container = mConditionGrid.AddChildFromTemplate(mGoodsTemplate, key.ToString(), false);
			DisplayProps(container, props, true);
			key--;
		}
		
		// The same trailing cleanup, walking further down the negative keys.
		while (true)
		{
			if (!mConditionGrid.DelChildrenWithName(key.ToString()))
			{
				break;
			}
			
			key--;
		}
		
		mConditionGrid.Reposition();
		
		mRemainNum.text = "兑换剩余次数:[ffff00]" + MobActiveUI.mEntryRemainNum.ToString() + "[-]";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (MobActiveUI.mRewardContextArrive)
		{
			MobActiveUI.mRewardContextArrive = false;
			Display();
		}
	}

	void	OnGetChildrenMessage(GameObject obj)
    {
		switch (obj.name)
        {
			case "close":
				UIManager.Instance.CloseUi(this.name);
			break;
			
			case "btn":
				GameClient.Instance.FestivalAcquire(mCurSelect);
			break;
			
			case "rect":
				// The row name is its key. Zero or more indexes mContentProps directly; a negative
				// key k maps to mConditionProps index -k - 1, so -1 gives 0 and -3 gives 2.
				int parentname = int.Parse(obj.transform.parent.name);
				
				bool showtips = false;
			
                int mainID;
                
                int subID;
				
				if (parentname >= 0)
				{
					// Tooltips open only for sPropsType 0 or 7; any other type shows nothing.
					if ((MobActiveUI.mContentProps[parentname].sPropsType == 0) || (MobActiveUI.mContentProps[parentname].sPropsType == 7))
					{
						showtips = true;
					}
					
					mainID = MobActiveUI.mContentProps[parentname].sPropsMainID;
					
			        subID = MobActiveUI.mContentProps[parentname].sPropsSubID;
				}
				else
				{
					parentname = -parentname - 1;
					if ((MobActiveUI.mConditionProps[parentname].sPropsType == 0) || (MobActiveUI.mConditionProps[parentname].sPropsType == 7))
					{
						showtips = true;
					}
					
					mainID = MobActiveUI.mConditionProps[parentname].sPropsMainID;
					
			        subID = MobActiveUI.mConditionProps[parentname].sPropsSubID;
				}
					
				if (showtips)
				{
	                UiBase window = UIManager.Instance.getwindowui("MobTipsUI");  
	
	                if (window != null)
	                {
	                    MobTipsUI menu = window as MobTipsUI;
	                    // Main ID 13 gets a gift tip keyed by the main ID alone, and also requests
	                    // gift info for the sub ID. Other items get an item tip keyed main_sub.
	                    menu.TipType = (mainID == 13) ? MobTipsUI.enToolTipType.enTT_Gift : MobTipsUI.enToolTipType.enTT_Item;
	                    
	                    menu.TipId = (mainID == 13) ? mainID.ToString() : 
                                     (mainID.ToString() + "_" + subID.ToString());
	                    
	                    // With no button callback and view-only mode, the tip offers no actions on
	                    // the item.
	                    menu.mBtnCallBack = null;
	                    
	                    // canot operation
	                    menu.mTipItemRoom = MobTipsUI.ItemRoom.IR_ONLY_SEE;
	                    
	                    if (mainID == 13)
	                    {
						    //client request gift info
						    GameClient.Instance.getGiftInfo(subID);
	                    }
	                    
	                    UIManager.Instance.OpenUi("MobTipsUI", true);
	                }
				}
			break;
        }
	}
}
