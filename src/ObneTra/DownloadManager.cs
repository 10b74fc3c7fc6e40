/*
 * Queues asset bundle downloads, loads named assets from them asynchronously, and caches the
 * finished bundles by local url for reuse and later unloading. Callers add items with
 * AddDownObjToLst and, for shown items, seal the pending batch into a group with StartDownload.
 * Update must then run every frame, finishing visible groups one item at a time and adding a
 * progress share for each item. Only when no visible group remains does it advance the hidden
 * queue at low priority and then call LowDownLoad.Update. Results reach callers through each
 * item's callback, and IsStop pauses everything.
 */
using UnityEngine;


using System.Collections.Generic;

using System;

 

namespace ObneTra

{
	public class DownloadManager  

	{

		#region static

		/// <summary>
		/// Created lazily by Instance, so the first access runs the constructor and with it reads
		/// GameClient state.
		/// </summary>
		static DownloadManager m_Instance = null;

		/// <summary>
		/// While true, Update returns at once, pausing both the visible groups and the hidden queue
		/// without dropping any entries.
		/// </summary>
		public bool IsStop

		{

		    get { return mbIsStop; }

		    set { mbIsStop = value; }

		}

		 

		public static DownloadManager Instance 

		{

			get

			{

				if(m_Instance == null)

				{

					m_Instance = new DownloadManager();

				}

				return m_Instance;

			}

		}

		#endregion

		/// <summary>
		/// Records each path the visible queue had to fetch from the network; SaveToDisk writes out
		/// its keys.
		/// </summary>
		private Dictionary<string, int> 	m_temp = new Dictionary<string, int>(); 

		public 		WWW 					m_wwwCurDownload;		// current download www

        private WWW 			m_wwwCurDownloadHide;	// hide download

		/// <summary>
		/// Kept bundles keyed by local url, the address with the resource host prefix removed;
		/// cache hits in Update and all unload methods look entries up here.
		/// </summary>
		private 	Dictionary<string, WWW>	m_dicResource = new Dictionary<string, WWW>();	//localUrl, WWW

		/// <summary>
		/// Shown items waiting for StartDownload to seal them into a group; their estimated sizes
		/// accumulate in m_uTotalSize.
		/// </summary>
		private 	List<sDownloadInfo>		m_lstDownloadShowInfo = new List<sDownloadInfo>();  //show downlist 

		private 	List<sDownloadInfo>		m_lstDownloadInfo = new List<sDownloadInfo>();		//download list

		private 	List<UnityEngine.AssetBundle> m_lstOtherBundle = new List<UnityEngine.AssetBundle>(); // retain bundle

		/// <summary>
		/// Sealed groups, worked front to back; index i pairs with the total size at index i of
		/// m_groupSizeList, and both lists lose their head together.
		/// </summary>
		private		List<List<sDownloadInfo> >	m_groupDownloadShowInfo = new List<List<sDownloadInfo> >(); //Group show downlist

		private  List<uint> m_groupSizeList = new List<uint>();

		public ProcessBar		m_ProcessBar;	//Process

		/// <summary>
		/// Set when the current group had to start a real download, which also starts the progress
		/// bar once; cleared when the group finishes.
		/// </summary>
		private 	bool			m_bdownloadgroup = false;	//group process

		public uint				m_uTotalSize = 0;	//total process

		/// <summary>
		/// Overall progress of the current group, summed from each item's size share; reset to 0.01
		/// when a group closes.
		/// </summary>
		public float			m_fCurDownLoadProcess = 0;

		/// <summary>
		/// Last progress seen on the current download, so only the increase since the previous
		/// frame is added to m_fCurDownLoadProcess.
		/// </summary>
		public float			m_fOldProcess = 0;

       

		public float			m_fCurAsyncLoadMapProcess = 0;  // current async loading map process

		private AssetBundleRequest	m_CurAsyncRequest = null;	

        private bool mbIsStop = false;

        private AssetBundleRequest m_CurAsyncRequestHide = null;

		public bool 			m_bLoadingGameResOK = false;

		/// <summary>

		/// 用于记录卸载资源时不能卸载的资源的名称

		/// </summary>

		private List<string> mNoUnloadResList = new List<string>();

