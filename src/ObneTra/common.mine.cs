using UnityEngine;
using System;

namespace ObneTra
{
    /// <summary>
    /// byDownloadState is a byte, so any state code passed here must fit in 0 to 255.
    /// </summary>
    public delegate void ProcessBarCallBack( string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState );
	public delegate void ProcessBoxCallBack( bool IsClickOk, bool isSelect );
	public delegate void ProcessFightCallBack( string msg, bool bIsFight );
    /// <summary>
    /// 帐号类型
    /// </summary>
    public enum AccountType
    {
        /// <summary>
        /// These numbers are not the same as IAPSystemType for the same store (AT_91 is 2, IAPST_91
        /// is 1). Never cast one enum to the other; map them explicitly.
        /// </summary>
        AT_Unknown = 0, // 未知
        AT_Internal = 1, // 内部
        AT_91 = 2, // 91
        AT_D = 3, // D多安卓
        AT_UCAndroid = 4, // UC安卓
        AT_UCIOS = 5, // UCios
        AT_LeYou = 6, // 乐游
        AT_LeYouAppStore = 7, // AppStore
        AT_Souqu = 8, // 搜狗
        AT_Kaixin = 9, // 快心
        AT_MoreFun = 10, // 多乐
        AT_MoreFunAppStore = 11, // 多乐AppStore
        AT_TBTIOS = 12, //腾邦天IOS
        AT_TBTAndroid = 13, // 腾邦天Android
        AT_PPIOS = 14,  //PP
        AT_PPAndroid = 15, //PP
        AT_AppStore = 16,
        AT_OppoAndroid = 17,//OPPO
        AT_MiAndroid = 18,//小米android
        AT_360Android = 19,//360
        AT_LenovoAndroid = 20,//联想
    }
    /// <summary>
    /// No explicit values are given, so members are numbered 0 to 5 in declaration order. Inserting
    /// a member in the middle shifts every code after it.
    /// </summary>
    public enum ActionNoticeType
    {
        //佛经被劫结束Quickly on hand the Buddhist sutras robbed over
        ANT_BUDDHISTSUTRA_OVER,
        //护送到达Escortor  arrive destination
        ANT_ESCORTOR_OVER,
        //佛经被劫拉Buddhist sutras rob
        ANT_BUDDHIST_ROBED,
        //护送被劫杀Escortor was robbed
        ANT_ESCORTOR_ROBED,
        //奇袭他人Rob other
        ANT_FIGHT_ROBED,
        //奇袭护送Escortor rob other
        ANT_ESCORTOR_FIGHT_ROBED,
    }
    /// <summary>
    /// 添加好友返回值
    /// </summary>
    public enum AddFriendResult
    {
        /// <summary>
        /// The default value 0 is APR_Unknown, so a result that was never filled in is not mistaken
        /// for success.
        /// </summary>
        APR_Unknown = 0,
        APR_Ok = 1, // 成功
        APR_Already = 2,
        APR_CantBeSelf = 3, // 不能添加自己为好友
        APR_NotExists = 4, // 角色不存在
        APR_MaxFriendNum = 5, // 已达上限
    }
    /// <summary>
    /// 背包的类型
    /// </summary>
    public enum BagType
    {
        /// <summary>
        /// The player's body is -1 so that it stays outside the 0-based range of real bag indexes.
        /// Note that a default BagType is 0, which is BT_Bag, not "unset".
        /// </summary>
        BT_Player = -1, // 玩家身上
        BT_Bag = 0, // 正常的“背包”
        BT_Store = 1, // “仓库”
        BT_Destiny = 2, // 运势背包
    }
    /// <summary>
    /// 首领活动信息结构体
    /// </summary>
    public struct BossActInfo
    {
        /// <summary>
        /// Begin and end times are split into hour and minute fields. Nothing here enforces ranges
        /// such as 0 to 23 or 0 to 59, or that the end comes after the beginning.
        /// </summary>
        public int nBeginHour;
        public int nBeginMin;
        public int nEndHour;
        public int nEndMin;

        public string szActName;
    }

    /// <summary>
    /// 护送佛经流程返回值
    /// </summary>
    public enum BuddhistSutraProtocol
    {
        /// <summary>
        /// Unknown is -1 and 0 is BSP_LevelLimit. A default or zeroed value therefore reads as a
        /// level-limit failure, not as unknown.
        /// </summary>
        BSP_Unknown = -1,
        BSP_LevelLimit = 0,     //经验不够 Experience shortage
        BSP_Ok = 1,//成功  success
        BSP_AlreadyStart = 2,//已经开始  already Strated
        BSP_BuddhistTimeOver = 3,//领取佛经时间到了  Blue sky temple access time is over
        BSP_RobTimeOver = 4,//护送佛经劫镖时间到了  Buddhist sutras rob time is over
        BSP_TargetRobOver = 5,//抢夺镖车时间到了亲  Rob success
        BSP_EscortorTimeOver = 6,//护送佛经到达时间到了亲 Buddhist sutras escort success
        BSP_EscortorOffline = 7,//护送的正在下线, Escortor target offline
        BSP_TargetOffline = 8,//拦截的正在下线, Rob target offline
        BSP_EscortorOk = 9,//会住镖车的信息, Rob guard success
        BSP_EscortorCancel = 10,//取消别保护成功, Cancel success
        BSP_HadEscortor = 11,//别人正在保护你的佛经 on escort of Buddhist sutras
        BSP_NotEnoughGoldMoney = 12,//非足量黄金币 Not Enough Gold Money
        BSP_EnvoyMax = 13,//护送上限 on escort of target
        BSP_EscortorBegin = 14,//护送开始护送未超过结束时间 The escort is started(Before the end of the escort)
        BSP_BuddhistOver = 15,//护送佛经未结束劫持结束时间 Blue sky temple receive time is over
        BSP_RobColdDown = 16,//阻击者仍在cdEscortter still colddown
        BSP_NotNeed = 17,//护送次数已经足够No need to escort
    }
    /// <summary>
    /// 客户端向服务器发送的消息
    /// 请注意不要随意改变枚举的顺序，请只在后面添加
    /// ProtocolManager　的　ProtocolList　是依据动态编译的，切记！
    /// (不要删除注释！)
    /// </summary>
    internal enum C2SProtocol
    {
        // 这些注释是为了分段
        /// <summary>
        /// 保持网络连接
        /// </summary>
        C2S_Ping = 0,
        /// <summary>
        /// 登陆
        /// </summary>
        C2S_Login,
        /// <summary>
        /// 请求进入游戏
        /// </summary>
        C2S_SelectRole,
        /// <summary>
        /// 请求退出游戏
        /// </summary>
        C2S_Logout,
        /// <summary>
        /// 请求创建角色
        /// </summary>
        C2S_Create,

        // --------------------< 账户信息相关 >
        /// <summary>
        /// 获取账户信息
        /// </summary>
        C2S_GetAccountInfo,
        /// <summary>
        /// 获取帐号详细信息
        /// </summary>
        C2S_GetAccountDetailInfo,
        /// <summary>
        /// 获取角色详细资讯
        /// </summary>
        C2S_GetRoleDetailInfo,

        // --------------------< 背包/物品相关 >
        /// <summary>
        /// 打开背包
        /// </summary>
        C2S_GetBagData,
        /// <summary>
        /// 移动物品
        /// </summary>
        C2S_MoveItem,
        /// <summary>
        /// 装备物品
        /// </summary>
        C2S_EquipItem,
        /// <summary>
        /// 卸载物品
        /// </summary>
        C2S_UnequipItem,
        /// <summary>
        /// 使用物品
        /// </summary>
        C2S_UseItem,
        /// <summary>
        /// 扔掉物品
        /// </summary>
        C2S_DropItem,
        /// <summary>
        /// 物品出售
        /// </summary>
        C2S_SellItem,
        /// <summary>
        /// 购买物品
        /// </summary>
        C2S_BuyItem,
        /// <summary>
        /// 强化物品
        /// </summary>
        C2S_StrengthenItem,
        /// <summary>
        /// 获取强化物品的信息
        /// </summary>
        C2S_GetStrengthenItemInfo,
        /// <summary>
        /// 请求用金币减少强化冷却时间
        /// </summary>
        C2S_GetStrengthenItemColddown,
        /// <summary>
        /// 合成物品
        /// </summary>
        C2S_CombineItem,
        /// <summary>
        /// 获取合成物品的信息
        /// </summary>
        C2S_GetCombineItemInfo,

        // --------------------< 技能/阵法相关 >
        /// <summary>
        /// 升级主动技能
        /// </summary>
        C2S_UpgradeSkill,
        /// <summary>
        /// 升级被动技能/内功
        /// </summary>
        C2S_UpgradePassiveSkill,
        /// <summary>
        /// 升级阵法
        /// </summary>
        C2S_UpgradeFormation,
        /// <summary>
        /// 请求获取阵法信息
        /// </summary>
        C2S_GetFormationInfo,
        /// <summary>
        /// 请求切换当前阵法
        /// </summary>
        C2S_SetCurFormation,
        /// <summary>
        /// 请求更换阵法中的英雄
        /// </summary>
        C2S_PlaceRoleInFormation,
        /// <summary>
        /// 请求获取被动技能信息
        /// </summary>
        C2S_GetPassiveSkillInfo,
        /// <summary>
        /// 请求获取技能信息
        /// </summary>
        C2S_GetSkillInfo,
        /// <summary>
        /// 请求技能升级冷却时间
        /// </summary>
        C2S_GetUpgradeSkillColddown,

        // --------------------< 场景/战斗相关 >
        /// <summary>
        /// 获取场景列表
        /// </summary>
        C2S_GetSceneList,
        /// <summary>
        /// 获取地图列表
        /// </summary>
        C2S_GetMapList,
        /// <summary>
        /// 获取副本列表
        /// </summary>
        C2S_GetDungeonList,
        /// <summary>
        /// 进入地图
        /// </summary>
        C2S_EnterMap,
        /// <summary>
        /// 地图寻路
        /// </summary>
        C2S_MoveTo,
        /// <summary>
        /// 获取当前地图的信息
        /// </summary>
        C2S_GetMapInfo,
        /// <summary>
        /// 进入副本
        /// </summary>
        C2S_EnterDungeon,
        /// <summary>
        /// 离开副本
        /// </summary>
        C2S_LeaveDungeon,
        /// <summary>
        /// 副本里的操作
        /// </summary>
        C2S_DoDungeonAction,

