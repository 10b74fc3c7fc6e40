/*
 * Parses dungeon replies from byte buffers and runs the client side of a dungeon run. Each parser
 * reads from a shared offset passed by ref, so nested records continue where the previous one
 * stopped. Dungeon drives the flow: ApplyEnterDungeon sends a request, onEnterDungeon loads the
 * map, ResOverStartDungeon marks resources ready, and onDungeonAction stores the next server
 * action. Update hands that action to ProcessAction once no fight is playing. ProcessAction sets
 * mbWaitAction so ApplyDungeonAction may ask for the next one, and onDoDungeonAction plays fight
 * results until the end flag makes Update leave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

namespace ObneTra
{
	public class DungeonResult
	{
		/// <summary>
		/// Layout: six Int32 values in the platform byte order (24 bytes), then item count and
		/// evaluation bytes, then that many item records. From offset 0 the first item starts at
		/// 26. Throws if the buffer ends early.
		/// </summary>
		public DungeonResult( byte[] data, ref int offset )
		{
			mRewardMoney = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			
			mRewardGoldMoney = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			
			mRewardExperience = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardSophisticate = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardCredit = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardSoul = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardItemNum = data[offset];
			offset += 1;
			mEvaluation = data[offset];
			offset += 1;
			
			mItems = new List<DungeonRewardItem>();
			for ( int i = 0; i < mRewardItemNum; ++i )
			{
				mItems.Add( new DungeonRewardItem( data, ref offset ) );
			}
		}
		
		public int mRewardMoney;
		public int mRewardGoldMoney;
		public int mRewardExperience;
		public int mRewardSophisticate;
		public int mRewardCredit;
		public int mRewardSoul;
		public int mRewardItemNum;
		public int mEvaluation;
		public List<DungeonRewardItem> mItems;
	}
	
	public class DungeonFightResult
	{
		/// <summary>
		/// Wraps an already parsed FightResult; all reward fields stay at their defaults.
		/// </summary>
		public DungeonFightResult( FightResult result )
		{
			mFightResult = result;
		}
		/// <summary>
		/// Layout: win byte (only 1 means a win), five Int32 values, item count byte, the items,
		/// then a FightResult. From offset 0 the items start at 22. Unlike DungeonResult there is
		/// no gold money field.
		/// </summary>
		public DungeonFightResult( byte[] data, ref int offset )
		{
			mWin = (data[offset]==1);
			offset += 1;
			
			mRewardMoney = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardExperience = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardSophisticate = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardCredit = System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardSoul= System.BitConverter.ToInt32( data, offset );
			offset += 4;
			mRewardItemNum = data[offset];
			offset += 1;
			
			
			
			mItems = new List<DungeonRewardItem>();
			for ( int i = 0; i < mRewardItemNum; ++i )
			{
				mItems.Add( new DungeonRewardItem( data, ref offset ) );
			}
			
			mFightResult = new FightResult( data, ref offset );
		}
		
		public bool mWin;
		public int mRewardMoney;
		public int mRewardExperience;
		public int mRewardSophisticate;
		public int mRewardCredit;
		public int mRewardSoul;
		public int mRewardItemNum;
		public List<DungeonRewardItem> mItems;
		public FightResult mFightResult;
	}
	
	public class DungeonGetRewardResult
	{
		public DungeonGetRewardResult( byte[] data, ref int offset )
		{
			mResult = (DungeonGetRewardResultType)data[offset];
			offset += 1;
		}
		
		public DungeonGetRewardResultType mResult;
	}
	
	public class DoDungeonActionResult
	{
		/// <summary>
		/// Three header bytes: ok (1 means true), action type, and end-of-dungeon (1 means true). A
		/// payload follows only when ok is set and the type is enemy, reward or get-reward.
		/// Otherwise no further bytes are consumed and the three result fields stay null.
		/// </summary>
		public DoDungeonActionResult( byte[] data, ref int offset )
		{
			mOk = (data[offset]==1);
			offset += 1;
			mActionType = (DungeonActionType)data[offset];
			offset += 1;
			mEndDungeon = (data[offset]==1);
			offset += 1;
			if ( mOk )
			{
				switch ( mActionType )
				{	
				case DungeonActionType.DAT_Enemy:
					mFightResult = new DungeonFightResult( data, ref offset );
					break;
				case DungeonActionType.DAT_Reward:
					mResult = new DungeonResult( data, ref offset );
					break;	
				case	DungeonActionType.DAT_GetReward:
					mGetRewardResult = new DungeonGetRewardResult( data, ref offset );
					break;	
				}
			}
			
		}
		
		public bool mOk;
		public DungeonActionType mActionType;
		public bool mEndDungeon;
		public DungeonResult mResult;
		public DungeonFightResult mFightResult;	
		public DungeonGetRewardResult mGetRewardResult;
	}
	
	public class Dungeon
	{
		private int mnCurDungeonID = 0;
		/// <summary>
		/// 当前副本ID
		/// </summary>
		public int CurDungeonID
		{
			get { return mnCurDungeonID; }
		}
		
		private bool mbIsDungeon = false;
		/// <summary>
		/// 是否副本标示
		/// </summary>
		public bool IsDungeon
		{
			get { return mbIsDungeon; }
		}
		/// <summary>
		/// Set once an action has been processed. ApplyDungeonAction sends a request only while it
		/// is true, then clears it.
		/// </summary>
		private bool mbWaitAction = false;
		/// <summary>
		/// m_Action is the action received but not yet processed. m_OldAction is the last one
		/// ProcessAction started; it is kept for retries and for deciding how a reward is shown.
		/// </summary>
		private DungeonAction m_Action = null ;
		private DungeonAction m_OldAction = null;
		/// <summary>
		/// Set by ResOverStartDungeon; until then Update processes no actions.
		/// </summary>
		private bool m_bNpcResOK = false;
		/// <summary>
		/// Set when the server marks the dungeon ended. Update then sends the leave request once
		/// and clears the flag.
		/// </summary>
		private bool m_bOver = false;
		
		private int m_nFromMapID;
		public FightRender m_FightRender = new FightRender();
		/// <summary>
		/// Where ProcessFightMsg places the player; after a win it becomes m_vEnemyPos.
		/// </summary>
		private Vector3 m_vBackPos;
		private Vector3 m_vEnemyPos;
		/// <summary>
		/// Id of the last spawned enemy, used to remove it on leaving.
		/// </summary>
		private int m_EnemyID = 0;
		
		/// <summary>
		/// True after a lost fight, so the retried enemy ignores its auto-fight flag.
		/// </summary>
		public bool m_bIgnoreAutoFight = false;
		public Dungeon()
		{
		}
		/// <summary>
		/// 初始化副本
		/// </summary>
		public void InitDungeon()
		{
			mnCurDungeonID = 0;
			mbIsDungeon = false;
			mbWaitAction = false;
			m_Action = null;
			m_bNpcResOK = false;
			m_bIgnoreAutoFight = false;
			m_FightRender.FightState = FightRender.enFightState.ef_nothing;
		}
		/// <summary>
		/// 获取相机对象
		/// </summary>
		public Camera MainCamera
		{
			get{ return m_FightRender.MainCamera; }
		}
		/// <summary>
		/// 是否怪物
		/// </summary>
		/// <returns></returns>
		public bool IsEnemyAction()
		{
			// The last processed action wins. The pending one is checked only before any action
			// has been processed.
			if( m_OldAction != null )
			{
				return (m_OldAction.mActionType == DungeonActionType.DAT_Enemy);
			}
			if( m_Action != null )
			{
				return (m_Action.mActionType == DungeonActionType.DAT_Enemy);
			}
			return false;
		}
		/// <summary>
		/// 申请进入副本
		/// </summary>
		/// <param name="dungeonID">副本ID</param>
		public void ApplyEnterDungeon(int dungeonID)
		{
			//进入副本，让玩家停下。否则会跟着播放走动动作
			Vector3 pos = GameClient.Instance.PlayerObject.gameObject.transform.position;
            GameClient.Instance.moveTo(pos.x, pos.y, pos.x, pos.y);
			
			InitDungeon();
			
			mnCurDungeonID = dungeonID;
			
			// Request: one tag byte followed by the id as four bytes from BitConverter, e.g. id 3
			// gives 36,3,0,0,0 on a little-endian platform.
			Byte[] data = new Byte[5];
			data[0] = 36;

            System.Array.Copy(System.BitConverter.GetBytes(dungeonID), 0, data, 1, 4);
			
			UnityNetWork.Instance.SendData( data );	
		}
		
		/// <summary>
		/// 申请离开副本
		/// </summary>
		public void ApplyLeaveDungeon()
		{
			Byte[] data = new Byte[1];
			data[0] = 37;
			
			UnityNetWork.Instance.SendData( data );	
		}
		/// <summary>
		/// 申请副本动作(继续点个屁)
		/// </summary>
		public void ApplyDungeonAction()
		{
			// Drops the call unless an action has been processed since the last request, so
			// repeated clicks send one request per action.
			if( !mbWaitAction )
			{
				return;
			}
			UIManager.Instance.mCanEscapeDungeon = false;
			RequestNextDungeonAction();
			mbWaitAction = false;
		}
		/// <summary>
		/// 继续点个屁
		/// </summary>
		public void RequestNextDungeonAction()
		{
			Byte[] data = new Byte[1];
			data[0] = 38;
			
			UnityNetWork.Instance.SendData( data );	
		}

        /// <summary>
        /// Each model name in the dungeon's list becomes a GameObject download at ResIPAddress plus
        /// the name, with no callback. An empty name list yields an empty list.
        /// </summary>
        public List<sDownloadInfo> GetDungeonRes(int mnCurDungeonID) 
        {
            List<sDownloadInfo> list = new List<sDownloadInfo>();

            List<string> nameList = GameClient.Instance.getModelUrlInDungeon( mnCurDungeonID);
            foreach (string name in nameList)
            {
                sDownloadInfo UrlData = new sDownloadInfo();
                UrlData.path = UnityNetWork.Instance.ResIPAddress + name;

                Global.DebugLog(UrlData.path);
                UrlData.name = name;
                UrlData.type = eDownloadResType.T_GameObject;
                UrlData.callback = null;
                list.Add(UrlData);
            }
      
            return list;
        }


		/// <summary>
		/// 处理进入副本响应
		/// </summary>
		/// <param name="result"></param>
		public void onEnterDungeon(EnterDungeonResult result)
		{
			switch( result )
			{
			case EnterDungeonResult.EDR_OK://成功
					mbIsDungeon = true;
					// The current map is stored before the dungeon loads, so onLeaveDungeon can
					// return to it.
					m_nFromMapID = SceneManager.Instance.CurMapID;
					
					// One load covers the player's roles, the shared fight resources and the
					// dungeon's models.
					List<sDownloadInfo> allList = new List<sDownloadInfo>();
					//初始化角色
					List<sDownloadInfo> urlInFirstMapList = GameClient.Instance.MyPlayer.InitRoles();
					allList.AddRange(urlInFirstMapList);
					
					List<sDownloadInfo> urlInFightCommonList = GameClient.Instance.MyDungeon.m_FightRender.LoadFightCommonRes();
					allList.AddRange(urlInFightCommonList);

                    List<sDownloadInfo> urlInDungeonList = GetDungeonRes(mnCurDungeonID);
					allList.AddRange(urlInDungeonList);

					SceneManager.Instance.mCanReConnecting = false;
					SceneManager.Instance.StartLoadMap(mnCurDungeonID, eInitMapType.Dungeon, allList);
					MainUIBase mainui =  UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
                    if (mainui != null)
                    {
                        mainui.ActiveExitDungeonBtn(true	);
                        mainui.HideLeftBtns(true);
                    }
				break;
					
			// Each failure only shows a message; mnCurDungeonID keeps the requested id, and result
			// values not listed do nothing.
			case EnterDungeonResult.EDR_Failed:           //失败
					MessageBoxManager.Instance.MessageLabel("系统错误，无法进入副本！");
				break;
			case	EnterDungeonResult.EDR_NoEnoughVitaliy: //体力不足
					MessageBoxManager.Instance.MessageLabel("体力不足挑战失败！");
				break;
			case 	EnterDungeonResult.EDR_NoPreDungeon:    //无前置副本
					MessageBoxManager.Instance.MessageLabel("未通过前置副本，无法挑战！");
				break;
			case	EnterDungeonResult.EDR_NoPreTask:       //无前置任务
					MessageBoxManager.Instance.MessageLabel("未完成前置任务，无法挑战！");
				break;
			case	EnterDungeonResult.EDR_Passed:           //已通过
					MessageBoxManager.Instance.MessageLabel("已经通过这个副本了，无法重复挑战！");
				break;
			}
		}
		
		public void ProcessAnimation(DungeonAction Action)
		{
			// mParams[0] is the words id passed to the screen UI. The UI class is chosen by
			// whether SCEENUI_NAME starts with Mob.
			int nWordsId = Action.mParams[0];
			UiBase SceenUi = UIManager.Instance.getwindowui(UIManager.SCEENUI_NAME);
			if(SceenUi != null)
			{
				if(!UIManager.Instance.isVisible(UIManager.SCEENUI_NAME))
				{
					UIManager.Instance.OpenUi(UIManager.SCEENUI_NAME, true);
				}
				if (UIManager.SCEENUI_NAME.StartsWith("Mob"))
				{
					((SceenUi as MobInitScreenUi)).SetWordsId(nWordsId);
				}
				else
				{
					((SceenUi as InitScreenUi)).SetWordsId(nWordsId);
				}
			}
			else
			{
				Global.DebugLog("UIManager.Instance.getwindowui(UIManager.SCEENUI_NAME) == NULL");
			}
			// The player's current position becomes m_vEnemyPos, which onDoDungeonAction copies to
			// m_vBackPos after a won fight.
			GameObject target = GameClient.Instance.PlayerObject;	
			if( target != null )
			{
				m_vEnemyPos = target.transform.position;
			}
		}
		/// <summary>
		/// 处理副本疗效动作  放个怪，返回战斗，苍天啊
		/// </summary>
		public void ProcessAction()
		{
			if( m_Action != null )
			{
				// Recorded before the switch, so even an early return leaves the action recorded
				// for IsEnemyAction and for a lost-fight retry.
				m_OldAction = m_Action;
				switch ( m_Action.mActionType )
				{	
				case DungeonActionType.DAT_Enemy:
					// Returning here, or when the model is missing, keeps m_Action, so the same
					// action is tried again on a later Update.
					if( m_FightRender != null && m_FightRender.FightState != FightRender.enFightState.ef_nothing )
					{
						return;
					}
					// Enemy params: [0] enemy id, [1] auto-fight when 1, [2] and [3] spawn
					// position.
					bool bAuto = (m_Action.mParams[1] ==1);
					int nEnmeyID = m_Action.mParams[0];
					string szName = EnemyTable.Instance.mEnemies[nEnmeyID].mName;
					Vector2 vPos = new Vector2( m_Action.mParams[2], m_Action.mParams[3] );
					
					string url = GameClient.Instance.getModelUrlByEnemyID( nEnmeyID );
					GameObject modelObject =(DownloadManager.Instance.GetLocalResource( url )) as GameObject; 
					if( modelObject == null )
					{
						Global.DebugLog("error onDungeonAction  no modelUrl->"+url);
						return;
					}
					
					GameObject enemyObject=GameClient.Instance.AddActor(nEnmeyID, szName, vPos,EActorType.E_DungeonNpc,modelObject );
					if( enemyObject != null )
					{
						m_vEnemyPos = enemyObject.transform.position;
						m_EnemyID = nEnmeyID;
						//自动战斗
						if( bAuto&&m_bIgnoreAutoFight == false)
						{
							mbWaitAction = true;
							enemyObject.SendMessage("SetAuto");
						}
						
						enemyObject.SendMessage("StartAction");
						GameClient.Instance.PlayerObject.SendMessage( "SetAllowMove", true );	
						
						MobMainUi mainui =  UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MobMainUi;
                        if (mainui != null)
                        {
                             mainui.mGogo.gameObject.SetActiveRecursively(true);
                        }
					
						//显示怪物出面对白
						GameObject DialogPrefab = DownloadManager.Instance.GetLocalResource("ui/NpcDlg.unity3D") as GameObject;
						if (DialogPrefab != null)
						{
							GameObject DialogObj = UnityEngine.Object.Instantiate(DialogPrefab) as GameObject;
							if (DialogObj != null)
							{
								int nHigh = 200;
								DialogObj.transform.parent = enemyObject.transform;
								DialogObj.transform.localScale = new Vector3(1,1,1);
								DialogObj.transform.localPosition = new Vector3(0, nHigh, 0);

								//播放随机对话
								string TalkLabel = NpcDlgTable.Instance.RandomGetDlg(GameClient.Instance.MyAccount.mLevel);
								// The line is cut into six-character rows: Length/6 + 1 rows, the
								// last holding the rest. E.g. 14 characters give nLabelNum 2,
								// offSetY 146 and rows at 146, 116 and 86 holding 6, 6 and 2
								// characters. Exactly 12 characters give a third, empty row.
								int nLabelNum = TalkLabel.Length/6;
								int DialogCounter = 0;
								int offSetY = 0;
								// The first row starts 15 higher for each extra row, capped at 161
								// once there are three or more full rows.
								if (nLabelNum == 0)
								{
									offSetY = 116;
								}
								else if (nLabelNum == 1)
								{
									offSetY = 131;
								}
								else if (nLabelNum == 2)
								{
									offSetY = 146;
								}
								else
								{
									offSetY = 161;
								}
								for(int i = 0; i <= nLabelNum; ++i)
								{
									GameObject LabelObj = new GameObject();
									LabelObj.name = i.ToString();
									LabelObj.transform.parent = DialogObj.transform;
									LabelObj.transform.localScale = new Vector3(1,1,1);
									LabelObj.transform.localPosition = new Vector3(-140, offSetY - i * 30,-1);
									UIDynLabel label = LabelObj.AddComponent<UIDynLabel>();
									if (label != null)
									{
										label.font = UIManager.Instance.MyFont;
										label.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
										
										string  strLabel = string.Empty;
										if(i==nLabelNum)
										{
											strLabel = TalkLabel.Substring(DialogCounter);
										}
										else
										{
											strLabel = TalkLabel.Substring(DialogCounter, 6);
											DialogCounter += 6;
										}
										
										label.text = strLabel;
									}
								}
								GameObject.Destroy(DialogObj, 15f);
							}
						}
					}
					break;
				case DungeonActionType.DAT_Animation:
				{
					UiBase SceenUi = UIManager.Instance.getwindowui(UIManager.SCEENUI_NAME);
					// With no screen UI yet, it is opened and the method returns. m_Action stays
					// pending, so ProcessAnimation runs on a later Update.
					if( SceenUi == null )
					{
						UIManager.Instance.OpenUi(UIManager.SCEENUI_NAME, true);
						return;
					}
					else
					{
						ProcessAnimation( m_Action );
					}
				}
					break;
					
				case DungeonActionType.DAT_Object:
					// Object params: [0] object id, [1] and [2] position. The object is spawned when
					// its download completes. Unknown ids are skipped but still count as processed.
					int nObjectID = m_Action.mParams[0];
					Dictionary<int, TObject> dicObject = ObjectTable.Instance.mObjects;
					
					if (dicObject.ContainsKey(nObjectID))
					{
						TObject Obj = dicObject[nObjectID];

						sDownloadInfo info = new sDownloadInfo();
						info.path = UnityNetWork.Instance.ResIPAddress + Obj.mResUrl;		
						info.name = nObjectID.ToString();
						info.type = eDownloadResType.T_GameObject;
						// Copied to a local because m_Action is cleared at the end of this method,
						// before the download finishes.
						DungeonAction objAction = m_Action;
						info.callback = (n, o, t, s) => OnObjectDownloaded(objAction, o);
						DownLoadConfig.LoadDelayedRes(info);
					}
					break;
				default:
					break;
				}
				// Every case that did not return reaches this point, including reward and unlisted
				// types. Each action is therefore processed once, and a further one may be
				// requested.
				mbWaitAction = true;
				m_Action = null;
			}
		}
		
		/// <summary>
		/// 副本离开
		/// </summary>
		/// <param name="ok"></param>
		public void onLeaveDungeon( bool ok )
		{
			// A failed leave changes nothing. On success the origin map stored by onEnterDungeon
			// is loaded as a city.
			if( ok )
			{	
				GameClient.Instance.RemoveActor(EActorType.E_DungeonNpc,m_EnemyID);
				UIManager.Instance.CloseUi( "MobDungeonReward" );
				// 删除战斗渲染器中的所创建的动态对象
				m_FightRender.DestoryFightFont();
				// 删除血量改变渲染层
				m_FightRender.DestoryChangeBan();
				
				
				SceneManager.Instance.StartLoadMap( m_nFromMapID , eInitMapType.City, null);
				mbIsDungeon = false;
				MainUIBase mainui =  UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
				if(mainui != null)
				{
					mainui.ActiveExitDungeonBtn(false	);
					mainui.HideLeftBtns(false);
				}
			}
		}
		
		/// <summary>
		/// 副本疗效动作
		/// </summary>
		/// <param name="result"></param>
		public void onDungeonAction( DungeonAction action )
		{
			// Only stores the action and decides how a reward is shown; the action itself runs
			// when Update next calls ProcessAction. mParams needs at least one element for the log
			// line.
			Global.DebugLog("onDungeonAction IN : "+action.mActionType);
			Global.DebugLog("action.mParams[0].ToString() "+action.mParams[0]+"");
			m_Action = action;
			switch ( m_Action.mActionType )
			{	
			case DungeonActionType.DAT_Reward:
					// A reward after an object opens the reward UI at once. After an enemy it sets
					// mIsLastFight and waits. After any other action it opens the UI without
					// touching mIsLastFight.
					if( m_OldAction.mActionType == DungeonActionType.DAT_Object )
					{
						UIManager.Instance.OpenUi( "MobDungeonReward",true );
						MessageBoxManager.Instance.mIsLastFight = false;
					}
					else if( m_OldAction.mActionType == DungeonActionType.DAT_Enemy )
					{
						MessageBoxManager.Instance.mIsLastFight = true;
						//在战斗结束时弹出奖励
					}
					else
					{
						UIManager.Instance.OpenUi( "MobDungeonReward",true );
					}
				break;
			case DungeonActionType.DAT_Animation:
				break;
			}
		}

		/// <summary>
		/// Download callback for a dungeon object. It reads the position from the action that
		/// queued the download, as later actions may have been processed by then.
		/// </summary>
		public void OnObjectDownloaded( DungeonAction action,UnityEngine.Object obj)
		{
			if(action != null)
			{
				int nObjectID = action.mParams[0];
				int posX = action.mParams[1];
				int posY = action.mParams[2];
				Vector2 vPos = new Vector2(posX, posY);		
				GameClient.Instance.AddActor(nObjectID, null, vPos,EActorType.E_DungeonObject, obj as GameObject);
			}
		}
		/// <summary>
		/// 响应副本动作
		/// </summary>
		/// <param name="result"></param>
		public void onDoDungeonAction( DoDungeonActionResult actionResult )
		{
			Global.DebugLog("onDoDungeonAction");
			// Update acts on m_bOver after its next ProcessAction call.
			if( actionResult.mEndDungeon )
			{
				Global.DebugLog("Dungeon over!~~~~~~");
				m_bOver = true;
			}
			switch ( actionResult.mActionType )
			{	
			case DungeonActionType.DAT_Enemy:
				if( actionResult.mFightResult != null )
				{
					MessageBoxManager.Instance.mDungeonFightResult = actionResult.mFightResult;
					m_FightRender.StartPlay( 
								actionResult.mFightResult.mFightResult, 
								new ProcessFightCallBack(ProcessFightMsg),
						mnCurDungeonID,
						eFightType.T_Dungeon);
					
					// Restoring m_OldAction makes it pending again, so Update hands it back to
					// ProcessAction once the fight state returns to ef_nothing.
					if( actionResult.mFightResult.mWin == false )
					{
						Global.DebugLog("actionResult.mFightResult.mWin:"+actionResult.mFightResult.mWin);
						m_Action = m_OldAction;
						//重打一次(跳过自动战斗)
						m_bIgnoreAutoFight = true;
					}
					else
					{
						// m_vBackPos takes the last enemy spawn position, or the position stored
						// by ProcessAnimation, and ProcessFightMsg uses it to place the player.
						m_vBackPos = m_vEnemyPos;
						m_bIgnoreAutoFight = false;
					}
				}
				break;
			case DungeonActionType.DAT_Animation:
				break;
			case DungeonActionType.DAT_Reward:
				if( actionResult.mResult != null )
				{
					// The reward is stored on MessageBoxManager. The list is refreshed only if the
					// reward window is already open.
					MessageBoxManager.Instance.mDungeonRes 
						= actionResult.mResult;
					if(UIManager.Instance.isVisible("MobDungeonReward") == true)
					{
						InitMobDungeonReward dungeonreward = UIManager.Instance.getwindowui("MobDungeonReward") as InitMobDungeonReward;
						if(dungeonreward != null)
							dungeonreward.ShowAwardList();
					}
					Global.DebugLog("Here to get some Awards!");
				}
				else
				{
					Global.DebugLogError("actionResult.mResult == null!!!");
				}
				break;
			case DungeonActionType.DAT_GetReward:
				// For get-reward, mGetRewardResult is only set when the ok flag was 1.
				if( actionResult.mGetRewardResult == null )
				{
					Global.DebugLogError("actionResult.mGetRewardResult == null!!!");
					break;
				}
				// Only the Ok result calls back into the reward UI. The others show a message, and
				// unlisted codes do nothing.
				switch( actionResult.mGetRewardResult.mResult)
				{
				case DungeonGetRewardResultType.DGRRT_Ok:
					{
						if(MessageBoxManager.Instance.mDungeonRewardUi != null)
						MessageBoxManager.Instance.mDungeonRewardUi.OnGetDungeonAward();
						
						Global.DebugLog("拿到通关奖励了！！！！");
					}
					break;
				case DungeonGetRewardResultType.DGRRT_Unknown:
					MessageBoxManager.Instance.MessageLabel("系统错误，请稍后再试！");
					Global.DebugLog("你妹的服务器出错老！");
					break;
					
				case DungeonGetRewardResultType.DGRRT_NotEnoughBagSpace:
					MessageBoxManager.Instance.MessageLabel("背包已满，请清理背包空间！");
					Global.DebugLog("你妹的背包满了还领锤子奖励啊！滚！");
					break;
					
				case DungeonGetRewardResultType.DGRRT_MoneyLimited:
					MessageBoxManager.Instance.MessageLabel("金币已达上限，无法领取奖励！");
					Global.DebugLog("你妹的钱包都满了领锤子奖励啊！爬开点！");
					break;
					
				case DungeonGetRewardResultType.DGRRT_CreditLimited:
					MessageBoxManager.Instance.MessageLabel("声望已达上限，无法领取奖励！");
					Global.DebugLog("你妹的声望满球老，爬开点！");
					break;
					
				case DungeonGetRewardResultType.DGRRT_SophisticateLimited:
					MessageBoxManager.Instance.MessageLabel("功勋已达上限，无法领取奖励！");
					Global.DebugLog("他喵的功勋满了，从哪儿来滚哪儿去！");
					break;
				}
				break;
			}
		}

		/// <summary>
		/// Called once dungeon resources are loaded; setting m_bNpcResOK lets Update start
		/// processing actions. addCurPlayer runs before the player's position is read as the first
		/// m_vBackPos.
		/// </summary>
		public void ResOverStartDungeon()
		{	
			//通知战斗资源到位
			m_FightRender.ResourceReadyForPlay(true);
			// 初始化战斗渲染器中的公用动态对象
			m_FightRender.InitFightFont();
			// 初始化血量改变渲染层
			m_FightRender.InitChangeBan();
			m_bNpcResOK = true;
			GameClient.Instance.addCurPlayer(true);
			m_vBackPos = GameClient.Instance.PlayerObject.transform.position;
		}
		/// <summary>
		/// 更新消息
		/// </summary>
		public void  Update()
		{
			GameObject playerObj = GameClient.Instance.PlayerObject;
			// Actions are processed only when no fight is playing, resources are ready, the scene
			// change counter is at or below -1 and the player exists.
			if( m_FightRender != null)
			{
				
				//战斗中或资源未到位等待
				if( m_FightRender.FightState == FightRender.enFightState.ef_nothing && m_bNpcResOK
					&&ChangeSceneMgr.Instance.m_nEndSceneCounter<=-1
					&& playerObj!=null)
				{
					ProcessAction();
					//完成副本
					if( m_bOver == true )
					{
						// The end flag is checked after ProcessAction, so the final action is
						// handled in the same frame. Clearing the flag keeps the leave request
						// from repeating.
						ApplyLeaveDungeon();
						//销毁副本内所有对象
						m_bOver = false;
						GameClient.Instance.RemoveAllObjects();
					}
				}
			}
		}
		
		/// <summary>
		/// 处理战斗消息
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="bIsFight"></param>
		public void ProcessFightMsg( string msg, bool bIsFight )
		{
			Global.DebugLog("ProcessFightMsg ....." + msg );
			// Only the Fight message is handled. The player is hidden while bIsFight is true and
			// moved to m_vBackPos at both start and end. The start also hides all open UI; the end
			// restores it and allows escaping the dungeon.
			if( msg == "Fight" )
			{
				GameObject player = GameClient.Instance.PlayerObject;
				player.SetActiveRecursively( !bIsFight );
				
				player.transform.position =m_vBackPos;
				
				if( bIsFight == true )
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
	}
}