		public DownloadManager() 

		{

			//保存不卸载的资源的名称

			List<string> lst = new List<string>();

			RebuildNoUnloadList(lst);

		}

		/// <summary>
		/// Rebuilds the names ClearResource must keep: three fixed entries plus, when an account is
		/// logged in, the model path of the first role in mRoles, so at least one role is expected
		/// then.
		/// </summary>
		public void RebuildNoUnloadList(List<string> lst)
		{

			mNoUnloadResList.Clear();

			mNoUnloadResList.Add("BloodBar");

			mNoUnloadResList.Add("MobFightFont2");

			mNoUnloadResList.Add("MobChangeBan2");

			if (GameClient.Instance.MyAccount != null)
			{

				Account acc = GameClient.Instance.MyAccount;

				int maxLv = 0;
                Role role = GameClient.Instance.MyPlayer.mRoles[0];
				// Takes the ID of the first equipment at position 1 with a positive ID and stops;
				// maxLv stays 0 when there is none.
				foreach (var et in role.mEquipments)
				{

					if (et.mPosition == 1)
					{

						if (et.mID > 0)
						{

							maxLv = et.mID;
							break;

						}
					}

				}
				// The ID is turned into a cloth level by changeClothIDToLevel before the model
				// path is built from wrap, job and gender.
				String mainRoleRes = Global.getModelResPath(acc.mWrapId, (int)acc.mJob, acc.mGender, GameClient.Instance.changeClothIDToLevel(maxLv));
				Global.DebugLog("Main Role Path-->"+ mainRoleRes);
				mNoUnloadResList.Add(mainRoleRes);

			}

		}

	    
		/// <summary>

		/// 判断是否要卸载资源

		/// </summary>

		/// <param name="localurl"></param>

		/// <returns></returns>

		private bool bUnlaodRes(string localurl)
		{

			// Matching is by substring, so any url containing a protected name counts; true means
			// the url must stay loaded.
			foreach (String str in mNoUnloadResList)
			{

				if (localurl.Contains(str))
				{

					return true;

				}

			}
			return false;

		}
        /// <summary>

        /// 卸载无用资源

        /// </summary>

        public void ClearResource(bool bClearMapRes)
        {

			Global.DebugLog("ClearResource .......bClearMapRes="+bClearMapRes);

            List<string> templist = new List<string>();

            // Every cached map/ entry is gathered whatever bClearMapRes says; the flag only adds
            // the current scene's resources.
            foreach (string key in m_dicResource.Keys)
            {

                if (key.Contains("map/"))
                {

                    templist.Add(key);
                    continue;

                }

            }

			//卸载场景资源
			if(bClearMapRes)
			{

				// Scene urls containing a protected name are skipped so protected resources
				// survive the clear.
				foreach (string url in SceneManager.Instance.m_lstCurMapRes)
				{

						if(!bUnlaodRes(url))
                            templist.Add(url);

					}

            }

            foreach (string url in templist)
            {

                if (m_dicResource.ContainsKey(url))
                {

					Global.DebugLog("Unload Resource .. url = " + url);

					// Unload(true) also destroys objects already loaded from the bundle; a failure
					// is logged and the entry is removed anyway.
					try
					{

						m_dicResource[url].assetBundle.Unload(true);

				    }
					catch (Exception ex)
					{

						Global.DebugLogWarning("Error in Unload url =" + url + "err=" + ex.Message);

					}

					m_dicResource[url] = null;
					m_dicResource.Remove(url);

				}


			}

				 

        } 

        /// <summary>

        /// 卸载资源。

        /// 返回值为 False，说明该资源没有下载，不需要卸载。

        /// </summary>

        /// <param name="name">The file name of the resource.</param>

        public bool UnloadRes(string name , eDownloadResType type)
        {

            // Adds the folder prefix for UI, effect and atlas types; any other type uses the name
            // unchanged. Example: "Bag" with T_UI becomes "ui/Bag".
            string localurl = name;
            if (type == eDownloadResType.T_UI)
            {

                localurl = "ui/" + localurl;
                 
            }
            else if (type == eDownloadResType.T_Effect)
            {

                localurl = "effect/" + localurl;

            }
            else if (type == eDownloadResType.T_Atlas)
            {
                localurl = "atlas/" + localurl;
            }

            return UnloadRes(localurl);

        }

