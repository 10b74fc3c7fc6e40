/*
 * Builds and sends client-to-server request packets, and answers local lookups about roles,
 * enemies and dungeons for the single shared GameClient. Each packet starts with one opcode byte
 * from C2SProtocol. Fixed-width fields follow, written with BitConverter or as UTF-8 bytes copied
 * into new zero-filled arrays, and the packet goes to UnityNetWork.Instance.SendData. Most senders
 * catch exceptions, log them and return false. Lookup helpers read RoleTable, EnemyTable,
 * DungeonTable and the player's m_Player role list, and parse a dungeon's script text to find its
 * enemies. setCDTime keeps four countdowns in step with the clock and, when two of them run out,
 * asks the server for their cooldowns again.
 */
using System;

using UnityEngine;
using System.Text;
using System.Collections.Generic;

namespace ObneTra{
	public partial class GameClient
	{
		#region 客户端属性
        /// <summary>
        /// Creates the GameClient on the first get and returns that same object on every later
        /// access; nothing here ever resets m_self.
        /// </summary>
        public static GameClient Instance
        {
            get {
                if(m_self == null) {
                    m_self = new GameClient();
                }

                return m_self;
            }
        }

        //敌人属性缩放成服务端数值（主角时间加速有影响）
        public float SpeedConvert(float val)
        {
            // Multiplies by the configured fight speed, so 2.0 with FightSpeed 1.5 yields 3.0, and
            // a FightSpeed of 0 turns every value into 0.
            return val * ConfigTable.Instance.FightSpeed;
        }
		#endregion

		#region 初始化
		/// <summary>
		/// Moves the role whose mRoleID is 0 to the front of m_Player.mRoles by swapping it with
		/// whatever sat at index 0; the other roles keep their places.
		/// </summary>
		public void sortPlayerRoles()
		{
			// With no player, or with fewer than two roles, nothing happens; the scan runs up to
			// mRoleNum, so that count must not exceed the length of mRoles.
			if (m_Player != null && m_Player.mRoleNum > 1) {
                // When the front role already has ID 0 the method returns at once, so repeated
                // calls do not reorder anything.
                if (m_Player.mRoles[0].mRoleID == 0)
                {
                    return;
                }

                Role tRole = null;
				for (int n = 0; n < m_Player.mRoleNum; n++) {
					// Index 0 is remembered before the search so it can be put where the ID 0 role
					// was found; for example, roles with IDs [5, 7, 0] become [0, 7, 5].
					if (n == 0) {
						tRole = m_Player.mRoles[n];
					}
					
					if (m_Player.mRoles[n].mRoleID == 0) {
						m_Player.mRoles[0] = m_Player.mRoles[n];
						m_Player.mRoles[n] = tRole;
						// Only the first role with ID 0 is moved; any later one stays where it is.
						break;
					}
				}
			}
		}
        /// <summary>
        /// Reads Time.deltaTime, so it runs once per frame, but the four countdowns are recomputed
        /// at most about once per accumulated second rather than every frame.
        /// </summary>
        private void setCDTime()
        {
            checkTime += Time.deltaTime;
            if (checkTime > 1)
            {
                // Subtracting one instead of resetting keeps the leftover fraction, so 1.3 s
                // leaves 0.3 toward the next tick, and a long 2.5 s frame leaves 1.5, which ticks
                // again on the next frame.
                checkTime--;
                // Only a running countdown is refreshed; a timer at 0 stays 0 until something
                // outside this method sets it again.
                if (SkillCDTime > 0)
                {
                  
                    // The current time in whole seconds is DateTime.Now.Ticks minus a fixed tick
                    // offset, divided by 10,000,000 ticks per second. SkillOverTime must be on
                    // that same seconds scale: an end 30 seconds ahead gives 30.
                    SkillCDTime = (int)(SkillOverTime - (System.DateTime.Now.Ticks - 621355968000000000) / 10000000);
                    // A negative remainder, meaning the end passed between ticks, is clamped to 0,
                    // which also stops further updates of this timer.
                    if (SkillCDTime < 0)
                    {
                        SkillCDTime = 0;
                    }
                }
                if (StrengthTime > 0)
                {

                    StrengthTime = (int)(StrengthOverTime - (System.DateTime.Now.Ticks - 621355968000000000) / 10000000);
                    
                    // Unlike the skill and arena timers, reaching zero here also sends a request
                    // for the current strengthen cooldown through getStrengthenItemColddown.
                    if (StrengthTime <= 0)
                    {
                        StrengthTime = 0;
                        GameClient.Instance.getStrengthenItemColddown();
                    }
                }
                if (ArenaTime > 0)
                {

                    // Uses the same seconds formula as the skill timer, with ArenaOverTime as the
                    // end.
                    ArenaTime = (int)(ArenaOverTime - (System.DateTime.Now.Ticks - 621355968000000000) / 10000000);
                    if (ArenaTime < 0)
                    {
                        ArenaTime = 0;
                    }
                }
                if (DungeonTime > 0)
                {
                    
                    DungeonTime = (int)(DungeonOverTime - (System.DateTime.Now.Ticks - 621355968000000000) / 10000000);
                   
                    // Reaching zero clamps the timer and sends getDundeonSaoColddown to fetch the
                    // dungeon cooldown again.
                    if (DungeonTime <= 0)
                    {
                        DungeonTime = 0;
                        GameClient.Instance.getDundeonSaoColddown();
                    }
                }
            }
        }
        /// <summary>
        /// Integer division gives a base cost of 1 plus one for each full 120, so 0 through 119
        /// cost 1, 120 costs 2 and 250 costs 3; inputs of -120 and below give 0 or less.
        /// </summary>
        public int getClearTimeMoney(int time)
        {
            return time / 120 + 1;
        }


