/*
 * Turns binary server packets into typed C# callbacks. OnEvent reads the first byte as an
 * S2CProtocol opcode, finds a private handler in mProtocols, and that handler decodes the rest of
 * the buffer from offset 1 and raises the matching public event. Most handlers walk the buffer
 * with a running index, reading fixed-width fields with BitConverter in host byte order, and pass
 * that index by ref into payload constructors so each record consumes its own bytes in sequence.
 * One opcode, S2C_TextProtocol, carries a name plus a list of typed values; onTextProtocol decodes
 * that list and dispatches by name through mTextProtocols to a second set of handlers that raise
 * the OnTP events. The constructor must run before any packet is passed in, and a subscriber must
 * be attached to an event before its packet arrives, because the events are invoked with no null
 * check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

namespace ObneTra
{
    /// <summary>
    /// One instance owns both dispatch tables. Callers construct it once, subscribe to the public
    /// events they need, then hand each complete packet to OnEvent; the decoding and every
    /// subscriber run synchronously inside that call.
    /// </summary>
    public class ProtocolEvent
    {
        /// <summary>
        /// Each delegate's parameters mirror the fields its handler decodes, though not always in
        /// wire order. Changing a wire field therefore means changing the handler, this signature,
        /// the event and every subscriber together.
        /// </summary>
        public delegate void PPing();
        /// <summary>
        /// login is the raw byte at offset 1, passed on without decoding. created is true only when
        /// offset 2 holds exactly 1; any other value, including 2 or 255, counts as false.
        /// </summary>
        public delegate void PLogin(byte login, bool created);
        /// <summary>
        /// The list holds one entry per role name in packet order. It is empty, never null, when
        /// the server sends a count of zero.
        /// </summary>
        public delegate void PSelectRole(List<string> roleList);
        public delegate void PCreate(int createResult);
        public delegate void PGetAccountInfo(Account account);
        public delegate void PGetAccountDetailInfo(Player player);
        public delegate void PGetRoleDetailInfo(bool ok, Role role);
        /// <summary>
        /// name arrives with its NUL padding removed from a fixed 64-byte field. messsage is
        /// decoded using an explicit length prefix and is passed on without trimming.
        /// </summary>
        public delegate void PChat(int playerIndex, int level, int vipLevel, int type, int channel, string name, string messsage);
        public delegate void PMoveItem(ItemMoveInfo moveResult);
        public delegate void PGetBagData(Bag bag);
        public delegate void PEquipItem(ItemEquipInfo equipResult);
        public delegate void PUnequipItem(ItemUnequipInfo unequipResult);
        public delegate void PSellItem(bool ok);
        public delegate void PBuyItem(int nOk);
        public delegate void PStrengthenItem(ItemStrengthenInfo info);
        public delegate void PUseItem(ItemUseInfo useResult);
        public delegate void PGetStrengthenItemInfo(StrengthenItemInfo info);
        public delegate void PGetStrengthenItemColddown(StrengthenItemColddown info);
        public delegate void PGetMenu(SMenu menu);
        public delegate void POpenMenu(SOpenMenu menu);
        public delegate void PClickMenu(bool ok);
        public delegate void PGetTaskList(TaskList taskList);
        /// <summary>
        /// info is null whenever ok is false, so a subscriber must test ok before reading it.
        /// </summary>
        public delegate void PGetTaskExtraInfo(bool ok, TaskExtraInfo info);
        public delegate void PCancelTask(bool ok, int taskID);
        public delegate void PTaskNotify(TaskNotify notify);
        public delegate void PNotifyTaskCanAccept(int taskID, string name, int taskType, int startNpc);
        public delegate void PNotifyTaskCanAcceptButLevel(int taskID, string name, int taskType, int levelLimitation, int startNpc);
        public delegate void PNotifyTaskAccepted(int taskID, string name, int taskType, int endNpc);
        public delegate void PNotifyTaskCancel(int taskID);
        public delegate void PNotifyTaskCompleted(int taskID);
        public delegate void PNotifyTaskOver(int taskID);
        public delegate void PGetTavernInfo(Tavern info);
        public delegate void PRecruitRole(int result, int roleID);
        public delegate void PDismissRole(MoveRoleOutResultType result, int roleID);
        public delegate void POpenShop(Shop shop);
        /// <summary>
        /// Receives the whole packet buffer, opcode byte included, instead of a decoded payload.
        /// Any subscriber that parses it must begin at index 1.
        /// </summary>
        public delegate void PGetMapList(byte[] data);
        public delegate void PGetRepurchaseList(List<RepurchaseItem> items);
        public delegate void PRepurchaseItem(RepurchaseResult result);
        public delegate void PCombineItem(ItemCombineResult result, int mainItemIndex, int combineItemIndex);
        public delegate void PGetCombineItemInfo(CombineItemInfo info);
        public delegate void PUpgradeSkill(SkillUpgradeResult result, int oldSkillID, int newSkillID);
        public delegate void PUpgradePassiveSkill(PassiveSkillUpgradeResult result, int oldSkillID, int newSkillID);
        /// <summary>
        /// info is non-null only when result is FUR_Ok. For every other result the two IDs are
        /// still filled in but info is null.
        /// </summary>
        public delegate void PUpgradeFormation(FormationUpgradeResult result, int oldFormationID, int newFormationID, FormationInfo info);
        public delegate void PGetFormationInfo(Formation formationInfo);
        public delegate void PSetCurFormation(bool ok, int formationID);
        public delegate void PPlaceRoleInFormation(bool ok, int formationID, int srcRoleIndex, int srcRolePlaceIndex, int dstRoleIndex, int dstRolePlaceIndex);
        public delegate void PGetPassiveSkillInfo(List<PassiveSkillInfo> skills);
        public delegate void PGetSkillInfo(RoleSkillInfo info);
        public delegate void PGetUpgradeSkillColddown(UpgradeSkillColddown info);
        /// <summary>
        /// result is the raw status byte widened to int. otherPlayerList is built only when result
        /// equals 1 and is null for every other value; mapID is filled in either way.
        /// </summary>
        public delegate void PEnterMap(int result, int mapID, List<MapPlayerInfo> otherPlayerList);
        public delegate void PMoveTo(bool ok);
        public delegate void PPlayerMoveIn(MapPlayerInfo otherPlayer);
        public delegate void PPlayerMoveOut(int playerIdx);
        public delegate void PPlayerMoveTo(int playerIdx, float mapX, float mapY);
        public delegate void PEnterDungeon(EnterDungeonResult result);
        public delegate void PLeaveDungeon(bool ok);
        public delegate void PDungeonAction(DungeonAction action);
        public delegate void PDoDungeonAction(DoDungeonActionResult actionResult);
        public delegate void PGetArenaInfo(ArenaInfo info);
        public delegate void PAttackArenaPlayer(ArenaAttackResult result);
        public delegate void PGetTrainInfo(List<RoleTrainInfo> info);
        public delegate void PGetSingleTrainInfo(RoleTrainInfo info);
        public delegate void PTrain(int roleIndex, TrainResultType result);
        public delegate void PReincarnation(int roleIndex, ReincarnationResultType result);
        public delegate void PNotifyModified(NotifyModified info);
        /// <summary>
        /// An array sized from a 16-bit count. A count of zero gives an empty array, not null.
        /// </summary>
        public delegate void PGetDungeonList(DungeonInfo[] info);
        public delegate void PUseGoldMoney(UseGoldMoneyTarget target, UseGoldMoneyResult result);
        public delegate void PGetUseGoldMoneyInfo(UseGoldMoneyTarget target, UseGoldMoneyInfo info);
        public delegate void PRaidsDungeon(RaidsResult result);
        public delegate void PGetDestinyBagData(int bagIdx, List<Item> items);
        public delegate void PEquipDestiny(EquipDestinyResult result);
        public delegate void PUnequipDestiny(bool ok);
        public delegate void PGetRoleDestinyDetail(List<RoleDestinyDetail> details);
        public delegate void PGetFriendList(int maxFriendNum, int onlineFriendNum, List<PlayerFriendInfo> friends);
        public delegate void PAddFriend(AddFriendResult result, string name);
        public delegate void PRemoveFriend(bool ok, string name);
        public delegate void PComposeDestiny(DestinyComposeResult result, int itemID, int nextStep, int needMoney);
        public delegate void PGetComposeInfo(int curStep, int money);
        public delegate void PDestroyDestiny(DestroyDestinyResult ok, int itemIdx, int ownDestinyFragment);
        public delegate void PUpgradeDestiny(DestinyUpgradeResult result, int itemIdx);
        public delegate void PGetUpgradeDestinyInfo(UpgradeDestinyInfo info);
        public delegate void PPickupDestiny(bool ok, int itemIdx);
        public delegate void PSortBag(SortBagResult result, BagType bagType);
        public delegate void PGetManorInfo(ManorSystemInfo info);
        public delegate void PPickupManorProductivity(ManorType type, PickupManorProductivityResult result, int playerIdx, int productivityGet);
        /// <summary>
        /// productivity always holds exactly three entries, keyed by the ManorType values cast from
        /// 0, 1 and 2, whatever result says.
        /// </summary>
        public delegate void PManorTrade(ManorTradingResult result, Dictionary<ManorType, int> productivity, int earnMoney);
        public delegate void PUpgradeManor(ManorUpgradeResult result, ManorType type, ManorUpgradeOption option);
        public delegate void PUpgradeManorTrading(ManorTradingUpgradeResult result, ManorTradingUpgradeOption option);
        public delegate void PUpgradeManorQuality(ManorType manorType, ManorQualityUpgradeResult result);
        public delegate void PGetHeroDungeonList(List<HeroDungeonInfo> lstDungeon);
        public delegate void PGetPracticeInfo(PracticeInfo info);
        public delegate void PPractice(PracticeResult result);
        public delegate void PCancelPractice(bool ok);
        public delegate void PGetCTrainInfo(CTrainInfo info);
        public delegate void PCTrain(CTrainResult result);
        public delegate void PApplyCTrainResult(CTrainApplyResult result);
        public delegate void PIAPGetAllProducts(List<IAPProductInfo> products);
        public delegate void PIAPPurchaseProduct(IAPPurchaseResultType result);
        public delegate void PIAPGetOrderSerial(string productID, string orderSerial);
        public delegate void PIAPCanMakePayments(bool ok);
        public delegate void PHasGift(bool ok);
        public delegate void PGetGift(GetGiftResultType result);
        public delegate void PGetGiftInfo(string name, string description, int levelLimitation);
        public delegate void PBossFight(FightResult result);
        public delegate void PNotifyAddItem(ItemAddInfo info);
        public delegate void PGetFamilyList(FamilyList info);
        public delegate void PGetFamilyInfo(FamilyInfo info);
        public delegate void PGetFamilyMemberList(int beginIndex, int maxNum, List<FamilyMemberInfo> infoList);
        public delegate void PGetFamilyConstructInfo(FamilyConstructInfo info);
        public delegate void PGetFamilyActivityList();
        public delegate void PGetFamilyWarInfo();
        public delegate void PGetFamilyApplicationList(int beginIndex, int maxNum, List<FamilyApplicationInfo> infoList);
        public delegate void PCreateFamily(FamilyOperationResult result);
        public delegate void PApplyJoinFamily(FamilyOperationResult result);
        public delegate void PModifyFamilyAnnouncement(FamilyOperationResult result);
        public delegate void PGetFamilyMoney(FamilyOperationResult result);
        public delegate void PQuitFamily(FamilyOperationResult result);
        public delegate void PDismissFamilyMember(FamilyOperationResult result);
        public delegate void PChagneFamilyMaster(FamilyOperationResult result);
        public delegate void PDonateFamily(FamilyOperationResult result);
        public delegate void PApprovalFamilyApplication(FamilyOperationResult result);
        public delegate void PInviteJoinFamily(FamilyOperationResult result);
        public delegate void PReplyInviteJoinFamily(FamilyOperationResult result);
        public delegate void PFamilyNotice(FamilyNotice notice);
        public delegate void PGetStoneBagData(List<Item> items);
        public delegate void PGetEquipStoneInfo(EquipStoneInfo info);
        public delegate void PEquipStone(int targetItemIndex, EquipStoneResult result);
        public delegate void PUnequipStone(int targetItemIndex, EquipStoneResult result);
        public delegate void PGetStoneRecastingInfo(StoneRecastingInfo info);
        public delegate void PRecastingStone(StoneRecastingResult result, int itemIndex, int itemType, int itemID);
        public delegate void PGetStoneComposeInfo(StoneComposeInfo info);
        public delegate void PComposeStone(StoneComposeResult result, int itemIndex, int itemType, int itemID);
        public delegate void PSkyTempleFight(FightResult result);
        public delegate void PShowFightResult(ShowFightResult result);
        public delegate void PGetDungeonRewardInfo(DungeonRewardInfo info);
        /// <summary>
        /// The keys are loop positions cast to TopSystemType, not values read from the packet, so
        /// the first list always belongs to the type whose value is 0.
        /// </summary>
        public delegate void PGetTopSystemType(Dictionary<TopSystemType, List<TopType>> info);
        public delegate void PGetTopSystemData(TopSystemData data);
        public delegate void POpenUI(OpenUIData data);
        public delegate void POnGetDungeonColdDown(OnGetDungeonColdDownData data);
        public delegate void PSellStone();
        public delegate void PTPGetDailyAward(bool ok, int index);
        public delegate void PTPGetDailyAwardInfo(DailyAwardInfo info);
        public delegate void PTPGetDailyLoginAward(bool ok, int days);
        public delegate void PTPGetDailyLoginAwardInfo(DailyLoginAwardInfo info);
        public delegate void PTPGetGameGoalAward(bool ok, int goalID);
        public delegate void PTPGetGameGoalAwardInfo(GameGoalAwardInfo info);
        /// <summary>
        /// param is the empty string when the message carries only the info type.
        /// </summary>
        public delegate void PTPGetServerInfo(ServerInfoType infoType, string param);
        public delegate void PTPGetFamilyWaterInfo(FamilyWaterInfo info);
        public delegate void PTPFamilyWater(FamilyWaterResult result);
        public delegate void PTPGetFamilyLearnInfo(FamilyLearnInfo info);
        public delegate void PTPFamilyLearn(FamilyLearnResult result);
        public delegate void PTPActivityIdentifyID(int identifyID);
        public delegate void PTPLotteryShow(LotteryInfo info);
        /// <summary>
        /// rewardID is the empty string unless result is LSR_Ok.
        /// </summary>
        public delegate void PTPLotteryStart(LotteryStartResult result, string rewardID);
        /// <summary>
        /// Events are raised from inside OnEvent, so subscribers run on whichever thread calls
        /// OnEvent and finish before it returns; a slow subscriber delays the handling of every
        /// later packet.
        /// </summary>
        public event PPing OnPing;
        public event PLogin OnLogin;
        public event PSelectRole OnSelectRole;
        public event PCreate OnCreate;
        public event PGetAccountInfo OnGetAccountInfo;
        public event PGetAccountDetailInfo OnGetAccountDetailInfo;
        public event PGetRoleDetailInfo OnGetRoleDetailInfo;
        public event PChat OnChat;
        public event PMoveItem OnMoveItem;
        public event PGetBagData OnGetBagData;
        public event PEquipItem OnEquipItem;
        public event PUnequipItem OnUnequipItem;
        public event PSellItem OnSellItem;
        public event PBuyItem OnBuyItem;
        public event PStrengthenItem OnStrengthenItem;
        public event PUseItem OnUseItem;
        public event PGetStrengthenItemInfo OnGetStrengthenItemInfo;
        public event PGetStrengthenItemColddown OnGetStrengthenItemColddown;
        public event PGetMenu OnGetMenu;
        public event POpenMenu OnOpenMenu;
        public event PClickMenu OnClickMenu;
        public event PGetTaskList OnGetTaskList;
        public event PGetTaskExtraInfo OnGetTaskExtraInfo;
        public event PCancelTask OnCancelTask;
        public event PTaskNotify OnTaskNotify;
        public event PNotifyTaskCanAccept OnNotifyTaskCanAccept;
        public event PNotifyTaskCanAcceptButLevel OnNotifyTaskCanAcceptButLevel;
        public event PNotifyTaskAccepted OnNotifyTaskAccepted;
        public event PNotifyTaskCancel OnNotifyTaskCancel;
        public event PNotifyTaskCompleted OnNotifyTaskCompleted;
        public event PNotifyTaskOver OnNotifyTaskOver;
        public event PGetTavernInfo OnGetTavernInfo;
        public event PRecruitRole OnRecruitRole;
        public event PDismissRole OnDismissRole;
        public event POpenShop OnOpenShop;
        public event PGetMapList OnGetMapList;
        public event PGetRepurchaseList OnGetRepurchaseList;
        public event PRepurchaseItem OnRepurchaseItem;
        public event PCombineItem OnCombineItem;
        public event PGetCombineItemInfo OnGetCombineItemInfo;
        public event PUpgradeSkill OnUpgradeSkill;
        public event PUpgradePassiveSkill OnUpgradePassiveSkill;
        public event PUpgradeFormation OnUpgradeFormation;
        public event PGetFormationInfo OnGetFormationInfo;
        public event PSetCurFormation OnSetCurFormation;
        public event PPlaceRoleInFormation OnPlaceRoleInFormation;
        public event PGetPassiveSkillInfo OnGetPassiveSkillInfo;
        public event PGetSkillInfo OnGetSkillInfo;
        public event PGetUpgradeSkillColddown OnGetUpgradeSkillColddown;
        public event PEnterMap OnEnterMap;
        public event PMoveTo OnMoveTo;
        public event PPlayerMoveIn OnPlayerMoveIn;
        public event PPlayerMoveOut OnPlayerMoveOut;
        public event PPlayerMoveTo OnPlayerMoveTo;
        public event PEnterDungeon OnEnterDungeon;
        public event PLeaveDungeon OnLeaveDungeon;
        public event PDungeonAction OnDungeonAction;
        public event PDoDungeonAction OnDoDungeonAction;
        public event PGetArenaInfo OnGetArenaInfo;
        public event PAttackArenaPlayer OnAttackArenaPlayer;
        public event PGetTrainInfo OnGetTrainInfo;
        public event PGetSingleTrainInfo OnGetSingleTrainInfo;
        public event PTrain OnTrain;
        public event PReincarnation OnReincarnation;
        public event PNotifyModified OnNotifyModified;
        public event PGetDungeonList OnGetDungeonList;
        public event PUseGoldMoney OnUseGoldMoney;
        public event PGetUseGoldMoneyInfo OnGetUseGoldMoneyInfo;
        public event PRaidsDungeon OnRaidsDungeon;
        public event PGetDestinyBagData OnGetDestinyBagData;
        public event PEquipDestiny OnEquipDestiny;
        public event PUnequipDestiny OnUnequipDestiny;
        public event PGetRoleDestinyDetail OnGetRoleDestinyDetail;
        public event PGetFriendList OnGetFriendList;
        public event PAddFriend OnAddFriend;
        public event PRemoveFriend OnRemoveFriend;
        public event PComposeDestiny OnComposeDestiny;
        public event PGetComposeInfo OnGetComposeInfo;
        public event PDestroyDestiny OnDestroyDestiny;
        public event PUpgradeDestiny OnUpgradeDestiny;
        public event PGetUpgradeDestinyInfo OnGetUpgradeDestinyInfo;
        public event PPickupDestiny OnPickupDestiny;
        public event PSortBag OnSortBag;
        public event PGetManorInfo OnGetManorInfo;
        public event PPickupManorProductivity OnPickupManorProductivity;
        public event PManorTrade OnManorTrade;
        public event PUpgradeManor OnUpgradeManor;
        public event PUpgradeManorTrading OnUpgradeManorTrading;
        public event PUpgradeManorQuality OnUpgradeManorQuality;
        public event PGetHeroDungeonList OnGetHeroDungeonList;
        public event PGetPracticeInfo OnGetPracticeInfo;
        public event PPractice OnPractice;
        public event PCancelPractice OnCancelPractice;
        public event PGetCTrainInfo OnGetCTrainInfo;
        public event PCTrain OnCTrain;
        public event PApplyCTrainResult OnApplyCTrainResult;
        public event PIAPGetAllProducts OnIAPGetAllProducts;
        public event PIAPPurchaseProduct OnIAPPurchaseProduct;
        public event PIAPGetOrderSerial OnIAPGetOrderSerial;
        public event PIAPCanMakePayments OnIAPCanMakePayments;
        public event PHasGift OnHasGift;
        public event PGetGift OnGetGift;
        public event PGetGiftInfo OnGetGiftInfo;
        public event PBossFight OnBossFight;
        public event PNotifyAddItem OnNotifyAddItem;
        public event PGetFamilyList OnGetFamilyList;
        public event PGetFamilyInfo OnGetFamilyInfo;
        public event PGetFamilyMemberList OnGetFamilyMemberList;
        public event PGetFamilyConstructInfo OnGetFamilyConstructInfo;
        public event PGetFamilyActivityList OnGetFamilyActivityList;
        public event PGetFamilyWarInfo OnGetFamilyWarInfo;
        public event PGetFamilyApplicationList OnGetFamilyApplicationList;
        public event PCreateFamily OnCreateFamily;
        public event PApplyJoinFamily OnApplyJoinFamily;
        public event PModifyFamilyAnnouncement OnModifyFamilyAnnouncement;
        public event PGetFamilyMoney OnGetFamilyMoney;
        public event PQuitFamily OnQuitFamily;
        public event PDismissFamilyMember OnDismissFamilyMember;
        public event PChagneFamilyMaster OnChangeFamilyMaster;
        public event PDonateFamily OnDonateFamily;
        public event PApprovalFamilyApplication OnApprovalFamilyApplication;
        public event PInviteJoinFamily OnInviteJoinFamily;
        public event PReplyInviteJoinFamily OnReplyInviteJoinFamily;
        public event PFamilyNotice OnFamilyNotice;
        public event PGetStoneBagData OnGetStoneBagData;
        public event PGetEquipStoneInfo OnGetEquipStoneInfo;
        public event PEquipStone OnEquipStone;
        public event PUnequipStone OnUnequipStone;
        public event PGetStoneRecastingInfo OnGetStoneRecastingInfo;
        public event PRecastingStone OnRecastingStone;
        public event PGetStoneComposeInfo OnGetStoneComposeInfo;
        public event PComposeStone OnComposeStone;
        public event PSkyTempleFight OnSkyTempleFight;
        public event PShowFightResult OnShowFightResult;
        public event PGetDungeonRewardInfo OnGetDungeonRewardInfo;
        public event PGetTopSystemType OnGetTopSystemType;
        public event PGetTopSystemData OnGetTopSystemData;
        public event POpenUI OnOpenUI;
        public event POnGetDungeonColdDown OnGetDungeonColdDown;
        public event PSellStone OnSellStone;
        public event PTPGetDailyAward OnTPGetDailyAward;
        public event PTPGetDailyAwardInfo OnTPGetDailyAwardInfo;
        public event PTPGetDailyLoginAward OnTPGetDailyLoginAward;
        public event PTPGetDailyLoginAwardInfo OnTPGetDailyLoginAwardInfo;
        public event PTPGetGameGoalAward OnTPGetGameGoalAward;
        public event PTPGetGameGoalAwardInfo OnTPGetGameGoalAwardInfo;
        public event PTPGetServerInfo OnTPGetServerInfo;
        public event PTPGetFamilyWaterInfo OnTPGetFamilyWaterInfo;
        public event PTPFamilyWater OnTPFamilyWater;
        public event PTPGetFamilyLearnInfo OnTPGetFamilyLearnInfo;
        public event PTPFamilyLearn OnTPFamilyLearn;
        public event PTPActivityIdentifyID OnTPActivityIdentifyID;
        public event PTPLotteryShow OnTPLotteryShow;
        public event PTPLotteryStart OnTPLotteryStart;

        /// <summary>
        /// Binary handlers receive the full packet. They index from 1 to step over the opcode byte
        /// that OnEvent has already used for the lookup.
        /// </summary>
        private delegate void ProtocolHandler(byte[] data);
        /// <summary>
        /// Maps each opcode to its decoder. It is private, filled only in the constructor, and
        /// never changed afterwards by this class.
        /// </summary>
        private Dictionary<S2CProtocol, ProtocolHandler> mProtocols;
        /// <summary>
        /// A text handler receives the decoded message name alongside the values, so one method
        /// could be registered under several names.
        /// </summary>
        public delegate void TextProtocolHandler(string name, List<TextProtocolData> dataList);
        /// <summary>
        /// Public, so code outside this class can add or replace named handlers after construction.
        /// A name with no entry is only logged, never raised as an event.
        /// </summary>
        public Dictionary<string, TextProtocolHandler> mTextProtocols;

        /// <summary>
        /// Construction fills both tables. Registration uses the indexer, so a key registered twice
        /// keeps the later handler without throwing, unlike Dictionary.Add; opcodes not listed here
        /// are dropped by OnEvent.
        /// </summary>
        public ProtocolEvent()
        {
            mProtocols = new Dictionary<S2CProtocol, ProtocolHandler>();
            mTextProtocols = new Dictionary<string, TextProtocolHandler>();
            // 网络协议
            mProtocols[S2CProtocol.S2C_Ping] = onPing;
            mProtocols[S2CProtocol.S2C_Login] = onLogin;
            mProtocols[S2CProtocol.S2C_SelectRole] = onSelectRole;
            mProtocols[S2CProtocol.S2C_Create] = onCreate;
            mProtocols[S2CProtocol.S2C_GetAccountInfo] = onGetAccountInfo;
            mProtocols[S2CProtocol.S2C_GetAccountDetailInfo] = onGetAccountDetailInfo;
            mProtocols[S2CProtocol.S2C_GetRoleDetailInfo] = onGetRoleDetailInfo;
            mProtocols[S2CProtocol.S2C_Chat] = onChat;
            mProtocols[S2CProtocol.S2C_MoveItem] = onMoveItem;
            mProtocols[S2CProtocol.S2C_GetBagData] = onGetBagData;
            mProtocols[S2CProtocol.S2C_EquipItem] = onEquipItem;
            mProtocols[S2CProtocol.S2C_UnequipItem] = onUnequipItem;
            mProtocols[S2CProtocol.S2C_SellItem] = onSellItem;
            mProtocols[S2CProtocol.S2C_BuyItem] = onBuyItem;
            mProtocols[S2CProtocol.S2C_StrengthenItem] = onStrengthenItem;
            mProtocols[S2CProtocol.S2C_UseItem] = onUseItem;
            mProtocols[S2CProtocol.S2C_GetStrengthenItemInfo] = onGetStrengthenItemInfo;
            mProtocols[S2CProtocol.S2C_GetStrengthenItemColddown] = onGetStrengthenItemColddown;
            mProtocols[S2CProtocol.S2C_GetMenu] = onGetMenu;
            mProtocols[S2CProtocol.S2C_ClickMenu] = onClickMenu;
            mProtocols[S2CProtocol.S2C_OpenMenu] = onOpenMenu;
            mProtocols[S2CProtocol.S2C_GetTaskList] = onGetTaskList;
            mProtocols[S2CProtocol.S2C_GetTaskExtraInfo] = onGetTaskExtraInfo;
            mProtocols[S2CProtocol.S2C_CancelTask] = onCancelTask;
            mProtocols[S2CProtocol.S2C_TaskNotify] = onTaskNotify;
            mProtocols[S2CProtocol.S2C_NotifyTaskCanAccept] = onNotifyTaskCanAccept;
            mProtocols[S2CProtocol.S2C_NotifyTaskCanAcceptButLevel] = onNotifyTaskCanAcceptButLevel;
            mProtocols[S2CProtocol.S2C_NotifyTaskAccepted] = onNotifyTaskAccepted;
            mProtocols[S2CProtocol.S2C_NotifyTaskCancel] = onNotifyTaskCancel;
            mProtocols[S2CProtocol.S2C_NotifyTaskCompleted] = onNotifyTaskCompleted;
            mProtocols[S2CProtocol.S2C_NotifyTaskOver] = onNotifyTaskOver;
            mProtocols[S2CProtocol.S2C_GetTavernInfo] = onGetTavernInfo;
            mProtocols[S2CProtocol.S2C_RecruitRole] = onRecruitRole;
            mProtocols[S2CProtocol.S2C_DismissRole] = onDismissRole;
            mProtocols[S2CProtocol.S2C_OpenShop] = onOpenShop;
            mProtocols[S2CProtocol.S2C_GetRepurchaseList] = onGetRepurchaseList;
            mProtocols[S2CProtocol.S2C_RepurchaseItem] = onRepurchaseItem;
            mProtocols[S2CProtocol.S2C_CombineItem] = onCombineItem;
            mProtocols[S2CProtocol.S2C_GetCombineItemInfo] = onGetCombineItemInfo;
            mProtocols[S2CProtocol.S2C_UpgradeSkill] = onUpgradeSkill;
            mProtocols[S2CProtocol.S2C_UpgradePassiveSkill] = onUpgradePassiveSkill;
            mProtocols[S2CProtocol.S2C_UpgradeFormation] = onUpgradeFormation;
            mProtocols[S2CProtocol.S2C_GetFormationInfo] = onGetFormationInfo;
            mProtocols[S2CProtocol.S2C_SetCurFormation] = onSetCurFormation;
            mProtocols[S2CProtocol.S2C_PlaceRoleInFormation] = onPlaceRoleInFormation;
            mProtocols[S2CProtocol.S2C_GetPassiveSkillInfo] = onGetPassiveSkillInfo;
            mProtocols[S2CProtocol.S2C_GetSkillInfo] = onGetSkillInfo;
            mProtocols[S2CProtocol.S2C_GetUpgradeSkillColddown] = onGetUpgradeSkillColddown;
            mProtocols[S2CProtocol.S2C_EnterMap] = onEnterMap;
            mProtocols[S2CProtocol.S2C_MoveTo] = onMoveTo;
            mProtocols[S2CProtocol.S2C_PlayerMoveIn] = onPlayerMoveIn;
            mProtocols[S2CProtocol.S2C_PlayerMoveOut] = onPlayerMoveOut;
            mProtocols[S2CProtocol.S2C_PlayerMoveTo] = onPlayerMoveTo;
            mProtocols[S2CProtocol.S2C_EnterDungeon] = onEnterDungeon;
            mProtocols[S2CProtocol.S2C_LeaveDungeon] = onLeaveDungeon;
            mProtocols[S2CProtocol.S2C_DungeonAction] = onDungeonAction;
            mProtocols[S2CProtocol.S2C_DoDungeonAction] = onDoDungeonAction;
            mProtocols[S2CProtocol.S2C_GetArenaInfo] = onGetArenaInfo;
            mProtocols[S2CProtocol.S2C_AttackArenaPlayer] = onAttackArenaPlayer;
            mProtocols[S2CProtocol.S2C_GetTrainInfo] = onGetTrainInfo;
            mProtocols[S2CProtocol.S2C_GetSingleTrainInfo] = onGetSingleTrainInfo;
            mProtocols[S2CProtocol.S2C_Train] = onTrain;
            mProtocols[S2CProtocol.S2C_Reincarnation] = onReincarnation;
            mProtocols[S2CProtocol.S2C_NotifyModified] = onNotifyModified;
            mProtocols[S2CProtocol.S2C_GetDungeonList] = onGetDungeonList;
            mProtocols[S2CProtocol.S2C_UseGoldMoney] = onUseGoldMoney;
            mProtocols[S2CProtocol.S2C_GetUseGoldMoneyInfo] = onGetUseGoldMoneyInfo;
            mProtocols[S2CProtocol.S2C_RaidsDungeon] = onRaidsDungeon;
            mProtocols[S2CProtocol.S2C_GetDestinyBagData] = onGetDestinyBagData;
            mProtocols[S2CProtocol.S2C_EquipDestiny] = onEquipDestiny;
            mProtocols[S2CProtocol.S2C_UnequipDestiny] = onUnequipDestiny;
            mProtocols[S2CProtocol.S2C_GetRoleDestinyDetail] = onGetRoleDestinyDetail;
            mProtocols[S2CProtocol.S2C_GetFriendList] = onGetFriendList;
            mProtocols[S2CProtocol.S2C_AddFriend] = onAddFriend;
            mProtocols[S2CProtocol.S2C_RemoveFriend] = onRemoveFriend;
            mProtocols[S2CProtocol.S2C_ComposeDestiny] = onComposeDestiny;
            mProtocols[S2CProtocol.S2C_GetComposeInfo] = onGetComposeInfo;
            mProtocols[S2CProtocol.S2C_DestroyDestiny] = onDestroyDestiny;
            mProtocols[S2CProtocol.S2C_UpgradeDestiny] = onUpgradeDestiny;
            mProtocols[S2CProtocol.S2C_GetUpgradeDestinyInfo] = onGetUpgradeDestinyInfo;
            mProtocols[S2CProtocol.S2C_PickupDestiny] = onPickupDestiny;
            mProtocols[S2CProtocol.S2C_SortBag] = onSortBag;
            mProtocols[S2CProtocol.S2C_GetManorInfo] = onGetManorInfo;
            mProtocols[S2CProtocol.S2C_PickupManorProductivity] = onPickupManorProductivity;
            mProtocols[S2CProtocol.S2C_ManorTrade] = onManorTrade;
            mProtocols[S2CProtocol.S2C_UpgradeManor] = onUpgradeManor;
            mProtocols[S2CProtocol.S2C_UpgradeManorTrading] = onUpgradeManorTrading;
            mProtocols[S2CProtocol.S2C_UpgradeManorQuality] = onUpgradeManorQuality;
            mProtocols[S2CProtocol.S2C_GetMapList] = onGetMapList;
            mProtocols[S2CProtocol.S2C_GetHeroDungeonList] = onGetHeroDungeonList;
            mProtocols[S2CProtocol.S2C_GetPracticeInfo] = onGetPracticeInfo;
            mProtocols[S2CProtocol.S2C_Practice] = onPractice;
            mProtocols[S2CProtocol.S2C_CancelPractice] = onCancelPractice;
            mProtocols[S2CProtocol.S2C_GetCTrainInfo] = onGetCTrainInfo;
            mProtocols[S2CProtocol.S2C_CTrain] = onCTrain;
            mProtocols[S2CProtocol.S2C_ApplyCTrainResult] = onApplyCTrainResult;
            mProtocols[S2CProtocol.S2C_IAPGetAllProducts] = onIAPGetAllProducts;
            mProtocols[S2CProtocol.S2C_IAPPurchaseProduct] = onIAPPurchaseProduct;
            mProtocols[S2CProtocol.S2C_IAPGetOrderSerial] = onIAPGetOrderSerial;
            mProtocols[S2CProtocol.S2C_IAPCanMakePayments] = onIAPCanMakePayments;
            // S2C_TextProtocol bridges the two tables: its handler decodes a name and a value
            // list, then looks that name up in mTextProtocols instead of raising an event itself.
            mProtocols[S2CProtocol.S2C_TextProtocol] = onTextProtocol;
            mProtocols[S2CProtocol.S2C_HasGift] = onHasGift;
            mProtocols[S2CProtocol.S2C_GetGift] = onGetGift;
            mProtocols[S2CProtocol.S2C_GetGiftInfo] = onGetGiftInfo;
            mProtocols[S2CProtocol.S2C_BossFight] = onBossFight;
            mProtocols[S2CProtocol.S2C_NotifyAddItem] = onNotifyAddItem;
            mProtocols[S2CProtocol.S2C_GetFamilyList] = onGetFamilyList;
            mProtocols[S2CProtocol.S2C_GetFamilyInfo] = onGetFamilyInfo;
            mProtocols[S2CProtocol.S2C_GetFamilyMemberList] = onGetFamilyMemberList;
            mProtocols[S2CProtocol.S2C_GetFamilyConstructInfo] = onGetFamilyConstructInfo;
            mProtocols[S2CProtocol.S2C_GetFamilyActivityList] = onGetFamilyActivityList;
            mProtocols[S2CProtocol.S2C_GetFamilyWarInfo] = onGetFamilyWarInfo;
            mProtocols[S2CProtocol.S2C_GetFamilyApplicationList] = onGetFamilyApplicationList;
            mProtocols[S2CProtocol.S2C_CreateFamily] = onCreateFamily;
            mProtocols[S2CProtocol.S2C_ApplyJoinFamily] = onApplyJoinFamily;
            mProtocols[S2CProtocol.S2C_ModifyFamilyAnnouncement] = onModifyFamilyAnnouncement;
            mProtocols[S2CProtocol.S2C_GetFamilyMoney] = onGetFamilyMoney;
            mProtocols[S2CProtocol.S2C_QuitFamily] = onQuitFamily;
            mProtocols[S2CProtocol.S2C_DismissFamilyMember] = onDismissFamilyMember;
            mProtocols[S2CProtocol.S2C_ChangeFamilyMaster] = onChangeFamilyMaster;
            mProtocols[S2CProtocol.S2C_DonateFamily] = onDonateFamily;
            mProtocols[S2CProtocol.S2C_ApprovalFamilyApplication] = onApprovalFamilyApplication;
            mProtocols[S2CProtocol.S2C_InviteJoinFamily] = onInviteJoinFamily;
            mProtocols[S2CProtocol.S2C_ReplyInviteJoinFamily] = onReplyInviteJoinFamily;
            mProtocols[S2CProtocol.S2C_FamilyNotice] = onFamilyNotice;
            mProtocols[S2CProtocol.S2C_GetStoneBagData] = onGetStoneBagData;
            mProtocols[S2CProtocol.S2C_GetEquipStoneInfo] = onGetEquipStoneInfo;
            mProtocols[S2CProtocol.S2C_EquipStone] = onEquipStone;
            mProtocols[S2CProtocol.S2C_UnequipStone] = onUnequipStone;
            mProtocols[S2CProtocol.S2C_GetStoneRecastingInfo] = onGetStoneRecastingInfo;
            mProtocols[S2CProtocol.S2C_RecastingStone] = onRecastingStone;
            mProtocols[S2CProtocol.S2C_GetStoneComposeInfo] = onGetStoneComposeInfo;
            mProtocols[S2CProtocol.S2C_ComposeStone] = onComposeStone;
            mProtocols[S2CProtocol.S2C_SkyTempleFight] = onSkyTempleFight;
            mProtocols[S2CProtocol.S2C_ShowFightResult] = onShowFightResult;
            mProtocols[S2CProtocol.S2C_GetDungeonRewardInfo] = onGetDungeonRewardInfo;
            mProtocols[S2CProtocol.S2C_GetTopSystemType] = onGetTopSystemType;
            mProtocols[S2CProtocol.S2C_GetTopSystemData] = onGetTopSystemData;
            mProtocols[S2CProtocol.S2C_OpenUI] = onOpenUI;
            mProtocols[S2CProtocol.S2C_GetDungeonColddown] = onGetDungeonColdDown;
            mProtocols[S2CProtocol.S2C_SellStone] = onSellStone;

            // 文本协议
			mTextProtocols["S2C_GetDailyAwardInfo"] = onTPGetDailyAwardInfo;
			// Keys use the default string comparer of Dictionary, which is ordinal and
			// case-sensitive. Each key must match the name decoded from the packet byte for byte,
			// or that message falls through to the debug log.
			mTextProtocols["S2C_GetDailyAward"] = onTPGetDailyAward;
			mTextProtocols["S2C_GetDailyLoginAwardInfo"] = onTPGetDailyLoginAwardInfo;
			mTextProtocols["S2C_GetDailyLoginAward"] = onTPGetDailyLoginAward;
			mTextProtocols["S2C_GetGameGoalAwardInfo"] = onTPGetGameGoalAwardInfo;
			mTextProtocols["S2C_GetGameGoalAward"] = onTPGetGameGoalAward;
			mTextProtocols["S2C_GetServerInfo"] = onTPGetServerInfo;
			mTextProtocols["S2C_GetFamilyWaterInfo"] = onTPGetFamilyWaterInfo;
			mTextProtocols["S2C_FamilyWater"] = onTPFamilyWater;
			mTextProtocols["S2C_GetFamilyLearnInfo"] = onTPGetFamilyLearnInfo;
			mTextProtocols["S2C_FamilyLearn"] = onTPFamilyLearn;
			mTextProtocols["S2C_ActivityIdentifyID"] = onTPActivityIdentifyID;
            mTextProtocols["S2C_LotteryShow"] = onTPLotteryShow;
            mTextProtocols["S2C_LotteryStart"] = onTPLotteryStart;
		}

        /// <summary>
        /// The first byte is cast to S2CProtocol with no range check, so any byte value is
        /// accepted; bytes with no registered handler are dropped silently. An empty array throws
        /// IndexOutOfRangeException at the opcode read. The whole array, opcode included, goes to
        /// the handler, and handlers read exactly the bytes they expect; extra trailing bytes are
        /// ignored.
        /// </summary>
        public void OnEvent(byte[] byData)
        {
            S2CProtocol nType = (S2CProtocol)byData[0];
            if (mProtocols.ContainsKey(nType))
            {
                mProtocols[nType](byData);
            }
        }

        /// <summary>
        /// A ping carries no payload beyond the opcode, and the buffer is not read.
        /// </summary>
        private void onPing(byte[] data)
        {
            OnPing();
        }

        /// <summary>
        /// Fixed layout: offset 1 is the login byte and offset 2 the created flag. A buffer shorter
        /// than three bytes throws IndexOutOfRangeException before the event is raised.
        /// </summary>
        private void onLogin(byte[] data)
        {
            byte login = data[1];
            bool created = (data[2] == 1);
            OnLogin(login, created);
        }

        /// <summary>
        /// Layout after the opcode is a 32-bit role count, then for each role a 32-bit byte length
        /// followed by that many UTF-8 bytes. Lengths count bytes, not characters, so a name in a
        /// multibyte script takes more bytes than characters. A count of zero raises the event with
        /// an empty list.
        /// </summary>
        private void onSelectRole(byte[] data)
        {
            int nIndex = 1;
            int nNum = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            List<string> roleList = new List<string>();
            // Each pass must advance nIndex past both the length field and the string bytes;
            // otherwise the next length would be read from inside the previous name.
            for (int i = 0; i < nNum; ++i)
            {
                int nStrLen = BitConverter.ToInt32(data, nIndex);
                nIndex += GameDef.INT_SIZE;
                string strRoleName = Encoding.UTF8.GetString(data, nIndex, nStrLen);
                nIndex += nStrLen;
                roleList.Add(strRoleName);
            }
            OnSelectRole(roleList);
        }

        /// <summary>
        /// The result byte at offset 1 is widened to int and passed on undecoded; subscribers
        /// interpret its value.
        /// </summary>
        private void onCreate(byte[] data)
        {
            int nCreateResult = data[1];
            OnCreate(nCreateResult);
        }

        /// <summary>
        /// The Account constructor starts reading at offset 1 and advances nIndex through the
        /// record. The final index is not used afterwards, because nothing beyond the record is
        /// read here.
        /// </summary>
        private void onGetAccountInfo(byte[] data)
        {
            int nIndex = 1;
            Account account = new Account(data, ref nIndex);
            OnGetAccountInfo(account);
        }

        private void onGetAccountDetailInfo(byte[] data)
        {
            int nIndex = 1;
            // Same pattern as the account message, but the payload is decoded as a Player record.
            Player player = new Player(data, ref nIndex);
            OnGetAccountDetailInfo(player);
        }

        /// <summary>
        /// A one-byte ok flag comes before the Role record. Role is built whatever the flag says,
        /// so the bytes after the flag must always hold a parseable Role, even on failure.
        /// </summary>
        private void onGetRoleDetailInfo(byte[] data)
        {
            int nIndex = 1;
            bool ok = (data[nIndex] == 1);
            nIndex += 1;
            Role role = new Role(data, ref nIndex);
            OnGetRoleDetailInfo(ok, role);
        }

        /// <summary>
        /// The layout uses literal offsets: player index 1-4, level 5-8, VIP level 9-12, type 13,
        /// channel 14, name 15-78, message length 79-80, message from 81. For example, a 5-byte
        /// message occupies 81-85, so the packet is 86 bytes long.
        /// </summary>
        private void onChat(byte[] data)
        {
            int nIndex = 1;
            int nPlayerIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nLvl = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nVipLvl = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            // Type and channel are single bytes widened to int, so each lies in 0-255.
            int nType = data[nIndex];
            nIndex++;
            int nChannel = data[nIndex];
            nIndex++;
            // The name fills a fixed 64-byte field padded with NUL. All 64 bytes are decoded and
            // then every NUL character is removed, leaving only the text. The message below has an
            // exact length and needs no trimming.
            string strName = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            // The message length is a signed 16-bit value, so at most 32767 bytes can be
            // described. A negative length makes GetString throw ArgumentOutOfRangeException.
            short nMsgLen = BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            string strMsg = Encoding.UTF8.GetString(data, nIndex, nMsgLen);
            nIndex += nMsgLen;
            OnChat(nPlayerIndex, nLvl, nVipLvl, nType, nChannel, strName, strMsg);
        }

        private void onMoveItem(byte[] data)
        {
            int nIndex = 1;
            // ItemMoveInfo consumes the whole payload from offset 1. The handlers that follow for
            // menus, the task list, bag, equip and strengthen messages use the same one-record
            // pattern.
            ItemMoveInfo info = new ItemMoveInfo(data, ref nIndex);

            OnMoveItem(info);
        }

        private void onGetMenu(byte[] data)
        {
            int nIndex = 1;
            SMenu menu = new SMenu(data, ref nIndex);

            OnGetMenu(menu);
        }

        private void onOpenMenu(byte[] data)
        {
            int nIndex = 1;
            SOpenMenu menu = new SOpenMenu(data, ref nIndex);

            OnOpenMenu(menu);
        }

        /// <summary>
        /// Only a byte value of exactly 1 at offset 1 counts as success.
        /// </summary>
        private void onClickMenu(byte[] data)
        {
            OnClickMenu(data[1] == 1);
        }

        private void onGetTaskList(byte[] data)
        {
            int nIndex = 1;
            TaskList taskList = new TaskList(data, ref nIndex);

            OnGetTaskList(taskList);
        }

        /// <summary>
        /// When the flag is not 1, the TaskExtraInfo parse is skipped and null is delivered, so a
        /// failure packet may end right after the flag byte.
        /// </summary>
        private void onGetTaskExtraInfo(byte[] data)
        {
            int nIndex = 1;
            // The ternary yields the same bool as the comparison itself; only the value 1 means
            // success.
            bool ok = (data[nIndex] == 1) ? true : false;
            nIndex += 1;
            if (ok)
            {
                TaskExtraInfo info = new TaskExtraInfo(data, ref nIndex);
                OnGetTaskExtraInfo(ok, info);
            }
            else
            {
                OnGetTaskExtraInfo(ok, null);
            }
        }

        /// <summary>
        /// In this message the task ID comes before the success flag: offsets 1-4 hold the ID and
        /// offset 5 holds the flag. The event takes the flag first.
        /// </summary>
        private void onCancelTask(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            bool ok = (data[nIndex] == 1) ? true : false;
            nIndex += 1;
            OnCancelTask(ok, nTaskID);
        }

        /// <summary>
        /// TaskNotify decodes the whole payload; the individual task notifications below use flat
        /// field layouts instead.
        /// </summary>
        private void onTaskNotify(byte[] data)
        {
            int nIndex = 1;
            TaskNotify notify = new TaskNotify(data, ref nIndex);
            OnTaskNotify(notify);
        }

        /// <summary>
        /// Layout: task ID 1-4, start NPC ID 5-8, 64-byte NUL-padded name 9-72, type byte 73. The
        /// event receives the NPC last, not in wire order.
        /// </summary>
        private void onNotifyTaskCanAccept(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nStartNpcID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            string strName = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            int nType = data[nIndex];
            nIndex += 1;
            OnNotifyTaskCanAccept(nTaskID, strName, nType, nStartNpcID);
        }

        /// <summary>
        /// Wire order differs from the sibling task notices: ID 1-4, name 5-68, level limit 69-72,
        /// type byte 73, start NPC 74-77. The event takes ID, name, type, level and NPC in that
        /// order.
        /// </summary>
        private void onNotifyTaskCanAcceptButLevel(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            string strName = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            int nLevel = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nType = data[nIndex];
            nIndex += 1;
            int nStartNpcID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnNotifyTaskCanAcceptButLevel(nTaskID, strName, nType, nLevel, nStartNpcID);
        }

        /// <summary>
        /// Layout: ID 1-4, name 5-68, type byte 69, end NPC 70-73. This is the same as
        /// can-accept-but-level without the level field, and the NPC is the one at which the task
        /// ends.
        /// </summary>
        private void onNotifyTaskAccepted(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            string strName = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            int nType = data[nIndex];
            nIndex += 1;
            int nEndNpcID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnNotifyTaskAccepted(nTaskID, strName, nType, nEndNpcID);
        }

        /// <summary>
        /// The cancel, completed and over notifications share this shape: only a 32-bit task ID at
        /// offsets 1-4.
        /// </summary>
        private void onNotifyTaskCancel(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnNotifyTaskCancel(nTaskID);
        }

        private void onNotifyTaskCompleted(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnNotifyTaskCompleted(nTaskID);
        }

        private void onOpenShop(byte[] data)
        {
            int nIndex = 1;
            Shop shop = new Shop(data, ref nIndex);
            OnOpenShop(shop);
        }

        /// <summary>
        /// The item count is a single byte, so a list holds at most 255 entries. Each
        /// RepurchaseItem advances the shared index past its own bytes, so a short record would
        /// shift every later entry.
        /// </summary>
        private void onGetRepurchaseList(byte[] data)
        {
            int nIndex = 1;
            int nListSize = data[nIndex++];
            List<RepurchaseItem> items = new List<RepurchaseItem>();
            for (int i = 0; i < nListSize; ++i)
            {
                items.Add(new RepurchaseItem(data, ref nIndex));
            }
            OnGetRepurchaseList(items);
        }

        private void onRepurchaseItem(byte[] data)
        {
            int nIndex = 1;
            // Casting a byte to an enum never fails in C#. A value with no named member reaches
            // subscribers as an unnamed enum value, and the same holds for every enum cast in
            // these handlers.
            RepurchaseResult result = (RepurchaseResult)data[nIndex];
            ++nIndex;
            OnRepurchaseItem(result);
        }

        private void onNotifyTaskOver(byte[] data)
        {
            int nIndex = 1;
            int nTaskID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnNotifyTaskOver(nTaskID);
        }

        private void onGetTavernInfo(byte[] data)
        {
            int nIndex = 1;
            Tavern info = new Tavern(data, ref nIndex);
            OnGetTavernInfo(info);
        }

        private void onGetMapList(byte[] data)
        {
            // The raw buffer goes straight to subscribers, opcode byte included; map list parsing
            // happens outside this class.
            OnGetMapList(data);
        }

        /// <summary>
        /// Layout: result byte at offset 1, role ID at 2-5. The result stays a plain int here,
        /// while the dismiss handler below casts the same byte to MoveRoleOutResultType.
        /// </summary>
        private void onRecruitRole(byte[] data)
        {
            int nIndex = 1;
            int nResult = data[nIndex];
            ++nIndex;
            int nRoleID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnRecruitRole(nResult, nRoleID);
        }

        private void onDismissRole(byte[] data)
        {
            int nIndex = 1;
            MoveRoleOutResultType nResult = (MoveRoleOutResultType)data[nIndex];
            ++nIndex;
            int nRoleID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnDismissRole(nResult, nRoleID);
        }

        private void onGetBagData(byte[] data)
        {
            int nIndex = 1;
            // The Bag constructor decodes the full bag contents from offset 1.
            Bag bag = new Bag(data, ref nIndex);
            OnGetBagData(bag);
        }

        private void onEquipItem(byte[] data)
        {
            int nIndex = 1;
            ItemEquipInfo equipResult = new ItemEquipInfo(data, ref nIndex);

            OnEquipItem(equipResult);
        }

        private void onUnequipItem(byte[] data)
        {
            int nIndex = 1;
            ItemUnequipInfo unequipResult = new ItemUnequipInfo(data, ref nIndex);

            OnUnequipItem(unequipResult);
        }

        private void onUseItem(byte[] data)
        {
            int nIndex = 1;
            ItemUseInfo useResult = new ItemUseInfo(data, ref nIndex);

            OnUseItem(useResult);
        }

        /// <summary>
        /// Sell reduces its status byte to a bool: only 1 counts as success.
        /// </summary>
        private void onSellItem(byte[] data)
        {
            int nIndex = 1;
            bool ok = (data[nIndex] == 1);
            nIndex += 1;
            OnSellItem(ok);
        }

        /// <summary>
        /// Buy passes its status byte on as an int rather than a bool, so subscribers can tell more
        /// than two outcomes apart.
        /// </summary>
        private void onBuyItem(byte[] data)
        {
            int nIndex = 1;
            int nOk = data[nIndex];
            nIndex += 1;
            OnBuyItem(nOk);
        }

        private void onStrengthenItem(byte[] data)
        {
            int nIndex = 1;
            ItemStrengthenInfo info = new ItemStrengthenInfo(data, ref nIndex);

            OnStrengthenItem(info);
        }

        private void onGetStrengthenItemInfo(byte[] data)
        {
            int nIndex = 1;
            StrengthenItemInfo info = new StrengthenItemInfo(data, ref nIndex);

            OnGetStrengthenItemInfo(info);
        }

        private void onGetStrengthenItemColddown(byte[] data)
        {
            int nIndex = 1;
            StrengthenItemColddown info = new StrengthenItemColddown(data, ref nIndex);

            OnGetStrengthenItemColddown(info);
        }

        /// <summary>
        /// Both indices come before the result here: main item 1-4, combine piece 5-8, result byte
        /// 9. The event takes the result first.
        /// </summary>
        private void onCombineItem(byte[] data)
        {
            int nIndex = 1;
            int nMainItemIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nCombinePieceIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            ItemCombineResult result = (ItemCombineResult)data[nIndex];
            ++nIndex;
            OnCombineItem(result, nMainItemIndex, nCombinePieceIndex);
        }

        private void onGetCombineItemInfo(byte[] data)
        {
            int nIndex = 1;
            CombineItemInfo info = new CombineItemInfo(data, ref nIndex);
            OnGetCombineItemInfo(info);
        }

        /// <summary>
        /// Layout: result byte 1, old skill ID 2-5, new skill ID 6-9. The passive skill upgrade
        /// below has the identical layout with its own enum.
        /// </summary>
        private void onUpgradeSkill(byte[] data)
        {
            int nIndex = 1;
            SkillUpgradeResult result = (SkillUpgradeResult)data[nIndex];
            ++nIndex;
            int nOldSkillID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNewSkillID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnUpgradeSkill(result, nOldSkillID, nNewSkillID);
        }

        private void onUpgradePassiveSkill(byte[] data)
        {
            int nIndex = 1;
            PassiveSkillUpgradeResult result = (PassiveSkillUpgradeResult)data[nIndex];
            ++nIndex;
            int nOldSkillID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNewSkillID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnUpgradePassiveSkill(result, nOldSkillID, nNewSkillID);
        }

        /// <summary>
        /// Result byte 1, old ID 2-5, new ID 6-9. The FormationInfo record after the IDs is parsed
        /// only on FUR_Ok; on any other result the handler stops reading after offset 9.
        /// </summary>
        private void onUpgradeFormation(byte[] data)
        {
            int nIndex = 1;
            FormationUpgradeResult result = (FormationUpgradeResult)data[nIndex];
            ++nIndex;
            int nOldFormationID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNewFormationID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            FormationInfo info = null;
            if (result == FormationUpgradeResult.FUR_Ok)
            {
                info = new FormationInfo(data, ref nIndex);
            }
            OnUpgradeFormation(result, nOldFormationID, nNewFormationID, info);
        }

        private void onGetFormationInfo(byte[] data)
        {
            int nIndex = 1;
            // Formation decodes the complete formation set from offset 1.
            Formation formationsInfo = new Formation(data, ref nIndex);
            OnGetFormationInfo(formationsInfo);
        }

        /// <summary>
        /// Flag byte at offset 1, then the formation ID at offsets 2-5.
        /// </summary>
        private void onSetCurFormation(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            ++nIndex;
            int nFormationID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnSetCurFormation(ok, nFormationID);
        }

        /// <summary>
        /// A flag followed by five 32-bit values, 1 + 5 × 4 = 21 payload bytes, or 22 bytes with
        /// the opcode. Source and destination role and place indices are passed in wire order.
        /// </summary>
        private void onPlaceRoleInFormation(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            ++nIndex;
            int nFormationID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nSrcRoleIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nSrcRolePlaceIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nDstRoleIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nDstRolePlaceIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnPlaceRoleInFormation(ok, nFormationID, nSrcRoleIndex, nSrcRolePlaceIndex, nDstRoleIndex, nDstRolePlaceIndex);
        }

        private void onGetPassiveSkillInfo(byte[] data)
        {
            int nIndex = 1;
            // The count is a signed 16-bit read widened to int. A negative value skips the loop
            // and delivers an empty list.
            int nSkillNum = BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            List<PassiveSkillInfo> skills = new List<PassiveSkillInfo>();
            for (int i = 0; i < nSkillNum; ++i)
            {
                skills.Add(new PassiveSkillInfo(data, ref nIndex));
            }
            OnGetPassiveSkillInfo(skills);
        }

        private void onGetSkillInfo(byte[] data)
        {
            int nIndex = 1;
            RoleSkillInfo info = new RoleSkillInfo(data, ref nIndex);
            OnGetSkillInfo(info);
        }

        private void onGetUpgradeSkillColddown(byte[] data)
        {
            int nIndex = 1;
            UpgradeSkillColddown info = new UpgradeSkillColddown(data, ref nIndex);
            OnGetUpgradeSkillColddown(info);
        }

        /// <summary>
        /// Result byte 1 and map ID 2-5 are always read. The 16-bit count of other players and
        /// their records are read only on success.
        /// </summary>
        private void onEnterMap(byte[] data)
        {
            int nIndex = 1;
            int nResult = data[nIndex];
            ++nIndex;
            int nMapID = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            // Only a status of exactly 1 counts as success, but the raw nResult, not this bool, is
            // forwarded to subscribers.
            bool result = (nResult == 1);
            if (result)
            {
                List<MapPlayerInfo> otherPlayerList = new List<MapPlayerInfo>();
                short nCount = BitConverter.ToInt16(data, nIndex);
                nIndex += GameDef.SHORT_SIZE;
                // Each MapPlayerInfo advances the shared index, so records must lie back to back
                // with no padding between them.
                for (int i = 0; i < nCount; ++i)
                {
                    MapPlayerInfo info = new MapPlayerInfo(data, ref nIndex);
                    otherPlayerList.Add(info);
                }
                OnEnterMap(nResult, nMapID, otherPlayerList);
            }
            else
            {
                OnEnterMap(nResult, nMapID, null);
            }
        }

        private void onMoveTo(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            nIndex += 1;
            OnMoveTo(ok);
        }

        private void onPlayerMoveIn(byte[] data)
        {
            int nIndex = 1;
            MapPlayerInfo otherPlayer = new MapPlayerInfo(data, ref nIndex);
            OnPlayerMoveIn(otherPlayer);
        }

        private void onPlayerMoveOut(byte[] data)
        {
            int nIndex = 1;
            // A 32-bit player index at offsets 1-4 is passed as the playerIdx argument.
            int nRoleIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnPlayerMoveOut(nRoleIndex);
        }

        /// <summary>
        /// Layout: player index, then X and Y as two 32-bit floats read with BitConverter.ToSingle
        /// in host byte order.
        /// </summary>
        private void onPlayerMoveTo(byte[] data)
        {
            int nIndex = 1;
            int nPlayerIdx = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            float fMapX = BitConverter.ToSingle(data, nIndex);
            nIndex += GameDef.FLOAT_SIZE;
            float fMapY = BitConverter.ToSingle(data, nIndex);
            nIndex += GameDef.FLOAT_SIZE;
            OnPlayerMoveTo(nPlayerIdx, fMapX, fMapY);
        }

        private void onEnterDungeon(byte[] data)
        {
            // Single-field messages read offset 1 directly, without a running index.
            EnterDungeonResult result = (EnterDungeonResult)data[1];
            OnEnterDungeon(result);
        }

        private void onLeaveDungeon(byte[] data)
        {
            // Only a byte value of exactly 1 counts as success.
            bool ok = data[1] == 1;
            OnLeaveDungeon(ok);
        }

        private void onDungeonAction(byte[] data)
        {
            int nIndex = 1;
            // DungeonAction carries a server-pushed action, while DoDungeonActionResult below
            // carries the outcome of an action; both decode from offset 1.
            DungeonAction action = new DungeonAction(data, ref nIndex);
            OnDungeonAction(action);
        }

        private void onDoDungeonAction(byte[] data)
        {
            int nIndex = 1;
            DoDungeonActionResult actionResult = new DoDungeonActionResult(data, ref nIndex);
            OnDoDungeonAction(actionResult);
        }

        private void onGetArenaInfo(byte[] data)
        {
            int nIndex = 1;
            // ArenaInfo and ArenaAttackResult each consume the whole payload through the shared
            // index.
            ArenaInfo info = new ArenaInfo(data, ref nIndex);

            OnGetArenaInfo(info);
        }

        private void onAttackArenaPlayer(byte[] data)
        {
            int nIndex = 1;
            ArenaAttackResult result = new ArenaAttackResult(data, ref nIndex);

            OnAttackArenaPlayer(result);
        }

        private void onGetTrainInfo(byte[] data)
        {
            int nIndex = 1;
            // A signed 16-bit count of RoleTrainInfo records follows the opcode. A count of zero
            // or less yields an empty list.
            short nNum = BitConverter.ToInt16(data, nIndex);
            nIndex += GameDef.SHORT_SIZE;
            List<RoleTrainInfo> info = new List<RoleTrainInfo>();
            for (int i = 0; i < nNum; ++i)
            {
                info.Add(new RoleTrainInfo(data, ref nIndex));
            }
            OnGetTrainInfo(info);
        }

        private void onGetSingleTrainInfo(byte[] data)
        {
            int nIndex = 1;
            // A single training record with no count prefix, decoded straight from offset 1.
            OnGetSingleTrainInfo(new RoleTrainInfo(data, ref nIndex));
        }

        private void onTrain(byte[] data)
        {
            int nIndex = 1;
            // Result byte first, role index after, but the event takes the role index first. The
            // reincarnation message below has the same layout and argument order.
            TrainResultType result = (TrainResultType)data[nIndex];
            ++nIndex;
            int nRoleIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnTrain(nRoleIndex, result);
        }

        private void onReincarnation(byte[] data)
        {
            int nIndex = 1;
            ReincarnationResultType result = (ReincarnationResultType)data[nIndex];
            ++nIndex;
            int nRoleIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnReincarnation(nRoleIndex, result);
        }

        private void onNotifyModified(byte[] data)
        {
            int nIndex = 1;
            // NotifyModified decodes the full change notice from offset 1.
            NotifyModified info = new NotifyModified(data, ref nIndex);
            OnNotifyModified(info);
        }

        private void onGetDungeonList(byte[] data)
        {
            int nIndex = 1;
            short nCount = BitConverter.ToInt16(data, nIndex);
            nIndex += GameDef.SHORT_SIZE;
            // The count sizes the array before any record is read. A negative count makes the
            // allocation throw OverflowException.
            DungeonInfo[] info = new DungeonInfo[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                info[i] = new DungeonInfo(data, ref nIndex);
            }
            OnGetDungeonList(info);
        }

        private void onUseGoldMoney(byte[] data)
        {
            int nIndex = 1;
            // The target is a signed 16-bit value at offsets 1-2, cast to UseGoldMoneyTarget; the
            // result byte sits at offset 3.
            UseGoldMoneyTarget target = (UseGoldMoneyTarget)System.BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            UseGoldMoneyResult result = (UseGoldMoneyResult)data[nIndex];
            nIndex++;
            OnUseGoldMoney(target, result);
        }

        private void onGetUseGoldMoneyInfo(byte[] data)
        {
            int nIndex = 1;
            UseGoldMoneyTarget target = (UseGoldMoneyTarget)System.BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            // The same 16-bit target prefix as in the spend reply, followed by a UseGoldMoneyInfo
            // record.
            UseGoldMoneyInfo info = new UseGoldMoneyInfo(data, ref nIndex);
            OnGetUseGoldMoneyInfo(target, info);
        }

        private void onRaidsDungeon(byte[] data)
        {
            int nIndex = 1;
            RaidsResult result = new RaidsResult(data, ref nIndex);
            OnRaidsDungeon(result);
        }

        private void onGetDestinyBagData(byte[] data)
        {
            int nIndex = 1;
            List<Item> items = new List<Item>();
            // Layout: bag index byte at offset 1, unsigned 16-bit count at 2-3, then the item
            // records. The count is unsigned, so it is never negative and can reach 65535.
            int nBagIdx = data[nIndex];
            ++nIndex;
            ushort count = BitConverter.ToUInt16(data, nIndex);
            nIndex += GameDef.USHORT_SIZE;
            for (int i = 0; i < count; ++i)
            {
                items.Add(new Item(data, ref nIndex));
            }
            OnGetDestinyBagData(nBagIdx, items);
        }

        private void onEquipDestiny(byte[] data)
        {
            int nIndex = 1;
            // Equip reports an enum result, while unequip below reduces its byte to a bool.
            EquipDestinyResult result = (EquipDestinyResult)data[nIndex];
            ++nIndex;
            OnEquipDestiny(result);
        }

        private void onUnequipDestiny(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            ++nIndex;
            OnUnequipDestiny(ok);
        }

        private void onGetRoleDestinyDetail(byte[] data)
        {
            int nIndex = 1;
            // The detail count is a single byte, so at most 255 role records can follow.
            int nCount = data[nIndex];
            ++nIndex;
            List<RoleDestinyDetail> details = new List<RoleDestinyDetail>();
            for (int i = 0; i < nCount; ++i)
            {
                details.Add(new RoleDestinyDetail(data, ref nIndex));
            }
            OnGetRoleDestinyDetail(details);
        }

        /// <summary>
        /// Three 32-bit header values come first: capacity, online count and list length. Only the
        /// third controls how many PlayerFriendInfo records are read; the first two are forwarded
        /// unchanged.
        /// </summary>
        private void onGetFriendList(byte[] data)
        {
            int nIndex = 1;
            int nMaxFriendNum = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            int nOnlineFriendNum = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            int nCount = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            List<PlayerFriendInfo> friends = new List<PlayerFriendInfo>();
            for (int i = 0; i < nCount; ++i)
            {
                friends.Add(new PlayerFriendInfo(data, ref nIndex));
            }
            OnGetFriendList(nMaxFriendNum, nOnlineFriendNum, friends);
        }

        private void onAddFriend(byte[] data)
        {
            int nIndex = 1;
            // Result byte, then the friend name in a 64-byte NUL-padded field. The remove reply
            // below has the same layout with a bool flag instead of an enum.
            AddFriendResult result = (AddFriendResult)data[nIndex];
            ++nIndex;
            string name = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            OnAddFriend(result, name);
        }

        private void onRemoveFriend(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            ++nIndex;
            string name = Encoding.UTF8.GetString(data, nIndex, 64).Replace("\0", string.Empty);
            nIndex += 64;
            OnRemoveFriend(ok, name);
        }

        /// <summary>
        /// Layout: result byte 1, item ID 2-5, next-step byte 6, required money 7-10. The step is a
        /// single byte, so it lies in 0-255.
        /// </summary>
        private void onComposeDestiny(byte[] data)
        {
            int nIndex = 1;
            DestinyComposeResult result = (DestinyComposeResult)data[nIndex];
            ++nIndex;
            int itemID = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            int nextStep = data[nIndex];
            ++nIndex;
            int needMoney = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnComposeDestiny(result, itemID, nextStep, needMoney);
        }

        private void onGetComposeInfo(byte[] data)
        {
            int nIndex = 1;
            // A step byte followed by a 32-bit money value, with the same field widths as the tail
            // of the compose reply.
            int curStep = data[nIndex];
            ++nIndex;
            int money = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnGetComposeInfo(curStep, money);
        }

        private void onDestroyDestiny(byte[] data)
        {
            int nIndex = 1;
            // Layout: result byte, item index, fragment count. The fragment count is forwarded as
            // ownDestinyFragment.
            DestroyDestinyResult result = (DestroyDestinyResult)data[nIndex];
            ++nIndex;
            int itemIdx = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            int fragment = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnDestroyDestiny(result, itemIdx, fragment);
        }

        private void onUpgradeDestiny(byte[] data)
        {
            int nIndex = 1;
            DestinyUpgradeResult result = (DestinyUpgradeResult)data[nIndex];
            ++nIndex;
            // Result byte followed by the item index at offsets 2-5.
            int itemIdx = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnUpgradeDestiny(result, itemIdx);
        }

        private void onGetUpgradeDestinyInfo(byte[] data)
        {
            int nIndex = 1;
            UpgradeDestinyInfo info = new UpgradeDestinyInfo(data, ref nIndex);
            OnGetUpgradeDestinyInfo(info);
        }

        private void onPickupDestiny(byte[] data)
        {
            int nIndex = 1;
            // Flag byte at offset 1, then the picked-up item index at 2-5.
            bool ok = data[nIndex] == 1;
            ++nIndex;
            int itemIdx = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnPickupDestiny(ok, itemIdx);
        }

        private void onSortBag(byte[] data)
        {
            int nIndex = 1;
            // Two consecutive bytes, each cast to its enum: result at offset 1, bag type at offset
            // 2.
            SortBagResult result = (SortBagResult)data[nIndex];
            ++nIndex;
            BagType bagType = (BagType)data[nIndex];
            ++nIndex;
            OnSortBag(result, bagType);
        }

        private void onGetManorInfo(byte[] data)
        {
            int nIndex = 1;
            // ManorSystemInfo decodes the complete manor state from offset 1.
            ManorSystemInfo info = new ManorSystemInfo(data, ref nIndex);
            OnGetManorInfo(info);
        }

        /// <summary>
        /// Layout: manor type byte, result byte, player index, gained value, a 10-byte payload
        /// after the opcode. The gained value is forwarded as productivityGet.
        /// </summary>
        private void onPickupManorProductivity(byte[] data)
        {
            int nIndex = 1;
            ManorType type = (ManorType)data[nIndex];
            ++nIndex;
            PickupManorProductivityResult result = (PickupManorProductivityResult)data[nIndex];
            ++nIndex;
            int nPlayerIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            int nResultValue = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnPickupManorProductivity(type, result, nPlayerIndex, nResultValue);
        }

        private void onManorTrade(byte[] data)
        {
            int nIndex = 1;
            ManorTradingResult result = (ManorTradingResult)data[nIndex];
            ++nIndex;
            Dictionary<ManorType, int> productivity = new Dictionary<ManorType, int>();
            // The loop count of three is fixed rather than read from the packet. Each pass stores
            // one 32-bit value under ManorType cast from 0, 1 and 2, and the earned money follows
            // the third value.
            for (int i = 0; i < 3; ++i)
            {
                productivity[(ManorType)i] = BitConverter.ToInt32(data, nIndex);
                nIndex += GameDef.INT_SIZE;
            }
            int nEarnMoney = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            OnManorTrade(result, productivity, nEarnMoney);
        }

        /// <summary>
        /// Three consecutive bytes: result, manor type, upgrade option.
        /// </summary>
        private void onUpgradeManor(byte[] data)
        {
            int nIndex = 1;
            ManorUpgradeResult result = (ManorUpgradeResult)data[nIndex];
            ++nIndex;
            ManorType type = (ManorType)data[nIndex];
            ++nIndex;
            ManorUpgradeOption option = (ManorUpgradeOption)data[nIndex];
            ++nIndex;
            OnUpgradeManor(result, type, option);
        }

        private void onUpgradeManorTrading(byte[] data)
        {
            int nIndex = 1;
            // Two bytes: result, then option. The trading upgrade carries no manor type.
            ManorTradingUpgradeResult result = (ManorTradingUpgradeResult)data[nIndex];
            ++nIndex;
            ManorTradingUpgradeOption option = (ManorTradingUpgradeOption)data[nIndex];
            ++nIndex;
            OnUpgradeManorTrading(result, option);
        }

        /// <summary>
        /// Here the manor type comes before the result, the reverse of the order in the upgrade
        /// reply above.
        /// </summary>
        private void onUpgradeManorQuality(byte[] data)
        {
            int nIndex = 1;
            ManorType manorType = (ManorType)data[nIndex];
            ++nIndex;
            ManorQualityUpgradeResult result = (ManorQualityUpgradeResult)data[nIndex];
            ++nIndex;
            OnUpgradeManorQuality(manorType, result);
        }

        private void onGetHeroDungeonList(byte[] data)
        {
            int nIndex = 1;
            // A signed 16-bit count of HeroDungeonInfo records follows the opcode.
            short nCount = BitConverter.ToInt16(data, nIndex);
            nIndex += GameDef.SHORT_SIZE;
            List<HeroDungeonInfo> lstDungeon = new List<HeroDungeonInfo>();
            for (int i = 0; i < nCount; ++i)
            {
                lstDungeon.Add(new HeroDungeonInfo(data, ref nIndex));
            }
            OnGetHeroDungeonList(lstDungeon);
        }

        private void onGetPracticeInfo(byte[] data)
        {
            int nIndex = 1;
            // PracticeInfo covers the whole payload, while the practice and cancel replies below
            // carry a single status byte.
            PracticeInfo info = new PracticeInfo(data, ref nIndex);
            OnGetPracticeInfo(info);
        }

        private void onPractice(byte[] data)
        {
            int nIndex = 1;
            PracticeResult result = (PracticeResult)data[nIndex];
            ++nIndex;
            OnPractice(result);
        }

        private void onCancelPractice(byte[] data)
        {
            int nIndex = 1;
            bool ok = data[nIndex] == 1;
            ++nIndex;
            OnCancelPractice(ok);
        }

        private void onGetCTrainInfo(byte[] data)
        {
            int nIndex = 1;
            // The CTrain messages each decode a single record from offset 1 through its
            // constructor.
            CTrainInfo info = new CTrainInfo(data, ref nIndex);
            OnGetCTrainInfo(info);
        }

        private void onCTrain(byte[] data)
        {
            int nIndex = 1;
            CTrainResult result = new CTrainResult(data, ref nIndex);
            OnCTrain(result);
        }

        private void onApplyCTrainResult(byte[] data)
        {
            int nIndex = 1;
            CTrainApplyResult result = new CTrainApplyResult(data, ref nIndex);
            OnApplyCTrainResult(result);
        }

        private void onIAPGetAllProducts(byte[] data)
        {
            int nIndex = 1;
            // A 16-bit product count is read, then that many IAPProductInfo records are decoded in
            // sequence.
            int nCount = BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            List<IAPProductInfo> products = new List<IAPProductInfo>();
            for (int i = 0; i < nCount; ++i)
            {
                products.Add(new IAPProductInfo(data, ref nIndex));
            }
            OnIAPGetAllProducts(products);
        }

        private void onIAPPurchaseProduct(byte[] data)
        {
            int nIndex = 1;
            // The purchase status byte at offset 1 is cast to IAPPurchaseResultType.
            IAPPurchaseResultType result = (IAPPurchaseResultType)data[nIndex];
            ++nIndex;
            OnIAPPurchaseProduct(result);
        }

        private void onIAPCanMakePayments(byte[] data)
        {
            int nIndex = 1;
            // Only a byte value of exactly 1 counts as true; the gift check below uses the same
            // rule.
            bool ok = (data[nIndex] == 1);
            ++nIndex;
            OnIAPCanMakePayments(ok);
        }

        private void onHasGift(byte[] data)
        {
            int nIndex = 1;
            bool ok = (data[nIndex] == 1);
            ++nIndex;
            OnHasGift(ok);
        }

        /// <summary>
        /// Both lengths come before both strings. For example, with lengths 10 and 20 the product
        /// ID occupies 9-18 and the order serial 19-38, so the packet is 39 bytes long.
        /// </summary>
        private void onIAPGetOrderSerial(byte[] data)
        {
            int nIndex = 1;
            int nProductIDLen = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nOrderSerialLen = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            // A zero length decodes to the empty string, so neither field needs a guard here.
            string productID = Encoding.UTF8.GetString(data, nIndex, nProductIDLen);
            nIndex += nProductIDLen;
            string orderSeral = Encoding.UTF8.GetString(data, nIndex, nOrderSerialLen);
            nIndex += nOrderSerialLen;
            OnIAPGetOrderSerial(productID, orderSeral);
        }

        private void onGetGift(byte[] data)
        {
            int nIndex = 1;
            GetGiftResultType result = (GetGiftResultType)data[nIndex];
            ++nIndex;
            OnGetGift(result);
        }

        /// <summary>
        /// The header holds name length 1-4, description length 5-8 and level limit 9-12, so the
        /// strings start at 13. For example, a 6-byte name and a 0-byte description read the name
        /// from 13-18 and leave the description as the empty string.
        /// </summary>
        private void onGetGiftInfo(byte[] data)
        {
            int nIndex = 1;
            int nNameLen = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nDestriptionLen = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nLevelLimit = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            string name = string.Empty;
            // The guard leaves the index unmoved for a zero length; a negative length is treated
            // the same way, so it cannot reach GetString.
            if (nNameLen > 0)
            {
                name = Encoding.UTF8.GetString(data, nIndex, nNameLen);
                nIndex += nNameLen;
            }
            string description = string.Empty;
            if (nDestriptionLen > 0)
            {
                description = Encoding.UTF8.GetString(data, nIndex, nDestriptionLen);
                nIndex += nDestriptionLen;
            }
            OnGetGiftInfo(name, description, nLevelLimit);
        }

        private void onGetFamilyList(byte[] data)
        {
            int nIndex = 1;
            // FamilyList decodes the complete listing from offset 1.
            OnGetFamilyList(new FamilyList(data, ref nIndex));
        }

        private void onGetFamilyInfo(byte[] data)
        {
            int nIndex = 1;
            FamilyInfo info = new FamilyInfo(data, ref nIndex);
            OnGetFamilyInfo(info);
        }

        /// <summary>
        /// Begin index and max count describe the requested page and are forwarded unchanged. The
        /// third 32-bit value is how many FamilyMemberInfo records follow.
        /// </summary>
        private void onGetFamilyMemberList(byte[] data)
        {
            int nIndex = 1;
            int nBeginIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nMaxNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            List<FamilyMemberInfo> infoList = new List<FamilyMemberInfo>();
            for (int i = 0; i < nNum; ++i)
            {
                infoList.Add(new FamilyMemberInfo(data, ref nIndex));
            }
            OnGetFamilyMemberList(nBeginIndex, nMaxNum, infoList);
        }

        private void onGetFamilyConstructInfo(byte[] data)
        {
            int nIndex = 1;
            FamilyConstructInfo info = new FamilyConstructInfo(data, ref nIndex);
            OnGetFamilyConstructInfo(info);
        }

        private void onGetFamilyActivityList(byte[] data)
        {
            int nIndex = 1;
            int nBeginIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nMaxNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
        }

        private void onGetFamilyWarInfo(byte[] data)
        {
            int nIndex = 1;
        }

        /// <summary>
        /// Same paging header as the member list, followed by FamilyApplicationInfo records.
        /// </summary>
        private void onGetFamilyApplicationList(byte[] data)
        {
            int nIndex = 1;
            int nBeginIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nMaxNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nNum = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            List<FamilyApplicationInfo> infoList = new List<FamilyApplicationInfo>();
            for (int i = 0; i < nNum; ++i)
            {
                infoList.Add(new FamilyApplicationInfo(data, ref nIndex));
            }
            OnGetFamilyApplicationList(nBeginIndex, nMaxNum, infoList);
        }

        /// <summary>
        /// Every family operation reply from here to the invite reply shares one layout: a single
        /// FamilyOperationResult byte at offset 1. Only the event raised differs.
        /// </summary>
        private void onCreateFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnCreateFamily(result);
        }

        private void onApplyJoinFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnApplyJoinFamily(result);
        }

        private void onModifyFamilyAnnouncement(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnModifyFamilyAnnouncement(result);
        }

        private void onGetFamilyMoney(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnGetFamilyMoney(result);
        }

        private void onQuitFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnQuitFamily(result);
        }

        private void onDismissFamilyMember(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnDismissFamilyMember(result);
        }

        private void onChangeFamilyMaster(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnChangeFamilyMaster(result);
        }

        private void onDonateFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnDonateFamily(result);
        }

        private void onApprovalFamilyApplication(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnApprovalFamilyApplication(result);
        }

        private void onInviteJoinFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnInviteJoinFamily(result);
        }

        private void onReplyInviteJoinFamily(byte[] data)
        {
            int nIndex = 1;
            FamilyOperationResult result = (FamilyOperationResult)data[nIndex];
            ++nIndex;
            OnReplyInviteJoinFamily(result);
        }

        private void onFamilyNotice(byte[] data)
        {
            int nIndex = 1;
            // FamilyNotice decodes the pushed notice from offset 1.
            FamilyNotice notice = new FamilyNotice(data, ref nIndex);
            OnFamilyNotice(notice);
        }

        /// <summary>
        /// Like the destiny bag message, but without the bag index byte: an unsigned 16-bit count
        /// at 1-2, then the item records.
        /// </summary>
        private void onGetStoneBagData(byte[] data)
        {
            int nIndex = 1;
            List<Item> items = new List<Item>();
            ushort count = BitConverter.ToUInt16(data, nIndex);
            nIndex += GameDef.USHORT_SIZE;
            for (int i = 0; i < count; ++i)
            {
                items.Add(new Item(data, ref nIndex));
            }
            OnGetStoneBagData(items);
        }

        private void onGetEquipStoneInfo(byte[] data)
        {
            int nIndex = 1;
            EquipStoneInfo info = new EquipStoneInfo(data, ref nIndex);
            OnGetEquipStoneInfo(info);
        }

        /// <summary>
        /// Result byte first, target item index at 2-5, but the event takes the index first. The
        /// unequip reply below has the same layout and uses the same EquipStoneResult type.
        /// </summary>
        private void onEquipStone(byte[] data)
        {
            int nIndex = 1;
            EquipStoneResult result = (EquipStoneResult)data[nIndex];
            ++nIndex;
            int nTargetItemIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnEquipStone(nTargetItemIndex, result);
        }

        private void onUnequipStone(byte[] data)
        {
            int nIndex = 1;
            EquipStoneResult result = (EquipStoneResult)data[nIndex];
            ++nIndex;
            int nTargetItemIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnUnequipStone(nTargetItemIndex, result);
        }

        private void onGetStoneRecastingInfo(byte[] data)
        {
            int nIndex = 1;
            OnGetStoneRecastingInfo(new StoneRecastingInfo(data, ref nIndex));
        }

        /// <summary>
        /// Result byte, then three 32-bit values: item index, item type and item ID. The compose
        /// reply below has the identical layout.
        /// </summary>
        private void onRecastingStone(byte[] data)
        {
            int nIndex = 1;
            StoneRecastingResult result = (StoneRecastingResult)data[nIndex];
            ++nIndex;
            int nItemIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nItemType = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nItemID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnRecastingStone(result, nItemIndex, nItemType, nItemID);
        }

        private void onGetStoneComposeInfo(byte[] data)
        {
            int nIndex = 1;
            OnGetStoneComposeInfo(new StoneComposeInfo(data, ref nIndex));
        }

        private void onComposeStone(byte[] data)
        {
            int nIndex = 1;
            StoneComposeResult result = (StoneComposeResult)data[nIndex];
            ++nIndex;
            int nItemIndex = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nItemType = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            int nItemID = BitConverter.ToInt32(data, nIndex);
            nIndex += 4;
            OnComposeStone(result, nItemIndex, nItemType, nItemID);
        }

        private void onSellStone(byte[] data)
        {
            int nIndex = 1;
            // The sell reply raises its event with no arguments and does not read the payload.
            OnSellStone();
        }

        private void onShowFightResult(byte[] data)
        {
            int nIndex = 1;
            // ShowFightResult and DungeonRewardInfo each decode a single record from offset 1.
            OnShowFightResult(new ShowFightResult(data, ref nIndex));
        }

        private void onGetDungeonRewardInfo(byte[] data)
        {
            int nIndex = 1;
            OnGetDungeonRewardInfo(new DungeonRewardInfo(data, ref nIndex));
        }

        private void onBossFight(byte[] data)
        {
            int nIndex = 1;
            // Boss fights and sky temple fights below decode the same FightResult record. The
            // separate events are the only way subscribers tell them apart.
            FightResult result = new FightResult(data, ref nIndex);
            OnBossFight(result);
        }

        private void onNotifyAddItem(byte[] data)
        {
            int nIndex = 1;
            ItemAddInfo info = new ItemAddInfo(data, ref nIndex);
            OnNotifyAddItem(info);
        }

        private void onSkyTempleFight(byte[] data)
        {
            int nIndex = 1;
            FightResult result = new FightResult(data, ref nIndex);
            OnSkyTempleFight(result);
        }

        /// <summary>
        /// Layout: a 16-bit system count, then for each system a 16-bit list length and that many
        /// 16-bit type values. For example, 2, then 1 and one TopType, then 0, gives key 0 with a
        /// one-item list and key 1 with an empty list, 8 payload bytes in all.
        /// </summary>
        private void onGetTopSystemType(byte[] data)
        {
            int nIndex = 1;
            Dictionary<TopSystemType, List<TopType>> info = new Dictionary<TopSystemType, List<TopType>>();
            int nTypesNum = BitConverter.ToInt16(data, nIndex);
            nIndex += 2;
            for (int i = 0; i < nTypesNum; i++)
            {
                // The key comes from the loop position, so the server must send the systems in
                // ascending enum order with no gaps.
                TopSystemType nTopSystemType = (TopSystemType)i;
                int nNum = BitConverter.ToInt16(data, nIndex);
                nIndex += 2;
                List<TopType> topTypes = new List<TopType>();
                for (int j = 0; j < nNum; j++)
                {
                    // Each value is read as a signed 16-bit number, widened to int, then cast to
                    // TopType.
                    topTypes.Add((TopType)(int)BitConverter.ToInt16(data, nIndex));
                    nIndex += 2;
                }
                info[nTopSystemType] = topTypes;
            }
            OnGetTopSystemType(info);
        }

        private void onGetTopSystemData(byte[] data)
        {
            int nIndex = 1;
            TopSystemData resultData = new TopSystemData(data, ref nIndex);
            OnGetTopSystemData(resultData);
        }

        private void onOpenUI(byte[] data)
        {
            int nIndex = 1;
            OpenUIData uiInfo = new OpenUIData(data, ref nIndex);
            OnOpenUI(uiInfo);
        }

        private void onGetDungeonColdDown(byte[] data)
        {
            int nIndex = 1;
            OnGetDungeonColdDownData resultData= new OnGetDungeonColdDownData(data, ref nIndex);
            OnGetDungeonColdDown(resultData);
        }

		private void onTPGetDailyAward(string name, List<TextProtocolData> dataList)
		{
            // The text handlers index dataList directly. Element 0 is an integer flag and element
            // 1 the award index. The (int) casts unbox mValue, so both entries must have been
            // decoded as TPDT_Integer; a float or string entry throws InvalidCastException. The
            // login and game goal award handlers below follow the same shape.
            bool ok = (int)dataList[0].mValue == 1;
			int awardIndex = (int)dataList[1].mValue;
			OnTPGetDailyAward(ok, awardIndex);
		}

		private void onTPGetDailyAwardInfo(string name, List<TextProtocolData> dataList)
		{
            // Info-type text messages leave all parsing to a constructor that starts at element 0
            // and advances the shared list index by ref.
            int nIndex = 0;
			DailyAwardInfo info = new DailyAwardInfo(dataList, ref nIndex);
			OnTPGetDailyAwardInfo(info);
		}

		private void onTPGetDailyLoginAward(string name, List<TextProtocolData> dataList)
		{
            bool ok = (int)dataList[0].mValue == 1;
			int days = (int)dataList[1].mValue;
			OnTPGetDailyLoginAward(ok, days);
		}

		private void onTPGetDailyLoginAwardInfo(string name, List<TextProtocolData> dataList)
		{
            int nIndex = 0;
			DailyLoginAwardInfo info = new DailyLoginAwardInfo(dataList, ref nIndex);
			OnTPGetDailyLoginAwardInfo(info);
		}

		private void onTPGetGameGoalAward(string name, List<TextProtocolData> dataList)
		{
            bool ok = (int)dataList[0].mValue == 1;
			int goalID = (int)dataList[1].mValue;
			OnTPGetGameGoalAward(ok, goalID);
		}

		private void onTPGetGameGoalAwardInfo(string name, List<TextProtocolData> dataList)
		{
            int nIndex = 0;
			GameGoalAwardInfo info = new GameGoalAwardInfo(dataList, ref nIndex);
			OnTPGetGameGoalAwardInfo(info);
		}

		private void onTPGetServerInfo(string name, List<TextProtocolData> dataList)
		{
			int nIndex = 0;
			// Element 0 is the info type, decoded as an integer and cast to ServerInfoType. A
			// string parameter follows only when the list holds more than one entry; otherwise
			// param stays empty.
			ServerInfoType infoType = (ServerInfoType)(int)dataList[nIndex].mValue;
			++nIndex;
			string param = string.Empty;
			if (dataList.Count > 1)
			{
				// This cast requires the second entry to have been decoded as TPDT_String; an
				// entry of another type throws InvalidCastException.
				param = (string)dataList[nIndex].mValue;
				++nIndex;
			}
			OnTPGetServerInfo(infoType, param);
		}

		private void onTPGetFamilyWaterInfo(string name, List<TextProtocolData> dataList)
		{
			int nIndex = 0;
			// The four family water and learn handlers each wrap the whole list in a single record
			// constructor starting at element 0.
			OnTPGetFamilyWaterInfo(new FamilyWaterInfo(dataList, ref nIndex));
		}

		private void onTPFamilyWater(string name, List<TextProtocolData> dataList)
		{
			int nIndex = 0;
			OnTPFamilyWater(new FamilyWaterResult(dataList, ref nIndex));
		}

		private void onTPGetFamilyLearnInfo(string name, List<TextProtocolData> dataList)
		{
			int nIndex = 0;
			OnTPGetFamilyLearnInfo(new FamilyLearnInfo(dataList, ref nIndex));
		}

		private void onTPFamilyLearn(string name, List<TextProtocolData> dataList)
		{
			int nIndex = 0;
			OnTPFamilyLearn(new FamilyLearnResult(dataList, ref nIndex));
		}

		private void onTPActivityIdentifyID(string name, List<TextProtocolData> dataList)
		{
            int nIndex = 0;
			// A single integer entry is forwarded as the identify ID.
			OnTPActivityIdentifyID((int)dataList[nIndex++].mValue);
		}

        private void onTPLotteryShow(string name, List<TextProtocolData> dataList)
        {
            int nIndex = 0;
            // LotteryInfo consumes the list from element 0.
            OnTPLotteryShow(new LotteryInfo(dataList, ref nIndex));
        }

        private void onTPLotteryStart(string name, List<TextProtocolData> dataList)
        {
            int nIndex = 0;
            // Element 0 is the result code. A reward ID string follows only on LSR_Ok, so for any
            // other result the list may end after this element.
            LotteryStartResult result = (LotteryStartResult)(int)dataList[nIndex++].mValue;
            string rewardID = string.Empty;
            if (result == LotteryStartResult.LSR_Ok)
            {
                rewardID = (string)dataList[nIndex++].mValue;
            }
            OnTPLotteryStart(result, rewardID);
        }
        
        /// <summary>
        /// Layout after the opcode: a 16-bit length, a type byte, a 32-bit name length and the
        /// UTF-8 name, then entries each made of a type byte and a value. Floats and integers take
        /// 4 bytes each; strings take a 32-bit byte length plus that many bytes. For example, one
        /// integer entry after a 10-byte name ends the packet at 1 + 2 + 1 + 4 + 10 + 1 + 4 = 23
        /// bytes.
        /// </summary>
        private void onTextProtocol(byte[] data)
        {
            int nIndex = 1;
            int nLen = BitConverter.ToInt16(data, nIndex);
            nIndex += GameDef.SHORT_SIZE;
            TextProtocolDataType nType = (TextProtocolDataType)data[nIndex++];
            int nNameLen = BitConverter.ToInt32(data, nIndex);
            nIndex += GameDef.INT_SIZE;
            string name = Encoding.UTF8.GetString(data, nIndex, nNameLen);
            nIndex += nNameLen;
            List<TextProtocolData> dataList = new List<TextProtocolData>();
            // Entries are read until the end of the buffer, so the packet must end exactly after
            // its last entry; any trailing bytes would be decoded as more entries.
            while (nIndex < data.Length)
            {
                // Each entry carries its own type byte, so one message can mix floats, integers
                // and strings in any order; handlers rely on positions, not types.
                nType = (TextProtocolDataType)data[nIndex++];
                switch (nType)
                {
                    case TextProtocolDataType.TPDT_Float:
                        {
                            TextProtocolData info = new TextProtocolData();
                            info.mType = nType;
                            // The float is stored boxed in mValue. Handlers must unbox it as
                            // float, since casting that boxed value straight to int throws.
                            info.mValue = BitConverter.ToSingle(data, nIndex);
                            nIndex += GameDef.FLOAT_SIZE;
                            dataList.Add(info);
                        }
                        break;
                    case TextProtocolDataType.TPDT_Integer:
                        {
                            TextProtocolData info = new TextProtocolData();
                            info.mType = nType;
                            info.mValue = BitConverter.ToInt32(data, nIndex);
                            nIndex += GameDef.INT_SIZE;
                            dataList.Add(info);
                        }
                        break;
                    case TextProtocolDataType.TPDT_String:
                        {
                            TextProtocolData info = new TextProtocolData();
                            info.mType = nType;
                            // String entries carry their own 32-bit byte length; nNameLen is
                            // reused here to hold it once the message name has been decoded.
                            nNameLen = BitConverter.ToInt32(data, nIndex);
                            nIndex += GameDef.INT_SIZE;
                            info.mValue = Encoding.UTF8.GetString(data, nIndex, nNameLen);
                            nIndex += nNameLen;
                            dataList.Add(info);
                        }
                        break;
                }
            }
            // Names with no registered handler are written to Global.DebugLog along with the name
            // and then dropped; no event is raised for them.
            if (mTextProtocols.ContainsKey(name))
            {
                mTextProtocols[name](name, dataList);
            }
            else
            {
                Global.DebugLog("不明文本协议！[" + name + "]");
            }
        }
    }
}