        /// <summary>
        /// Returns false when the url was never cached; otherwise unloads the bundle with its
        /// loaded objects and drops the entry even if unloading threw.
        /// </summary>
        public bool UnloadRes(string url)
        {

            if (m_dicResource.ContainsKey(url))
            {

				Global.DebugLog("Unload Resource .. url = " + url);

                try
                {

                    m_dicResource[url].assetBundle.Unload(true);

                }
                catch (Exception ex)
                {

                    Global.DebugLogWarning("Error in Unload url =" + url + "err=" + ex.Message); 

                }

                m_dicResource[url] = null;
                m_dicResource.Remove(url);
                 
                return true;
                 

            }

            return false;

        }

		/// <summary>
		/// Frees finished current downloads in both slots; a slot still downloading is left alone,
		/// so callers poll until true is returned.
		/// </summary>
		public bool IsUnLoadOver()
		{

            if (m_wwwCurDownload != null && m_wwwCurDownload.isDone)
            {

                try
                {

					m_wwwCurDownload.assetBundle.Unload(true);
					 

                }
				catch(Exception ex)
				{

					Global.DebugLogWarning("Error in Unload m_wwwCurDownload, err=" + ex.Message);

				}

                m_wwwCurDownload = null;

            }

            if (m_wwwCurDownloadHide != null && m_wwwCurDownloadHide.isDone)
            {

                try
                {

                    m_wwwCurDownloadHide.assetBundle.Unload(true);


                }
                catch (Exception ex)
                {

					Global.DebugLogWarning("Error in Unload m_wwwCurDownloadHide, err=" + ex.Message);

                }

                m_wwwCurDownloadHide = null;

            }

            if (m_wwwCurDownload == null && m_wwwCurDownloadHide == null)
            {

                return true;

            }

			return false;

		}

		/// <summary>
		/// Clears all queues and groups, then unloads retained bundles and the cached UI bundle;
		/// each step swallows its own errors so the other still runs.
		/// </summary>
		public void UDispose() 

		{

			m_lstDownloadShowInfo.Clear();

			m_lstDownloadInfo.Clear();

			m_groupSizeList.Clear();

			m_groupDownloadShowInfo.Clear();

			m_CurAsyncRequest = null;

			m_CurAsyncRequestHide = null;

			try 
			{

				foreach (UnityEngine.AssetBundle bd in m_lstOtherBundle)

				{

					if (bd != null)

					{

						bd.Unload(true);

					}
				}

			}
			catch 
			{

			}

			try 
			{

				//Release UI Bundle

				string url = "ui/AllUI.unity3D";
                if(m_dicResource.ContainsKey(url)) 
                {

                    m_dicResource[url].assetBundle.Unload(true);
                    m_dicResource.Remove(url);
                }


			}
			catch 
			{

			}

		}

		//bundle need to be keeped in memoney
		public void AddOtherLst( UnityEngine.AssetBundle bundle ) 

		{

			// Null bundles are ignored; kept ones stay loaded until UDispose.
			if (bundle != null) 

			{

				m_lstOtherBundle.Add( bundle );

			}

		}

		public WWW WWWEx( string strUrl ) 

		{

			if( SystemInfo.systemMemorySize < 600 ) 

			{

				return WWW.LoadFromCacheOrDownload( strUrl, 0 );

			} 

			else 

			{

				return new WWW( strUrl );

			}

		}

		/// <summary>
		/// Writes each recorded network path from m_temp on its own line to a fixed local text
		/// file.
		/// </summary>
		public void SaveToDisk() 

		{

			System.IO.StreamWriter wr = new System.IO.StreamWriter( @"C:\test.txt" );

			foreach( string key in m_temp.Keys ) 

			{

				wr.Write( key + "\r\n" );

			}

			wr.Close();

		}

		/// <summary>

		/// 判断资源是否已经下载了

		/// True -> Have Downloaded

		/// </summary>

		public bool CheckIfHaveResource( string localurl ) 

		{

			if( m_dicResource.ContainsKey( localurl ) ) 
            {  
                return true;

			}

			return false;

		}

