/*
 * Sends the game client's manor, training, practice, in-app purchase, gift, item, family and stone
 * requests, and handles the result values that come back. Each request method builds a byte array.
 * Its first byte is a C2SProtocol code, followed by fixed-width or length-prefixed fields. The
 * array goes to UnityNetWork.Instance.SendData, and the method returns false only if building or
 * sending throws. The on* handlers show a MessageLabel for each result code and often re-request
 * fresh state, such as getManorInfo, getPracticeInfo, hasGift or getBagData. The purchase path
 * runs from onIAPGetOrderSerial to ntModule.buyProduct, then from onBuyProduct to
 * iapPurchaseProduct.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Json;
using System.Runtime.InteropServices;
using UnityEngine;
using ObneTra;

namespace ObneTra
{
	public partial class GameClient
	{
/// <summary>
/// 领地生产之协助生产
/// </summary>
		private void onPickupManorProductivity(ManorType type, PickupManorProductivityResult result, int playerIdx, int productivityGet)
		{
			// Looked up once, before the result is checked. A null window only suppresses the
			// extra assist message below; it does not affect the refresh.
			MobGardenUI mobGarden = UIManager.Instance.getwindowui("MobGardenUI") as MobGardenUI;
			
			// Only success shows per-resource messages and re-fetches the manor. Each failure code
			// shows only its own text, and result codes not listed show nothing.
			if(result == PickupManorProductivityResult.PMPR_Ok)
			{
				if(type == ManorType.MT_Iron)
				{
					MessageBoxManager.Instance.MessageLabel("收获秘银成功！");
					
					if(mobGarden != null && mobGarden.mCurGardenInfo != null && mobGarden.mSelfGardenInfo != null)
					{
						// Two different info objects mean the garden being viewed is not the
						// player's own, so productivityGet is reported as an extra reward. This is
						// a reference comparison, not a value comparison.
						if(mobGarden.mCurGardenInfo != mobGarden.mSelfGardenInfo)
							MessageBoxManager.Instance.MessageLabel("您协助好友并额外获得了" + productivityGet.ToString() + "个秘银！");
					}							
				}
				else if(type == ManorType.MT_Material)
				{
					MessageBoxManager.Instance.MessageLabel("收获炎核成功！");
					
					if(mobGarden != null && mobGarden.mCurGardenInfo != null && mobGarden.mSelfGardenInfo != null)
					{
						if(mobGarden.mCurGardenInfo != mobGarden.mSelfGardenInfo)
							MessageBoxManager.Instance.MessageLabel("您协助好友并额外获得了" + productivityGet.ToString() + "个炎核！");
					}		
				}
				else if(type == ManorType.MT_Wood)
				{
					MessageBoxManager.Instance.MessageLabel("收获霜露成功！");
					
					if(mobGarden != null && mobGarden.mCurGardenInfo != null && mobGarden.mSelfGardenInfo != null)
					{
						if(mobGarden.mCurGardenInfo != mobGarden.mSelfGardenInfo)
							MessageBoxManager.Instance.MessageLabel("您协助好友并额外获得了" + productivityGet.ToString() + "个霜露！");
					}		
				}
				
				// Refreshes the manor of playerIdx, the garden that was harvested, which is not
				// necessarily the local player's.
				getManorInfo(playerIdx);	
			}
			else if(result == PickupManorProductivityResult.PMPR_DepotFull)
			{
				MessageBoxManager.Instance.MessageLabel("目标仓库已满，无法收获。");
			}
			else if(result == PickupManorProductivityResult.PMPR_ProductivityNotFull)
			{
				MessageBoxManager.Instance.MessageLabel("还未完成生产，请稍后再来吧。");
			}
			else if(result == PickupManorProductivityResult.PMPR_NotFriend)
			{
				MessageBoxManager.Instance.MessageLabel("目标不是您的好友，关注TA之后再来收获吧。");
			}	
			else if (result == PickupManorProductivityResult.PMPR_LowProductivity)
			{
				MessageBoxManager.Instance.MessageLabel("对不起，该资建筑被别人协助过了");
			}		
			else if (result == PickupManorProductivityResult.PMPR_NoHelpNum)
			{
				MessageBoxManager.Instance.MessageLabel("今天你已经协助过很多次了，休息下，明天再来吧~");
			}		
		}
		
/// <summary>
/// 领地生产交易
/// </summary>
		private void onManorTrade(ManorTradingResult result, Dictionary<ManorType,int> productivity, int earnMoney)
		{
			// On success, the message names the first of iron, material and wood whose count is
			// positive, checked in that order. For example, {Iron:0, Material:5, Wood:3} reports
			// the material sale. The indexer needs each key it reaches to exist. If all counts are
			// zero, no message appears but the refresh below still runs.
			if(result == ManorTradingResult.MTR_Ok)
			{
				if(productivity[ManorType.MT_Iron] > 0)	
				{
					MessageBoxManager.Instance.MessageLabel("出售秘银成功，获得" + earnMoney + "金币");
				}
				else if(productivity[ManorType.MT_Material] > 0)
				{
					MessageBoxManager.Instance.MessageLabel("出售炎核成功，获得" + earnMoney + "金币");
				}
				else if(productivity[ManorType.MT_Wood] > 0)
				{
					MessageBoxManager.Instance.MessageLabel("出售霜露成功，获得" + earnMoney + "金币");
				}
				
				// After a successful trade, the local player's manor is always re-requested,
				// whatever resource was sold.
				getManorInfo(MyAccount.mPlayerIndex);	
				
			}
			else if(result == ManorTradingResult.MTR_NotEnoughTradePoint)
			{
				MessageBoxManager.Instance.MessageLabel("交易次数不足，交易失败");
			}
			else if(result == ManorTradingResult.MTR_NotEnoughGoldMoney)
			{
				MessageBoxManager.Instance.MessageLabel("钻石不足，钻石交易失败");
			}
			else if(result == ManorTradingResult.MTR_ProductivityNotEnough || result == ManorTradingResult.MTR_ProductivityLimitation)
			{
				MessageBoxManager.Instance.MessageLabel("交易数量不足，交易失败");
			}
			else if(result == ManorTradingResult.MTR_StillColddown)
			{
				MessageBoxManager.Instance.MessageLabel("交易冷却中，交易失败");
			}
			else if(result == ManorTradingResult.MTR_ServerIsNotHot)
			{
				// A confirm box is offered only while the garden window exists, because that
				// window's ProcessBoxCallBackByHot receives the answer. Without the window, the
				// trade just fails with a label.
				MobGardenUI mobGarden = UIManager.Instance.getwindowui("MobGardenUI") as MobGardenUI;
				if(mobGarden != null) {
					//提示二次交易
					sMessageBoxInfo boxInfo = new sMessageBoxInfo();;
					boxInfo.btnText = string.Empty ;
					boxInfo.anotherBtnText = "取消";
					boxInfo.text = "您卖出的材料并不是热卖，是否继续？";
					boxInfo.type = MessageBoxType.MB_BothWithoutSel;
					boxInfo.callback = mobGarden.ProcessBoxCallBackByHot;
					MessageBoxManager.Instance.MessageBox(boxInfo);
					
				} else {
					MessageBoxManager.Instance.MessageLabel("您卖出的材料并不是热卖，交易失败");
				}
			}
		}
		
/// <summary>
/// 升级一个资建筑
/// </summary>
		
		private void onUpgradeManor(ManorUpgradeResult result, ManorType type, ManorUpgradeOption option)
		{
			// Result codes not listed leave the switch without any message.
			switch(result)
			{
				case ManorUpgradeResult.MUR_Ok:
					
					if(type == ManorType.MT_Iron)
					{
						MessageBoxManager.Instance.MessageLabel("矮人矿脉升级成功");
					}
					else if(type == ManorType.MT_Material)	
					{
						MessageBoxManager.Instance.MessageLabel("末日火山升级成功");
					}
					else if(type == ManorType.MT_Wood)
					{
						MessageBoxManager.Instance.MessageLabel("迷雾森林升级成功");
					}
					
					MobGardenUI mobGarden = UIManager.Instance.getwindowui("MobGardenUI") as MobGardenUI;
					
					// The window is tested through its implicit bool conversion, so the local
					// manor is re-fetched only while the garden window is present. The success
					// message above is shown either way.
					if(mobGarden)
					{
						getManorInfo(MyAccount.mPlayerIndex);		
					}
	
					break;
				case ManorUpgradeResult.MUR_MaxLevel:
					MessageBoxManager.Instance.MessageLabel("已达到最高等级");
					break;
				case ManorUpgradeResult.MUR_VipLevelLimitation:
					MessageBoxManager.Instance.MessageLabel("VIP等级不足，无法升级，请提升VIP等级后再升级");
					break;		
				case ManorUpgradeResult.MUR_NotEnoughGoldMoney:
					MessageBoxManager.Instance.MessageLabel("钻石不足");
					break;
				case ManorUpgradeResult.MUR_NotEnoughMoney:
					MessageBoxManager.Instance.MessageLabel("金币不足");
					break;		
				case ManorUpgradeResult.MUR_StillColddown:
					MessageBoxManager.Instance.MessageLabel("冷却中");
					break;	
			}
		}
		
/// <summary>
/// 升级一个资建筑的交易中心
/// </summary>
		private void onUpgradeManorTrading(ManorTradingUpgradeResult result, ManorTradingUpgradeOption option)	
		{
		}
		
		/// <summary>
		/// Success shows no text and only re-fetches the local player's manor. Codes not listed
		/// show nothing.
		/// </summary>
		private void onUpgradeManorQuality(ManorType manorType, ManorQualityUpgradeResult result)	
		{
			switch(result)
			{
				case ManorQualityUpgradeResult.MQUR_Ok:
					getManorInfo(MyAccount.mPlayerIndex);		
					break;
				case ManorQualityUpgradeResult.MQUR_NotEnoughGoldMoney:
					MessageBoxManager.Instance.MessageLabel("钻石不足，无法提升");
					break;
				case ManorQualityUpgradeResult.MQUR_CannotProduce:
					MessageBoxManager.Instance.MessageLabel("已经完成生产，无法提升");
					break;
				case ManorQualityUpgradeResult.MQUR_MaxQuality:
					MessageBoxManager.Instance.MessageLabel("已经升级到最高品质，无法继续提升");
					break;	
				case ManorQualityUpgradeResult.MQUR_NotOwner:
					MessageBoxManager.Instance.MessageLabel("无法为他人提升品质");
					break;	
				case ManorQualityUpgradeResult.MQUR_Unknown:
					MessageBoxManager.Instance.MessageLabel("系统错误");
					break;	
			}
		}

		/// <summary>
		/// Each call advances the ping count, the dungeon, any active boss fight, link-text parsing
		/// and cooldown timers, in that order.
		/// </summary>
		public void Update()
		{
			m_PingCounter++;
			// m_PingCounter runs from 1 to 60. At 60 it bumps m_PingTimes and resets to 0, so
			// m_PingTimes rises once every 60 calls. For example, after 180 calls it has risen by
			// 3.
			if(m_PingCounter % 60 == 0)
			{
				m_PingTimes++;
				m_PingCounter = 0;
			}
			m_Dungeon.Update();
			
			// The boss fight is optional and is ticked only while one is set.
			if(m_curBossFight != null)
			{
				m_curBossFight.Update();
			}
			LinkTextParser.Update();
			setCDTime();
		}
		
		/// <summary>
		/// The request is a single byte holding only the protocol code.
		/// </summary>
		public void GetHeroDungeonList()
		{
			byte[] sendarray = new byte[1];
			sendarray[0] = (byte)C2SProtocol.C2S_GetHeroDungeonList;
			UnityNetWork.Instance.SendData(sendarray);

		}
		
		public void onGetHeroDungeonList(List<HeroDungeonInfo> dungeonList)
		{
			// The list is dropped unless the hero dungeon window is visible at the time of the
			// call.
			if(UIManager.Instance.isVisible("MobYXFBUI"))
			{
				MobYXFBUI mob =  UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;			
				mob.UpdateHeroDungeonInfo(dungeonList);
			}
		}
		
		public bool getCTrainInfo(int roleIndex)
		{
			try
			{
				// Layout is the code followed by roleIndex as 4 bytes in BitConverter's platform
				// byte order, 5 bytes in all.
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetCTrainInfo;
				Array.Copy(BitConverter.GetBytes(roleIndex), 0, sendarray, 1, 4);		
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLogError(e.Message);
				return false;
			}			
		}
		
		public bool cTrain(int roleIndex, bool useGoldMoney, int optionIndex)
		{
			try
			{
				// Seven bytes: code, roleIndex (4), gold flag as 1 or 0, and optionIndex cut to
				// its low byte. Values above 255 wrap, so 257 is sent as 1.
				byte[] sendarray = new byte[1 + 4 + 1 + 1];
				sendarray[0] = (byte)C2SProtocol.C2S_CTrain;
				Array.Copy(BitConverter.GetBytes(roleIndex), 0, sendarray, 1, 4);
				sendarray[1 + 4] = (byte)(useGoldMoney == true ? 1 : 0);
				sendarray[1 + 4 + 1] = (byte)(optionIndex);
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLogError(e.Message);
				return false;
			}
		}
		
		public bool applyCTrainResult()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_ApplyCTrainResult;		
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Global.DebugLogError(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// The info is cached in mPracticeInfo for every call, but windows are touched only while
		/// info.mIsInPractice is true.
		/// </summary>
		private void onGetPracticeInfo(PracticeInfo info)
		{
			mPracticeInfo = info;
			if(info.mIsInPractice)
			{
				// A visible buy-money window takes priority; the practice window is then left
				// alone.
				if(UIManager.Instance.isVisible("MobBuyMoneyUI"))
				{
					UiBase window =  UIManager.Instance.getwindowui("MobBuyMoneyUI");
					if(window != null)
					{
						if(UIManager.Instance.isVisible("MobBuyMoneyUI"))
						{
							MobBuyMoneyUI xiuXiang = window as MobBuyMoneyUI;
							xiuXiang.OnPraticeInfo(info);
						}
					}
				}
				else
				{
					UiBase window =  UIManager.Instance.getwindowui("MobXiuXingUI");
					if(window != null)
					{
						if(UIManager.Instance.isVisible("MobXiuXingUI"))
						{
							MobXiuXingUI xiuXiang = window as MobXiuXingUI;
							xiuXiang.OnPraticeInfo(info);
						}	
						// Covers a practice window that exists but is hidden: it is updated only
						// if visible, then opened if not. When no instance exists, the else branch
						// opens a new one.
						UIManager.Instance.OpenUiIfNotVisible("MobXiuXingUI");
					}
					else
					{
						UIManager.Instance.OpenUi("MobXiuXingUI", true);
					}
				}
			}
		}

		/// <summary>
		/// Success re-requests practice info. Only PR_InDungeon shows a message; other codes are
		/// silent.
		/// </summary>
		private void onPractice(PracticeResult result)
		{
			switch(result)
			{
				case PracticeResult.PR_Ok:
					getPracticeInfo();
					break;
				case PracticeResult.PR_InDungeon:
					MessageBoxManager.Instance.MessageLabel("副本中不能打坐");
					break;
			}			
		}
		
		private void onCancelPractice(bool ok)
		{
			
		}
		
		/// <summary>
		/// Unlike the dungeon handler, this checks only that the training window exists, not that
		/// it is visible.
		/// </summary>
		private void OnGetCTrainInfo(CTrainInfo info)
		{
			UiBase window =  UIManager.Instance.getwindowui("MobPeiYangUI");
			if(window != null)
			{
				MobPeiYangUI mob = window as MobPeiYangUI;
				mob.DisplayTrainInfo(info);
			}
		}
		
		private void OnCTrain(CTrainResult info)
		{
			UiBase window =  UIManager.Instance.getwindowui("MobPeiYangUI");
			if(window != null)
			{
				MobPeiYangUI mob = window as MobPeiYangUI;
				mob.DisplayTrainResult(info);
			}
		}
		
		private void OnApplyCTrainResult(CTrainApplyResult info)
		{
			// Role details are re-requested first, even when the training window is absent.
			getRoleDetailInfo(info.mRoleServerIndex, true);
			UiBase window =  UIManager.Instance.getwindowui("MobPeiYangUI");
			if(window != null)
			{
				MobPeiYangUI mob = window as MobPeiYangUI;
				mob.DisplayTrainApplyResult(info);
			}
		}
		
		public bool iapGetAllProducts()
		{
			try
			{
				// The second byte is the account type converted by IAPSystemTypeConvertor. The
				// same byte follows the code in both other IAP requests.
				byte[] sendarray = new byte[1 + 1];
				sendarray[0] = (byte)C2SProtocol.C2S_IAPGetAllProducts;
				sendarray[1] = (byte)(IAPSystemTypeConvertor.convertFromAccountType(mAccountType));
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		public bool iapPurchaseProduct(string orderSerial, byte[] receiptData)
		{
			try
			{
				// ASCII encoding turns each non-ASCII character into a single '?', so the byte
				// count equals the character count.
				byte[] orderSerialData = Encoding.ASCII.GetBytes(orderSerial);
				byte[] realReceiptData = receiptData;
				int serialLength = orderSerialData.Length;
				int receiptLength = realReceiptData.Length;
				// Layout: code, IAP system, receipt length, serial length, serial bytes, receipt
				// bytes. The two lengths appear in the reverse order of their data. For example, a
				// 4-character serial and a 100-byte receipt give 1+1+4+4+4+100 = 114 bytes.
				byte[] sendarray = new byte[1 + 1 + 4 + 4 + serialLength + receiptLength];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_IAPPurchaseProduct;
				pos++;
				sendarray[pos] = (byte)(IAPSystemTypeConvertor.convertFromAccountType(mAccountType));
				pos++;
				Array.Copy(BitConverter.GetBytes(receiptLength), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(BitConverter.GetBytes(serialLength), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(orderSerialData, 0, sendarray, pos, serialLength);
				pos += serialLength;
				Array.Copy(realReceiptData, 0, sendarray, pos, receiptLength);
				pos += receiptLength;				
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		public bool iapGetOrderSerial(string productID)
		{
			try
			{
				byte[] productIDArray = Encoding.ASCII.GetBytes(productID);
				int productIDLength = productIDArray.Length;
				// Layout: code, IAP system, productID length as int32, then the ASCII productID. A
				// 10-character ID gives 1+1+4+10 = 16 bytes.
				byte[] sendarray = new byte[1 + 1 + 4 + productIDLength];
				int pos = 0; 
				sendarray[pos] = (byte)C2SProtocol.C2S_IAPGetOrderSerial;
				pos++;
				sendarray[pos] = (byte)(IAPSystemTypeConvertor.convertFromAccountType(mAccountType));
				pos++;
				Array.Copy(BitConverter.GetBytes(productIDLength), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(productIDArray, 0, sendarray, pos, productIDLength);
				pos += 4;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// Builds {"data":[{"ProductID":..,"Price":..}, ...]} from the product list and passes its
		/// text to ntModule.
		/// </summary>
		private void onIAPGetAllProducts(List<IAPProductInfo> products)
		{
           //投入Json
			JsonObject what = new JsonObject();
           	
			// Created before the loop so that each product object can be appended to it with Add.
			what["data"] = new JsonProperty();
            foreach (IAPProductInfo info in products)
            {
            	JsonObject onedata = new JsonObject();
                onedata["ProductID"] = new JsonProperty(info.mProductID);
                onedata["Price"] = new JsonProperty(info.mPrice);
                what["data"].Add(onedata);
            }    

			// Without ntModule, the built list is discarded.
			if (ntModule != null)
			{
                ntModule.getProductInfo(what.ToString());
			}			
		}
		
		/// <summary>
		/// Codes that are not listed show nothing.
		/// </summary>
		private void onIAPPurchaseProduct(IAPPurchaseResultType result)
		{
			switch (result)
			{
				case IAPPurchaseResultType.IAPPRT_Ok:
					MessageBoxManager.Instance.MessageLabel("充值成功！");
					break;
                case IAPPurchaseResultType.IAPPRT_AlreadyPurchased:
					MessageBoxManager.Instance.MessageLabel("已经使用过了！");    
					break;
                case IAPPurchaseResultType.IAPPRT_DatabaseFailed:
					MessageBoxManager.Instance.MessageLabel("数据库错误！");    
					break;
                case IAPPurchaseResultType.IAPPRT_NotPurchased:
					MessageBoxManager.Instance.MessageLabel("发送的充值信息验证失败！");    
					break;
                // A purchase still being processed shows no label.
                case IAPPurchaseResultType.IAPPRT_Processing:
					break;
                case IAPPurchaseResultType.IAPPRT_Unknown:
					MessageBoxManager.Instance.MessageLabel("系统错误！");     
					break;
			}
		}
		
		private void onIAPGetOrderSerial(string productID, string orderSerial)
		{		
			// An empty productID ends the flow here. Otherwise the module starts the purchase with
			// the serial the server issued.
			if (productID != string.Empty)
			{
				ntModule.buyProduct(productID, orderSerial);
			}
		}
		
		private void onIAPCanMakePayments(bool ok)
		{
			mCanMakePayments = ok;
		}
		
		public void onOpenLogin()
		{
			UIManager.Instance.OpenUi("LocalLoginUI", false);
		}
		
		public string onGetNickName()
		{
			return ConfigManager.Instance.Username;
		}
		
		public void onBuyProduct(JsonObject buyResult)
		{
			// Expects Error, Receipt and OrderSerial keys in the module's result.
			string error = buyResult["Error"].Value;
			string receipt = buyResult["Receipt"].Value;
			string orderSerial = buyResult["OrderSerial"].Value;
			// An empty Error counts as success. The receipt text is turned into ASCII bytes and
			// sent with the serial through iapPurchaseProduct. Any other Error text is shown as it
			// is.
			if (error == string.Empty)
			{
				iapPurchaseProduct(orderSerial, Encoding.ASCII.GetBytes(receipt));
			}
			else
			{
				MessageBoxManager.Instance.MessageLabel(error);
			}
		}
		
		public void onNtLogin(JsonObject loginResult)
		{
			// Cleared before the result is examined, so it is false both when ReConnect is called
			// and on success.
			isNewReConnecting = false;
			
			string error = loginResult["Error"].Value;
			
			if (error != string.Empty)
			{
				ReConnect();
			}
			else
			{
				// The session ID and init state are stored only when Global.isReconnected is set;
				// otherwise a successful result changes nothing beyond the flag.
				if (Global.isReconnected)
				{
					InitGame.Instance.mIdentifyCode = loginResult["SessionID"].Value;
					Global.InitState = eInitState.Init_Net;
					
					if (Instance.AccountType == AccountType.AT_AppStore)
					{
						ConfigManager.Instance.Username = loginResult["Username"].Value;
						ConfigManager.Instance.Password = loginResult["Password"].Value;
						ConfigManager.Instance.addLogin(ConfigManager.Instance.Username, ConfigManager.Instance.Password);
						// SaveConfig runs last, after Username, Password and addLogin have all
						// been applied.
						ConfigManager.Instance.SaveConfig();
					}
				}										
				
			}
		}
		
		/// <summary>
		/// The gift query is also sent again by onGetGift after every result.
		/// </summary>
		public bool hasGift()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_HasGift;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		public bool getGift()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_GetGift;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}

		public bool getGiftInfo(int giftID)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetGiftInfo;
				Array.Copy(BitConverter.GetBytes(giftID), 0, sendarray, 1, 4);		
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// A true answer sets mHaveGetGiftBag only when m_Account exists, and otherwise leaves it
		/// unchanged. A false answer always clears it.
		/// </summary>
		private void onHasGift(bool ok)
		{
			if (ok == true)
			{
				if (m_Account != null)
				{			
				    UIManager.Instance.mHaveGetGiftBag = true;					
				}
			}
			else
			{
				UIManager.Instance.mHaveGetGiftBag = false;	
			}
			// Raised on every answer, whether or not the gift flag changed.
			UIManager.Instance.m_bMainUiChange = true;
		}
		
		private void onGetGift(GetGiftResultType result)
		{
			switch(result)
			{
				case GetGiftResultType.GGRT_InvalidID:
				    MessageBoxManager.Instance.MessageLabel("无效的礼包");
					break;
				case GetGiftResultType.GGRT_NoGift:
                    MessageBoxManager.Instance.MessageLabel("没有礼包");
					break;
				case GetGiftResultType.GGRT_NotEnoughSpace:
                    MessageBoxManager.Instance.MessageLabel("背包空间不足");
					break;
				case GetGiftResultType.GGRT_Ok:
                    MessageBoxManager.Instance.MessageLabel("获得礼包成功");
					break;
				case GetGiftResultType.GGRT_Unknown:
					MessageBoxManager.Instance.MessageLabel("系统错误");
					break;		
			}
			// Gift availability is re-queried after every result, including failures and codes not
			// listed.
			hasGift();
		}
		
		private void onGetGiftInfo(string name, string description, int levelLimitation)
		{
			Global.DebugLog("------------------------" + name + "---" + description);
			// Needs a non-empty name, a non-empty description and a visible tips window; any miss
			// drops the data after logging it.
			if (name != string.Empty && description != string.Empty && UIManager.Instance.isVisible("MobTipsUI"))
			{
				MobTipsUI mob = UIManager.Instance.getwindowui("MobTipsUI") as MobTipsUI;
				if (mob != null)
				{
				    mob.UpdateGiftTips(name, description, levelLimitation);
				}
			}
		}
		
		/// <summary>
		/// Layout is the code followed by itemIndex as 4 bytes, 5 bytes in all.
		/// </summary>
		public bool useItem(int itemIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_UseItem;
				Array.Copy(BitConverter.GetBytes(itemIndex), 0, sendarray, 1, 4);		
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		private void onUseItem(ItemUseInfo info)
		{
			// Success re-requests bag data with argument 0, and failure does nothing.
			if(info.mOk)
			{
                 getBagData(0);
			}
			else
			{
				
			}
		}
		
		private void onNotifyAddItem(ItemAddInfo info)
		{
			Item item = null;
			// The bag is created when missing, so a notification that arrives before any bag data
			// still has a bag to store into.
			if (ItemManager.Instance.MyBag == null)
			{
				ItemManager.Instance.MyBag = new Bag();
			}
			if (ItemManager.Instance.MyBag.mItems.ContainsKey(info.mItemPosition))
			{
				item = ItemManager.Instance.MyBag.mItems[info.mItemPosition];
			}
			if (item == null)
			{
				// A new item is only created when the slot is empty, and it is stored in that slot.
				item = new Item((int)(info.mItemType), info.mItemNum, info.mItemID);
				ItemManager.Instance.MyBag.mItems[info.mItemPosition] = item;
			}
			// These assignments also apply to an existing item, so its count becomes mItemNum as
			// sent rather than being added to.
			item.mID = info.mItemID;
			item.mItemIndex = info.mItemIndex;
			item.mItemNum = info.mItemNum;
			item.mPosition = info.mItemPosition;
			item.mType = (int)(info.mItemType);
			// Gift items post a notice whose key joins type and ID with an underscore. For
			// example, type 5 and ID 1203 give "5_1203".
			if (info.mItemType == ItemType.IT_Gift) //礼包通告
            {
				MobNoticeUI.PostEvent(TUINotice.enNoticeReason.enr_any_item, 0, 0, item.mType.ToString() + "_" + item.mID.ToString());
			}

		}
		
		
		//new for family
		
		public bool getFamilyList(int beginIndex)
		{
			// Layout is the code followed by beginIndex as int32. The member, activity, war and
			// application list requests use the same 5-byte form.
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyList;
				Array.Copy(BitConverter.GetBytes(beginIndex), 0, sendarray, 1, 4);		
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool getFamilyInfo()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyInfo;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyMemberList(int beginIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyMemberList;
				Array.Copy(BitConverter.GetBytes(beginIndex), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyConstructInfo()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyConstructInfo;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyActivityList(int beginIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyActivityList;
				Array.Copy(BitConverter.GetBytes(beginIndex), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyWarInfo(int beginIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyWarInfo;
				Array.Copy(BitConverter.GetBytes(beginIndex), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyApplicationList(int beginIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyApplicationList;
				Array.Copy(BitConverter.GetBytes(beginIndex), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool createFamily(string familyName, bool useGoldMoney)
		{
			try
			{
				// Fixed 66 bytes: the code, a 64-byte name field left zero-padded by the new
				// array, then the gold flag.
				byte[] sendarray = new byte[1 + 64 + 1];
				byte[] familyArray = Encoding.UTF8.GetBytes(familyName);
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_CreateFamily;
				pos += 1;
				// A UTF-8 name over 64 bytes makes Array.Copy throw, so nothing is sent and false
				// is returned. For example, 22 three-byte CJK characters need 66 bytes. A null
				// name fails the same way in GetBytes.
				Array.Copy(familyArray, 0, sendarray, pos, familyArray.Length);
				pos += 64;
				sendarray[pos] = (byte)(useGoldMoney ? 1 : 0);
				pos += 1;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool applyJoinFamily(string familyName, string message)
		{
			try
			{
				byte[] familyArray = Encoding.UTF8.GetBytes(familyName);
				byte[] msgArray = Encoding.UTF8.GetBytes(message);
				// The name field is a padded 64 bytes, followed by the message length as int32 and
				// the UTF-8 message. A 10-byte message gives 1+64+4+10 = 79 bytes.
				byte[] sendarray = new byte[1 + 64 + 4 + msgArray.Length];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_ApplyJoinFamily;
				pos += 1;
				Array.Copy(familyArray, 0, sendarray, pos, familyArray.Length);
				pos += 64;
				Array.Copy(BitConverter.GetBytes(msgArray.Length), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(msgArray, 0, sendarray, pos, msgArray.Length);
				pos += msgArray.Length;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool modifyFamilyAnnouncement(string announcement)
		{
			try
			{
				byte[] msgArray = System.Text.Encoding.UTF8.GetBytes(announcement);
			    // Unlike the name fields, the announcement is length-prefixed and has no size cap
			    // in this method.
			    byte[] sendarray = new byte[1 + 4 + msgArray.Length];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_ModifyFamilyAnnouncement;
				pos += 1;
				Array.Copy(BitConverter.GetBytes(msgArray.Length), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(msgArray, 0, sendarray, pos, msgArray.Length);
				pos += msgArray.Length;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getFamilyMoney()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_GetFamilyMoney;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool quitFamily()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_QuitFamily;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool dismissFamilyMember(string memberName)
		{
			try
			{
				byte[] nameArray = Encoding.UTF8.GetBytes(memberName);
				// The layout is the code plus a 64-byte padded name, 65 bytes in all, the same as
				// changeFamilyMaster and inviteJoinFamily.
				byte[] sendarray = new byte[1 + 64];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_DismissFamilyMember;
				pos += 1;
				Array.Copy(nameArray, 0, sendarray, pos, nameArray.Length);
				pos += 64;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool changeFamilyMaster(string memberName)
		{
			try
			{
				byte[] nameArray = Encoding.UTF8.GetBytes(memberName);
				byte[] sendarray = new byte[1 + 64];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_ChangeFamilyMaster;
				pos += 1;
				Array.Copy(nameArray, 0, sendarray, pos, nameArray.Length);
				pos += 64;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool donateFamily(int meritorious)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_DonateFamily;
				// meritorious is sent as a raw int32. Zero or negative values go out unchanged.
				Array.Copy(BitConverter.GetBytes(meritorious), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool approvalFamilyApplication(string memberName, bool ok)
		{
			try
			{
				byte[] nameArray = Encoding.UTF8.GetBytes(memberName);
				// 66 bytes with the approval flag after the name. In replyInviteJoinFamily the
				// flag comes before the names instead.
				byte[] sendarray = new byte[1 + 64 + 1];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_ApprovalFamilyApplication;
				pos += 1;
				Array.Copy(nameArray, 0, sendarray, pos, nameArray.Length);
				pos += 64;
				sendarray[pos] = (byte)(ok ? 1 : 0);
				pos += 1;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool inviteJoinFamily(string memberName)
		{
			try
			{
				byte[] nameArray = Encoding.UTF8.GetBytes(memberName);
				byte[] sendarray = new byte[1 + 64];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_InviteJoinFamily;
				pos += 1;
				Array.Copy(nameArray, 0, sendarray, pos, nameArray.Length);
				pos += 64;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool replyInviteJoinFamily(bool ok, string invitorName, string familyName)
		{
			try
			{
				byte[] invitorArray = Encoding.UTF8.GetBytes(invitorName);
				byte[] familyArray = Encoding.UTF8.GetBytes(familyName);
				// 130 bytes: code, accept flag, inviter name, then family name, each name in its
				// own 64-byte padded field.
				byte[] sendarray = new byte[1 + 1 + 64 + 64];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_ReplyInviteJoinFamily;
				pos += 1;
				sendarray[pos] = (byte)(ok ? 1 : 0);
				pos += 1;
				Array.Copy(invitorArray, 0, sendarray, pos, invitorArray.Length);
				pos += 64;
				Array.Copy(familyArray, 0, sendarray, pos, familyArray.Length);
				pos += 64;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);	
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// The request is a single byte holding only the protocol code.
		/// </summary>
		public bool getStoneBagData()
		{
			try
			{
				byte[] sendarray = new byte[1];
				sendarray[0] = (byte)C2SProtocol.C2S_GetStoneBagData;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getEquipStoneInfo(int itemIndex)
		{
			try
			{
				byte[] sendarray = new byte[1 + 4];
				sendarray[0] = (byte)C2SProtocol.C2S_GetEquipStoneInfo;
				Array.Copy(BitConverter.GetBytes(itemIndex), 0, sendarray, 1, 4);	
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
		public bool equipStone(int targetIndex, int stoneIndex, short slotIndex)
		{
			try
			{
				// Eleven bytes: code, target index (4), stone index (4), then slotIndex, which is
				// a short, so BitConverter yields exactly 2 bytes.
				byte[] sendarray = new byte[1 + 4 + 4 + 2];
				int pos = 0;
				sendarray[pos] = (byte)C2SProtocol.C2S_EquipStone;
				pos += 1;
				Array.Copy(BitConverter.GetBytes(targetIndex), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(BitConverter.GetBytes(stoneIndex), 0, sendarray, pos, 4);
				pos += 4;
				Array.Copy(BitConverter.GetBytes(slotIndex), 0, sendarray, pos, 2);
				pos += 2;
				ObneTra.UnityNetWork.Instance.SendData(sendarray);		
				return true;	
			} catch (Exception e) {
				Debug.Log(e.Message);
				return false;
			}
		}
		
	}//class
}//namespace
