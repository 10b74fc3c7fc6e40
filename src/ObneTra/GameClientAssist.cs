/*
 * Shows a confirmation box when the player runs short of a resource or is offered vitality, and
 * turns a confirmed choice into the matching screen or client action. PostEvent first refreshes
 * the level-19 and level-21 restriction flags, then stores the flag in static mCurFlag and builds
 * the box text, buttons and type. It registers ProcessEventExCallBack, which runs OpenUIByFlag on
 * the stored flag when OK is pressed. OpenUIByName is a separate router that sends a request for a
 * few named screens and otherwise opens the named UI.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ObneTra
{
    public class GameClientAssist
    {
        public static GameClientAssist mSelf = null;
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards.
        /// </summary>
        public static GameClientAssist Instance()
        {
            if (mSelf == null)
            {
                mSelf = new GameClientAssist();
            }
            return mSelf;
        }
        public enum BtnFlag
        {
            enu_none,
            enu_vitality,
            enu_money,
            enu_goldmoney,
            enu_vitality_num,
            enu_sophisticate,
            enu_buy,
        };
        //19级限制
        public static bool m19LevelRestrict = false;
        //21级限制
        public static bool m21LevelRestrict = false;
        //任务限制
        public bool mIsTaskLimit = false;
        /// <summary>
        /// Stays true until one PostEvent call finds both restrictions lifted. After that the level
        /// checks are skipped and the static flags keep their last values. Level 21 or above
        /// implies level 19 or above, so this clears exactly at level 21; at level 20 the flags are
        /// m19 false and m21 true, and it stays set.
        /// </summary>
        private bool mRestrict = true;

        public void PostEvent(BtnFlag flag, int nGoldMoney)
        {
            if (mRestrict)
            {
                //19级部分副本与任务限制
                if (GameClient.Instance.MyAccount.mLevel >= 19)
                {
                    m19LevelRestrict = false;
                }
                else
                {
                    m19LevelRestrict = true;
                }
                //21级部分副本与任务限制
                if (GameClient.Instance.MyAccount.mLevel >= 21)
                {
                    m21LevelRestrict = false;
                }
                else
                {
                    m21LevelRestrict = true;
                }

                if (!m19LevelRestrict && !m21LevelRestrict)
                {
                    mRestrict = false;
                }
            }
            // The callback receives only button state, so the flag must be stored here, before the
            // box is shown, for OpenUIByFlag to know which action to run.
            mCurFlag = flag;
            string str = string.Empty;
            switch (flag)
            {
                case BtnFlag.enu_money:
                    // Players at VIP level 0 get a first-recharge prompt instead of the plain
                    // shortage message.
                    str = GameClient.Instance.MyAccount.mVipLevel > 0 ? "金币不足，是否进入招财界面获取金币？" : "金币不足，首次充值100钻石即可马上升级到VIP1，开启大量vip特权的同时，还能额外领取VIP1首充礼包，内含大量金币奖励，助你披荆斩棘，笑傲天下！";
                    break;
                case BtnFlag.enu_vitality:
                    str = "您可以花费" + nGoldMoney.ToString() + "钻石来购买40体力。\n是否购买？";
                    break;
                case BtnFlag.enu_goldmoney:
                    str = "钻石不足，是否进入充值界面获取钻石？";
                    break;
                case BtnFlag.enu_vitality_num:
                    str = "今天的购买次数已用尽，充值提升VIP等级之后可以增加购买次数，是否前往？";
                    break;
                case BtnFlag.enu_sophisticate:
                    str = GameClient.Instance.MyAccount.mVipLevel > 0 ? "功勋不足，达到19级的时候可以开启副本扫荡功能获得大量功勋。" : "功勋不足，首次充值100钻石即可马上升级到VIP1，开启大量vip特权的同时，还能额外领取VIP1首充礼包，内含大量功勋奖励，助你披荆斩棘，笑傲天下！";
                    break;
                case BtnFlag.enu_buy:
                    str = GameClient.Instance.MyAccount.mVipLevel > 0 ? "金币不足，达到21级的时候可以开启招财功能获得大量金币" : "金币不足，首次充值100钻石即可马上升级到VIP1，开启大量vip特权的同时，还能额外领取VIP1首充礼包，内含大量金币奖励，助你披荆斩棘，笑傲天下！";
                    break;
            }

            sMessageBoxInfo info = new sMessageBoxInfo();
            // enu_sophisticate and enu_buy set only the main button text, and enu_none sets
            // neither button.
            switch (flag)
            {
                case BtnFlag.enu_vitality:
                case BtnFlag.enu_money:
		case BtnFlag.enu_goldmoney: 
                    info.btnText = "购买";
                    info.anotherBtnText = "取消";
                    break;
                case BtnFlag.enu_vitality_num:
                    info.btnText = "充值";
                    info.anotherBtnText = "取消";
                    break;
                case BtnFlag.enu_sophisticate:                    
                case BtnFlag.enu_buy:
					  info.btnText = "确定";
              		  break;
            }
            
            info.text = str;

           
            // While either level restriction is active, these two flags get an OK-only box; every
            // other case shows both buttons.
            if ((m19LevelRestrict == true
            || m21LevelRestrict == true)
            && (flag == BtnFlag.enu_sophisticate
            || flag == BtnFlag.enu_buy))
            {
                info.type = MessageBoxType.MB_OkWithoutSel;
            }
            else
            {
                info.type = MessageBoxType.MB_BothWithoutSel;
            }
		
		info.callback = ProcessEventExCallBack;
		MessageBoxManager.Instance.MessageBox(info);
        }
	
	public static void OpenUIByName(string uiname)
	{
		// The practice and dungeon-board names only send client requests here rather than calling
		// OpenUi.
		switch(uiname){
			case "MobXiuXingUI":
				GameClient.Instance.practice();//恢复初始修行状态
                break;
	       case "MobDungeonBoardUI":
				// Marks the upcoming dungeon list request as coming from this notice path.
				UIManager.Instance.mIsGetDungeonListFromNotice = true;//表示请求副本列表的通知
	            GameClient.Instance.getDungeonList(GameClient.Instance.MyAccount.mMapID);
	            break;
	       case "MobTongUI":
	       	   // A player with no family name is sent to the apply screen instead of the family
	       	   // screen.
	       	   if(string.IsNullOrEmpty(GameClient.Instance.MyPlayer.mFamilyName))
     				UIManager.Instance.OpenUi("MobTongApplyUI",true);
	       	   else
	       	   	UIManager.Instance.OpenUi("MobTongUI",true);
	           break;
		   default:
				UIManager.Instance.OpenUi(uiname,true);
				break;
		}
	}
	
	public static void OpenUIByFlag(BtnFlag flag)
	{
		switch(flag){
			case BtnFlag.enu_vitality://体力购买
				GameClient.Instance.AddVitality();
				break;
	       case BtnFlag.enu_money://金币购买
				// VIP players open the money purchase screen; VIP 0 players go to "MobActionUI".
				if(GameClient.Instance.MyAccount.mVipLevel>0)
					UIManager.Instance.OpenUi("MobBuyMoneyUI",true);
				else
					UIManager.Instance.OpenUi("MobActionUI",true);
	            break;
	       case BtnFlag.enu_goldmoney://元宝购买
				// App Store accounts use their own recharge screen; enu_vitality_num repeats this
				// same choice.
				if(GameClient.Instance.AccountType == AccountType.AT_AppStore)
				{
					UIManager.Instance.OpenUi("Mob0APPRecharge",false);
				}
				else
				{
					UIManager.Instance.OpenUi("MobIapUI",false);
				}
				break;
	       case BtnFlag.enu_vitality_num:
				if(GameClient.Instance.AccountType == AccountType.AT_AppStore)
				{        
					UIManager.Instance.OpenUi("Mob0APPRecharge",false);
				}
				else
				{
					UIManager.Instance.OpenUi("MobIapUI",false);
				}
				break;
				
		   case BtnFlag.enu_sophisticate://功勋界面
		   case BtnFlag.enu_buy:
				// VIP players only close the message box, while VIP 0 players are sent to
				// "MobActionUI".
				if(GameClient.Instance.MyAccount.mVipLevel>0)
					UIManager.Instance.CloseUi("MobMessageboxUI");
				else
					UIManager.Instance.OpenUi("MobActionUI",true);
				break;
		}
	}
	
	/// <summary>
	/// Static and shared by every box, so when boxes overlap, the most recently posted flag is the
	/// one acted on.
	/// </summary>
	static BtnFlag mCurFlag = BtnFlag.enu_none;
	
	void ProcessEventExCallBack(bool isOk, bool isSelect)
	{
		// Cancel skips the action entirely.
		if (isOk)
		{
			OpenUIByFlag(mCurFlag);
		}

        // Runs after both OK and cancel.
        UIManager.Instance.mCanTrain = true;
	}
	
	static Dictionary<string,int> mNameIndex;
}
}