        // --------------------< 聊天相关 >
        /// <summary>
        /// 聊天
        /// </summary>
        C2S_Chat,

        // --------------------< NPC相关 >
        /// <summary>
        /// 请求获取npc菜单
        /// </summary>
        C2S_GetMenu,
        /// <summary>
        /// 客户端提交菜单选单
        /// </summary>
        C2S_ClickMenu,

        // --------------------< 任务相关 >
        /// <summary>
        /// 请求可接任务列表
        /// </summary>
        C2S_GetTaskList,
        /// <summary>
        /// 请求任务附加信息
        /// </summary>
        C2S_GetTaskExtraInfo,
        /// <summary>
        /// 请求放弃一个任务
        /// </summary>
        C2S_CancelTask,

        // --------------------< 商城相关 >
        /// <summary>
        /// 招募
        /// </summary>
        C2S_GetTavernInfo,
        /// <summary>
        /// 招募角色
        /// </summary>
        C2S_RecruitRole,
        /// <summary>
        /// 驱散
        /// </summary>
        C2S_DismissRole,
        /// <summary>
        /// 请求回购列表
        /// </summary>
        C2S_GetRepurchaseList,
        /// <summary>
        /// 请求回购物品
        /// </summary>
        C2S_RepurchaseItem,
        /// <summary>
        /// 请求打开商店
        /// </summary>
        C2S_OpenShop,

        // --------------------< 文字协议（用于活跃度） >
        /// <summary>
        /// 文字协议
        /// </summary>
        C2S_TextProtocol,

        // --------------------< 竞技场相关 >
        /// <summary>
        /// 请求竞技场的玩家列表
        /// </summary>
        C2S_GetArenaInfo,
        /// <summary>
        /// 向玩家发起竞技场挑战
        /// </summary>
        C2S_AttackArenaPlayer,

        // --------------------< 修炼相关 >
        /// <summary>
        /// 请求角色修炼信息
        /// </summary>
        C2S_GetTrainInfo,
        /// <summary>
        /// 请求单个角色修炼信息
        /// </summary>
        C2S_GetSingleTrainInfo,
        /// <summary>
        /// 角色修炼
        /// </summary>
        C2S_Train,

        // --------------------< 转生 >
        /// <summary>
        /// 进入重生系统
        /// </summary>
        C2S_Reincarnation,

        // --------------------< 元宝购买 >
        /// <summary>
        /// 元宝购买
        /// </summary>
        C2S_UseGoldMoney,
        /// <summary>
        /// 取得元宝购买最新信息
        /// </summary>
        C2S_GetUseGoldMoneyInfo,
        /// <summary>
        /// 扫荡副本
        /// </summary>
        C2S_RaidsDungeon,

        // --------------------< 命运相关 >
        /// <summary>
        /// 打开命运背包
        /// </summary>
        C2S_GetDestinyBagData,
        /// <summary>
        /// 装备命运
        /// </summary>
        C2S_EquipDestiny,
        /// <summary>
        /// 卸载命运
        /// </summary>
        C2S_UnequipDestiny,
        /// <summary>
        /// 请求命运信息
        /// </summary>
        C2S_GetRoleDestinyDetail,

        // --------------------< 好友相关 >
        /// <summary>
        /// 请求好友列表
        /// </summary>
        C2S_GetFriendList,
        /// <summary>
        /// 请求增加好友
        /// </summary>
        C2S_AddFriend,
        /// <summary>
        /// 删除好友
        /// </summary>
        C2S_RemoveFriend,

        // --------------------< 命运抽取界面相关 >
        /// <summary>
        /// 请求合成命运
        /// </summary>
        C2S_ComposeDestiny,
        /// <summary>
        /// 命运抽取界面
        /// </summary>
        C2S_GetComposeInfo,

        /// <summary>
        /// 请求销毁命运
        /// </summary>
        C2S_DestroyDestiny,

        // --------------------< 命运消耗界面 >
        /// <summary>
        /// 请求升级命运
        /// </summary>
        C2S_UpgradeDestiny,
        /// <summary>
        /// This member has no doc comment but still occupies a number. Removing it would shift
        /// every later protocol code by one.
        /// </summary>
        C2S_GetUpgradeDestinyInfo,

        /// <summary>
        /// 收取命运
        /// </summary>
        C2S_PickupDestiny,

        // --------------------< 庄园系统相关 >
        /// <summary>
        /// 获取自己和其他玩家的庄园信息
        /// </summary>
        C2S_GetManorInfo,
        /// <summary>
        /// 收获自己和其他玩家的庄园生产力
        /// </summary>
        C2S_PickupManorProductivity,
        /// <summary>
        /// 与npc　玩家交易生产力
        /// </summary>
        C2S_ManorTrade,
        /// <summary>
        /// 提升庄园基础
        /// </summary>
        C2S_UpgradeManor,
        /// <summary>
        /// 请求升级交易
        /// </summary>
        C2S_UpgradeManorTrading,
        /// <summary>
        /// 升级庄园品质
        /// </summary>
        C2S_UpgradeManorQuality,
        /// <summary>
        /// 背包整理
        /// </summary>
        C2S_SortBag,
        //--------------------英雄副本相关--------------------
        /// <summary>
        /// 获取英雄副本
        /// </summary>
        C2S_GetHeroDungeonList,

        //----------------合战相关
        C2S_GetPracticeInfo,	// 获取合战相关信息
        /// <summary>
        /// These members take consecutive implicit values right after C2S_GetPracticeInfo. Moving
        /// any one of them renumbers everything that follows.
        /// </summary>
        C2S_Practice,	// 合战
        C2S_CancelPractice,	// 取消合战
        //----------------单人合战相关
        C2S_GetCTrainInfo,
        /// <summary>
        /// Single-player variants of the block above. They are numbered implicitly like every other
        /// member.
        /// </summary>
        C2S_CTrain,
        C2S_ApplyCTrainResult,

        //----------------充值相关
        /// <summary>
        /// 取得所有的商品
        /// </summary>
        C2S_IAPGetAllProducts,
        /// <summary>
        /// 取得iap 系统的订单
        /// </summary>
        C2S_IAPPurchaseProduct,
        /// <summary>
        /// 获取充值订单号
        /// </summary>
        C2S_IAPGetOrderSerial,

        //----------------礼包相关
        /// <summary>
        /// 是否有礼包
        /// </summary>
        C2S_HasGift,
        /// <summary>
        /// 获取礼包
        /// </summary>
        C2S_GetGift,
        /// <summary>
        /// 获取礼包信息
        /// </summary>
        C2S_GetGiftInfo,

