/*
 * Lets the player raise the escort envoy's tier and pick an online friend to escort the trade
 * before it starts. OpenWindow asks GameClient for the envoy info and the escort friend list;
 * DisplayEnvoy and DisplayFriend render mEnvoyInfo and mFriendList. Clicking a friend row records
 * mCurSelFriendName and highlights that row's background, applyBtn sends the chosen name, and
 * GoToWest starts the trade.
 */
using UnityEngine;
using ObneTra;
 
/// <summary>
/// Holds the label and background of one friend row so DisplayFriend can fill them in.
/// </summary>
public class MobGoToWestElement : MonoBehaviour
{
	public UILabel        mInfoLabel;
	public UISprite       mBgSpr;
}

public class MobGoToWestUI : UiBase
{
	
	public   UILabel[]            mRewardLabels;
	public   UISprite[]           mRewardSprs;
	public   DungeonIcon[]        mRewardIcons;
	
	public   UISprite[]           mSelSprs;
	
	public   MobUITauch           mTauch;
	
	public   GameObject           mElement;
	public   UIGrid               mGrid;
	
	public   UILabel              mGoldMoney;
	public   UILabel              mHelpLabel;

	
	int                           mActionLevel = 42;
	
	string                        mCurSelFriendName = string.Empty;
	
	/// <summary>
	/// The highlighted row background, reset on open so an old selection isn't carried over.
	/// </summary>
	UISprite                      mSelSprBg        = null;
	
	public EnvoyInfo              mEnvoyInfo;
	
