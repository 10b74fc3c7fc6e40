/*
 * Holds client-wide session state: account, player and main role references, the current dungeon,
 * the actor manager, other map players, version and zoom values, download and ranking tables, and
 * registries of named callbacks. The constructor builds the dungeon, actor manager and
 * other-player table and copies the 3D flag into the actor manager. The two register methods store
 * callbacks by name, one in this object's own table and one in the network layer's text-protocol
 * table.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace ObneTra
{
    public partial class GameClient
    {
        List<string> mDungonNotifyInfo = new List<string>();
        public List<MapQueueInfo> mMapQueue = new List<MapQueueInfo>();

        string mVersion = string.Empty;
        public string Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        float mActorZoom = 1.0f;
        public float ActorZoom
        {
            get { return mActorZoom; }
            set
            {
                // The value is stored as given, with no clamping or range check.
                mActorZoom = value;
            }
        }

        public Dictionary<string, UpdateInfo> DownloadList = new Dictionary<string, UpdateInfo>();

        bool mIsLoginShowNotice = true;

        /// 是否可以内购
        private bool mCanMakePayments = false;
        /// <summary>
        /// There is no setter, so the value can only change from inside GameClient and stays false
        /// until then.
        /// </summary>
        public bool CanMakePayments
        {
            get { return mCanMakePayments;  }
        }

        private static GameClient m_self;

        private Account m_Account;
        private Player m_Player;
        private Role m_MainRole;
        public Account MyAccount
        {
            get { return m_Account; }
            set { m_Account = value; }
        }
        public Player MyPlayer
        {
            get { return m_Player; }
            set { m_Player = value; }
        }
        public Role MyMainRole
        {
            get { return m_MainRole; }
            set { m_MainRole = value; }
        }

		private Dungeon m_Dungeon ;
		/// <summary>
		/// Read-only from outside: the Dungeon built in the constructor stays in place unless code
		/// inside GameClient replaces it.
		/// </summary>
		public Dungeon MyDungeon
		{
			get { return m_Dungeon; }
		}

        public bool m_bIsGetAccountInfo = false;

        Dictionary<int, MapPlayerInfo> mOtherPlayers;

        public ActorManager mActorManager;

        GameObject mPlayerObject;
        public GameObject PlayerObject
        {
            get { return mPlayerObject; }
            set { mPlayerObject = value; }
        }

        int m_PingCounter = 0;
        
		public int m_PingTimes = 0;
        public bool isGame3D = false;
        public bool isMob = false;		//是否版署

	public bool isNewReConnecting = false;
 		public GameObject mFindWayObject = null; // 上次移动寻找直线
        
        public NtModule ntModule;
        bool isLevelUpInDungeon = false;

	public BossFight m_curBossFight = null; //本次boss战的信息

        public int mGoldMoneyUsed = 0;
        public int m_ApplyMapID = 0;	// 要求传送的地图ID
        public PracticeInfo mPracticeInfo = null;

        AccountType mAccountType;
        public AccountType AccountType
        {
            get { return mAccountType; }
            set { mAccountType = value; }
        }
        /// SHOW FIGHTER RESULT BEGIN
        private ulong mShowFightResultID = 0;
        /// <summary>
        /// Handlers are keyed by a numeric ID, while callbacks in the next table are keyed by name.
        /// </summary>
        Dictionary<ulong, ShowFightResultHandler> mShowFightResultHandlers = new Dictionary<ulong, ShowFightResultHandler>();
        Dictionary<string, POnShowFightResultCallback> mShowFightResultCallback = new Dictionary<string, POnShowFightResultCallback>();
        bool mIsShowingFightResult = false;
        int mShowwingFightResultOldMapID = 1;
        List<ShowFightResultHandler> mWaitingShowFightResultHandlers = new List<ShowFightResultHandler>();
        public void registerShowFightResultCallback(string name, POnShowFightResultCallback callback)
        {
            // The indexer assignment replaces any callback already stored under the same name
            // instead of throwing. A null name makes Dictionary throw ArgumentNullException.
            mShowFightResultCallback[name] = callback;
        }
        /// SHOW FIGHTER RESULT END

        public void registerTextProtocol(string name, ProtocolEvent.TextProtocolHandler callback)
        {
            // This writes into the table owned by the UnityNetWork singleton, not into GameClient,
            // so UnityNetWork.Instance and its MyProtocol must already exist. A second
            // registration under the same name replaces the first.
            UnityNetWork.Instance.MyProtocol.MyEvent.mTextProtocols[name] = callback;
        }

        /// INVITE FAMLIY BEGIN
        public string mInviteFamliyPlayerName;
        public string mInviteFamliyName;
        /// INVITE FAMLIY END

        /// DUNGEON REWARD
        Dictionary<int, DungeonRewardInfo> mDungeonRewardInfos = new Dictionary<int, DungeonRewardInfo>();

        Dictionary<TopSystemType, Dictionary<TopType, TopSystemData>> mTopSystems = new Dictionary<TopSystemType, Dictionary<TopType, TopSystemData>>();
        /// <summary>
        /// The getter hands out the live nested dictionary, keyed first by TopSystemType and then
        /// by TopType, so callers can change its contents directly.
        /// </summary>
        public Dictionary<TopSystemType, Dictionary<TopType, TopSystemData>> TopSystems
        {
            get { return mTopSystems; }
        }

        bool mIsProtocolInitialized = false;

        public GameClient()
        {
            m_Dungeon = new Dungeon();

            mActorManager = new ActorManager();
            mOtherPlayers = new Dictionary<int, MapPlayerInfo>();

            // Field initializers run before the constructor body, so isGame3D is still false here.
            // Setting isGame3D later does not update the actor manager through this code.
            mActorManager.isGame3D = isGame3D;
        }
    

        public int SkillCDTime, StrengthTime, ArenaTime, DungeonTime;
        public int SkillOverTime, StrengthOverTime, ArenaOverTime, DungeonOverTime;
        public int StrengthCount = 0;
        public int DungeonCount = 0;
        public float checkTime = 0f; // 间隔检查
        /// <summary>
        /// These static layer indices are shared by every GameClient instance. Unity layers must
        /// lie in the range 0 to 31.
        /// </summary>
        public static int g_LayerSelectedEfct = 15;
        public static int g_LayerTerrain = 14;
        public bool ExClient = false;
        public ushort nVersion = 0;

        static Comparison<KeyValuePair<string, int>> sPairComparison;
        static Dictionary<string, int> sPairValues;
    }
}
