/*
 * Runs the client side of a boss fight, either the base kind or the family kind. It is driven by
 * server text messages and by an Update call made every frame. An "enter" message stores the map,
 * boss, hit points, positions and timers and sets the step to enter. LoadMapOver then moves the
 * step to enterOver, after which Update places the player, spawns the boss, opens the UI and
 * counts down the wait. FightData switches the step to attack while a fight plays, and FightOver
 * puts it back to wait. Message boxes are queued in m_lstMsg and shown one at a time, and every
 * outgoing request uses the protocol name chosen when the fight was entered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace ObneTra
{
	/// <summary>
	/// Update moves through enter, enterOver, openUI, wait and then move. The attack step lasts
	/// while a fight plays, and none means no fight is active.
	/// </summary>
	public enum eBF_Step
	{
		none = -1,
		enter,
		enterOver,
		openUI,
		wait,
		move,
		attack,
	};
	
	public enum eBF_Type
	{	
		bf_base,
		bf_family,
	}
	public class BossFight 
	{
		public eBF_Step		m_curStep;
		public eBF_Type		m_curType;

		private int 		m_nMapID;
		private int			m_nBossID;
		private int 		m_nBossHp;
		private int			m_nBossMaxHp;

		/// <summary>
		/// m_nWaitTime is the cooldown that FightOver copies into m_nNeedWaitTime. Update counts
		/// m_nNeedWaitTime seconds from m_StartTime.
		/// </summary>
		private int         m_nWaitTime;
		private int         m_nNeedWaitTime;
		/// <summary>
		/// Time in whole seconds from GetSysTicks, set when the boss is spawned or a fight starts.
		/// The "clear" message zeroes it along with the needed wait.
		/// </summary>
		private long		m_StartTime;
		private int 		m_nFromMapID;
		private GameObject	m_enemyObj;
		private int			m_nStartPosX;
		private int 		m_nStartPosY;

		public int 			m_nMaxX = 600;

		/// <summary>
		/// Time.time of the last ApplyInfo request; Update sends another one after more than 3
		/// seconds.
		/// </summary>
		private float 		m_nApplyTime;			

		public InitBossFightUi	m_script;

		GrayscaleEffect effect;

		public Camera mMainCamera;

		/// <summary>
		/// Absolute end time on the GetSysTicks seconds scale. Only EnterMap sets it, and it is
		/// zeroed on exit.
		/// </summary>
		public long 		m_finishTime;

		/// <summary>
		/// First-in-first-out queue of pending message boxes, drained one per OpenBoxMsg call.
		/// </summary>
		List<sMessageBoxInfo> m_lstMsg;

		/// <summary>
		/// Protocol name used by every request this class sends. EnterMap and EnterMapFamily switch
		/// it between the two fight kinds.
		/// </summary>
		private string 		m_strProName = "C2S_BossFight";

		Vector2				m_enemyPos = Vector2.zero;

		public BossFight()
		{
			m_curStep = eBF_Step.none;
			m_lstMsg = new List<sMessageBoxInfo>();
		}

		public int BossHp
		{
			get
			{
				return m_nBossHp;
			}
		}

		/// <summary>
		/// Cancelling does nothing. Confirming tears the fight down: it clears the queue and the
		/// grayscale effect, removes fight render leftovers, closes the UI, returns to m_nFromMapID
		/// unless a map entry is already in progress, resets the step, destroys the boss and
		/// restores the main UI buttons.
		/// </summary>
		public void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
		{
			if(IsClickOk)
			{
				m_lstMsg.Clear();
				RemoveGrayscale();
				GameClient.Instance.MyDungeon.m_FightRender.DestoryChangeBan();
				GameClient.Instance.MyDungeon.m_FightRender.DestoryFightFont();
				UIManager.Instance.CloseUi("MobBossFightUI");
				if(!Global.isEnteringMap)
				{
					GameClient.Instance.enterMap(m_nFromMapID);
				}
				m_curStep = eBF_Step.none;
				if(m_enemyObj != null)
				{
					UnityEngine.Object.Destroy(m_enemyObj);
				}

				MainUIBase uitemp = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
				if(uitemp!=null)
				{
					uitemp.ActiveExitDungeonBtn(false);
					uitemp.HideLeftBtns(false);
				}
				
				if(m_lstMsg != null)
				{
					m_lstMsg.Clear();
				}	
			}
		}

		/// <summary>
		/// The head arrives separately, but the handlers still read their arguments from index 1,
		/// the same layout as TextProtocol where index 0 holds the head.
		/// </summary>
		public void TextFamilyProtocol(string head, List<TextProtocolData> dataList)
		{
			switch(head)
			{
			case "enter":
				{
					// Unlike EnterMap, the family path does not check the list length and does not
					// request a map change.
					EnterMapFamily(dataList);
					UIManager.Instance.CloseUi("MobTongUI");	
				}
				break;
			case "return":
				{
					FightOver(false);
				}
				break;
			case "clear":
				{
					m_StartTime = 0;
					m_nNeedWaitTime = 0;
				}
				break;
			case "exit":
				{
					if(dataList.Count != 2)
						return;
					string strMsg = (string)dataList[1].mValue;
					ExitBossMap(strMsg);
					m_finishTime = 0;
				}
				break;
			case "exitex":
				{
					// Runs the same teardown as confirming the exit box.
					this.ProcessBoxCallBack(true, true);
				}
				break;
			case "bosshp":
				{
					if(dataList.Count != 2)
						return;
					m_nBossHp = (int)dataList[1].mValue;
					if(m_script != null)
					{
						m_script.UpdateHp(m_nBossHp, m_nBossMaxHp);
					}
				}
				break;
			case "returnpos":
				{
					if(dataList.Count != 2)
						return;
					int roleid = (int)dataList[1].mValue;
					GameObject tempObj = GameClient.Instance.mActorManager.GetActor(roleid);
					if(tempObj == null)
						return;
					SetPlayerPos(tempObj);
				}break;			
			case "boxmsg":
				{
					if(dataList.Count != 2)
						return;
					string msg = (string)dataList[1].mValue;
					sMessageBoxInfo info = new sMessageBoxInfo();
					info.text = msg;
					info.type = MessageBoxType.MB_OkWithoutSel;
					info.callback = new ProcessBoxCallBack(RewardMsgCallBack);
					// The message is only queued here. It is shown the next time OpenBoxMsg runs,
					// which happens after FightOver, after an exit, or when the previous reward
					// box closes.
					m_lstMsg.Add(info);	
				}break;
			case "online":
				{
					int nNum = (int)dataList[1].mValue;
					if(m_script != null)
						m_script.UpdateStateInfoEx(nNum);
				}
				break;
			case "top":
				UpdateTopInfo(dataList);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Index 0 holds the head string, and each case checks the exact argument count it needs
		/// before reading.
		/// </summary>
		public void TextProtocol(List<TextProtocolData> dataList)
		{
			if(dataList.Count <= 0)
				return;
			string protocolhead = (string)dataList[0].mValue;
			switch(protocolhead)
			{
			case "enter":
				EnterMap(dataList);
				break;
			case "return":
				FightOver(false);
				break;
			case "clear":
				m_StartTime = 0;
				m_nNeedWaitTime = 0;
				break;
			case "exit":
				{
					if(dataList.Count != 2)
						return;
					string strMsg = (string)dataList[1].mValue; 
					ExitBossMap(strMsg);
					m_finishTime = 0;
				}
				break;
			case "top":
				UpdateTopInfo(dataList);
				break;
			case "bosshp":
				{
					if(dataList.Count != 2)
						return;
					m_nBossHp = (int)dataList[1].mValue;
					if(m_script != null)
					{
						m_script.UpdateHp(m_nBossHp, m_nBossMaxHp);
					}
				}break;
			case "buff":
				{
					// Expects exactly three entries: the head, a message and a time.
					if(dataList.Count != 3)
						return;
					string msg = (string)dataList[1].mValue;
					int time = (int)dataList[2].mValue;
					if(m_script != null)
					{
						m_script.UpdateStateInfo(time, msg);
					}
				}break;
			case "returnpos":
				{
					if(dataList.Count != 2)
						return;
					int roleid = (int)dataList[1].mValue;
					GameObject tempObj = GameClient.Instance.mActorManager.GetActor(roleid);
					if(tempObj == null)
						return;
					SetPlayerPos(tempObj);
				}break;
			case "boxmsg":
				{
					if(dataList.Count != 2)
						return;
					string msg = (string)dataList[1].mValue;
					sMessageBoxInfo info = new sMessageBoxInfo();
					info.text = msg;
					info.type = MessageBoxType.MB_OkWithoutSel;
					info.callback = new ProcessBoxCallBack(RewardMsgCallBack);
					m_lstMsg.Add(info);	
				}break;
			default:
				break;
			}
		}

		/// <summary>
		/// Moves the player to the map's start point, keeping its z. SendMessage uses
		/// DontRequireReceiver, so a missing handler raises no error.
		/// </summary>
		void SetPlayerPos(GameObject player)
		{
			Vector3 vpostemp = player.transform.position;
			player.transform.position = new Vector3(m_nStartPosX, m_nStartPosY, vpostemp.z);
			player.SendMessage("SetTargetPosEx", mMainCamera, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Expected layout: [1] the count num, [2] the player's own damage, then (num-2)/2 name and
		/// damage pairs starting at index 3. For example, num = 6 gives 2 pairs read from indices 3
		/// to 6. A num below 2 updates nothing.
		/// </summary>
		void UpdateTopInfo(List<TextProtocolData> dataList)
		{
			if(dataList.Count <= 2)
				return;
			if(m_script == null)
				return;

			int num = (int)dataList[1].mValue;	
			if(num >= 2)
			{
				int i = 2;
				int nTempNum = (num-2)/2;
				int nSelfHurm = (int)dataList[i].mValue;
				++i;
				List<sTopInfo> lstInfo = new List<sTopInfo>();
				for(int j = 0; j < nTempNum; ++j)
				{
					sTopInfo info = new sTopInfo();
					info.name = (string)dataList[i].mValue;
					++i;
					info.dmg = (int)dataList[i].mValue;
					++i;
					lstInfo.Add(info);
				}
				m_script.UpdateTopInfo(nSelfHurm, lstInfo);
			}
		}


		public void ExitBossMap(string msg)
		{
			if(m_script != null)
			{
				m_script.Over();
			}

			sMessageBoxInfo info = new sMessageBoxInfo();
			info.text = msg;
			info.type = MessageBoxType.MB_OkWithoutSel;
			info.callback = new ProcessBoxCallBack(ProcessBoxCallBack);

			m_lstMsg.Add(info);

			// During a fight the box stays queued, and FightOver shows it once the fight ends.
			if(m_curStep == eBF_Step.attack)
			{
				return;
			}
			OpenBoxMsg();
		}


		/// <summary>
		/// Shows a box with both buttons. During a fight it is only queued; otherwise any queued
		/// boxes are discarded and this one is shown at once.
		/// </summary>
		public void ExitBossMapEx(string msg)
		{
			sMessageBoxInfo info = new sMessageBoxInfo();
			info.text = msg;
			info.type = MessageBoxType.MB_BothWithoutSel;
			info.callback = new ProcessBoxCallBack(ProcessBoxCallBack);

			if(m_curStep == eBF_Step.attack)
			{
				m_lstMsg.Add(info);
				return;
			}

			m_lstMsg.Clear();
			
			MessageBoxManager.Instance.MessageBox (info);
		}
	


		/// <summary>
		/// Gathers download entries for the skills, states and models this fight needs. Player
		/// roles with ID 0 contribute skill and state resources. Other player role IDs are only
		/// recorded, so the boss loop skips them. Boss role IDs of 0 or -1, and repeated IDs, are
		/// skipped as well.
		/// </summary>
		List<sDownloadInfo> GetBossFightRes(int nBossID)
		{
			List<string> lstPath = new List<string>();
			
			List<int> lstRoleID = new List<int>();
			foreach (Role role in GameClient.Instance.MyPlayer.mRoles)
			{
				int nRoleID = role.mRoleID;
				if (nRoleID == -1 || lstRoleID.Contains(nRoleID) )
				{
					continue;
				}

				if ( nRoleID == 0 )
				{
					int mainRoleSkillID = role.mSkillID;
					List<string> lstRes = FightEffectMag.Instance.InitSkill(mainRoleSkillID, role.mJob);
					foreach ( string strRes in lstRes )
					{
						lstPath.Add(strRes);
					}

					List<string> lstState = FightEffectMag.Instance.InitState(mainRoleSkillID);
					if ( lstState != null )
					{
						foreach ( string strRes in lstState )
						{
							lstPath.Add(strRes);
						}
					}
				}
				else
				{
					lstRoleID.Add(role.mRoleID);
				}
			}
			
			int bossid = nBossID;
			if (EnemyTable.Instance.mEnemies.ContainsKey(bossid))
			{
				TEnemy bossTemp = EnemyTable.Instance.mEnemies[bossid];
				lstPath.Add(bossTemp.mModelUrl);
				// Assumes the boss template has at least nine role slots.
				for (int i=0; i<9; i++)
				{
					int roleid = bossTemp.mRoles[i];
					if (roleid == 0 || roleid == -1 || lstRoleID.Contains(roleid))
					{
						continue;
					}
					
					lstRoleID.Add(roleid);
					
					TRole roleTemp = RoleTable.Instance.mRoleInfo[roleid];

					List<string> lstRes = FightEffectMag.Instance.InitSkill(roleTemp.mSkillID, roleTemp.mJob);
					foreach ( string strRes in lstRes )
					{
						lstPath.Add(strRes);
					}

					List<string> lstState = FightEffectMag.Instance.InitState(roleTemp.mSkillID);
					if ( lstState != null )
					{
						foreach ( string strRes in lstState )
						{
							lstPath.Add(strRes);
						}

					}

					lstPath.Add(roleTemp.mModelUrl);
				}

			}
			
			List<sDownloadInfo> lstDownLoad = new List<sDownloadInfo>();
			foreach(string strTemp in lstPath)
			{
				sDownloadInfo dTemp = new sDownloadInfo();
				// The download path is the resource address plus the relative path, while the name
				// keeps the relative path alone.
				dTemp.path = UnityNetWork.Instance.ResIPAddress + strTemp;
				dTemp.name = strTemp;
				dTemp.type = eDownloadResType.T_GameObject;
				dTemp.callback =null;
				lstDownLoad.Add(dTemp);
			}
			
			return lstDownLoad;
		}

		/// <summary>
		/// Layout: [1] map, [2] boss, [3] hp, [4] max hp, [5] and [6] the boss x and y, [7] wait
		/// time, [8] needed wait time. m_finishTime is not set, and resetting m_nApplyTime delays
		/// the next ApplyInfo by 3 seconds.
		/// </summary>
		void EnterMapFamily(List<TextProtocolData> dataList)
		{
			m_curType = eBF_Type.bf_family;
			m_strProName = "C2S_FamilyFight";
			int i = 1;
			m_nMapID = (int)dataList[i].mValue;	
			++i;
			m_nBossID = (int)dataList[i].mValue;
			++i;
			m_nBossHp = (int)dataList[i].mValue;
			++i;
			m_nBossMaxHp = (int)dataList[i].mValue;
			++i;
			m_enemyPos = new Vector2( (int)dataList[i].mValue ,(int)dataList[i+1].mValue);
			i+=2;
			m_nWaitTime = (int)dataList[i].mValue;
			++i;
			m_nNeedWaitTime = (int)dataList[i].mValue;

			
			m_nFromMapID = SceneManager.Instance.CurMapID;
			m_nStartPosX = (int)MapTable.Instance.mMaps[m_nMapID].mStartX;
			m_nStartPosY = (int)MapTable.Instance.mMaps[m_nMapID].mStartY;
			
			m_curStep = eBF_Step.enter;	

			MainUIBase uitemp= UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
			if(uitemp!=null)
			{
				uitemp.ActiveExitDungeonBtn(true);
				uitemp.HideLeftBtns(true);
			}

			m_nApplyTime = Time.time;
		}

		/// <summary>
		/// Requires exactly 10 entries. Entries [1] to [8] match EnterMapFamily, and [9] is a
		/// duration in seconds.
		/// </summary>
		void EnterMap(List<TextProtocolData> dataList)
		{
			if(dataList.Count != 10)
				return;
			m_strProName = "C2S_BossFight";
			m_curType = eBF_Type.bf_base;
			int i = 1;
			m_nMapID = (int)dataList[i].mValue;
			++i;
			m_nBossID = (int)dataList[i].mValue;
			++i;
			m_nBossHp = (int)dataList[i].mValue;
			++i;
			m_nBossMaxHp = (int)dataList[i].mValue;
			++i;
			m_enemyPos = new Vector2( (int)dataList[i].mValue ,(int)dataList[i+1].mValue);
			i+=2;
			m_nWaitTime = (int)dataList[i].mValue;
			++i;
			m_nNeedWaitTime = (int)dataList[i].mValue;
			++i;
			// For example, if now is 1000 seconds and the duration is 300, m_finishTime becomes
			// 1300.
			m_finishTime = GetSysTicks() + (int)dataList[i].mValue;

			m_nFromMapID = SceneManager.Instance.CurMapID;		
			m_nStartPosX = (int)MapTable.Instance.mMaps[m_nMapID].mStartX;
			m_nStartPosY = (int)MapTable.Instance.mMaps[m_nMapID].mStartY;

			// Update makes no progress until LoadMapOver turns enter into enterOver.
			GameClient.Instance.enterMap(m_nMapID);
			
			m_curStep = eBF_Step.enter;	

			MainUIBase uitemp= UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
			if(uitemp!=null)
			{
				uitemp.ActiveExitDungeonBtn(true);
				uitemp.HideLeftBtns(true);
			}
		}

		/// <summary>
		/// m_nBossID must already be set by an enter message, because the boss resources are looked
		/// up from it.
		/// </summary>
		public List<sDownloadInfo> GetResList()
		{
			List<sDownloadInfo> lstDownLoad = new List<sDownloadInfo>();
			lstDownLoad.AddRange(GameClient.Instance.MyPlayer.InitRoles()) ;
			lstDownLoad.AddRange(GetBossFightRes(m_nBossID));
			lstDownLoad.AddRange(GameClient.Instance.MyDungeon.m_FightRender.LoadFightCommonRes());
			return lstDownLoad;
		}

		/// <summary>
		/// Update has no branch for attack, so the countdown pauses. Player movement is disabled,
		/// and ProcessFightMsg receives the render's messages. m_StartTime restarts from now.
		/// </summary>
		public void FightData(FightResult result)
		{				
			m_curStep = eBF_Step.attack;
			
			GameClient.Instance.PlayerObject.SendMessage( "SetAllowMove", false ) ;
			GameClient.Instance.PlayerObject.SendMessage( "SetTargetPos" );
												
			GameClient.Instance.MyDungeon.m_FightRender.StartPlay(result, new ProcessFightCallBack(ProcessFightMsg)
			                                                      ,-1,eFightType.T_BossFight);				
			m_StartTime = GetSysTicks();
		}

		/// <summary>
		/// Only the "Fight" message is handled. The player object and open UIs are hidden while the
		/// fight plays and restored afterwards.
		/// </summary>
		public void ProcessFightMsg(string msg, bool bIsFight)
		{
			if(msg == "Fight")
			{
				GameObject go = GameClient.Instance.PlayerObject;
				go.SetActiveRecursively(!bIsFight);
													
				if(bIsFight)
				{
					MessageBoxManager.Instance.mIsArenaFightState = false;
					MessageBoxManager.Instance.mIsSkyTempleFightState = false;	
					UIManager.Instance.HideAllOpenedUi();
				}
				else
				{
					UIManager.Instance.UnHideAllOpenUi();
					UIManager.Instance.mCanEscapeDungeon = true;
				}
			}	
		}
		
		void RemoveGrayscale()
		{
			if(effect != null)
			{
				GameObject.Destroy(effect);
				effect = null;
			}
		}

		/// <summary>
		/// Returns to wait with the full cooldown. Because m_StartTime is not reset here, the wait
		/// counts from the fight's start: a fight started at 100 with a 30-second wait allows
		/// moving from 130. m_enemyObj must exist, since SendMessage is called on it directly.
		/// </summary>
		public void FightOver(bool isWin, Camera mainCamera)
		{
			m_curStep = eBF_Step.wait;
			m_nNeedWaitTime = m_nWaitTime;
			
			m_enemyObj.SendMessage("StartAction");
			
			Vector3 vpostemp = GameClient.Instance.PlayerObject.transform.position;
			GameClient.Instance.PlayerObject.transform.position = new Vector3(m_nStartPosX, m_nStartPosY, vpostemp.z);
			GameClient.Instance.PlayerObject.SendMessage("SetTargetPosEx", mMainCamera);
			
			ReturnStartPos();
			
			GameClient.Instance.PlayerObject.SendMessage("SetAllowMove", true);

			// The grayscale effect is added only on a loss and only once; it is removed when the
			// wait ends or the fight is left.
			if(!isWin && effect == null)
			{
				effect = mainCamera.gameObject.AddComponent<GrayscaleEffect>() as GrayscaleEffect;

				if(effect != null)
				{
					effect.shader = Shader.Find("Hidden/Grayscale Effect");

				}
			}
			OpenBoxMsg();
		}

		/// <summary>
		/// Closing one reward box opens the next queued one, so the queue drains as a chain.
		/// </summary>
		void RewardMsgCallBack(bool IsClickOk,bool isSelect)
		{
			OpenBoxMsg();
		}

		void OpenBoxMsg()
		{
			if(m_lstMsg.Count > 0)
			{
				MessageBoxManager.Instance.MessageBox(m_lstMsg[0]);
				m_lstMsg.RemoveAt(0);
			}
		}

		public void FightOver(bool isWin)
		{
			FightOver(isWin, Camera.mainCamera);
		}
	
		/// <summary>
		/// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds of local time.
		/// </summary>
		public long GetSysTicks()
		{
			return System.DateTime.Now.Ticks/10000000;
		}
		
		void AddEnemy()
		{
			int bossid = m_nBossID;	
			string modelName = EnemyTable.Instance.mEnemies[bossid].mName;
			string modelUrl = GameClient.Instance.getModelUrlByEnemyID(bossid);
			GameObject prefab=DownloadManager.Instance.GetLocalResource(modelUrl) as GameObject;
			// If the prefab is not available the step stays at enterOver, and Update tries again
			// on the next frame.
			if(prefab==null)
			{
				Global.DebugLog("error onDungeonAction");
				return;
			}	
			
			m_enemyObj = GameClient.Instance.AddActor(bossid,modelName,m_enemyPos,EActorType.E_BossFightNpc,prefab);
			
			if(m_enemyObj!= null)
			{
				exSprite[] allsprite=m_enemyObj.GetComponentsInChildren<exSprite>();
				for(int i=0;i<allsprite.Length;++i)
				{
					// Each child sprite whose name contains "Sprite" has its parent rotated 180
					// degrees about Y.
					if(allsprite[i].name.Contains("Sprite"))
					{
						allsprite[i].transform.parent.localRotation=Quaternion.AngleAxis(180,Vector3.up);
					}
				}

				m_enemyObj.SendMessage("StartAction");
				m_curStep = eBF_Step.openUI;	
				m_StartTime = GetSysTicks();
			}
		}
		
		/// <summary>
		/// The UI is not opened in a city. m_script may stay null, and in that case Update looks
		/// the window up during the openUI step.
		/// </summary>
		void OpenUi()
		{
			bool isInCity = SceneManager.Instance.IsCurPlayerInCity();
			if( !isInCity)
			{
				m_script = UIManager.Instance.OpenUi("MobBossFightUI", true) as InitBossFightUi;
			}
		}
		
		void ApplyInfo()
		{
			TextProtocol pro = new TextProtocol(m_strProName);
			pro.push("ApplyInfo");
			GameClient.Instance.sendTextProtocol(pro);
		}

		void ReturnStartPos()
		{
			TextProtocol pro = new TextProtocol(m_strProName);
			pro.push("RtnStartPos");
			GameClient.Instance.sendTextProtocol(pro);
		}

		public void ApplyClear()
		{
			TextProtocol pro = new TextProtocol(m_strProName);
			pro.push("Clear");
			GameClient.Instance.sendTextProtocol(pro);
		}
		
		public void GetState()
		{
			TextProtocol pro = new TextProtocol(m_strProName);
			pro.push("GetState");
			GameClient.Instance.sendTextProtocol(pro);
		}
		
		/// <summary>
		/// Only moves forward from enter; calls made in any other step are ignored.
		/// </summary>
		public void LoadMapOver()
		{
			if(m_curStep == eBF_Step.enter)
			{
				m_curStep = eBF_Step.enterOver;
				GameClient.Instance.MyDungeon.m_FightRender.InitFightFont();
			}
		}
		
		public void Update()
		{
			// Sends an info request more than 3 seconds after the last one, in every step
			// including none.
			if(Time.time - m_nApplyTime > 3)
			{
				m_nApplyTime = Time.time;
				ApplyInfo();
			}
			
			if(m_curStep == eBF_Step.enterOver)
			{
				GameObject tempObj = GameClient.Instance.PlayerObject;
				// Waits until ChangeSceneMgr's end-scene counter is -1 or below and the player
				// object exists.
				if(ChangeSceneMgr.Instance.m_nEndSceneCounter <= - 1 && tempObj != null )
				{
					mMainCamera = Camera.mainCamera;
					SetPlayerPos(tempObj);
					AddEnemy();		
					OpenUi();
				}
			}
			else if(m_curStep == eBF_Step.openUI)
			{
				Debug.Log("iopen");
				if(m_script == null)
				{
					m_script = UIManager.Instance.getwindowui("MobBossFightUI") as InitBossFightUi;
				}
				if(m_script != null)
				{
					ApplyInfo();
					m_script.UpdateHpEx(m_nBossHp, m_nBossMaxHp);
					mMainCamera = Camera.mainCamera;
					m_curStep = eBF_Step.wait;
				}
			}
			else if(m_curStep == eBF_Step.wait)
			{
				// Without the UI script the countdown shows nothing and never ends.
				if(m_script == null)
				{
					return;
				}
				
				// This is negative while waiting. For example, with start 100, need 30 and now 120
				// the value is -10, so 10 is shown; at 130 it reaches 0 and the step becomes move.
				long lNeedTime = GetSysTicks() - m_StartTime - m_nNeedWaitTime;
				if(lNeedTime>=0)
				{
					m_script.SetTime(0);
					m_curStep = eBF_Step.move;
					RemoveGrayscale();
				}
				else
				{
					m_script.SetTime(-lNeedTime);
				}
			}
		}
	}
} ;// namespace ObneTra