        //给阵法的所有加入阵法的人，重新进行排序，将入阵的人插在所有人的最前面
		private void sortRolesByFormation () 
		{
			// Stable partition: roles whose mRoleIndex is a key of the current formation's
			// mRoleInFormation come first, all others after, and each group keeps its original
			// order.
			List<Role> tTemp1Roles = new List<Role>();
			List<Role> tTemp2Roles = new List<Role>();
			List<Role> tResults = new List<Role>();
			FormationInfo tFormation = null;
            // Without formation data the role order is left unchanged.
            if (m_Player.CurFormation == null || m_Player.CurFormation.mFormations == null)
            {
                return;
            }
			// The loop does not break, so if several entries share the current ID, the last one
			// wins.
			foreach (FormationInfo tInfo in m_Player.CurFormation.mFormations) {
				if (tInfo.mFormationID == m_Player.CurFormation.mCurFormationID) {
					tFormation = tInfo;
				}
			}
			
			foreach (Role r in m_Player.mRoles) {
				// Needs a formation whose mFormationID equals mCurFormationID; membership is
				// checked by mRoleIndex, not mRoleID.
				if (tFormation.mRoleInFormation.ContainsKey (r.mRoleIndex)) {
					tTemp1Roles.Add (r);
				} else {
					tTemp2Roles.Add (r);
				}
			}
			
			foreach (Role r2 in tTemp1Roles) {
				tResults.Add (r2);
			}
			
			foreach (Role r3 in tTemp2Roles) {
				tResults.Add (r3);
			}
			
			// The list object itself is replaced, so code still holding the old mRoles list keeps
			// seeing the old order.
			m_Player.mRoles = tResults;
		}
        /// <summary>
        /// 转变角色服装等级
        /// </summary>
        /// <param name="nID"></param>
        /// <returns></returns>
		public string changeClothIDToLevel(int nID)
		{
			
                // Takes the second and third characters of the ID's decimal text, so 10523 gives
                // "05"; the text must have at least three characters or Substring throws, and an
                // ID of 0 returns "00".
                if (nID != 0)
                {
                    string strContent = nID.ToString().Substring(1, 2);
                    return strContent;
                }
            
            return "00";
		}
        /// <summary>
        /// 获取角色服装等级
        /// </summary>
        /// <returns></returns>
		public string getRoleClothLevel()
		{

			// Returns the level digits of the first equipment with mType 1 and an ID other than
			// -1, by the same second-and-third-character rule; when no item matches, the result is
			// "00".
			foreach (RoleEquipment item in MyMainRole.mEquipments) 
			{
				if (item.mType == 1 && item.mID != -1) 
				{
					string strContent =  item.mID.ToString().Substring(1,2) ;
					return strContent;
				}
			}
			
			return "00";
		}
        /// <summary>
        /// 根据角色ID获取角色的名字
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public string getRoleNameByRoleID(int roleID)
        {
            // Returns an empty string when the ID is not in RoleTable.
            if (RoleTable.Instance.mRoleInfo.ContainsKey(roleID))
            {
                return RoleTable.Instance.mRoleInfo[roleID].mName;
            }
            return string.Empty;
        }
        /// <summary>
        /// 根据角色ID获取角色的信息
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public Role getRoleByRoleID(int roleID) 
		{
			// Linear search of the player's own roles by mRoleID; the first match is returned, or
			// null when none matches.
			foreach (Role tRole in m_Player.mRoles) {
				if (tRole.mRoleID == roleID) {
					return tRole;
				}
			}
			
			return null;
		}
        /// <summary>
        /// 根据角色ID获取模型URl
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public string getModelUrlByRoleID(int roleID)
        {
            if (RoleTable.Instance.mRoleInfo.ContainsKey(roleID))
            {
                return RoleTable.Instance.mRoleInfo[roleID].mModelUrl;
            }
            return string.Empty;
        }

        /// <summary>
        /// 根据敌人ID获取模型url
        /// </summary>
        /// <param name="enemyID"></param>
        /// <returns></returns>
        public string getModelUrlByEnemyID(int enemyID)
        {
            if (EnemyTable.Instance.mEnemies.ContainsKey(enemyID))
            {
                return EnemyTable.Instance.mEnemies[enemyID].mModelUrl;
            }
            return string.Empty;
        }
		/// <summary>
		/// A purchase is attempted only while the account has purchases left (mBuyVitalityNum &gt;
		/// 0). Otherwise a vitality-count event goes to GameClientAssist and the result is false. A
		/// null MyAccount returns false and posts no event.
		/// </summary>
		public bool AddVitality(){
			Account tAccont = Instance.MyAccount;
			if (tAccont != null){
				if(tAccont.mBuyVitalityNum > 0){
					// The true result does not depend on anything useGoldMoney reports back; it
					// only shows that the call was made.
					Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality,0,0);
					return true;
				}
				GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num,0);
			}			
			