		public UnityEngine.Object GetLocalUIResource( string localurl , string name) 

		{

			if( m_dicResource.ContainsKey( localurl ) ) 

			{

				try 

				{

					UnityEngine.AssetBundle bundle = m_dicResource[localurl].assetBundle;

                    // Loads by name, typed as GameObject and synchronously, unlike the async loads
                    // in Update; a bundle error is logged and yields null.
                    UnityEngine.Object temp = bundle.Load(name, typeof(GameObject));
                    Global.DebugLog("GetLocalUIResource uiprefab -->" + temp);

                    return temp;

                } 

				catch( Exception ex ) 

				{

					Global.DebugLogError( "Get UI  resource " + localurl + ":" + name + " Failed.\r\n" + ex.Message );

					return null;

				}

			} 

			else 
			{
                Global.DebugLog("GetLocalUIResource NULL-->" + localurl);
                return null;

			}

		}

        public UnityEngine.Object GetLocalResource(string localurl )
        {

            if (m_dicResource.ContainsKey(localurl))
            {

                try
                {

                    UnityEngine.AssetBundle bundle = m_dicResource[localurl].assetBundle;

                    // Returns the bundle's main asset rather than a named one; a missing url or a
                    // failure gives null.
                    return  bundle.mainAsset;

                }

                catch (Exception ex)
                {

                    Global.DebugLogError("Get resource " + localurl  + " Failed.\r\n" + ex.Message);

                    return null;

                }

            }

            else
            {
                Global.DebugLog("GetLocalResource NULL-->" + localurl);
                return null;

            }

        }

		/// <summary>

		/// 判断是否正在进程进度状态

		/// </summary>

		/// <returns></returns>

		public bool GetDownLoadingState() 
		{

			// True only while a sealed group is waiting and Update has started a real network
			// download for it; a group served only from the cache never sets it.
			if( m_groupDownloadShowInfo.Count > 0 && m_bdownloadgroup ) 

			{

					return true;

			}

			return false;

		}


        private uint GetFileSize( string localurl ) 

		{

			//暂时不做统计大小的特殊效果

			return DownLoadConfig.Default_Size;

		}



		/// <summary>

		/// 添加到以预加载资源组中

		/// </summary>

		/// <param name="info">Info.</param>

		public void InsertDownObjToLst( sDownloadInfo info )

		{
			
			// Inserts behind the head of the hidden queue so the item at index 0, which Update may
			// be downloading, keeps its place. Example: [A, B] becomes [A, info, B]; an empty
			// queue becomes [info].
			m_lstDownloadInfo.Insert(Math.Min(1, m_lstDownloadInfo.Count),info);
			
		}



		/// <summary>

		/// 将下载资源对象加入下载列表

		/// </summary>

        /// <param name="info">Info.</param>

        /// <param name="bShow">BShow.</param>

        /// <param name="size">预估资源大小</param>
		public void AddDownObjToLst(sDownloadInfo info,bool bShow,ushort  size)

		{

			// Shown items add their estimated size to the pending total that StartDownload stores
			// with the group; hidden items skip sizing and append to the hidden queue.
			if (bShow)
			{
				
				m_lstDownloadShowInfo.Add(info);
				
				m_uTotalSize += size;
				
			}
			else
			{
				
				m_lstDownloadInfo.Add(info);
				
			}


		}

		/// <summary>
		/// Seals the pending shown items into a new group with their total size; with nothing
		/// pending it only resets the total.
		/// </summary>
		public void StartDownload() 

		{

			if( m_lstDownloadShowInfo.Count > 0 ) 

			{

				m_groupDownloadShowInfo.Add( m_lstDownloadShowInfo );

				m_groupSizeList.Add(m_uTotalSize);

			} 

			m_uTotalSize = 0;

			// A new list is needed because the sealed group still holds the old one by reference.
			m_lstDownloadShowInfo = new List<sDownloadInfo>();



		}

		/// <summary>

		/// 通过URL 获取LOCAL URL

		/// </summary>

		public string GetLocalUrlFromUrl(string url)
		
		{

			// Drops as many leading characters as the host address has, giving the relative path
			// when the url begins with that address; other urls pass through.
			if( url.Contains( UnityNetWork.Instance.ResIPAddressStr ) )
			
			{

				return url.Substring(UnityNetWork.Instance.ResIPAddressStr.Length);

			}
			return url;
			
		}