	public EscortorFriendList     mFriendList;

	
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] l = gameObject.GetComponentsInChildren<UILabel>();
		foreach (var v in l)
		{
			v.font = mFont;
 
		}
		 
	}
	
	public override void  OpenWindow() //打开当前窗口函数
    {
		base.OpenWindow();
		mSelSprBg = null; 
		GameClient.Instance.getEnvoyInfo();
		
		
 		GameClient.Instance.getEscortorList();
		
		mElement.SetActiveRecursively(false);
		mCurSelFriendName = string.Empty;
		mHelpLabel.text = "可以邀请一位在\n线好友护送贸易";
	}
	
	
	
	
	public  override void CloseWindow()
	{
		base.CloseWindow();
	}
	
	public void DisplayEnvoy()
	{
		// Always five envoy tiers, so all four arrays must hold at least five entries; only the
		// current tier's marker is switched on.
		for (int i = 0; i < 5; i++)
		{
			 
			string labelText = string.Empty;
			if (i == mEnvoyInfo.mType)
			{
		        mSelSprs[i].enabled = true;
			}
			else
			{
				mSelSprs[i].enabled = false;
			}
			labelText = labelText + UIManager.Instance.mColorDict[i + 1] +  EnvoyInfo.g_envoyname[i] + "[-]" + "  奖励：\n";
			// Each tier's reward is the base value times that tier's factor: base money 100 with
			// factor 3 shows 300.
			labelText =labelText + "金币:"+ "[ffd130]" + (mEnvoyInfo.mBaseMoney * EnvoyInfo.g_envoyeffect[i]).ToString() + " "
		     + "[-]声望:"+ "[ffd130]" + (mEnvoyInfo.mBaseCredit * EnvoyInfo.g_envoyCreditEffect[i]).ToString();
			mRewardLabels[i].text = labelText;
			
		}
		// Tier 4 is the top; below it, the next tier's name (type + 1) and its colour (type + 2)
		// are shown with the refresh price.
		if (mEnvoyInfo.mType < 4)
		{
			mGoldMoney.text = "花费[ff7200]" + mEnvoyInfo.mNextNeedGoldMoney.ToString() + "钻石[-]" + "刷新" 
 				   + UIManager.Instance.mColorDict[mEnvoyInfo.mType + 2] +  EnvoyInfo.g_envoyname[mEnvoyInfo.mType + 1];
		}
		else
		{
			mGoldMoney .text  = "已到最高";
		}
	}
	
	public void DisplayFriend()
	{
		mGrid.ClearActivedChild();
		for (int i = 0; i < mFriendList.mNum; i++)
		{
			
			
		    EscortorFriendInfo friendInfo = mFriendList.mList[i];
			GameObject obj = mGrid.AddChildFromTemplate(mElement, i.ToString(), true);
			MobGoToWestElement goToWestElement = obj.GetComponent<MobGoToWestElement>();
			goToWestElement.mInfoLabel.text = friendInfo.mName  + "\n" +  "剩余护送次数："  + friendInfo.mTimes.ToString() +  "/" +
				ObneTra.EscortorFriendInfo.mMaxTimes.ToString();
			// Rows start black, and mOrgColor is set to match so the click button returns to black
			// rather than to the prefab colour.
			goToWestElement.mBgSpr.color = Color.black;
			MobUIClickButton btn = goToWestElement.mBgSpr.gameObject.GetComponent<MobUIClickButton>();
		 
			btn.mOrgColor = Color.black;
		}
		
		mGrid.Reposition();
		
		// Six rows per page, rounded up: 7 friends give 12 / 6 = 2 pages, and 0 friends give 0.
		mTauch.PageCount = (mFriendList.mNum + 5) / 6;  
	}
	
	private void ProcessRefreshCallBack( bool IsClickOk , bool isSelect )
	    {
	        if (IsClickOk)
	        {
	            GameClient.Instance.refreshEnvoy();
	        }
	    }

	public  void OnGetChildrenMessage(GameObject obj)
     {
        string childname = obj.name;
		switch(childname)
		{
			case "closeBtn":
				UIManager.Instance.CloseUi(name);
				break;
			case "refreshBtn":
				// Only tiers below the top can refresh; the refresh request goes out only if the
				// confirm box calls back with OK.
				if (mEnvoyInfo.mType < 4)
				{
	                sMessageBoxInfo msgInfo = new sMessageBoxInfo();
	                msgInfo.text = "您确定要花费[ff7200]" +  mEnvoyInfo.mNextNeedGoldMoney.ToString() + "钻石[-]刷新"
		                + UIManager.Instance.mColorDict[mEnvoyInfo.mType + 2] + EnvoyInfo.g_envoyname[mEnvoyInfo.mType + 1] + "[-]？";
			        msgInfo.type = MessageBoxType.MB_BothWithoutSel;
		            msgInfo.callback = this.ProcessRefreshCallBack;
		            MessageBoxManager.Instance.MessageBox(msgInfo);
				}
				else
				{
					 MessageBoxManager.Instance.MessageLabel("使者已是" + "[FF7200]" + "唐僧" + "[-]" + "，无法继续刷新");
				}
				break;
			case "elementbg":
				// The row's name is its index from DisplayFriend; the range check guards against
				// rows outside the current list.
				int index = int.Parse(obj.transform.parent.name);
				if (index < mFriendList.mNum)
				{

					UISprite spr = obj.GetComponent<UISprite>();
					if (mSelSprBg != spr)
					{

						// The previous row goes back to black in both its colour and mOrgColor, so
						// the button's own colour handling doesn't undo the change.
						if (mSelSprBg != null)
						{
							mSelSprBg.color = Color.black;
							MobUIClickButton b = mSelSprBg.gameObject.GetComponent<MobUIClickButton>();
							if (b != null)
							{
							    b.mOrgColor = Color.black;
							}
						}

					   
				
						mSelSprBg = spr;
						mSelSprBg.color =  Color.white;
						MobUIClickButton btn = mSelSprBg.gameObject.GetComponent<MobUIClickButton>();
						if (btn != null)
						{
							btn.mOrgColor = Color.white;
						}
					}
					// Clicking the row already selected only sets the name again.
					mCurSelFriendName = mFriendList.mList[index].mName;
				}
				
				break;
				
			case "applyBtn":
				// An empty name means no friend is chosen yet, so a hint is shown instead.
				if (mCurSelFriendName != string.Empty)
				{
					GameClient.Instance.applyEscortor(mCurSelFriendName);
				}
				else
				{
					 MessageBoxManager.Instance.MessageLabel("请先选择邀请护送的好友");
				}

				break;
			case "GoToWest":
			    GameClient.Instance.startBuddhist();
				break;

		}

    }
}