        //----------------公会相关
        /// <summary>
        /// 获取公会列表
        /// </summary>
        C2S_GetFamilyList,
        /// <summary>
        /// 获取公会信息
        /// </summary>
        C2S_GetFamilyInfo,
        /// <summary>
        /// 获取公会成员
        /// </summary>
        C2S_GetFamilyMemberList,
        /// <summary>
        /// 获取祈福信息
        /// </summary>
        C2S_GetFamilyConstructInfo,
        /// <summary>
        /// 获取公会活动信息
        /// </summary>
        C2S_GetFamilyActivityList,
        /// <summary>
        /// 获取公会战活动信息
        /// </summary>
        C2S_GetFamilyWarInfo,
        /// <summary>
        /// 获取入会申请的列表
        /// </summary>
        C2S_GetFamilyApplicationList,
        /// <summary>
        /// 创建公会
        /// </summary>
        C2S_CreateFamily,
        /// <summary>
        /// 申请加入公会
        /// </summary>
        C2S_ApplyJoinFamily,
        /// <summary>
        /// 修改公会公告
        /// </summary>
        C2S_ModifyFamilyAnnouncement,
        /// <summary>
        /// 把公会的钱转到玩家身上
        /// </summary>
        C2S_GetFamilyMoney,
        /// <summary>
        /// 退出公会
        /// </summary>
        C2S_QuitFamily,
        /// <summary>
        /// 驱逐一个玩家
        /// </summary>
        C2S_DismissFamilyMember,
        /// <summary>
        /// 转让会长
        /// </summary>
        C2S_ChangeFamilyMaster,
        /// <summary>
        /// 为公会捐钱
        /// </summary>
        C2S_DonateFamily,
        /// <summary>
        /// 同意或拒绝申请
        /// </summary>
        C2S_ApprovalFamilyApplication,
        /// <summary>
        /// 邀请入会
        /// </summary>
        C2S_InviteJoinFamily,
        /// <summary>
        /// 回复入会邀请
        /// </summary>
        C2S_ReplyInviteJoinFamily,
        //----------------宝石相关
        /// <summary>
        /// 请求宝石背包的数据
        /// </summary>
        C2S_GetStoneBagData,
        /// <summary>
        /// 请求宝石的详细信息
        /// </summary>
        C2S_GetEquipStoneInfo,
        /// <summary>
        /// 请求装备宝石
        /// </summary>
        C2S_EquipStone,
        /// <summary>
        /// 卸下宝石
        /// </summary>
        C2S_UnequipStone,
        /// <summary>
        /// 请求宝石的重铸信息
        /// </summary>
        C2S_GetStoneRecastingInfo,
        /// <summary>
        /// 请求重铸宝石
        /// </summary>
        C2S_RecastingStone,
        /// <summary>
        /// 请求宝石的炼化信息
        /// </summary>
        C2S_GetStoneComposeInfo,
        /// <summary>
        /// 请求炼化宝石
        /// </summary>
        C2S_ComposeStone,
        /// <summary>
        /// 获取固定奖励信息
        /// </summary>
        C2S_GetDungeonRewardInfo,
        /// <summary>
        /// 根据系统类型获取排行榜
        /// </summary>
        C2S_GetTopSystemType,
        /// <summary>
        /// 获取排行榜信息
        /// </summary>
        C2S_GetTopSystemData,
        /// <summary>
        /// 请求探险的冷却信息
        /// </summary>
        C2S_GetDungeonColddown,
        /// <summary>
        /// 请求出售宝石
        /// </summary>
        C2S_SellStone,
        /// <summary>
        /// Counts every message because the numbering starts at 0 with C2S_Ping and rises by one
        /// per member. It must stay last. New protocols go directly above it, which also raises the
        /// count by one.
        /// </summary>
        C2S_Count,		// 共有几种消息
    }
    /// <summary>
    /// 点击玩家头像后菜单上按钮的类型
    /// </summary>
    public enum CarteButtonType
    {
        /// <summary>
        /// Unknown is -1 and the real buttons are 0-based. MB_Count equals the number of real
        /// buttons, so it works as an array size or loop bound.
        /// </summary>
        CB_Unknown = -1,
        CB_Info = 0,
        CB_Friend = 1,
        CB_Chat = 2,
        MB_Count = 3,
    }
    /// <summary>
    /// The numbering differs from ChatChannelGC (private chat is 3 here and 1 there). Values must
    /// be translated by name, never cast between the two enums.
    /// </summary>
    public enum ChatChannel
    {
        /// <summary>
        /// A default ChatChannel is 0, which is CC_World, not CC_Unknown.
        /// </summary>
        CC_Unknown = -1,
        CC_World = 0, // "世界"
        CC_Activity = 1, // "组队/活动"
        CC_Family = 2, // "家族"
        CC_Private = 3, // "私聊"
        CC_Horse = 4, // "战马"
        CC_Feedback = 5, // "反馈"
        CC_HorseAdvanced = 6, // "战马_VIP功能"
        CC_GirlNotice = 7,//君主应该知道
    }
    /// <summary>
    /// 聊天频道(给游戏用的)
    /// </summary>
    public enum ChatChannelGC
    {
        /// <summary>
        /// A default value is 0, which is CCGC_World, not unknown.
        /// </summary>
        CCGC_Unknown = -1,
        CCGC_World = 0, // "世界"
        CCGC_Private = 1, // "私聊"
        CCGC_Tong = 2, // "帮会"
        CCGC_System = 3, // "系统"
        CCGC_Activity = 4, // "队伍/活动"
    }
    /// <summary>
    /// 从设备的角度区分平台
    /// </summary>
    public enum ClientDeviceType
    {
        /// <summary>
        /// Unknown is 0, so a device type that was never set reads as unknown.
        /// </summary>
        CDT_Unknown = 0,		// 未知
        CDT_IOS = 1,			// IOS
        CDT_Android = 2,		// 安著
        CDT_WebPlayer = 3,		// 网页版本
        CDT_Windows = 4,		// Windows单机
        CDT_MacOS = 5,			// MacOS单机
        CDT_Linux = 6,			// Linux单机
        CDT_Chrome = 7,
        CDT_Flash = 8,
        CDT_PS3 = 9,			// PS3
        CDT_XBOX360 = 10,		// XBOX360
    }
    /// <summary>
    /// 商品的价格类型
    /// </summary>
    public enum CommodityPriceType
    {
        /// <summary>
        /// CPT_Count equals the highest real value plus one (4 + 1 = 5), so an array indexed by
        /// price type needs 5 slots, with slot 0 left for Unknown.
        /// </summary>
        CPT_Unknown = 0,
        CPT_Money = 1,//银两
        CPT_GoldMoney = 2,//元宝
        CPT_Sophisticate = 3,//历练值
        CPT_Item = 4,//物品
        CPT_Count = 5,//类型总数
    }
    /// <summary>
    /// 每日活动类型
    /// </summary>
    public enum DailyActionType
    {
        /// <summary>
        /// The default value 0 is DAT_Normal, not unknown. The same name DAT_Unknown has the value
        /// 0 in DungeonActionType, so the two enums cannot be compared by number.
        /// </summary>
        DAT_Unknown = -1,
        DAT_Normal = 0,
        DAT_DefendBoss = 1,		// 防守boss
        DAT_HeroesFight = 2,		// 英雄之战
    }
    /// <summary>
    /// 命运合成的结果
    /// </summary>
    public enum DestinyComposeResult
    {
        /// <summary>
        /// The default value 0 is Unknown. Success is 1, so a zeroed result is never read as Ok.
        /// </summary>
        DCR_Unknown = 0,
        DCR_Ok = 1,
        DCR_NotEnougthMoney = 2,
    }
    /// <summary>
    /// 命运升级的结果
    /// </summary>
    public enum DestinyUpgradeResult
    {
        DUR_Unknown = 0,
        DUR_Ok = 1,
        DUR_NotEnougthDestinyFragment = 2,	//没有命运碎片
        DUR_LevelLimitation = 3,			//未达到等级要求
        DUR_NotEquiped = 4,					//命运没有装备
        DUR_MaxLevel = 5,					//已达到最大级别
    }
    /// <summary>
    /// 销毁命运选项
    /// </summary>
    public enum DestoryDestinyOption
    {
        /// <summary>
        /// Values 0 to 3 line up with PickupDestinyOption, and 4 exists only here. Option n for n
        /// from 1 to 4 picks quality n + 1, for example DDO_Blue = 2 picks quality 3.
        /// </summary>
        DDO_All = 0,//所有品质
        DDO_Green = 1,//品质2
        DDO_Blue = 2,//品质3
        DDO_Purple = 3,//品质4
        DDO_NoUsage = 4,//品质5
    }
    /// <summary>
    /// 销毁命运的结果
    /// </summary>
    public enum DestroyDestinyResult
    {
        DDR_Unknown = 0,
        DDR_Ok = 1,
        DDR_VipLevelLimitation = 2,			//VIP等级不够
    }
    /// <summary>
    /// 副本动作类型
    /// </summary>
    public enum DungeonActionType
    {
        /// <summary>
        /// DAT_Unknown here is 0, while the member of the same name in DailyActionType is -1. Refer
        /// to these by enum type, not by bare number.
        /// </summary>
        DAT_Unknown = 0,
        DAT_Animation = 1,//申请图片的界面
        DAT_Enemy = 2,//申请敌人跳转到战斗界面
        DAT_Reward = 3,//申请奖赏
        DAT_GetReward = 4,//申请打开奖品的界面
        DAT_Object = 5,//申请动画
        DAT_TalkNpc = 6,//申请剧情对话
    }
    /// <summary>
    /// 获取奖励的返回值
    /// </summary>
    public enum DungeonGetRewardResultType
    {
        DGRRT_Unknown = 0,
        DGRRT_Ok = 1,
        DGRRT_NotEnoughBagSpace = 2,
        DGRRT_MoneyLimited = 3,
        DGRRT_SophisticateLimited = 4,
        DGRRT_CreditLimited = 5,
    }
    /// <summary>
    /// 进入副本的返回值
    /// </summary>
    public enum EnterDungeonResult
    {
        /// <summary>
        /// Unknown is -1 and 0 means failure, so a zeroed result reads as EDR_Failed. The name
        /// EDR_Unknown is reused by EquipDestinyResult with the value 0.
        /// </summary>
        EDR_Unknown = -1,//空返回值
        EDR_Failed = 0,//进入副本失败
        EDR_OK = 1,//进入副本成功
        EDR_NoEnoughVitaliy = 2,//没有足够的体力进入副本
        EDR_NoPreDungeon = 3,//还未通关前置副本
        EDR_Passed = 4,//之前已经通关的副本
        EDR_NoPreTask = 5,//前置任务未完成
    }
    /// <summary>
    /// 装备命运运势结果
    /// </summary>
    public enum EquipDestinyResult
    {
        /// <summary>
        /// Shares the EDR_ prefix with EnterDungeonResult, but the numbering is different. EDR_Ok
        /// is 1 in both, while Unknown is 0 here and -1 there.
        /// </summary>
        EDR_Unknown = 0,
        EDR_Ok = 1,
        EDR_SameDestiny  = 2,				//不能重复装备相同类型的命运
        EDR_PositionError  = 3,				//位置错误
        EDR_Full  = 4,						//增幅位已满
    }
    /// <summary>
    /// 装备物品结果
    /// </summary>
    public enum EquipItemResult
    {
        EIR_Unknown = 0,
        EIR_Ok = 1,
        EIR_LevelLimitation = 2,
        EIR_JobLimitation = 3,
    }
    /// <summary>
    /// 装备宝石的结果
    /// </summary>
    public enum EquipStoneResult
    {
        /// <summary>
        /// Members after ESR_Ok take implicit values 2 to 7 in declaration order. Reordering them
        /// changes the codes the server sends.
        /// </summary>
        ESR_Unknown = 0,
        ESR_Ok = 1,
        ESR_MagicAttributeError,
        ESR_ItemTypeError,
        ESR_NotItemOwner,
        ESR_TargetNotEquiped,
        ESR_StoneNotInBag,
        ESR_SlotInvalid,
    }
    /// <summary>
    /// 装备位置
    /// </summary>
    internal enum EquipmentPosition
    {
        /// <summary>
        /// Positions 0 to 5 carry the same numbers as the first six ItemType values (weapon through
        /// statue). EP_Count, which is 6, is both the slot count and the boundary where ItemType
        /// moves on to non-equipment.
        /// </summary>
        EP_Unknown = -1,		// 未知
        EP_Weapon = 0,		// 兵器
        EP_Hull = 1,			// 战船
        EP_Keel = 2,			// 龙骨
        EP_SailPaddle = 3,	// 帆桨
        EP_Armor = 4,		// 护甲
        EP_Statue = 5,		// 雕像
        EP_Count = 6,		// 总类型数
    }
    /// <summary>
    /// 物品的孔类型
    /// </summary>
    public enum EquipmentSlotType
    {
        /// <summary>
        /// EST_Count is 11, one past the last real slot type (10), so it serves as an array size
        /// for the slot types.
        /// </summary>
        EST_Unknown = -1,
        EST_Life = 0,
        EST_AttackPsy = 1,
        EST_AttackMag = 2,
        EST_AttackSki = 3,
        EST_DefensePsy = 4,
        EST_DefenseMag = 5,
        EST_DefenseSki = 6,
        EST_Dodge = 7,
        EST_HitRate = 8,
        EST_Parry = 9,
        EST_StormRate = 10,
        EST_Count = 11,
    }
    /// <summary>
    /// 公会事件类型
    /// </summary>
    public enum FamilyEventType
    {
        /// <summary>
        /// Each value below tags one kind of guild event-log entry. The trailing comments describe
        /// when an entry is added.
        /// </summary>
        FET_Unknown = 0,
        FET_GotDestinyQuality3 = 1, // 获得 3 品质的命运时需要为玩家的事件日志插入一条信息
        FET_ArenaRankUpgrade = 2, // 玩家在竞技场排名升级的时候需求为玩家的事件日志插入一条记录
        FET_BossFightLucky = 3, // 玩家在奇袭 boss 成功后掉落红色装备需要添加时间信息
        FET_BossFightRank = 4, // 玩家在奇袭 boss 成功后排名前3的玩家需要添加到事件日志
        FET_PostUpgrade = 5, // 玩家职务提升的时候_FET_PostUpgrade
        FET_Donate = 6, // 玩家会贡献的时候需要添加对应事件信息
        FET_FamilyLevelUpgrade = 7, // 公会升级的时候
        FET_JoinFamily = 8, // 玩家进入公会的时候需要添加对应事件
        FET_QuitFamily = 9, // 玩家离开公会的时候需要添加对应事件
        FET_DismissFromFamily = 10, // 管理员将玩家从公会驱逐的时候需要添加对应事件
        FET_ModifyAnnouncement = 11, // 管理员修改公会信息的时候
        FET_ChangeMaster = 12, // 会长转让职位的时候
        FET_MemberTalk = 13, // 会员之间的对话，里面插入两个玩家的名称，并将两个玩家名称内容的超链接取消
    }
    /// <summary>
    /// 公会祈福的结果
    /// </summary>
    public enum FamilyLearnResultType
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        FLRT_Failed = 0,				//不知道什么原因，反正就是没有学到
        FLRT_Ok = 1,					//ok了～成功
        FLRT_Full = 2,					//堂口人满
        FLRT_UnknownPosition = 3,		//那个，招聘的堂口是未知的
        FLRT_HasMember = 4,				//已经有人了
        FLRT_NoEnoughGoldMoney = 5,		//金币不够
        FLRT_NoAward = 6,				//没有这个公会奖励～
        FLRT_GotAward = 7,				//你已经领过了～
        FLRT_Already = 8,				//你已经在上香了，一会再来～
    }
    /// <summary>
    /// 工会成员的职位
    /// </summary>
    public enum FamilyMemberPost
    {
        /// <summary>
        /// A higher value means a higher post (Master 4 down to Normal 1), so posts can be ranked
        /// with numeric comparisons. There is no 0 member, so a default FamilyMemberPost holds no
        /// named post.
        /// </summary>
        FMP_Master = 4,
        FMP_Elder = 3,
        FMP_SubElder = 2,
        FMP_Normal = 1,
    }
    /// <summary>
    /// 公会处理结果类型
    /// </summary>
    public enum FamilyNoticeType
    {
        FNT_Unknown = 0,
        FNT_JoinFamily = 1,
        FNT_QuitFamily = 2,
        FNT_DismissFamilyMember = 3,
        FNT_ChangeFamilyMaster = 4,
        FNT_ApprovalFamilyApplication = 5,		// 申请／灵试结果
        FNT_InviteJoinFamily = 6,				// 邀请
    }
    /// <summary>
    /// 公会处理的结果值
    /// </summary>
    public enum FamilyOperationResult
    {
        /// <summary>
        /// Values up to 22 are fixed by explicit numbers. New codes should take the next unused
        /// number rather than reuse one.
        /// </summary>
        FOR_Unknown = 0,
        FOR_Ok = 1,
        FOR_HasFamily = 2,
        FOR_LevelLimitation = 3,
        FOR_NoMember = 4,
        FOR_ApplicationAlreadyExists = 5,
        FOR_MaxFamilyMemberNum = 6,
        FOR_MaxApplicationNum = 7,
        FOR_MaxFamilyNameLength = 8,
        FOR_NoEnoughMoney = 9,
        FOR_NoEnoughGoldMoney = 10,
        FOR_NoFamily = 11,
        FOR_PermissionLimitation = 12,
        FOR_FamilyNotExists = 13,
        FOR_FamilyNameInvalid = 14,
        FOR_AnnouncementInvalid = 15,
        FOR_CannotDismissSelf = 16,
        FOR_CannotDismissMaster = 17,
        FOR_MasterCannotQuit = 18,
        FOR_HasGotFamilyMoney = 19,
        FOR_TargetNotExists = 20,
        FOR_InviteAlreadyExists = 21,
        FOR_FamilyNameExists = 22,
    }
    /// <summary>
    /// 公会职位权限
    /// </summary>
    public enum FamilyPermissions
    {
        /// <summary>
        /// Each permission is a single bit, so a post's rights combine with bitwise OR and are
        /// tested with AND. For example, FP_DismissFamilyMember | FP_SetAnnouncement = 0x02 | 0x04
        /// = 0x06. Without a Flags attribute, ToString on a combined value prints the number (6),
        /// not the names.
        /// </summary>
        FP_DismissFamily = 0x00000001,
        FP_DismissFamilyMember = 0x00000002,
        FP_SetAnnouncement = 0x00000004,
        FP_ApprovalRequest = 0x00000008,
        FP_Invite = 0x00000010,
        FP_TransferMaster = 0x00000020,
        FP_Donate = 0x00000040,
        FP_Quit = 0x00000080,
    }
    /// <summary>
    /// 一日三拜的祈福结果
    /// </summary>
    public enum FamilyWaterResultType
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        FWRT_Failed = 0,			//不知道什么原因，反正就是没有学到
        FWRT_Ok = 1,				//ok了～成功
        FWRT_Already = 2,			//你已经上过香了
        FWRT_NotEnoughGoldMoney = 3,//金币不够
    }
    /// <summary>
    /// 练习军容的返回值
    /// </summary>
    public enum FormationUpgradeResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        FUR_Failed = 0,
        FUR_Ok = 1,
        FUR_NotEnoughSophisticate = 2,
        FUR_NotOwner = 3,
        FUR_LevelLimitation = 4,
        FUR_Cannot = 5,
    }
    /// <summary>
    /// 目标系统的奖励状态
    /// </summary>
    public enum GameGoalAwardStatus
    {
        /// <summary>
        /// Moves from NotFinished (1) to Finished (2) to Got (3) as a goal is completed and then
        /// claimed. 0 marks an unset status.
        /// </summary>
        GGAS_Unknown = 0,
        GGAS_NotFinished = 1,
        GGAS_Finished = 2,
        GGAS_Got = 3,
    }
    /// <summary>
    /// 目标系统的奖励类型
    /// </summary>
    public enum GameGoalAwardType
    {
        GGAT_Unknown = 0,
        GGAT_Money = 1,
        GGAT_GoldMoney = 2,
        GGAT_Sophisticate = 3,
        GGAT_Credit = 4,
        GGAT_Experience = 5,
        GGAT_Vitality = 6,
        GGAT_Item = 7,
    }
    /// <summary>
    /// 目标系统的目标类型
    /// </summary>
    public enum GameGoalType
    {
        GGT_Unknown = 0,
        GGT_LevelUp = 1,
        GGT_RecruitRole = 2,
        GGT_BuyItem = 3,
        GGT_StrengthenItem = 4,
        GGT_UpgradeSkill = 5,
        GGT_KillEnemy = 6,
        GGT_UpgradeMainSkill = 7,
        GGT_CTrain = 8,
        GGT_Dungeon = 9,
        GGT_HeroDungeon = 10,
        GGT_CombineItem = 11,
        GGT_ComposeDestiny = 12,
        GGT_UpgradeMainSkillStep = 13,
        GGT_Arena = 14,
    }
    /// <summary>
    /// 领取礼包的返回值
    /// </summary>
    public enum GetGiftResultType
    {
        GGRT_Unknown = 0,
        GGRT_Ok = 1,
        GGRT_NotEnoughSpace = 2,
        GGRT_NoGift = 3,
        GGRT_InvalidID = 4,
    }
    /// <summary>
    /// 作坊的类型
    /// </summary>
    public enum HotType
    {
        /// <summary>
        /// These values are identical to ManorType, member for member. HT_Count, which is 3, is the
        /// number of real workshop types.
        /// </summary>
        HT_Unknown = -1,
        HT_Iron = 0, // 铁匠铺
        HT_Wood = 1, // 木匠铺
        HT_Material = 2, // 百货铺
        HT_Count = 3, // 总共几个
    }
    /// <summary>
    /// IAP调用的返回值
    /// </summary>
    public enum IAPPurchaseResultType
    {
        /// <summary>
        /// IAPPRT_Processing means the order is already being handled, so it is not a failure. Only
        /// IAPPRT_Ok lets the purchase flow continue.
        /// </summary>
        IAPPRT_Unknown = 0,
        IAPPRT_Ok = 1,				//OK，IAP可以继续后续处理了
        IAPPRT_DatabaseFailed = 2,	//数据库操作失败
        IAPPRT_NotPurchased = 3,	//商品没有购买的记录
        IAPPRT_AlreadyPurchased = 4,//已经购买过了
        IAPPRT_Processing = 5,		//已经在处理了，手机系统的延迟啥的，先忽略调吧
    }
    /// <summary>
    /// 支持的IAP支付系统
    /// </summary>
    public enum IAPSystemType
    {
        /// <summary>
        /// These numbers differ from AccountType for the same store. Convert by name, never by
        /// cast.
        /// </summary>
        IAPST_Unknown = 0,
        IAPST_91 = 1,				//91
        IAPST_AppStore = 2,			//AppStore
        IAPST_DAndroid = 3,			//D多安卓
        IAPST_DIOS = 4,				//D多IOS
        IAPST_UCAndroid = 5,		//UC安卓
        IAPST_UCIOS = 6,			//UCIOS
        IAPST_LeYou = 7,			//乐游
        IAPST_Souqu = 8,			//搜狗
        IAPST_TBTIOS = 9,			//腾邦天IOS
        IAPST_TBTAndroid = 10,		//腾邦天Android
        IAPST_PPIOS = 11,			//PPIOS
        IAPST_PPAndroid = 12,		//PPAndroid
        IAPST_OppoAndroid = 13,		//OPPO
        IAPST_MiAndroid = 14,		//小米android
        IAPST_360Android = 15,		//360
        IAPST_LenovoAndroid = 16,	//联想

    }
    /// <summary>
    /// 合成物品的方式
    /// 不同名称，　玩家明确的合成方式不同，走的代码分支是不同的
    /// </summary>
    public enum ItemCombineOption
    {
        /// <summary>
        /// Each option runs a separate combine branch. Only ICO_Normal leaves gold untouched; the
        /// other two spend gold.
        /// </summary>
        ICO_Unknown = 0,		// 未知
        ICO_Normal = 1,			// 普通方式，金币不会自动扣除
        ICO_UseGold = 2,		// 用黄金币买
        ICO_AllUseGold = 3,		// 全用黄金币买
    }
    /// <summary>
    /// 合成物品的返回值
    /// </summary>
    public enum ItemCombineResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        ICR_Failed = 0,
        ICR_Ok = 1,							//整合成功
        ICR_Invalid = 2,					//目标物品不存在
        ICR_MainItemInvalid = 3,			//没有主道具
        ICR_NotEnougthGoldMoney = 4,		//金币不够
        ICR_NotEnougthMaterial = 5,			//没有足够的材料
        ICR_VipLevelLimitation = 6,			//Vip等级不足
    }
    /// <summary>
    /// 物品元素类型
    /// </summary>
    public enum ItemElementType
    {
        /// <summary>
        /// There is no 0 member, and Unknown is -1, so a default ItemElementType is neither unknown
        /// nor a real element. IET_Count is 6, one past IET_Earth, because the elements start at 1.
        /// There are only five elements.
        /// </summary>
        IET_Unknown = -1,
        IET_Gold = 1,
        IET_Wood = 2,
        IET_Water = 3,
        IET_Fire = 4,
        IET_Earth = 5,
        IET_Count = 6,
    }
    /// <summary>
    /// 强化物品的结果
    /// </summary>
    public enum ItemStrengthenResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        ISR_Failed = 0,
        ISR_Ok = 1,					//成功，开始冷却了
        ISR_DoubleLevel = 2,		//已经强化过了
        ISR_NoFee = 3,				//没有足够的费用
        ISR_NoColddown = 4,			//还在冷却中
        ISR_NotEnoughMoney = 5,		//没有足够的银两
        ISR_NotEnoughTime = 6,		//没有足够的冷却黄金币
        ISR_NotOwner = 7,			//军队的物品不能被强化
        ISR_LevelLimitation = 8,	//等级限制
        ISR_Cannot = 9,				//该物品不能强化否
        ISR_VipLevelLimitation = 10,//Vip等级不足
    }
    /// <summary>
    /// 物品类型
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Values 0 to 5 are the equipment types and match EquipmentPosition one to one. Values
        /// from 6 upward are not equipment. IT_Count, which is 16, is one past the last type.
        /// </summary>
        IT_Weapon = 0,					//兵器
        IT_Hull = 1,					//战船
        IT_Keel = 2,					//龙骨
        IT_SailPaddle = 3,				//帆棹
        IT_Armor = 4,					//护甲
        IT_Statue = 5,					//雕像
        IT_Consumable = 6,				//消耗品
        IT_Destiny = 7,					//运势
        IT_CommandImmortality = 8,		//统帅不朽
        IT_BloodImmortality = 9,		//热血不朽
        IT_WiseImmortality = 10,		//智慧不朽
        IT_Combine = 11,				//合成物品
        IT_Material = 12,				//材料
        IT_Gift = 13,					//礼包
        IT_Stone = 14,					//宝石
        IT_Lottery = 15,				//抽奖卡
        IT_Count = 16,
    }
    /// <summary>
    /// 抽奖获取的奖励类型
    /// </summary>
    public enum LotteryRewardType
    {
        /// <summary>
        /// The numbering skips 6 and 7, so the values cannot be used as a dense array index. A
        /// table of size 10 indexed by value would leave two holes.
        /// </summary>
        LRT_Item = 0,
        LRT_Money = 1,
        LRT_GoldMoney = 2,
        LRT_Sophisticate = 3,
        LRT_Vitality = 4,
        LRT_Credit = 5,
        LRT_Experience = 8,
        LRT_Role = 9,
    }
    /// <summary>
    /// 扭蛋抽取的结果
    /// </summary>
    public enum LotteryStartResult
    {
        /// <summary>
        /// The default value 0 is Unknown, so a result that was never filled in is not mistaken for
        /// success.
        /// </summary>
        LSR_Unknown = 0,			//unkown for you
        LSR_Ok = 1,					//ok
        LSR_NotOwner = 2,			//不是你的扭蛋
        LSR_NotExists = 3,			//没有这个抽奖
        LSR_NotEnoughBagSpace = 4,	//背包空间不足
        LSR_NotEnoughStoneSpace = 5,//宝石背包空间不足
    }
    /// <summary>
    /// 角色的各种属性
    /// </summary>
    public enum MagicAttribute
    {
        /// <summary>
        /// Base attributes are 0 to 21. Each flat bonus MA_AddX is MA_X + 22. For example,
        /// MA_MaxLife is 0 and MA_AddMaxLife is 22, and MA_KillRate is 21 and MA_AddKillRate is 43.
        /// </summary>
        MA_Unknown = -1,
        MA_MaxLife = 0,
        MA_InitMorale = 1,
        MA_Command = 2,
        MA_Blood = 3,
        MA_Wise = 4,

        MA_AttackPsy = 5,
        MA_AttackSki = 6,
        MA_AttackMag = 7,

        MA_DefensePsy = 8,
        MA_DefenseSki = 9,
        MA_DefenseMag = 10,

        MA_Critical = 11,
        MA_CriticalEffect = 12,
        MA_Dodge = 13,
        MA_Parry = 14,
        MA_Durable = 15,

        MA_DamageUp = 16,
        MA_RobustRate = 17,
        MA_StormRate = 18,
        MA_HitRate = 19,
        MA_AntiDefenseRate = 20,
        MA_KillRate = 21,

        MA_AddMaxLife = 22,
        MA_AddInitMorale = 23,
        MA_AddCommand = 24,
        MA_AddBlood = 25,
        MA_AddWise = 26,
        MA_AddAttackPsy = 27,
        MA_AddAttackSki = 28,
        MA_AddAttackMag = 29,
        MA_AddDefensePsy = 30,
        MA_AddDefenseSki = 31,
        MA_AddDefenseMag = 32,

        MA_AddCritical = 33,
        MA_AddCriticalEffect = 34,
        MA_AddDodge = 35,
        MA_AddParry = 36,
        MA_AddDurable = 37,

        MA_AddDamageUp = 38,
        MA_AddRobustRate = 39,
        MA_AddStormRate = 40,
        MA_AddHitRate = 41,
        MA_AddAntiDefenseRate = 42,
        MA_AddKillRate = 43,

        /// <summary>
        /// Percentage bonuses exist only for these eight attributes, so there is no fixed offset
        /// from base to Per. MA_Count, which is 52, is one past the last value and sizes a full
        /// attribute array.
        /// </summary>
        MA_AddMaxLifePer = 44,
        MA_AddInitMoralePer = 45,
        MA_AddAttackPsyPer = 46,
        MA_AddAttackSkiPer = 47,
        MA_AddAttackMagPer = 48,
        MA_AddDefensePsyPer = 49,
        MA_AddDefenseSkiPer = 50,
        MA_AddDefenseMagPer = 51,
        MA_Count = 52,
    }
    /// <summary>
    /// 庄园产品的品质
    /// </summary>
    public enum ManorQuality
    {
        /// <summary>
        /// MQ_Count, which is 5, is the number of quality tiers. A higher value means a higher
        /// tier.
        /// </summary>
        MQ_White = 0, // 白色
        MQ_Green = 1,
        MQ_Blue = 2,
        MQ_Purple = 3,
        MQ_Orange = 4,
        MQ_Count = 5,
    }
    /// <summary>
    /// 庄园品质升级结果
    /// </summary>
    public enum ManorQualityUpgradeResult
    {
        MQUR_Unknown = 0,
        MQUR_Ok = 1,
        MQUR_NotOwner = 2,
        MQUR_NotEnoughGoldMoney = 3,
        MQUR_MaxQuality = 4,
        MQUR_CannotProduce = 5,
    }
    /// <summary>
    /// 交易对象的类型
    /// </summary>
    public enum ManorTradingNpcType
    {
        /// <summary>
        /// The player is 0, so a default ManorTradingNpcType means trading with a player.
        /// </summary>
        MTNT_Player = 0, // 玩家
        MTNT_Normal = 1, // 个城
        MTNT_Vip = 2, // 巨富
    }
    /// <summary>
    /// 交易产生的结果
    /// </summary>
    public enum ManorTradingResult
    {
        /// <summary>
        /// The default value 0 is Unknown, so a result that was never filled in is not mistaken for
        /// success.
        /// </summary>
        MTR_Unknown = 0,
        MTR_Ok = 1, // 交易成功
        MTR_StillColddown = 2, // 交易CD中，不一定指当前交易，可能也是指下一次交易
        MTR_ProductivityLimitation = 3, // 生产量超过每日上限
        MTR_ProductivityNotEnough = 4,
        MTR_NotFriend = 5, // 好友才能交易
        MTR_NotOnline = 6, // 只能和在线好友交易
        MTR_NotEnoughTradePoint = 7, // 交易点不足
        MTR_NotEnoughGoldMoney = 8, // 黄金币不足
        MTR_ServerIsNotHot = 9, // 服务器当前时间不在火爆时间段，不能和玩家交易
    }
    /// <summary>
    /// 升级交易CD所采用的方式
    /// </summary>
    public enum ManorTradingUpgradeOption
    {
        MTUO_Unknown = 0,
        MTUO_Normal = 1, // 普通方式，使用银两
        MTUO_UseGoldMoney = 2, // 使用元宝
    }
    /// <summary>
    /// 升级交易CD的结果
    /// </summary>
    public enum ManorTradingUpgradeResult
    {
        MTUR_Unknown = 0,
        MTUR_Ok = 1,					//OK了啦
        MTUR_NotEnoughMoney = 2,		//没钱
        MTUR_NotEnoughGoldMoney = 3,	//没有足够的元宝
        MTUR_StillColddown = 4,			//这个升级还在冷却中
        MTUR_MaxLevel = 5,				//已传已经升到最高级了
    }
    /// <summary>
    /// 庄园的类型
    /// </summary>
    public enum ManorType
    {
        /// <summary>
        /// Kept numerically identical to HotType. Changing one without the other breaks any code
        /// that converts between them by value.
        /// </summary>
        MT_Unknown = -1,
        MT_Iron = 0, // 铁匠铺
        MT_Wood = 1, // 木匠铺
        MT_Material = 2, // 百货铺
        MT_Count = 3, // 总共几个
    }
    /// <summary>
    /// 升级庄园所采用的方式
    /// </summary>
    public enum ManorUpgradeOption
    {
        MUO_Unknown = 0,
        MUO_Normal = 1, // 普通方式，使用银两
        MUO_UseGoldMoney = 2, // 使用元宝
    }
    /// <summary>
    /// 升级庄园的结果
    /// </summary>
    public enum ManorUpgradeResult
    {
        MUR_Unknown = 0,
        MUR_Ok = 1,					//OK了啦
        MUR_NotEnoughMoney = 2,		//没钱
        MUR_NotEnoughGoldMoney = 3,	//没有足够的元宝
        MUR_StillColddown = 4,		//这个升级还在冷却中
        MUR_MaxLevel = 5,			//已传已经升到最高级了
        MUR_VipLevelLimitation = 6, //VIP等级不足
    }
    /// <summary>
    /// 消息框类型的枚举
    /// </summary>
    public enum MessageBoxType
    {
        /// <summary>
        /// The "WithSel" types show a "don't show again" choice and the "WithoutSel" types do not.
        /// MB_Count, which is 4, is the number of real types.
        /// </summary>
        MB_Unknown = -1,
        MB_OkWithSel = 0, // 弹出后，点确认后会进入“还要再显示”的逻辑
        MB_OkWithoutSel = 1, // 普通消息框，没有下次不显示的需求
        MB_BothWithSel = 2, // 弹出后，点确认(或取消)后会进入“还要再显示”的逻辑
        MB_BothWithoutSel = 3, // 消息框，没有下次不显示的需求
        MB_Count = 4, // 类型总数
    }
    /// <summary>
    /// 修改属性的Type
    /// </summary>
    public enum ModifiedAttributeType
    {
        /// <summary>
        /// Identifies which player attribute a modify message updates. 0 is unset. The server sends
        /// these as numbers, so the existing values must not change.
        /// </summary>
        MAT_Unknown = 0,
        MAT_Money = 1,//银两
        MAT_GoldMoney = 2,//元宝
        MAT_Sophisticate = 3,//历练值
        MAT_Vitality = 4,//体力
        MAT_Credit = 5,//神魂点券
        MAT_DestinyFragments = 6,//命运碎片
        MAT_SoulNum = 7,//神魂
        MAT_MainRoleExperience = 8,//主角经验
        MAT_MainRoleLevel = 9,//主角等级
        MAT_ArenaRank = 10,//竞技场排名
        MAT_ArenaWinNum = 11,//副本打胜利次数
        MAT_ArenaPoint = 12,//竞技币
        MAT_ArenaMaxRank = 13,//竞技场的最高排名
        MAT_GuideStep = 14,//新手引导的步骤
        MAT_BattlePoint = 15,//战斗力
        MAT_BuyVitalityNum = 16,//购买体力次数
        MAT_BuyMoneyNum = 17,//购买银两的次数
        MAT_BuyPracticeNum = 18,//购买合战的次数
        MAT_BagIsMax = 19, //是否代表背包数
        MAT_BuyUpgradeDestinyStepNum = 20, //运势购买次数
        MAT_BuyResetHeroDungeonNum = 21,//英雄副本重置次数
        MAT_VipLevel = 22,//vip等级
        MAT_GoldMoneyPurchased = 23,//充值的金币数
        MAT_BuyArenaPointNum = 24,//竞技场积分
        MAT_BuySkyTempleNum = 25,//天空庙宇次数
        MAT_GoldMoneyNeedPurchased = 26,//vip充值金币
        MAT_BuyManorSpeedUpNum = 27,//庄园加速次数
        MAT_TempVip = 28,
    }
    /// <summary>
    /// 移动人像出到宿舍的结果
    /// </summary>
    public enum MoveRoleOutResultType
    {
        MRORT_Unknown = 0,
        MRORT_Ok = 1,
        MRORT_HasEquipment = 2,
        MRORT_HasDestiny = 3,
        MRORT_IsMainRole = 4,
    }
    /// <summary>
    /// 游戏中的音乐类型
    /// </summary>
    public enum MusicType
    {
        /// <summary>
        /// Uses 0-based values with no unknown member, so a default MusicType is the city music.
        /// </summary>
        MusicType_City = 0,
        MusicType_Dungeon = 1,
        MusicType_Battle = 2,
    }
    /// <summary>
    /// 游戏中超连接的类型
    /// </summary>
    public enum NGUILinkType
    {
        NGUI_Unknow = 0,
        NGUI_Default = 1,
        NGUI_Npc = 2,
        NGUI_Dungeon = 3,
        NGUI_Item = 4,
    }

    /// <summary>
    /// No explicit values are given, so none is 0 and also the default state.
    /// </summary>
    public enum NetPingState
    {
        none,
        ping,
        over,
    }

    /// <summary>
    /// npc标记的优先级
    /// </summary>
    public enum NpcMarkPriority
    {
        /// <summary>
        /// A higher value means a higher priority, so the mark to show is the one with the largest
        /// value.
        /// </summary>
        NMP_Unknown = 0,
        NMP_GrayMark0 = 1,
        NMP_GrayMark1 = 2,
        NMP_YellowMark0 = 3,
        NMP_YellowMark1 = 4,
    }
    /// <summary>
    /// 关卡物件信息
    /// </summary>
    public struct ObjectInfo
    {
        /// <summary>
        /// In a default ObjectInfo, rotation is Unity's all-zero quaternion rather than the
        /// identity, and scale is zero. Set both before the struct is used to place an object.
        /// </summary>
        public string objName;
        public string resourcePath;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }
    /// <summary>
    /// 被动技能升级的结果
    /// </summary>
    public enum PassiveSkillUpgradeResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        PSUR_Failed = 0,
        PSUR_Ok = 1,
        PSUR_NotEnoughSophisticate = 2,
        PSUR_NotOwner = 3,
        PSUR_LevelLimitation = 4,
        PSUR_Cannot = 5,
        PSUR_StillColddown = 6,
    }
    /// <summary>
    /// 收获命运的类型
    /// </summary>
    public enum PickupDestinyOption
    {
        /// <summary>
        /// Shares values 0 to 3 with DestoryDestinyOption. Option n for n from 1 to 3 picks quality
        /// n + 1.
        /// </summary>
        PDO_All = 0,//所有品质
        PDO_Green = 1,//品质2
        PDO_Blue = 2,//品质3
        PDO_Purple = 3,//品质4
    }
    /// <summary>
    /// 收获他人庄园生产力的结果
    /// </summary>
    public enum PickupManorProductivityResult
    {
        PMPR_Unknown = 0,
        PMPR_Ok = 1,						// 收获成功
        PMPR_ProductivityNotFull = 2,		// 生产力没有达到能收获的生产力
        PMPR_DepotFull = 3,					// 我的生产力已经满了
        PMPR_NotFriend = 4,					// 不是好友？
        PMPR_NotOnline = 5,					// 不在线
        PMPR_LowProductivity = 6,			// 没有足够的生产力
        PMPR_NoHelpNum = 7,					// 他人已经没有帮助次数了
    }
    /// <summary>
    /// 修炼的结果
    /// </summary>
    public enum PracticeResult
    {
        PR_Unknown = 0,
        PR_Ok = 1,
        PR_InDungeon = 2,
    }
    /// <summary>
    /// 私聊的类型
    /// </summary>
    public enum PrivateChatType
    {
        /// <summary>
        /// Unknown is -1, so a default PrivateChatType is 0, PCT_OtherToSelf.
        /// </summary>
        PCT_Unknown = -1,

        PCT_OtherToSelf = 0,	// 别人对我说
        PCT_SelfToOther = 1,	// 我对别人说
        PCT_OtherOffline = 2,	// 此人已经下线
    }
    /// <summary>
    /// 扫荡返回的结果
    /// </summary>
    public enum RaidsDungeonResult
    {
        /// <summary>
        /// RDR_Finished, which is 2, is a normal end of a raid, not an error. The failure codes
        /// start at 3.
        /// </summary>
        RDR_Unknown = 0, // 空
        RDR_Ok = 1, // 返回成功
        RDR_Finished = 2, // 扫荡结束
        RDR_NotPass = 3, // 没有通过不能扫荡
        RDR_NoMoreSpace = 4, // 背包满了不能扫荡
        RDR_NoMoreVitality = 5, // 体力不足
        RDR_NoPoint = 6, // 没有扫荡点
    }
    /// <summary>
    /// 重生的返回值
    /// </summary>
    public enum ReincarnationResultType
    {
        RRT_Unknown = 0,
        RRT_Ok = 1,
        RRT_LevelLimited = 2,
        RRT_CommandLimited = 3,
        RRT_BloodLimited = 4,
        RRT_WiseLimited = 5,
        RRT_NotEnoughSophisticate = 6,
        RRT_IsMax = 7,
    }
    /// <summary>
    /// 回购物品返回值
    /// </summary>
    public enum RepurchaseResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        RR_Failed = 0,			//程序错误
        RR_Ok = 1,				//成功
        RR_NoEnoughBag = 2,		//背包没有足够的空间
        RR_NoMoreMoney = 3,		//个没有足够的银两
    }
    /// <summary>
    /// 单人培养的返回值
    /// </summary>
    public enum RoleCTrainResult
    {
        /// <summary>
        /// Success has no name: MobPeiYangUI handles every value not listed here as success. 0 and
        /// 1 stay free for Unknown and Ok, as in the other result enums.
        /// </summary>
        RCTR_NotEnoughSophisticate = 2,
        RCTR_NotEnoughGoldMoney = 3,
        RCTR_VipLevelLimitation = 4,
        RCTR_Max = 5,
    }
    /// <summary>
    /// 角色性别
    /// </summary>
    public enum RoleGender
    {
        /// <summary>
        /// Sent as the gender byte of C2S_Create: 0 is male, every other value female.
        /// </summary>
        Male = 0,
        Female = 1,
    }
    /// <summary>
    /// 角色职业
    /// </summary>
    public enum RoleJob
    {
        /// <summary>
        /// One byte on the wire. Jobs count from 1, and job n is bit n-1 of a RoleJobLimitation
        /// mask (RoleJobLimitationChecker).
        /// </summary>
        RJ_Unknown = 0,
        RJ_Frigate = 1,
        RJ_Assault = 2,
        RJ_Sniper = 3,
        RJ_Ghost = 4,
        RJ_Oracle = 5,
        /// <summary>
        /// Older names used by GameClient.StartCreateRole and the old create-role screen
        /// (CreateUI), which lists its jobs Fighter, Fencer, HackButeer from 1.
        /// </summary>
        Job_None = 0,
        Fighter = 1,
        HackButeer = 3,
    }
    /// <summary>
    /// 物品的职业限制
    /// </summary>
    public enum RoleJobLimitation
    {
        /// <summary>
        /// One bit per job: bit n-1 for RoleJob value n, so masks combine with OR.
        /// </summary>
        RJL_Unknown = 0,
        RJL_Frigate = 0x01,
        RJL_Assault = 0x02,
        RJL_Sniper = 0x04,
        RJL_Ghost = 0x08,
        RJL_Oracle = 0x10,
    }
    /// <summary>
    /// 服务器向客户端发送的消息
    /// </summary>
    public enum S2CProtocol
    {
        /// <summary>
        /// Only byte 0 of a message is read, so every value must stay below 256. The numbers are
        /// chosen here, not read off the code: each reply takes the value of the C2SProtocol
        /// request with the same name, and the server-only messages take the free values after
        /// C2S_Count (125), from 126 up. The stand-in server must use the same numbers.
        /// </summary>
        S2C_Ping = 0,
        S2C_Login = 1,
        S2C_SelectRole = 2,
        S2C_Create = 4,
        S2C_GetAccountInfo = 5,
        S2C_GetAccountDetailInfo = 6,
        S2C_GetRoleDetailInfo = 7,
        S2C_GetBagData = 8,
        S2C_MoveItem = 9,
        S2C_EquipItem = 10,
        S2C_UnequipItem = 11,
        S2C_UseItem = 12,
        S2C_SellItem = 14,
        S2C_BuyItem = 15,
        S2C_StrengthenItem = 16,
        S2C_GetStrengthenItemInfo = 17,
        S2C_GetStrengthenItemColddown = 18,
        S2C_CombineItem = 19,
        S2C_GetCombineItemInfo = 20,
        S2C_UpgradeSkill = 21,
        S2C_UpgradePassiveSkill = 22,
        S2C_UpgradeFormation = 23,
        S2C_GetFormationInfo = 24,
        S2C_SetCurFormation = 25,
        S2C_PlaceRoleInFormation = 26,
        S2C_GetPassiveSkillInfo = 27,
        S2C_GetSkillInfo = 28,
        S2C_GetUpgradeSkillColddown = 29,
        S2C_GetMapList = 31,
        S2C_GetDungeonList = 32,
        S2C_EnterMap = 33,
        S2C_MoveTo = 34,
        S2C_EnterDungeon = 36,
        S2C_LeaveDungeon = 37,
        S2C_DoDungeonAction = 38,
        S2C_Chat = 39,
        S2C_GetMenu = 40,
        S2C_ClickMenu = 41,
        S2C_GetTaskList = 42,
        S2C_GetTaskExtraInfo = 43,
        S2C_CancelTask = 44,
        S2C_GetTavernInfo = 45,
        S2C_RecruitRole = 46,
        S2C_DismissRole = 47,
        S2C_GetRepurchaseList = 48,
        S2C_RepurchaseItem = 49,
        S2C_OpenShop = 50,
        S2C_TextProtocol = 51,
        S2C_GetArenaInfo = 52,
        S2C_AttackArenaPlayer = 53,
        S2C_GetTrainInfo = 54,
        S2C_GetSingleTrainInfo = 55,
        S2C_Train = 56,
        S2C_Reincarnation = 57,
        S2C_UseGoldMoney = 58,
        S2C_GetUseGoldMoneyInfo = 59,
        S2C_RaidsDungeon = 60,
        S2C_GetDestinyBagData = 61,
        S2C_EquipDestiny = 62,
        S2C_UnequipDestiny = 63,
        S2C_GetRoleDestinyDetail = 64,
        S2C_GetFriendList = 65,
        S2C_AddFriend = 66,
        S2C_RemoveFriend = 67,
        S2C_ComposeDestiny = 68,
        S2C_GetComposeInfo = 69,
        S2C_DestroyDestiny = 70,
        S2C_UpgradeDestiny = 71,
        S2C_GetUpgradeDestinyInfo = 72,
        S2C_PickupDestiny = 73,
        S2C_GetManorInfo = 74,
        S2C_PickupManorProductivity = 75,
        S2C_ManorTrade = 76,
        S2C_UpgradeManor = 77,
        S2C_UpgradeManorTrading = 78,
        S2C_UpgradeManorQuality = 79,
        S2C_SortBag = 80,
        S2C_GetHeroDungeonList = 81,
        S2C_GetPracticeInfo = 82,
        S2C_Practice = 83,
        S2C_CancelPractice = 84,
        S2C_GetCTrainInfo = 85,
        S2C_CTrain = 86,
        S2C_ApplyCTrainResult = 87,
        S2C_IAPGetAllProducts = 88,
        S2C_IAPPurchaseProduct = 89,
        S2C_IAPGetOrderSerial = 90,
        S2C_HasGift = 91,
        S2C_GetGift = 92,
        S2C_GetGiftInfo = 93,
        S2C_GetFamilyList = 94,
        S2C_GetFamilyInfo = 95,
        S2C_GetFamilyMemberList = 96,
        S2C_GetFamilyConstructInfo = 97,
        S2C_GetFamilyActivityList = 98,
        S2C_GetFamilyWarInfo = 99,
        S2C_GetFamilyApplicationList = 100,
        S2C_CreateFamily = 101,
        S2C_ApplyJoinFamily = 102,
        S2C_ModifyFamilyAnnouncement = 103,
        S2C_GetFamilyMoney = 104,
        S2C_QuitFamily = 105,
        S2C_DismissFamilyMember = 106,
        S2C_ChangeFamilyMaster = 107,
        S2C_DonateFamily = 108,
        S2C_ApprovalFamilyApplication = 109,
        S2C_InviteJoinFamily = 110,
        S2C_ReplyInviteJoinFamily = 111,
        S2C_GetStoneBagData = 112,
        S2C_GetEquipStoneInfo = 113,
        S2C_EquipStone = 114,
        S2C_UnequipStone = 115,
        S2C_GetStoneRecastingInfo = 116,
        S2C_RecastingStone = 117,
        S2C_GetStoneComposeInfo = 118,
        S2C_ComposeStone = 119,
        S2C_GetDungeonRewardInfo = 120,
        S2C_GetTopSystemType = 121,
        S2C_GetTopSystemData = 122,
        S2C_GetDungeonColddown = 123,
        S2C_SellStone = 124,

        // Server pushes with no request of the same name: free values after C2S_Count (125).
        S2C_OpenMenu = 126,
        S2C_TaskNotify = 127,
        S2C_NotifyTaskCanAccept = 128,
        S2C_NotifyTaskCanAcceptButLevel = 129,
        S2C_NotifyTaskAccepted = 130,
        S2C_NotifyTaskCancel = 131,
        S2C_NotifyTaskCompleted = 132,
        S2C_NotifyTaskOver = 133,
        S2C_PlayerMoveIn = 134,
        S2C_PlayerMoveOut = 135,
        S2C_PlayerMoveTo = 136,
        S2C_DungeonAction = 137,
        S2C_NotifyModified = 138,
        S2C_IAPCanMakePayments = 139,
        S2C_BossFight = 140,
        S2C_NotifyAddItem = 141,
        S2C_FamilyNotice = 142,
        S2C_SkyTempleFight = 143,
        S2C_ShowFightResult = 144,
        S2C_OpenUI = 145,
    }
    /// <summary>
    /// 服务器信息的类型
    /// </summary>
    public enum ServerInfoType
    {
        /// <summary>
        /// Sent and received as an integer of the C2S_GetServerInfo / S2C_GetServerInfo text
        /// protocol. 0 is left unset.
        /// </summary>
        SIT_Announcement = 1, // 公告
        SIT_Activity = 2, // 活动
        SIT_Vip = 3, // VIP说明
    }
    /// <summary>
    /// 商店的类型
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// The shop ID of C2S_OpenShop. The other callers open this same shop with the literal 1.
        /// </summary>
        ST_HerroShop = 1,
    }
    /// <summary>
    /// 主动技能升级的结果
    /// </summary>
    public enum SkillUpgradeResult
    {
        /// <summary>
        /// Failure is 0, so a zeroed result never reads as success.
        /// </summary>
        SUR_Failed = 0,
        SUR_Ok = 1,
        SUR_NotEnoughSophisticate = 2,
        SUR_NotOwner = 3,
        SUR_LevelLimitation = 4,
        SUR_Cannot = 5,
    }
    /// <summary>
    /// 天空神殿扫荡一层的结果
    /// </summary>
    public enum SkyTempleFarmType
    {
        /// <summary>
        /// STFT_Ok and STFT_Over carry the status numbers of S2C_FarmSkyTemple (1 and 5). An ok
        /// floor means the sweep goes on, so STFT_Continue is the same value as STFT_Ok.
        /// STFT_Mysterious comes from a separate flag of the reply and has no status number.
        /// </summary>
        STFT_Ok = 1,
        STFT_Continue = 1,
        STFT_Mysterious = 3,
        STFT_Over = 5,
    }
    /// <summary>
    /// 整理背包的结果
    /// </summary>
    public enum SortBagResult
    {
        /// <summary>
        /// 0 is left unset, so a zeroed result never reads as success.
        /// </summary>
        SBR_Ok = 1,
        SBR_StillColddown = 2, // 还在冷却中
    }
    /// <summary>
    /// 炼化宝石的结果
    /// </summary>
    public enum StoneComposeResult
    {
        SCR_Unknown = 0,
        SCR_Ok = 1,
        SCR_HasMaxLevelStone = 2, // 已经是最高级的宝石
        SCR_NotEnoughMoney = 3,
    }
    /// <summary>
    /// 重铸宝石的方式
    /// </summary>
    public enum StoneRecastingOption
    {
        /// <summary>
        /// Sent as one byte. 0 is left for Unknown as in the other option enums; the locks follow
        /// the order of their prices in StoneRecastingInfo.
        /// </summary>
        SRO_Normal = 1,
        SRO_LockMagicAttribute = 2, // 锁定属性
        SRO_LockElement = 3, // 锁定五行
    }
    /// <summary>
    /// 重铸宝石的结果
    /// </summary>
    public enum StoneRecastingResult
    {
        SRR_Unknown = 0,
        SRR_Ok = 1,
        SRR_NotEnoughGoldMoney = 2,
        SRR_NotEnoughMoney = 3,
        SRR_NotOwner = 4,
        SRR_VipLimitation = 5,
        SRR_CanNotEquip = 6, // 已镶嵌的宝石不能重铸
    }
    /// <summary>
    /// 任务列表的类型
    /// </summary>
    public enum TaskListType
    {
        /// <summary>
        /// The list-type byte of S2C_GetTaskList: TaskList reads accepted tasks for 0 and
        /// acceptable tasks for 1.
        /// </summary>
        ACCEPT_TASK = 0,
        CAN_ACCEPT_TASK = 1,
    }
    /// <summary>
    /// 文字协议中数据的类型
    /// </summary>
    public enum TextProtocolDataType
    {
        /// <summary>
        /// The one-byte tag before each value. The sender (TextProtocol) and the receiver
        /// (ProtocolEvent) spell the names differently, so both sets exist with equal values. The
        /// request name is written with the literal tag 2, the string tag.
        /// </summary>
        TPDT_INT = 0,
        TPDT_FLOAT = 1,
        TPDT_STRING = 2,
        TPDT_Integer = 0,
        TPDT_Float = 1,
        TPDT_String = 2,
    }
    /// <summary>
    /// 排行榜系统的类型. No names are used: a system type is its position (0, 1, ...) in the
    /// S2C_GetTopSystemType reply, and an Int16 in TopSystemData.
    /// </summary>
    public enum TopSystemType
    {
    }
    /// <summary>
    /// 排行榜的类型
    /// </summary>
    public enum TopType
    {
        /// <summary>
        /// An Int16 on the wire. TT_Count, one past the last type, means none is selected.
        /// </summary>
        TT_TotalExperience = 0,
        TT_TotalCredit = 1,
        TT_TotalFamilyExperience = 2,
        TT_TotalVip = 3,
        TT_CurrentExperience = 4,
        TT_CurrentCredit = 5,
        TT_CurrentMoney = 6,
        TT_CurrentGoldMoneyUsage = 7,
        TT_CurrentFamilyBoss = 8,
        TT_LastExperience = 9,
        TT_LastCredit = 10,
        TT_LastMoney = 11,
        TT_LastGoldMoneyUsage = 12,
        TT_LastFamilyBoss = 13,
        TT_ArenaRank = 14,
        TT_HeroDungeon = 15,
        TT_SkyTemple = 16,
        TT_Count = 17,
    }
    /// <summary>
    /// 培养的属性
    /// </summary>
    public enum TrainPropertyType
    {
        /// <summary>
        /// Sent as one byte of C2S_Train, in the order of the three immortality items (ItemType).
        /// </summary>
        TPT_Unknown = 0,
        TPT_Command = 1, // 统帅
        TPT_Blood = 2, // 热血
        TPT_Wise = 3, // 智慧
    }
    /// <summary>
    /// 培养的结果
    /// </summary>
    public enum TrainResultType
    {
        /// <summary>
        /// As in EnterDungeonResult, Unknown is -1 and failure 0, so a zeroed result never reads
        /// as success.
        /// </summary>
        TRT_Unknown = -1,
        TRT_Failed = 0,
        TRT_Ok = 1,
        TRT_NotEnoughGoldMoney = 2,
        TRT_NotEnoughSophisticate = 3,
        TRT_Critical = 4, // 暴击，不消耗功勋
        TRT_CriticalGold = 5, // 钻石暴击，连升两级
        TRT_IsMax = 6, // 已达上限
    }
    /// <summary>
    /// 元宝购买的结果
    /// </summary>
    public enum UseGoldMoneyResult
    {
        UGMR_Unknown = 0,
        UGMR_Ok = 1,
        UGMR_NotEnoughGoldMoney = 2,
        UGMR_Invalid = 3,
        UGMR_UsedOver = 4, // 今天的次数已经用完
        UGMR_Critical = 5, // 暴击
    }
    /// <summary>
    /// 元宝购买的目标
    /// </summary>
    public enum UseGoldMoneyTarget
    {
        /// <summary>
        /// An Int16 on the wire (C2S_UseGoldMoney, C2S_GetUseGoldMoneyInfo and their replies). 0
        /// is left unset.
        /// </summary>
        UGMT_BuyVitality = 1, // 购买体力
        UGMT_BuyMoney = 2, // 购买银两
        UGMT_BuyPractice = 3, // 购买合战次数
        UGMT_BuyArenaPoint = 4, // 购买竞技场次数
        UGMT_BuyBagNum = 5, // 扩充背包
        UGMT_ClearColddown = 6, // 清除强化冷却
        UGMT_ClearUpgradeSkillColddown = 7, // 清除技能升级冷却
        UGMT_ClearDungeonColddown = 8, // 清除扫荡冷却
        UGMT_ClearArenaColddown = 9, // 清除竞技场冷却
        UGMT_ResetHeroDungeon = 10, // 重置英雄副本
        UGMT_UpgradeDestinyStep = 11, // 召唤运势
        UGMT_ManorSpeedUp = 12, // 庄园加速
    }
    /// <summary>
    /// 状态特效的挂点
    /// </summary>
    public enum eAEffectPos
    {
        /// <summary>
        /// The tables give these by name. Chest is 0, the value of an empty or unknown cell.
        /// </summary>
        Chest = 0,
        Head = 1,
        Foot = 2,
        Weapon = 3,
    }
    /// <summary>
    /// 攻击的类型
    /// </summary>
    public enum eAttackType
    {
        /// <summary>
        /// FightEffectMag.GetBaseEffectInfo indexes its base effects with these values, and they
        /// are added in this order.
        /// </summary>
        Near = 0, // 近战物理攻击
        Far_magic = 1, // 远程法术攻击
        Far_phy = 2, // 远程物理攻击
    }
    /// <summary>
    /// 受击特效的位置
    /// </summary>
    public enum eDEffectPos
    {
        /// <summary>
        /// The first three sit on one target; Team_Mid, Horizontal and Vertical make a group
        /// attack (FightRender.IsGroupAttack). Chest is 0, the value of an empty or unknown cell.
        /// </summary>
        Chest = 0,
        Head = 1,
        Foot = 2,
        Team_Mid = 3,
        Horizontal = 4,
        Vertical = 5,
    }
    /// <summary>
    /// CDN下载的步骤
    /// </summary>
    public enum eDownStep
    {
        d_none = 0,
        d_edition = 1, // 版本文件
        d_res = 2, // 资源文件
        d_over = 3,
    }
    /// <summary>
    /// 下载的标志
    /// </summary>
    public enum eDownloadFlag
    {
        /// <summary>
        /// Bit flags, combined with |=.
        /// </summary>
        t_none = 0,
        D_Cancelable = 0x01,
    }
    /// <summary>
    /// 下载资源的类型
    /// </summary>
    public enum eDownloadResType
    {
        T_TextAsset = 0,
        T_GameObject = 1,
        T_Font = 2,
        T_UI = 3,
        T_Scene = 4,
        T_Effect = 5,
        T_Atlas = 6,
        T_Texture = 7,
    }
    /// <summary>
    /// 上报错误的类型
    /// </summary>
    public enum eErrorType
    {
        /// <summary>
        /// The name goes into the uploaded report (ErrorInfo.mSend).
        /// </summary>
        e_sd_save = 0,
        e_local_save = 1,
        e_getip = 2,
        e_save_path = 3,
        e_ip_return = 4,
        e_down_www = 5,
        e_edt_www = 6,
        e_wait = 7,
        e_down_over = 8,
        e_getip_over = 9,
    }
    /// <summary>
    /// 战斗的类型
    /// </summary>
    public enum eFightType
    {
        T_None = 0,
        T_Dungeon = 1, // 副本
        T_BossFight = 2, // 首领战
        T_JJC = 3, // 竞技场
        T_Show = 4, // 回放
        T_SkyTempleFight = 5, // 天空神殿
    }
    /// <summary>
    /// 获取IP的结果
    /// </summary>
    public enum eGetIPResult
    {
        r_none = 0,
        r_ing = 1,
        r_ok = 2,
        r_failure = 3,
    }
    /// <summary>
    /// 获取IP的方式
    /// </summary>
    public enum eGetIpType
    {
        /// <summary>
        /// Tried in this order: CdnDownload falls back to the next one when a way fails.
        /// </summary>
        t_cdn = 0,
        t_yumin = 1,
        t_dian_ip = 2,
        t_wang_ip = 3,
    }
    /// <summary>
    /// 加载地图的类型
    /// </summary>
    public enum eInitMapType
    {
        None = 0,
        Launch = 1,
        CreatRole = 2,
        City = 3,
        Dungeon = 4,
        JJC = 5,
    }
    /// <summary>
    /// 登录初始化的状态
    /// </summary>
    public enum eInitState
    {
        /// <summary>
        /// In the order InitGame walks through them.
        /// </summary>
        None = 0,
        Init_Net = 1,
        Init_HttpLogin = 2,
        Init_GameLogin = 3,
        Init_Over = 4,
    }
    /// <summary>
    /// 移动动画的步骤
    /// </summary>
    public enum eMoveStep
    {
        /// <summary>
        /// In the order CPlayMove walks through them.
        /// </summary>
        Disappear = 0,
        Move = 1,
        Show = 2,
        Over = 3,
    }
    /// <summary>
    /// 战斗飘字的类型
    /// </summary>
    public enum ePopoType
    {
        base_popo = 0, // 伤害
        add_popo = 1, // 加血
        addfight_popo = 2,
        block_popo = 3, // 格挡
        dodge_popo = 4, // 闪避
        parry_popo = 5,
    }
    /// <summary>
    /// 写文件的状态
    /// </summary>
    public enum eSaveFile
    {
        s_none = 0,
        s_write = 1,
        s_write_over = 2,
    }
    /// <summary>
    /// 首领战伤害排行中的一行
    /// </summary>
    public struct sTopInfo
    {
        public string name;
        public int dmg;
    }
    /// <summary>
    /// 剧情对话行的显示方式; 0 is a plain line, Head shows the speaker's portrait.
    /// </summary>
    public enum wordsDisplayType
    {
        Head = 1,
    }
}