		/// <summary>
		/// Takes the last path segment and cuts it at its first dot. Example: "ui/AllUI.unity3D"
		/// gives "AllUI", and "a/b.c.d" gives "b".
		/// </summary>
		public string GetNameFromUrl(string url) 

		{

			string[] temp = url.Split( new char[] { '/' } );

			string last = temp[temp.Length - 1];

			string[] temp2 = last.Split( new char[] { '.' } );

			return temp2[0];		

		}

		public int GetHideDownLoadCount()

		{

			return m_lstDownloadInfo.Count;

		}

		/// <summary>

		/// 释放资源(延时内部卸载和延时类型外部加载)

		/// 隐藏资源外部加载(外部卸载)

		/// </summary>

		public void Update() 

		{

            if (mbIsStop)
            {

                return;

            }

            byte download_flag = 0;

			List<sDownloadInfo> group = null;

			// Only the head group is worked on, and within it only its first item, so items finish
			// strictly in order.
			if( m_groupDownloadShowInfo.Count > 0 ) 

			{

				group = m_groupDownloadShowInfo[0];

			}

			if( group != null && group.Count > 0 ) 

			{

					// The group's total estimated size; each item's share of progress is
					// GetFileSize divided by this.
					uint uSize = m_groupSizeList[0];

					string tempPath = group[0].path;

					string tempName = group[0].name;

					String localurl = GetLocalUrlFromUrl(tempPath);

					

					if( m_wwwCurDownload == null ) 

					{

						// Cache hit: the stored WWW is reused and the item's full share is added
						// at once. Example: if the sizes given to AddDownObjToLst sum to four
						// times what GetFileSize returns, each item adds 0.25.
						if( m_dicResource.ContainsKey( localurl ) ) 

						{

							m_wwwCurDownload = m_dicResource[localurl];

							m_fCurDownLoadProcess += (float)GetFileSize(localurl) / uSize;

							// download_flag 1 tells the callback that this is the group's last
							// item.
							if( group.Count == 1 ) 

							{

								download_flag = 1;

							}

							if( group[0].callback != null ) 

							{

								//异步读取资源

                                if (group[0].type == eDownloadResType.T_UI)
                                {

                                    Global.DebugLog("T_UI 2--> " + group[0].name);

                                    string tempBName = group[0].name;

                                    m_CurAsyncRequest = m_wwwCurDownload.assetBundle.LoadAsync(tempBName, typeof(GameObject));
                                    m_CurAsyncRequest.priority = (int)UnityEngine.ThreadPriority.Normal;

                                    // Returns with m_wwwCurDownload still set, so later frames
                                    // finish this UI item in the completion branch once the async
                                    // load is done, and remove it there.
                                    return;

                                }
                                else

								group[0].callback( group[0].name , m_wwwCurDownload.assetBundle.mainAsset, group[0].type , download_flag );

							}

							

							// Every other cache hit finishes in this same frame; the callback, if
							// any, got the main asset above.
							group.RemoveAt( 0 );

							if( download_flag == 1 ) 

							{

								m_groupDownloadShowInfo.RemoveAt( 0 );

								m_groupSizeList.RemoveAt(0);

								m_fCurDownLoadProcess = 0.01f;

								uSize = 0;

								m_bdownloadgroup = false;

							}
							
							m_wwwCurDownload = null;

							m_fOldProcess = 0;

						} 

						else 

						{

							// The progress bar starts once per group, on the first item that needs
							// a real download; the Unity object test skips it when no bar is set.
							if( m_bdownloadgroup == false ) 

							{

								m_bdownloadgroup = true;

                                if ((bool)m_ProcessBar) m_ProcessBar.StartProcessBar();

							}

							m_temp[tempPath] = 1;


							// 判断是延时下载的还是直接下载的

							if( m_wwwCurDownloadHide != null && tempPath == m_wwwCurDownloadHide.url ) 

							{

								// The hidden queue is already fetching this same url, so its WWW
								// and async request are taken over instead of downloading twice,
								// and the hidden slot is freed.
								m_wwwCurDownload = m_wwwCurDownloadHide;

								m_CurAsyncRequest = m_CurAsyncRequestHide;

								m_wwwCurDownloadHide = null;

								m_CurAsyncRequestHide = null;

							} 

							else 

							{

								// 设置下载的优先级(第一切片优先级高于第二切片)
								if (m_wwwCurDownload == null)
								{
									m_wwwCurDownload = this.WWWEx(tempPath);

								}
                                    
                                    
							}

                            // Visible downloads run at high thread priority, hidden ones at low.
                            m_wwwCurDownload.threadPriority = UnityEngine.ThreadPriority.High;


						}

					} 

					else //检查当前文件是否下载结束

					{
                        if (m_wwwCurDownload.error != null)
                        {
                            Global.DebugLogWarning("www error ---- > " + m_wwwCurDownload.error + " Download FileName =>" + group[0].name);
                            // A "No route to host" error leaves the item and the WWW in place,
                            // asks GameClient to reconnect and returns, so the item is checked
                            // again next frame.
                            if (m_wwwCurDownload.error.Contains("No route to host"))

                            {

                                Global.DebugLogWarning("Close connect.....");

                                group = null;
                                GameClient.Instance.ReConnect();

                                return;

                            }

                            // Any other error skips the item; its callback is not called.
                            if (group.Count == 1) download_flag = 1;
                            group.RemoveAt(0);

							// download_flag is 1 when the failed item was the last one, so its
							// now empty group is removed here.
							if( download_flag == 1 ) 

							{

								m_groupDownloadShowInfo.RemoveAt( 0 );

								m_groupSizeList.RemoveAt(0);

								m_fCurDownLoadProcess = 0.01f;

								uSize = 0;

								m_bdownloadgroup = false;

							}
							m_fOldProcess = 0;

							m_wwwCurDownload = null;

							return;

						} 

						else 

						{

							float process = m_wwwCurDownload.progress;

							if( process > m_fOldProcess ) 

							{

								// Adds only the progress gained since the last frame, scaled by
								// the item's share. Example: with a share of 0.25 and progress
								// rising from 0.4 to 0.6, 0.05 is added.
								m_fCurDownLoadProcess += ( process - m_fOldProcess ) * GetFileSize(group[0].name) / uSize;

								m_fOldProcess = process;

							}

							//异步读取资源

							if( m_wwwCurDownload.isDone ) 

							{

								// The async request is created once and later frames only wait on
								// it. Text assets get none, fonts load as UIFontSet and every
								// other type as GameObject, by the item's name or, when
								// bGetNameFromUrl is set, by the file name in its path.
								if( m_CurAsyncRequest == null ) 

								{

									String name = group[0].name;

									if( group[0].bGetNameFromUrl ) 

									{

										name = GetNameFromUrl(group[0].path);	

									}

									switch( group[0].type ) 

									{

										case eDownloadResType.T_TextAsset: break;

										case eDownloadResType.T_GameObject: 

											m_CurAsyncRequest = m_wwwCurDownload.assetBundle.LoadAsync( name ,  typeof( GameObject ) ); 

											break;

									case eDownloadResType.T_Font: 
										{
											m_CurAsyncRequest = m_wwwCurDownload.assetBundle.LoadAsync( name ,  typeof(UIFontSet) );

										}
											break;
										default:
											m_CurAsyncRequest = m_wwwCurDownload.assetBundle.LoadAsync( name ,  typeof( UnityEngine.GameObject) ); break;									

									}

									if( m_CurAsyncRequest != null ) 
									{

										m_CurAsyncRequest.priority = (int)UnityEngine.ThreadPriority.Normal;

									}

									// For scene items the load progress is copied once, when the
									// request is created.
									if( m_CurAsyncRequest != null && group[0].type == eDownloadResType.T_Scene ) 

									{

										m_fCurAsyncLoadMapProcess = m_CurAsyncRequest.progress;

										Global.DebugLog( "LoadMapProcess ... mapname="+group[0].name+"--> process="+m_fCurAsyncLoadMapProcess );

									}

								} 

								if( group[0].type == eDownloadResType.T_TextAsset || m_CurAsyncRequest.isDone ) 

								{

									m_fCurAsyncLoadMapProcess = 1.001f;

									if( group.Count == 1 ) 

									{

										download_flag = 1;

									}



									Global.DebugLog("Download and AsyncLoad OK ==> "+localurl+"  name="+tempName + " - Time=" + UnityEngine.Time.time );

									

									//公布事件

									ProcessBarCallBack cb = group[0].callback;

									eDownloadResType type = group[0].type;

									string sname = group[0].name;

									//判断是继续使用还是直接卸载

									bool Resource_save_type = true;



									// Text assets and fonts are not cached; their bundle is
									// unloaded with Unload(false) after the callback, which frees
									// the bundle but keeps objects already taken from it. Other
									// types are stored under their local url for later cache hits.
									if( type == eDownloadResType.T_TextAsset ||type == eDownloadResType.T_Font) 

									{

										Resource_save_type = false;

									} 

									else 

									{

										//添加进入字典以便使用

										m_dicResource[localurl] = m_wwwCurDownload;

									}



									group.RemoveAt( 0 );

									if( cb != null ) 

									{

										// Text assets receive the bundle itself and UI items the
										// loaded asset, while fonts go to UIManager.SetupFont
										// instead, which happens only when the item has a
										// callback.
										switch( type ) 

										{

												case eDownloadResType.T_TextAsset:

													cb( sname , m_wwwCurDownload.assetBundle ,type , download_flag );

													break;

											case eDownloadResType.T_UI:

                                                if (m_CurAsyncRequest != null)
                                                {

                                                    cb(sname, m_CurAsyncRequest.asset, type, download_flag);

                                                }
												break;

										case eDownloadResType.T_Font:
												if( m_CurAsyncRequest != null ) 
												{

													UIManager.Instance.SetupFont((UIFontSet)m_CurAsyncRequest.asset);

												}
												break;
											default:
												// Cleared before the callback so a throwing
												// callback, caught below, leaves no download in the
												// slot; the bundle stays in m_dicResource.
												m_wwwCurDownload = null;
												try
												{
                                                    if (m_CurAsyncRequest != null)
                                                    {

                                                        cb(sname, m_CurAsyncRequest.asset, type, download_flag);

                                                    }
												}
												catch(Exception ex)
												{

													Global.DebugLogWarning("Error Catched in m_CurAsyncRequest ....... err="+ex.Message);

												}

                                                break;

										}

									}

									

									if( Resource_save_type == false ) 

									{

										m_wwwCurDownload.assetBundle.Unload(false);

									} 

									

									// The last item closes its group here, removing it with its
									// size and resetting the progress state; the next group's head
									// is handled on a later frame.
									if( download_flag == 1 ) 

									{

										m_groupDownloadShowInfo.RemoveAt( 0 );

										m_groupSizeList.RemoveAt(0);

										m_fCurDownLoadProcess = 0.01f;

										uSize = 0;

										m_bdownloadgroup = false;

									}


									m_fOldProcess = 0;
									m_wwwCurDownload = null;

									m_CurAsyncRequest = null;

								}

							}

						}

					}

			} 



			// The hidden queue and LowDownLoad advance only when no visible group is left, so
			// shown items always come first.
			if( m_groupDownloadShowInfo.Count <= 0 ) 

			{

				if( m_lstDownloadInfo.Count > 0 ) 

				{

					string tempPath = m_lstDownloadInfo[0].path;

					string tempName = m_lstDownloadInfo[0].name;

					String localurl = GetLocalUrlFromUrl( tempPath );

					if( m_wwwCurDownloadHide == null ) 

					{

						// Cache hit: the callback gets the main asset at once and the item leaves
						// the queue in the same frame.
						if( m_dicResource.ContainsKey( localurl ) ) 

						{

							m_wwwCurDownloadHide = m_dicResource[localurl];

							if( m_lstDownloadInfo[0].callback != null ) 

							{

								try
								{

                                    m_lstDownloadInfo[0].callback(tempName, m_wwwCurDownloadHide.assetBundle.mainAsset, m_lstDownloadInfo[0].type, 0);

								}
								catch(Exception ex)
								{

									Global.DebugLogWarning("Error Catched in Call Back ....... err="+ex.Message);

								}

							}



							m_lstDownloadInfo.RemoveAt( 0 );

							m_wwwCurDownloadHide = null;

						}

						 

						else 

						{
							 
							{

								m_wwwCurDownloadHide = this.WWWEx(tempPath);
                                 
                            }
                                // Low priority keeps this background download behind any visible
                                // one.
                                m_wwwCurDownloadHide.threadPriority = UnityEngine.ThreadPriority.Low;

                            m_CurAsyncRequestHide = null;

						}

					} 

					else 

					{
                        // Errors are handled as in the visible branch: reconnect on "No route to
                        // host", otherwise the item is dropped without a callback.
                        if (m_wwwCurDownloadHide.error != null)
                        {
                            Global.DebugLogWarning("Hide www error ---- > " + m_wwwCurDownloadHide.error);
                            if (m_wwwCurDownloadHide.error.Contains("No route to host"))

                            {

                                Global.DebugLogWarning("Close connect.....");

                                group = null;
                                GameClient.Instance.ReConnect();

                                return;

                            }

                            m_lstDownloadInfo.RemoveAt(0);
                            m_wwwCurDownloadHide = null;
                            return;
                        }
                        if (m_wwwCurDownloadHide.isDone)
                        {

                            // Stored as soon as the download finishes, before its async load ends;
                            // unlike the visible branch, every type is cached here, text assets
                            // included.
                            m_dicResource[localurl] = m_wwwCurDownloadHide;

                            if (m_CurAsyncRequestHide == null)
                            {

                                string name = m_lstDownloadInfo[0].name;

                                if (m_lstDownloadInfo[0].bGetNameFromUrl)
                                {

                                    name = GetNameFromUrl(m_lstDownloadInfo[0].path);


                                }

                                switch (m_lstDownloadInfo[0].type)
                                {

                                    case eDownloadResType.T_TextAsset: break;

                                    case eDownloadResType.T_GameObject:
                                        m_CurAsyncRequestHide = m_wwwCurDownloadHide.assetBundle.LoadAsync(name, typeof(GameObject));
                                        break;

                                    case eDownloadResType.T_Font:
                                        {
                                            m_CurAsyncRequestHide = m_wwwCurDownloadHide.assetBundle.LoadAsync(name, typeof(UIFontSet));
                                        }
                                        break;
                                    default:
                                        m_CurAsyncRequestHide = m_wwwCurDownloadHide.assetBundle.LoadAsync(name, typeof(GameObject)); break;

                                }

                            }

                            // A text asset completes at once, others wait on the async request.
                            // Scene items report a null asset, text assets the bundle, and others
                            // the loaded asset with callback errors caught.
                            if (m_lstDownloadInfo[0].type == eDownloadResType.T_TextAsset || (m_CurAsyncRequestHide != null && m_CurAsyncRequestHide.isDone))
                            {

                                eDownloadResType type = m_lstDownloadInfo[0].type;

                                ProcessBarCallBack cb = m_lstDownloadInfo[0].callback;

                                m_lstDownloadInfo.RemoveAt(0);

                                string temp = tempName;

                                if (type == eDownloadResType.T_Scene)
                                {
                                    if (cb != null)
                                    {

                                        cb(temp, null, eDownloadResType.T_Scene, download_flag);

                                    }
                                }

                                else if (type == eDownloadResType.T_TextAsset)
                                {

                                    if (cb != null)
                                    {

                                        cb(temp, m_wwwCurDownloadHide.assetBundle, type, download_flag);

                                    }

                                }
                                else
                                {
                                    m_wwwCurDownloadHide = null;


                                    Global.DebugLog("Delay Download and AsyncLoad OK............" + localurl + " - Time=" + UnityEngine.Time.time);

                                    //公布事件
                                    if (cb != null)
                                    {
                                        try
                                        {

                                            cb(temp, m_CurAsyncRequestHide.asset, type, download_flag);

                                        }
                                        catch (Exception ex)
                                        {

                                            Global.DebugLogWarning("Error Catched in m_CurAsyncRequestHide ....... err=" + ex.Message);

                                        }

                                    }

                                }



                                m_wwwCurDownloadHide = null;

                                m_CurAsyncRequestHide = null;

                            }


                        }

					}

				}

				LowDownLoad.Update();

			}
		}

	}

}