			return false;
		}
        /// <summary>
        /// 请求练功信息
        /// </summary>
        /// <returns></returns>
		public bool getPracticeInfo() {
			// One-byte packet holding only the opcode; a send failure is shown to the user through
			// MessageBoxManager instead of being logged, and false is returned.
			try {
                byte[] tBytes = new byte[1];

                tBytes[0] = (byte)C2SProtocol.C2S_GetPracticeInfo;

				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				MessageBoxManager.Instance.MessageLabel(e.Message);
				return false;
			}
		}
        /// <summary>
        /// 练功请求
        /// </summary>
        /// <returns></returns>
		public bool practice() {
			// Same one-byte shape as getPracticeInfo; true only means SendData returned without
			// throwing.
			try {
				byte[] tBytes = new byte[1];

                tBytes[0] = (byte)C2SProtocol.C2S_Practice;

				UnityNetWork.Instance.SendData(tBytes);			
				return true;
			} catch (Exception e) {
				MessageBoxManager.Instance.MessageLabel(e.Message);
				return false;
			}
		}
        /// <summary>
        /// Counts how many enemy role slots in a dungeon use each role and returns a map from role
        /// name to count; an unknown dungeon ID gives an empty dictionary.
        /// </summary>
        public Dictionary<string, int> getEnemyNameInDungeon(int dungeonID)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            if (DungeonTable.Instance.mDungeons.ContainsKey(dungeonID))
            {
                Dictionary<int, int> tempCfg = new Dictionary<int, int>();

                TDungeon tDungeon = DungeonTable.Instance.mDungeons[dungeonID];
                string tDungeonScript = tDungeon.mScript;
                // The script is a ';'-separated command list. Each command has ')' removed and is
                // split at '(', so "Enemy(12,3)" becomes ["Enemy", "12,3"]. The name must be
                // exactly "Enemy" with no spaces around it, because param[0] is not trimmed.
                string[] command = tDungeonScript.Split(new char[] { ';' });
                foreach (string s in command)
                {
                    string[] param = s.Replace(")", string.Empty).Split(new char[] { '(' });
                    if (param.Length > 1 && param[0] == "Enemy")
                    {
                        try
                        {
                            string[] ep = param[1].Trim().Split(new char[] { ',' });
                            // At least two comma-separated arguments are needed, and only the
                            // first, the enemy ID, is used; a non-numeric ID throws in int.Parse,
                            // is logged, and the next command is processed.
                            if (ep.Length > 1)
                            {
                                int eid = int.Parse(ep[0]);
                                if (EnemyTable.Instance.mEnemies.ContainsKey(eid))
                                {
                                    TEnemy tEnemy = EnemyTable.Instance.mEnemies[eid];
                                    // Reads nine role slots, and 0 or -1 marks an empty slot. An
                                    // enemy with role 5 in three slots adds 3 under key 5, and a
                                    // second such enemy raises it to 6. If mRoles has fewer than
                                    // nine entries, the throw is logged and earlier counts are
                                    // kept.
                                    for (int i = 0; i < 9; i++)
                                    {
                                        int roleID = tEnemy.mRoles[i];
                                        if (roleID == 0 || roleID == -1)
                                        {
                                            continue;
                                        }

                                        if (!tempCfg.ContainsKey(roleID))
                                        {
                                            tempCfg[roleID] = 1;
                                        }
                                        else
                                        {
                                            tempCfg[roleID]++;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.DebugLog(ex.Message);
                        }
                    }
                }

                // Counts are keyed by role ID and then re-keyed by name, so two role IDs with the
                // same name end with the later one's count, not their sum.
                foreach (int key in tempCfg.Keys)
                {
                    TRole tR = RoleTable.Instance.mRoleInfo[key];
                    if (tR != null)
                    {
                        result[tR.mName] = tempCfg[key];
                    }
                }
            }
            
            return result;
        }
        /// <summary>
        /// 获取地下城内的模型URL
        /// </summary>
        /// <param name="dungeonID"></param>
        /// <returns></returns>
        public List<string> getModelUrlInDungeon(int dungeonID)
        {
            // Gathers the asset strings for a dungeon fight: effects for the player's ID 0 role,
            // each enemy's model URL, and effects plus model URL for every other role in the party
            // or in enemy slots; an unknown dungeon gives an empty list.
            List<string> mModelList = new List<string>();

            if (DungeonTable.Instance.mDungeons.ContainsKey(dungeonID))
            {
                TDungeon tDungeon = DungeonTable.Instance.mDungeons[dungeonID];
                string tDungeonScript = tDungeon.mScript;
                List<int> tRolelist = new List<int>();
                // Player roles with ID -1 are skipped; tRolelist collects distinct non-zero role
                // IDs whose data is read later from RoleTable.
                foreach (Role tRole in m_Player.mRoles)
                {
                    int roleID = tRole.mRoleID;
                    if (roleID == -1 || tRolelist.Contains(roleID))
                    {
                        continue;
                    }
                    
                     // The ID 0 role takes its skill and job from the player's own Role instead of
                     // RoleTable and never goes into tRolelist, so no model URL is added for it
                     // here.
                     if (roleID == 0)
                    {
                         foreach (string tStr in FightEffectMag.Instance.InitSkill(tRole.mSkillID, tRole.mJob))
                         {
                             mModelList.Add(tStr);
                         }

                         // InitState's result is null-checked, and a null adds nothing.
                         List<string> tList = FightEffectMag.Instance.InitState(tRole.mSkillID);
                        if ( null != tList)
                        {
                            foreach (string tStr in tList)
                            {
                             mModelList.Add(tStr);
                            }
                        }
                   }
                     else
                     {
                    tRolelist.Add(tRole.mRoleID);
                     }
                }

                // Parses the script the same way as getEnemyNameInDungeon. Each matching command
                // adds the enemy's model URL, so an enemy listed twice adds its URL twice, while
                // role IDs merge into tRolelist without repeats.
                string[] command = tDungeonScript.Split(new char[] { ';' });
                foreach (string s in command)
                {
                    string[] param = s.Replace(")", string.Empty).Split(new char[] { '(' });
                    if (param.Length > 1 && param[0] == "Enemy")
                    {
                        try
                        {
                            string[] ep = param[1].Trim().Split(new char[] { ',' });
                            if (ep.Length > 1)
                            {
                                int eid = int.Parse(ep[0]);
                                if (EnemyTable.Instance.mEnemies.ContainsKey(eid))
                                {
                                    TEnemy tEnemy = EnemyTable.Instance.mEnemies[eid];
                                    mModelList.Add(tEnemy.mModelUrl);
                                    for (int i = 0; i < 9; ++i)
                                    {
                                        int roleID = tEnemy.mRoles[i];
                                        if (roleID == 0 || roleID == -1)
                                        {
                                            continue;
                                        }

                                        if (tRolelist.Contains(roleID))
                                        {
                                            continue;
                                        }

                                        tRolelist.Add(roleID);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.DebugLog(ex.Message);
                        }
                    }
                }

                // Roles missing from RoleTable are skipped. For each known role, its skill
                // effects, then its state effects, then its model URL are appended, so strings
                // shared by several roles may appear more than once.
                foreach (int roleID in tRolelist)
                {
                    if (RoleTable.Instance.mRoleInfo.ContainsKey(roleID))
                    {
                        TRole tRole = RoleTable.Instance.mRoleInfo[roleID];
                        

                        foreach (string tStr in FightEffectMag.Instance.InitSkill(tRole.mSkillID, tRole.mJob))
                        {
                            mModelList.Add(tStr);
                         }
                        List<string> tList = FightEffectMag.Instance.InitState(tRole.mSkillID);
                        if (null != tList)
                        {
                            foreach (string tStr in tList)
                            {
                                mModelList.Add(tStr);
                            }
                        }
                        
                        
                        mModelList.Add(tRole.mModelUrl);
                    }
                }
            }

            return mModelList;
        }
        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="rolename"></param>
        /// <param name="job"></param>
        /// <param name="gender"></param>
        public void StartCreateRole(string rolename, RoleJob job, byte gender)
		{
			// An empty name or Job_None sends nothing. The 67-byte packet holds the opcode, a
			// 64-byte name field at 1–64 with the UTF-8 name and zero padding, the job at 65 and
			// the gender at 66.
			if (rolename != string.Empty && job != RoleJob.Job_None) {
				byte[] tBytes = new byte[67];
				byte[] tNameBytes = System.Text.Encoding.UTF8.GetBytes(rolename);
				
				
				tBytes[0] = (byte)C2SProtocol.C2S_Create;
                // The UTF-8 bytes are copied as they are, so a name with multi-byte characters
                // uses more of the 64-byte field than its character count.
                Array.Copy(tNameBytes, 0, tBytes, 1, tNameBytes.Length);
				
				tBytes[65] = (byte)job;
				tBytes[66] = gender;

				UnityNetWork.Instance.SendData(tBytes);
			}
		}
        /// <summary>
        /// 转换设备类型
        /// </summary>
        /// <param name="platform"></param>
        /// <returns></returns>
	    private ClientDeviceType convertDeviceType(RuntimePlatform platform)
		{
			// Both web players map to CDT_Windows, the OSX one included, and any platform not
			// listed maps to CDT_Unknown.
			switch (platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
			{
					return ClientDeviceType.CDT_MacOS;
			}
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
				{
					return ClientDeviceType.CDT_Windows;
				}
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
			{
					return ClientDeviceType.CDT_Windows;
			}
				case RuntimePlatform.IPhonePlayer:
			{
					return ClientDeviceType.CDT_IOS;
			}
				case RuntimePlatform.Android:
			{
					return ClientDeviceType.CDT_Android;
			}
				case RuntimePlatform.NaCl:
			{
					return ClientDeviceType.CDT_Chrome;
			}
				case RuntimePlatform.FlashPlayer:
			{
					return ClientDeviceType.CDT_Flash;
			}
				case RuntimePlatform.PS3:
			{
					return ClientDeviceType.CDT_PS3;
			}
				case RuntimePlatform.XBOX360:
			{
					return ClientDeviceType.CDT_XBOX360;
			}
			}
			
			return ClientDeviceType.CDT_Unknown;
		}
		
		private string getDeviceDescription()
		{
            // Builds a ':'-separated device string with a fixed "android_" prefix on every
            // platform. Its fields are model, OS, GPU name, unique device ID, CPU type, CPU count,
            // system memory, GPU version, GPU memory and network kind.
            string tNetWorkType = string.Empty;

			// Only carrier data and local network get a name; any other reachability leaves the
			// last field empty, so the string then ends in ':'.
			switch (Application.internetReachability) {
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				tNetWorkType = "Carrier";
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				tNetWorkType = "Wifi";
				break;
			}

			return "android_" + SystemInfo.deviceModel + ":" + SystemInfo.operatingSystem + ":" +
                SystemInfo.graphicsDeviceName + ":" + SystemInfo.deviceUniqueIdentifier + ":" + SystemInfo.processorType +
				":" + SystemInfo.processorCount.ToString() + ":" + SystemInfo.systemMemorySize + ":" + SystemInfo.graphicsDeviceVersion +
				":" + SystemInfo.graphicsMemorySize.ToString() + ":" + tNetWorkType;
		}
        /// <summary>
        /// 签入
        /// </summary>
        /// <param name="identifyCode"></param>
        /// <returns></returns>
		public bool login(string identifyCode) {
			try
			{
				// An empty code sends nothing and returns false; a null code throws in GetBytes,
				// is logged, and also returns false.
				if(identifyCode != string.Empty){
					byte[] userBytes = System.Text.Encoding.UTF8.GetBytes(identifyCode);
					
					string descripton = getDeviceDescription();
					byte[] dBytes = Encoding.UTF8.GetBytes(descripton);

					// nLength counts the description bytes plus the zero byte written after them.
					short nLength = (short)(dBytes.Length+1);
					
					// Layout: opcode, account type, device type, a 128-byte code field, a 2-byte
					// nLength, a 2-byte nVersion, the description and a zero byte. That is 135
					// fixed bytes plus nLength, so a 40-byte description gives nLength 41 and a
					// 176-byte packet.
					byte[] tBytes = new byte[129 + 6 + nLength];
					int nIndex = 0;
					tBytes[nIndex] = (byte)C2SProtocol.C2S_Login;
					++nIndex;
					
					tBytes[nIndex] = (byte)mAccountType;
					++nIndex;
					
					tBytes[nIndex] = (byte)convertDeviceType(Application.platform);
					++nIndex;
					
					// The code is zero-padded within its field, and nIndex moves by the full 128
					// bytes whatever the code's length.
					Array.Copy(userBytes, 0, tBytes, nIndex, userBytes.Length);
					nIndex += 128;

                    Array.Copy(System.BitConverter.GetBytes(nLength), 0, tBytes, nIndex, 2);
                    nIndex += 2;

                    // Only the first two bytes of nVersion's BitConverter output are sent.
                    Array.Copy(System.BitConverter.GetBytes(nVersion), 0, tBytes, nIndex, 2);
                    nIndex += 2;

					Array.Copy(dBytes, 0, tBytes, nIndex, dBytes.Length);
					nIndex += dBytes.Length;

					// The new array is already zero-filled, and this byte is the terminator that
					// nLength counts.
					tBytes[nIndex] = 0;
					++nIndex;
					
					UnityNetWork.Instance.SendData(tBytes);
					Global.DebugLog(" login");
					return true;
				}
				return false;
			}
			catch(Exception e)
			{
				Global.DebugLog(e.Message);
				return false;
			}
		}
        /// <summary>
        /// 请求选择角色
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public bool selectRole(string name) {
			// 65-byte packet: the opcode, then the UTF-8 name in a zero-padded 64-byte field; an
			// empty name returns false, and errors go to Unity's Debug.Log rather than
			// Global.DebugLog.
			try
			{
                if(name != string.Empty){
                    byte[] tBytes2 = System.Text.Encoding.UTF8.GetBytes(name);
					
					
					byte[] tBytes = new byte[1 + 64];
					int nIndex = 0;
					tBytes[nIndex] = (byte)C2SProtocol.C2S_SelectRole;
					++nIndex;
					
					Array.Copy(tBytes2, 0, tBytes, nIndex, tBytes2.Length);
					
					nIndex += 64;
					
					UnityNetWork.Instance.SendData(tBytes);
                    return true;
                }
                return false;
			}
			catch(Exception e)
			{
                Debug.Log(e.Message);
                return false;
			}
		}
        /// <summary>
        /// 获得账号信息
        /// </summary>
		private void getAccountInfo()
		{
			try
			{
                // The opcode is sent as the two BitConverter bytes of an Int16, unlike the
                // one-byte opcodes of the other requests here.
                short code = (Int16)C2SProtocol.C2S_GetAccountInfo;

                UnityNetWork.Instance.SendData(System.BitConverter.GetBytes(code));
				
				Global.DebugLog("Send Data ------> C2S_GetAccountInfo!");
			}
			catch(Exception e)
			{
				Global.DebugLog(e.Message);
			}
		}
        /// <summary>
        /// 获得账号详细信息
        /// </summary>
        /// <param name="playerIndex"></param>
		public void getAccountDetailInfo(int playerIndex)
		{
			try
			{
				Global.DebugLog("Send Data ------> C2S_GetAccountDetailInfo!");
				
				// 5-byte packet: the opcode, then the player index as four BitConverter bytes.
				byte[] tBytes = new byte[1 + 4];
				byte[] indexBytes = System.BitConverter.GetBytes(playerIndex);
				
                tBytes[0] = (byte)C2SProtocol.C2S_GetAccountDetailInfo;

				Array.Copy(indexBytes, 0, tBytes, 1, indexBytes.Length);
				
				UnityNetWork.Instance.SendData(tBytes);
			}
			catch(Exception e)
			{
				Global.DebugLog(e.Message);
			}
		}

        public void getRoleDetailInfo(int roleIndex, bool withEquipment)
		{
			try
			{
				// 6 bytes: the opcode, the role index at 1–4, and a last byte of 1 to ask for
				// equipment or 0 otherwise.
				byte[] tBytes = new byte[1 + 4 + 1];
				byte[] tRoleIndexBytes = System.BitConverter.GetBytes(roleIndex);

                tBytes[0] = (byte)C2SProtocol.C2S_GetRoleDetailInfo;

				Array.Copy(tRoleIndexBytes, 0, tBytes, 1, tRoleIndexBytes.Length);
				tBytes[tBytes.Length - 1] = (byte)(withEquipment ? 1 : 0);
				
				UnityNetWork.Instance.SendData(tBytes);
			}
			catch(Exception e)
			{
				Global.DebugLog(e.Message);
			}
		}
        /// <summary>
        /// 合成物品
        /// </summary>
        /// <param name="mainItemIndex"></param>
        /// <param name="combineItemIndex"></param>
        /// <param name="combineOption"></param>
        /// <returns></returns>
        public bool combineItem(int mainItemIndex, int combineItemIndex, ItemCombineOption combineOption)
        {
            try
            {
                // 10 bytes: the opcode, the main item index at 1–4, the combine item index at 5–8
                // and the option at 9, narrowed to one byte.
                byte[] tBytes = new byte[1 + 4 + 4 + 1];

                tBytes[0] = (byte)C2SProtocol.C2S_CombineItem;
                Array.Copy(System.BitConverter.GetBytes(mainItemIndex), 0, tBytes, 1, 4);
                Array.Copy(System.BitConverter.GetBytes(combineItemIndex), 0, tBytes, 5, 4);
                tBytes[9] = (byte)combineOption;

                UnityNetWork.Instance.SendData(tBytes);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获得合成物品信息
        /// </summary>
        /// <param name="mainItemIndex"></param>
        /// <param name="combineItemIndex"></param>
        /// <returns></returns>
        public bool getCombineItemInfo(int mainItemIndex, int combineItemIndex)
        {
            // The two indexes are stored in UIManager before the send, so they stay set even if
            // the send throws.
            UIManager.Instance.mCurCombineItemIndex = mainItemIndex;
            UIManager.Instance.mCurCombinePaperIndex = combineItemIndex;
            try
            {
                byte[] tBytes = new byte[1 + 4 + 4];

                tBytes[0] = (byte)C2SProtocol.C2S_GetCombineItemInfo;
                Array.Copy(System.BitConverter.GetBytes(mainItemIndex), 0, tBytes, 1, 4);
                Array.Copy(System.BitConverter.GetBytes(combineItemIndex), 0, tBytes, 5, 4);

                UnityNetWork.Instance.SendData(tBytes);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        #region 技能信息包头
        /// <summary>
        /// 升级技能
        /// </summary>
        /// <returns></returns>
        public bool upgradeSkill()
        {
            try
            {
                // Opcode only; the packet names no skill.
                byte[] tBytes = new byte[1];

                tBytes[0] = (byte)C2SProtocol.C2S_UpgradeSkill;

                UnityNetWork.Instance.SendData(tBytes);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 升级单个被动技能
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public bool upgradePassiveSkill(int skillID)
        {
            try
            {
                // 5 bytes: the opcode and the skill ID.
                byte[] tBytes = new byte[1 + 4];

                tBytes[0] = (byte)C2SProtocol.C2S_UpgradePassiveSkill;
                Array.Copy(System.BitConverter.GetBytes(skillID), 0, tBytes, 1, 4);

                UnityNetWork.Instance.SendData(tBytes);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        #endregion
        /// <summary>
        /// 升级阵法
        /// </summary>
        /// <param name="formationID"></param>
		public void upgradeFormation(int formationID) {
			try {
				// 5 bytes: the opcode and the formation ID; errors are logged and swallowed, and
				// there is no return value to report a failure.
				byte[] tBytes = new byte[1 + 4];

                tBytes[0] = (byte)C2SProtocol.C2S_UpgradeFormation;
				Array.Copy(System.BitConverter.GetBytes(formationID), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
        /// <summary>
        /// 获得阵法
        /// </summary>
		public void getFormation() {
			// No try block here, so an exception from SendData reaches the caller.
			byte[] tBytes = new byte[1];

            tBytes[0] = (byte)C2SProtocol.C2S_GetFormationInfo;
			UnityNetWork.Instance.SendData(tBytes);
		}
        /// <summary>
        /// 设置当前阵法
        /// </summary>
        /// <param name="id"></param>
		public void setCurFormation(int id) {
			try {
				byte[] tBytes = new byte[1 + 4];

                tBytes[0] = (byte)C2SProtocol.C2S_SetCurFormation;
				Array.Copy(System.BitConverter.GetBytes(id), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
        /// <summary>
        /// 设置阵中角色
        /// </summary>
        /// <param name="roleIdx"></param>
        /// <param name="formationID"></param>
        /// <param name="placeIdx"></param>
		public void placeRoleInFormation(int roleIdx, int formationID, int placeIdx) {
			try {
				int i = 0;
				// 13 bytes: the opcode, the role index at 1–4, the formation ID at 5–8 and the
				// place index at 9–12.
				byte[] tBytes = new byte[1 + 4 + 4 + 4];
				tBytes[i] = (byte)C2SProtocol.C2S_PlaceRoleInFormation;
				++i;
				Array.Copy(System.BitConverter.GetBytes(roleIdx), 0, tBytes, i, 4);
				i += 4;
				
				Array.Copy(System.BitConverter.GetBytes(formationID), 0, tBytes, i, 4);
				i += 4;
				
				Array.Copy(System.BitConverter.GetBytes(placeIdx), 0, tBytes, i, 4);
				i += 4;
				
				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
        #region 被动技能请求
        /// <summary>
        /// 请求被动技能信息
        /// </summary>
        /// <returns></returns>
		public bool getPassiveSkillInfo() 
		{
			// Forwards -1, which BitConverter writes as four 0xFF bytes.
			return getPassiveSkillInfo(-1);
		}
        /// <summary>
        /// 请求被动技能信息
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public bool getPassiveSkillInfo(int skillID) 
		{
			try {
				int i = 0;
				// 5 bytes: the opcode and the skill ID, with the running index i tracking the
				// offset of each field.
				byte[] tBytes = new byte[1 + 4];
				tBytes[i] = (byte)C2SProtocol.C2S_GetPassiveSkillInfo;
				++i;
				Array.Copy(System.BitConverter.GetBytes(skillID), 0, tBytes, i, 4);
				i += 4;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
        /// <summary>
        /// 获取技能信息
        /// </summary>
        /// <returns></returns>
		public bool getSkillInfo()
		{
			try {
				int i = 0;
				byte[] tBytes = new byte[1];
				tBytes[i] = (byte)C2SProtocol.C2S_GetSkillInfo;
				++i;

				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
        }
        #endregion
        /// <summary>
        /// 请求技能升级冷却时间
        /// </summary>
        /// <returns></returns>
        public bool getUpgradeSkillColddown()
        {
            try
            {
                int i = 0;
                byte[] tBytes = new byte[1];
                // Opcode-only request; true only means SendData did not throw.
                tBytes[i] = (byte)C2SProtocol.C2S_GetUpgradeSkillColddown;
                ++i;

                UnityNetWork.Instance.SendData(tBytes);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获得地下城SAO冷却时间
        /// </summary>
        /// <returns></returns>
        public bool getDundeonSaoColddown()
        {
            try
            {
                int i = 0;
                byte[] tBytes = new byte[1];
                // Opcode-only request; setCDTime also sends it when DungeonTime runs down to zero.
                tBytes[i] = (byte)C2SProtocol.C2S_GetDungeonColddown;
                ++i;

                UnityNetWork.Instance.SendData(tBytes);

                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 聊天
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="message"></param>
		public void chat(int channel, string message)
		{
			try {
				// Packet: the opcode, the channel as one byte, the message length as a 2-byte
				// short, then the UTF-8 message, so "hi" gives a 6-byte packet; a null message
				// throws in GetBytes and is only logged.
				byte[] lBytes = System.Text.Encoding.UTF8.GetBytes(message);
				byte[] tBytes = new byte[1 + 1 + 2 + lBytes.Length];

				int i = 0;

				tBytes[i] = (byte)C2SProtocol.C2S_Chat;
				++i;

				// The channel is narrowed to one byte, so 256 is sent as 0.
				tBytes[i] = (byte)channel;
				++i;

				// The length field holds the byte count, not the character count, cast to short; a
				// message over 32767 bytes wraps to a negative length.
				Array.Copy(System.BitConverter.GetBytes((short)lBytes.Length), 0, tBytes, i, 2);
				i += 2;

				Array.Copy(lBytes, 0, tBytes, i, lBytes.Length);
				i += lBytes.Length;

				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
		
		public bool moveItem(int srcBagType, int srcBagIndex, int dstBagType, int dstBagIndex)
		{
			try {
				// 7 bytes: both bag types come first (at 1 and 2), then both indexes as shorts
				// (source at 3–4, destination at 5–6), rather than being grouped per bag.
				byte[] tBytes = new byte[1 + 1 + 1 + 2 + 2];
				
				tBytes[0] = (byte)C2SProtocol.C2S_MoveItem;
				tBytes[1] = (byte)srcBagType;
				tBytes[2] = (byte)dstBagType;
				Array.Copy(System.BitConverter.GetBytes((short)srcBagIndex), 0, tBytes, 3, 2);
				Array.Copy(System.BitConverter.GetBytes((short)dstBagIndex), 0, tBytes, 5, 2);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool equipItem(int itemIndex, int roleIndex)
		{
			try {
				// 9 bytes: the opcode, the item index at 1–4 and the role index at 5–8.
				byte[] tBytes = new byte[1 + 4 + 4];
				
				tBytes[0] = (byte)C2SProtocol.C2S_EquipItem;
				Array.Copy(System.BitConverter.GetBytes(itemIndex), 0, tBytes, 1, 4);
				Array.Copy(System.BitConverter.GetBytes(roleIndex), 0, tBytes, 5, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool unequipItem(int roleIndex, int equipPosition) 
		{
			// Passes -1 as the target position, which the byte cast in the overload sends as 255.
			return unequipItem(roleIndex, equipPosition, -1);
		}
		
		public bool unequipItem(int roleIndex, int equipPosition, int nTargetPosition) 
		{
			try {
				// 7 bytes: the opcode, the role index at 1–4, the equip position at 5 and the
				// target position at 6; both positions keep only their low byte.
				byte[] tBytes = new byte[1 + 4 + 1 + 1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_UnequipItem;
				Array.Copy(System.BitConverter.GetBytes(roleIndex), 0, tBytes, 1, 4);
				tBytes[5] = (byte)equipPosition;
                tBytes[6] = (byte)nTargetPosition;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getMapList(int sceneID) 
		{
			try {
				// 5 bytes: the opcode, then sceneID as a full four-byte int.
				byte[] tBytes = new byte[1 + 4];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetMapList;
				Array.Copy(System.BitConverter.GetBytes(sceneID), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool getTavernInfo() 
		{
			try {
				// Opcode only, in the same shape as getArenaInfo, getTrainInfo and
				// getRepurchaseList below.
				byte[] tBytes = new byte[1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetTavernInfo;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool recruitRole(int roleID, int itemNum)
		{
			try {
				// 9 bytes: the opcode, the role ID at 1–4 and the item count at 5–8.
				byte[] tBytes = new byte[1 + 4 + 4];

				tBytes[0] = (byte)C2SProtocol.C2S_RecruitRole;
				Array.Copy(System.BitConverter.GetBytes(roleID), 0, tBytes, 1, 4);
				Array.Copy(System.BitConverter.GetBytes(itemNum), 0, tBytes, 5, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool dismissRole(int roleID) 
		{
			try {
				// 5 bytes: the opcode and the role ID.
				byte[] tBytes = new byte[1 + 4];

				tBytes[0] = (byte)C2SProtocol.C2S_DismissRole;
				Array.Copy(System.BitConverter.GetBytes(roleID), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getArenaInfo() 
		{
			try {
				byte[] tBytes = new byte[1];

				tBytes[0] = (byte)C2SProtocol.C2S_GetArenaInfo;

				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool attackArenaPlayer(int rank) 
		{
			try {
				// The rank is narrowed to a 2-byte short, so ranks above 32767 wrap.
				byte[] tBytes = new byte[1 + 2];

				tBytes[0] = (byte)C2SProtocol.C2S_AttackArenaPlayer;
				Array.Copy(System.BitConverter.GetBytes((short)rank), 0, tBytes, 1, 2);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getTrainInfo() 
		{
			try {
				byte[] tBytes = new byte[1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetTrainInfo;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool getSingleTrainInfo(int roleIndex)
		{
			try {
				// 5 bytes: the opcode and the role index.
				byte[] tBytes = new byte[1 + 4];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetSingleTrainInfo;
				Array.Copy(System.BitConverter.GetBytes(roleIndex), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool train(int roleIndex, TrainPropertyType propertyType, bool useGold) 
		{
			try {
				// 7 bytes: the opcode, the role index at 1–4, the property type at 5, and at 6 a 1
				// when gold is used, else 0.
				byte[] tBytes = new byte[1 + 4 + 1 + 1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_Train;
				Array.Copy(System.BitConverter.GetBytes(roleIndex), 0, tBytes, 1, 4);
				tBytes[5] = (byte)propertyType;
				tBytes[6] = (byte)(useGold ? 1 : 0);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool reincarnation(int roleIndex) 
		{
			try {
				// 5 bytes: the opcode and the role index.
				byte[] tBytes = new byte[1 + 4];
				
				tBytes[0] = (byte)C2SProtocol.C2S_Reincarnation;
				Array.Copy(System.BitConverter.GetBytes(roleIndex), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool openShop(int shopID) 
		{
			try {
				// The shop ID goes out here as a 2-byte short, while buyItem sends its shop ID as
				// a 4-byte int.
				byte[] tBytes = new byte[1 + 2];

				tBytes[0] = (byte)C2SProtocol.C2S_OpenShop;
				Array.Copy(System.BitConverter.GetBytes((short)shopID), 0, tBytes, 1, 2);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool strengthenItem(int itemIndex, bool autoClearColddown, bool strengthenEx)
		{
			try {
				// 7 bytes: the opcode, the item index at 1–4, then two flag bytes, 1 or 0 each:
				// auto-clear cooldown at 5 and extended strengthen at 6.
				byte[] tBytes = new byte[1 + 4 + 1 + 1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_StrengthenItem;
				Array.Copy(System.BitConverter.GetBytes(itemIndex), 0, tBytes, 1, 4);
				tBytes[5] = (byte)(autoClearColddown ? 1 : 0);
				tBytes[6] = (byte)(strengthenEx ? 1 : 0);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool getStrengthenItemInfo(int itemIndex) 
		{
			try {
				// 5 bytes: the opcode and the item index.
				byte[] tBytes = new byte[1 + 4];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetStrengthenItemInfo;
				Array.Copy(System.BitConverter.GetBytes(itemIndex), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool getStrengthenItemColddown() 
		{
			try {
				byte[] tBytes = new byte[1];
				
				// Opcode-only request; setCDTime also sends it when StrengthTime reaches zero.
				tBytes[0] = (byte)C2SProtocol.C2S_GetStrengthenItemColddown;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool sellItem(int itemIndex) 
		{
			try {
				// 5 bytes: the opcode and the item index.
				byte[] tBytes = new byte[1 + 4];

				tBytes[0] = (byte)C2SProtocol.C2S_SellItem;
				Array.Copy(System.BitConverter.GetBytes(itemIndex), 0, tBytes, 1, 4);
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool buyItem(int shopID, int commodityIndex)
		{
			try {
				// 7 bytes: the opcode, the shop ID at 1–4 and the commodity index as a short at
				// 5–6.
				byte[] tBytes = new byte[1 + 4 + 2];
				
				tBytes[0] = (byte)C2SProtocol.C2S_BuyItem;
				Array.Copy(System.BitConverter.GetBytes(shopID), 0, tBytes, 1, 4);
				Array.Copy(System.BitConverter.GetBytes((short)commodityIndex), 0, tBytes, 5, 2);
				
				UnityNetWork.Instance.SendData(tBytes);
				
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}

		public bool getRepurchaseList()
		{
			try {
				byte[] tBytes = new byte[1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_GetRepurchaseList;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public bool repurchaseItem(int index)
		{
			try {
				byte[] tBytes = new byte[1 + 1];
				
				tBytes[0] = (byte)C2SProtocol.C2S_RepurchaseItem;
				// The index is narrowed to one byte, so only 0–255 can be sent, and 256 goes out
				// as 0.
				tBytes[1] = (byte)index;
				
				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		
		public void getMenu(int npcID)
		{
			try {
				// 5 bytes: the opcode and the NPC ID.
				byte[] tBytes = new byte[1 + 4];

				int i = 0;

				tBytes[i] = (byte)C2SProtocol.C2S_GetMenu;
				++i;

				Array.Copy(System.BitConverter.GetBytes(npcID), 0, tBytes, i, 4);
				i += 4;

				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
		
		public void clickMenu(int menuItemIndex)
		{
			try {
				// The NPC menu is closed before the packet is built; both steps share the try, so
				// a throw from CloseUi also stops the send.
				UIManager.Instance.CloseUi("NpcMenuUI");

				byte[] tBytes = new byte[1 + 2];

				int i = 0;

				tBytes[i] = (byte)C2SProtocol.C2S_ClickMenu;
				++i;

				// The menu item index is sent as a 2-byte short after the opcode.
				Array.Copy(System.BitConverter.GetBytes((short)menuItemIndex), 0, tBytes, i, 2);
				i += 2;

				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
		
		public void getTaskList(int taskListType)
		{
			try {
				byte[] tBytes = new byte[2];

				tBytes[0] = (byte)C2SProtocol.C2S_GetTaskList;
				// 2 bytes: the opcode and the list type narrowed to one byte.
				tBytes[1] = (byte)taskListType;
				
				UnityNetWork.Instance.SendData(tBytes);
			} catch (Exception e) {
				Global.DebugLog(e.Message);
			}
		}
		
		public bool getTaskExtraInfo(int taskID) 
		{
			try {
				byte[] tBytes = new byte[1 + 4];

				tBytes[0] = (byte)C2SProtocol.C2S_GetTaskExtraInfo;
				// 5 bytes: the opcode and the task ID as four BitConverter bytes.
				Array.Copy(System.BitConverter.GetBytes(taskID), 0, tBytes, 1, 4);

				UnityNetWork.Instance.SendData(tBytes);
				return true;
			} catch (Exception e) {
				Global.DebugLog(e.Message);
				return false;
			}
		}
		#endregion
	}
}
