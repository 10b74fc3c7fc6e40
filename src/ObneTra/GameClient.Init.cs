/*
 * Connects every incoming server message to the client code that handles it, in one pass that runs
 * at most once per protocol setup. Binary messages are added as typed event handlers on
 * UnityNetWork.Instance.MyProtocol.MyEvent. Most of these handlers are GameClient methods, and
 * four belong to MyDungeon. Text messages are bound by their name string through
 * registerTextProtocol, and one fight replay is bound through registerShowFightResultCallback. The
 * mIsProtocolInitialized flag is shared with NewReConnect, which clears it, so the next Init call
 * runs the whole subscription list again. Init therefore has to run after the network singleton
 * and MyDungeon exist.
 */
namespace ObneTra
{
	public partial class GameClient
	{

		/// <summary>
		/// Hooks every server message to its handler on this instance. The handlers are instance
		/// methods, so the event source keeps this GameClient reachable while they stay subscribed.
		/// </summary>
		public void Init ()
		{
			// C# events are multicast, so subscribing the same handler twice makes it run twice
			// for each message. This guard keeps repeated Init calls from stacking handlers.
			if(mIsProtocolInitialized)
			{
				return;
			}
			// The flag is set before any subscription. If one of the lines below throws, later
			// Init calls still return early, and the handlers after the failing line stay
			// unhooked.
			mIsProtocolInitialized=true;
			// Binary protocol messages arrive as typed events on
			// UnityNetWork.Instance.MyProtocol.MyEvent. UnityNetWork.Instance and its MyProtocol
			// must already exist when Init runs.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPing += onPing;
			// Each binary handler is a method group on this instance. Its parameter list must
			// match the delegate type of the event it is added to, so a mismatch fails at compile
			// time rather than silently never firing.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnLogin += onLogin;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSelectRole += onSelectRole;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCreate+=onCreate;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetAccountInfo+=onGetAccountInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetAccountDetailInfo+=onGetAccountDetailInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetRoleDetailInfo+=onGetRoleDetailInfo;
			// The order of the += lines has no effect on dispatch. Each event only calls the
			// handlers added to its own invocation list, so lines can be regrouped freely.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnChat+=onChat;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnMoveItem+=onMoveItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetBagData+=onGetBagData;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnEquipItem+=onEquipItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUnequipItem+=onUnequipItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUseItem+=onUseItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnStrengthenItem+=onStrengthenItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetStrengthenItemInfo+=onGetStrengthenItemInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetStrengthenItemColddown+=onGetStrengthenItemColddown;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnBuyItem+=onBuyItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSellItem+=onSellItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetMenu+=onGetMenu;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnOpenMenu+=onOpenMenu;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnClickMenu+=onClickMenu;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTaskList+=onGetTaskList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTaskExtraInfo+=onGetTaskExtraInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCancelTask+=onCancelTask;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTaskNotify+=onTaskNotify;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskCanAccept+=onNotifyTaskCanAccept;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskCanAcceptButLevel+=onNotifyTaskCanAcceptButLevel;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskAccepted+=onNotifyTaskAccepted;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskCancel+=onNotifyTaskCancel;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskCompleted+=onNotifyTaskCompleted;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyTaskOver+=onNotifyTaskOver;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTavernInfo+=onGetTavernInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnRecruitRole+=onRecruitRole;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDismissRole+=onDismissRole;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnOpenShop+=onOpenShop;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetRepurchaseList+=onGetRepurchaseList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnRepurchaseItem+=onRepurchaseItem;
			// These handlers belong to MyDungeon, not to GameClient. MyDungeon must be non-null
			// here, because binding a method group to a null instance throws before the += runs,
			// and that stops the rest of Init.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnEnterDungeon += MyDungeon.onEnterDungeon;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnLeaveDungeon += MyDungeon.onLeaveDungeon;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDungeonAction += MyDungeon.onDungeonAction;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDoDungeonAction += MyDungeon.onDoDungeonAction;
			// From here the handlers are GameClient methods again. Only the four dungeon lines
			// above bind to MyDungeon.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCombineItem += onCombineItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetCombineItemInfo += onGetCombineItemInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeSkill += onUpgradeSkill;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradePassiveSkill+=onUpgradePassiveSkill;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeFormation += onUpgradeFormation;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFormationInfo += onGetFormationInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSetCurFormation += onSetCurFormation;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPlaceRoleInFormation += onPlaceRoleInFormation;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetPassiveSkillInfo+=onGetPassiveSkillInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetSkillInfo+=onGetSkillInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetUpgradeSkillColddown+=onGetUpgradeSkillColddown;
			// A handler that is declared but never added in Init is never called by MyEvent, so a
			// new binary message needs both a handler method and a line in this list.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnEnterMap+=onEnterMap;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnMoveTo+=onMoveTo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPlayerMoveIn+=onPlayerMoveIn;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPlayerMoveOut+=onPlayerMoveOut;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPlayerMoveTo+=onPlayerMoveTo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetArenaInfo+=onGetArenaInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnAttackArenaPlayer+=onAttackArenaPlayer;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTrainInfo+=onGetTrainInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetSingleTrainInfo+=onGetSingleTrainInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTrain+=onTrain;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnReincarnation+=onReincarnation;
			// onNotifyModified is wired like any other reply handler. Nothing in Init sets an
			// order between it and the handlers of other events.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyModified+=onNotifyModified;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetDungeonList+=onGetDungeonList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUseGoldMoney+=onUseGoldMoney;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetUseGoldMoneyInfo+=onGetUseGoldMoneyInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnRaidsDungeon+=onRaidsDungeon;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetDestinyBagData+=onGetDestinyBagData;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnEquipDestiny+=onEquipDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUnequipDestiny+=onUnequipDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetRoleDestinyDetail+=onGetRoleDestinyDetail;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFriendList+=onGetFriendList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnAddFriend+=onAddFriend;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnRemoveFriend+=onRemoveFriend;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnComposeDestiny+=onComposeDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetComposeInfo+=onGetComposeInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDestroyDestiny+=onDestroyDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeDestiny+=onUpgradeDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetUpgradeDestinyInfo+=onGetUpgradeDestinyInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPickupDestiny+=onPickupDestiny;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSortBag+=onSortBag;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetManorInfo+=onGetManorInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPickupManorProductivity+=onPickupManorProductivity;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnManorTrade+=onManorTrade;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeManor+=onUpgradeManor;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeManorTrading+=onUpgradeManorTrading;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUpgradeManorQuality+=onUpgradeManorQuality;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetMapList+=onGetMapList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetHeroDungeonList+=onGetHeroDungeonList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetPracticeInfo+=onGetPracticeInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnPractice+=onPractice;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCancelPractice+=onCancelPractice;
			// These three handlers are bound by their names as written, with a capital O. The name
			// on the right of += must match the declared method exactly, whatever its case.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetCTrainInfo+=OnGetCTrainInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCTrain+=OnCTrain;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnApplyCTrainResult+=OnApplyCTrainResult;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnIAPGetAllProducts+=onIAPGetAllProducts;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnIAPPurchaseProduct+=onIAPPurchaseProduct;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnIAPGetOrderSerial+=onIAPGetOrderSerial;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnIAPCanMakePayments+=onIAPCanMakePayments;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnHasGift+=onHasGift;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetGift+=onGetGift;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetGiftInfo+=onGetGiftInfo;

			// The binary boss-fight message goes to onBossFightProtocol. The text message
			// "S2C_BossFight" below is registered separately with its own handler, so each path
			// has to be kept up to date on its own.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnBossFight+=onBossFightProtocol;
			// onNotifyAddItem and the family events after it go straight to GameClient handlers,
			// with no extra routing through MyDungeon.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnNotifyAddItem+=onNotifyAddItem;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyList+=onGetFamilyList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyInfo+=onGetFamilyInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyMemberList+=onGetFamilyMemberList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyConstructInfo+=onGetFamilyConstructInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyActivityList+=onGetFamilyActivityList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyWarInfo+=onGetFamilyWarInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyApplicationList+=onGetFamilyApplicationList;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnCreateFamily+=onCreateFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnApplyJoinFamily+=onApplyJoinFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnModifyFamilyAnnouncement+=onModifyFamilyAnnouncement;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetFamilyMoney+=onGetFamilyMoney;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnQuitFamily+=onQuitFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDismissFamilyMember+=onDismissFamilyMember;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnChangeFamilyMaster+=onChangeFamilyMaster;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnDonateFamily+=onDonateFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnApprovalFamilyApplication+=onApprovalFamilyApplication;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnInviteJoinFamily+=onInviteJoinFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnReplyInviteJoinFamily+=onReplyInviteJoinFamily;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnFamilyNotice+=onFamilyNotice;

			// The stone events form one group. Each one has to be added here for its GameClient
			// handler to receive stone bag, socket, recast and compose data.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetStoneBagData+=onGetStoneBagData;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetEquipStoneInfo+=onGetEquipStoneInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnEquipStone+=onEquipStone;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnUnequipStone+=onUnequipStone;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetStoneRecastingInfo+=onGetStoneRecastingInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnRecastingStone+=onRecastingStone;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetStoneComposeInfo+=onGetStoneComposeInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnComposeStone+=onComposeStone;

			// onSkyTempleFight hands its FightResult straight to
			// SkyTempleManager.Instance.StartSkyTempleFight. The sky temple text names registered
			// further down are a separate path with their own handlers.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSkyTempleFight+=onSkyTempleFight;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnShowFightResult+=onShowFightResult;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetDungeonRewardInfo+=onGetDungeonRewardInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTopSystemType+=onGetTopSystemType;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetTopSystemData+=onGetTopSystemData;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnOpenUI+=onOpenUI;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnGetDungeonColdDown+=onGetDungeonColdDown;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnSellStone+=OnSellStone;
			// The onTP handlers pair with senders such as getDailyAwardInfo and getDailyAward,
			// which build TextProtocol requests by message name. These handlers get already typed
			// arguments through MyEvent, not raw TextProtocolData lists, so they never index into
			// a value list.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetDailyAward+=onTPGetDailyAward;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetDailyAwardInfo+=onTPGetDailyAwardInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetDailyLoginAward+=onTPGetDailyLoginAward;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetDailyLoginAwardInfo+=onTPGetDailyLoginAwardInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetGameGoalAward+=onTPGetGameGoalAward;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetGameGoalAwardInfo+=onTPGetGameGoalAwardInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetServerInfo+=onTPGetServerInfo;

			// The family water and learn handlers only store their data in static fields of
			// pageFamilyAction and set its arrival and change flags. None of them redraws a window
			// directly.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetFamilyWaterInfo+=onTPGetFamilyWaterInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPFamilyWater+=onTPFamilyWater;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPGetFamilyLearnInfo+=onTPGetFamilyLearnInfo;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPFamilyLearn+=onTPFamilyLearn;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPActivityIdentifyID+=onTPActivityIdentifyID;
			// onTPLotteryShow stores the lottery info on UIRoulette before opening that window.
			// onTPLotteryStart only shows a message for some failure results.
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPLotteryShow+=onTPLotteryShow;
			UnityNetWork.Instance.MyProtocol.MyEvent.OnTPLotteryStart+=onTPLotteryStart;

			// Text protocol messages are matched by their string name. Each name must equal the
			// server's message name exactly, character for character, or the handler is never
			// reached.
			registerTextProtocol("S2C_BossFight",onBossFightTextProtocol);
			// onBossFightTimeTextProtocol acts only when the first value is "Time". Both
			// ShowBossFightTime and EnterBossFight send C2S_BossFightTime and differ only in the
			// first pushed word. Binary boss results are dropped until a text message has created
			// m_curBossFight.
			registerTextProtocol("S2C_BossFightTime",onBossFightTimeTextProtocol);

			// The three magic shop handlers write static fields of MobMagicShopUI and set its
			// arrival flags. S2C_MagicShopInfo refills the goods list. S2C_BuyedMagicItem removes
			// entries from that list, so it only finds something to remove after an info message
			// has filled it.
			registerTextProtocol("S2C_MagicShopInfo",onMagicShopInfoTextProctocol);
			registerTextProtocol("S2C_ShopRefreshInfo",onMagicShopRefreshInfoProctocol);
		 registerTextProtocol ("S2C_BuyedMagicItem", onMagicShopBuyedProctocol);

			// The heroes fight text handlers read values by fixed position in the TextProtocolData
			// list. Several of them first check that value 0 equals the word their request pushed,
			// such as "Setup", "GetSoul" or "Info".
			registerTextProtocol("S2C_CheckHeroesFight",onCheckHeroesFightTextProtocol);
			registerTextProtocol("S2C_JoinHeroesFight",onJoinHeroesFightTextProtocol);
			registerTextProtocol("S2C_GetHeroesFightInfo",onGetHeroesFightInfoTextProtocol);
			registerTextProtocol("S2C_SetupFightSoul",onSetupFightSoulTextProtocol);
			registerTextProtocol("S2C_GetNewFightSoul",onGetNewFightSoulTextProtocol);
			// These two names differ by one letter and go to different handlers.
			// onGetHeroesFightDesc joins every string from the third value on, while
			// onGetHeroesSFightDesc uses only the second value.
			registerTextProtocol("S2C_GetHeroesFightDesc",onGetHeroesFightDesc);
			registerTextProtocol("S2C_GetHeroesSFightDesc",onGetHeroesSFightDesc);
			registerTextProtocol("S2C_HeroesFightOver",onHeroesFightOver);

			// The this prefix binds the same instance method as the bare names around it and
			// changes nothing.
			registerTextProtocol ("S2C_ActiveCode", onOpenActiveCodeUI);
			registerTextProtocol("S2C_FamilyFight", this.onFamilyFight);
			registerTextProtocol("S2C_GetSkyTempInfo",onGetSkyTempleInfo);
			registerTextProtocol("S2C_GetSkyTempleReward",onGetSkyTempleReward);
			registerTextProtocol("S2C_FightSkyTemple",onGetSkyTempleFight);
			registerTextProtocol("S2C_FightSTMysterious",onGetSTMysterFight);
			registerTextProtocol("S2C_RefreshSkyTemple",onGetRefreshSkyTemple);
			registerTextProtocol("S2C_SkyTempleUpstairs",onSkyTempleUpstairs);
			registerTextProtocol("S2C_FarmSkyTemple",onFarmSkyTemple);
			registerTextProtocol("S2C_GetSkyTempleGift", onGetSkyTempleGift);

			// GetRefreshUseGoldMoney is bound as written. Its request comes from
			// getRefreshUseGoldMoney, which pushes "GoldMoney" and a count.
			registerTextProtocol("S2C_GetRefreshUseGoldMoney",GetRefreshUseGoldMoney);

			registerTextProtocol("S2C_NineTaskRefreshInfo",onNineTaskRefreshInfo);
			registerTextProtocol("S2C_NineTaskAcceptTask",onNineTaskAcceptTask);
			registerTextProtocol("S2C_NineTaskCancelTask",onNineTaskCancelTask);
			registerTextProtocol("S2C_NineTaskUpgradeTask",onNineTaskUpgradeTask);
			registerTextProtocol("S2C_NineTaskProgress",onNineTaskProgress);
			// The two "IsOpen" checks are registered next to the nine-task names but go to their
			// own handlers, separate from the fight handlers above.
			registerTextProtocol("S2C_CheckBossFightIsOpen",onCheckBossFightIsOpen);
			registerTextProtocol("S2C_CheckHeroesFightIsOpen",onCheckHeroesFightIsOpen);
			// This message is not a text protocol. It goes through the show-fight-result callback
			// table, so its handler is reached by a different route from the registerTextProtocol
			// entries around it.
			registerShowFightResultCallback("S2C_ShowArenaHistroyFight",onWatchArenaHistroyOver);

			// The family text messages from here are registered one name per handler. A server
			// message with no line here reaches none of these methods.
			registerTextProtocol("S2C_FamilyBaseData",onFamilyBaseData);
			registerTextProtocol("S2C_OpenFamilyRankUI", onOpenFamilyRankUI);
			registerTextProtocol("S2C_FamilyOfferResult", onFamilyOfferResult);
			registerTextProtocol("S2C_FamilyAccelerate", onFamilyAccelerate);
			registerTextProtocol("S2C_FamilyOfferRewardChange", onFamilyOfferRewardChange);
			registerTextProtocol("S2C_FamilyAcceleratePrice", onFamilyAcceleratePrice);
			registerTextProtocol("S2C_FamilyVIPOfferNumChange", onFamilyVIPOfferNumChange);
			registerTextProtocol("S2C_FamilySettleResult",onFamilySettleResult);
			registerTextProtocol("S2C_FamilyOfferJoinSettledTime",onFamilyOfferJoinSettledTime);
			// Festival names are matched by the exact string in the same way as every text
			// registration above.
			registerTextProtocol("S2C_FestivalOpen", onFestivalOpen);
			registerTextProtocol("S2C_FestivalRewardOpen", onFestivalRewardOpen);

			registerTextProtocol("S2C_FestivalRewardOpen",onFestivalRewardOpen);

			// The text-protocol handlers from here to the end are matched by name the same way as
			// those above.
			registerTextProtocol ("S2C_GetBuddhistSutraInfo",onGetBuddhistSutraInfo);
			registerTextProtocol ("S2C_StartBuddhistSutra",onStartBuddhistSutra);
			registerTextProtocol ("S2C_RobBuddhistSutra",onRobBuddhistSutra);
			registerTextProtocol ("S2C_ApplyToEscort",onApplyToEscort);
			registerTextProtocol ("S2C_AgreeToEscort",onAgreeToEscort);
			registerTextProtocol ("S2C_ClearRobColdDown",onClearRobColdDown);
			registerTextProtocol ("S2C_BuddhistSpeedUp",onBuddhistSpeedUp);
			registerTextProtocol ("S2C_RefreshEnvoy",onRefreshEnvoy);
			registerTextProtocol ("S2C_GetRobPlayerList",onGetRobPlayerList);
			registerTextProtocol ("S2C_GetEnvoyInfo",onGetEnvoyInfo);
			registerTextProtocol ("S2C_GetEscortorList",onGetEscortorList);
			registerTextProtocol ("S2C_GetActionNoticeInfo", onGetActionNoticeInfo);
			registerTextProtocol ("S2C_ReadActionNoticeInfo", onReadActionNoticeInfo);
			registerTextProtocol ("S2C_UpdateActionNoticeInfo", onUpdateActionNoticeInfo);
			registerTextProtocol ("S2C_DeleteActionNoticeInfo", onDeleteActionNoticeInfo);
		}
	}
}
