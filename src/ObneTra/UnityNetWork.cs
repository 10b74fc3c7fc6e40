/*
 * Holds connection and resource-server settings for the client in a lazily created singleton that
 * also owns the socket connection. StartNetWork builds a Protocol, opens an NConnect to the stored
 * host and port, and routes received data to the protocol. StopNetWork closes the connection and
 * drops the reference, so a later start opens a fresh one. GetResUrl is built on each read of
 * ResIPAddress and lets callers write resUrl + fileName to choose the download host or the
 * resource host per file. IsNetWorkAvailable runs a ping state machine that callers poll.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LhNetClient;

namespace ObneTra
{
    public class GetResUrl
    {
        public Dictionary<string, UpdateInfo> DownloadList;

        public string m_strResSIPAddress = "http://192.168.1.55:8000/";     // 资源服务器ip
        public string m_strResDownloadAddress = "http://192.168.1.55:8000/";   // 资源下载ip
        public string url = String.Empty;
        /// <summary>
        /// Files named in DownloadList get the download address as prefix and all others get the
        /// resource address. The name is appended directly, so each address must carry its own
        /// trailing slash.
        /// </summary>
        public static string operator +(GetResUrl gru, string res)
        {
            if (gru.DownloadList.ContainsKey(res))
            {
                return gru.m_strResDownloadAddress + res;
            }
            else
            {
                return gru.m_strResSIPAddress + res;
            }
        }
    }


	public class UnityNetWork
	{
		private LhNetClient.NConnect m_NetWork;
		private Protocol m_protocol;
		private static UnityNetWork m_Instance = null;
		private string m_strIPAddress = "192.168.1.55";
		private int m_nPort = 5665;
		private string m_strResSIPAddress = "http://192.168.1.55:8000/";     // 资源服务器ip
		private string m_strResDownloadAddress = "http://192.168.1.55:8000/";   // 资源下载ip
        private string m_strServerListUrl = System.String.Empty;
        private string m_strServerListBackupIP = System.String.Empty;
        private string m_strNoticeUrl = System.String.Empty;
        private string m_strUpDateUrl = System.String.Empty;
        private string m_strErrorFtp = System.String.Empty;


        public NetPingState m_curNetPing;

        /// <summary>
        /// Must be polled. From state none, a call switches to ping, spawns a GameObject named Ping
        /// with a NetPing component and returns false. Calls while pinging also return false. Once
        /// the state becomes over, one call returns true and resets to none, so the next call
        /// starts a new ping.
        /// </summary>
        public bool IsNetWorkAvailable()
        {
            if (m_curNetPing == NetPingState.none)
            {
                m_curNetPing = NetPingState.ping;

                GameObject go = new GameObject();
                go.name = "Ping";
                // The component is added by its type name string, so NetPing is resolved at
                // runtime.
                go.AddComponent("NetPing");

            }
            else if (m_curNetPing == NetPingState.over)
            {
                m_curNetPing = NetPingState.none;
                return true;
            }

            return false;
        }

		public static UnityNetWork Instance 
		{
			get 
			{
				if( m_Instance == null )
				{
					m_Instance = new UnityNetWork();
				}
				return m_Instance;
			}
		}

		public Protocol MyProtocol
		{
			get
			{
				return m_protocol;
			}
		}
		public string IPAddress
		{
			get
			{
				return m_strIPAddress;
			}
			set
			{
				m_strIPAddress = value;
			}
		}
		public int Port
		{
			get
			{
				return m_nPort;
			}
			set
			{
				m_nPort = value;
			}
		}
		/// <summary>
		/// Each read returns a new snapshot holding both current addresses and
		/// GameClient.Instance.DownloadList. Setting it copies only value.url into the resource
		/// address and leaves the download address unchanged.
		/// </summary>
		public GetResUrl ResIPAddress
		{
			get
			{
				GetResUrl gru = new GetResUrl();
				gru.m_strResSIPAddress = m_strResSIPAddress;
				gru.m_strResDownloadAddress = m_strResDownloadAddress;
				gru.DownloadList = GameClient.Instance.DownloadList;
				return gru;
			}
			set
			{
				m_strResSIPAddress = value.url;
			}
		}
        public string ResIPAddressStr
        {
            get
            {
                return m_strResSIPAddress;
            }
            set
            {
                m_strResSIPAddress = value;
            }
        }
		public string ResDownloadAddress
		{
			get
			{
				return m_strResDownloadAddress;
			}
			set
			{
				m_strResDownloadAddress = value;
			}
		}
        public string ServerListUrl
        {
            get
            {
                return m_strServerListUrl;
            }
            set
            {
                m_strServerListUrl = value;
            }
        }
        public string NoticeUrl
        {
            get
            {
                return m_strNoticeUrl;
            }
            set
            {
                m_strNoticeUrl = value;
            }
        }
        public string UpDateUrl
        {
            get
            {
                return m_strUpDateUrl;
            }
            set
            {
                m_strUpDateUrl = value;
            }
        }
        public string ServerListBackupIP
        {
            get
            {
                return m_strServerListBackupIP;
            }
            set
            {
                m_strServerListBackupIP = value;
            }
        }

        public string ErrorFtp
        {
            get
            {
                return m_strErrorFtp;
            }
            set
            {
                m_strErrorFtp = value;
            }
        }

		public void StartNetWork()
		{
			// The guard makes repeated calls harmless while a connection object exists; a new
			// Protocol is created only together with a new connection.
			if( m_NetWork == null )
			{
                m_protocol = new Protocol();
                m_protocol.InitProtocolEvery();

				m_NetWork = new NConnect(m_strIPAddress, m_nPort );
				m_NetWork.StartConnect();
				// Received events go to ReceiveProtocol of the Protocol created in this same call.
				m_NetWork.m_NetEvent += m_protocol.ReceiveProtocol;
			}
		}

		public void StopNetWork()
		{
			if( m_NetWork != null )
			{
				m_NetWork.CloseConnect();
                // Clearing the reference lets StartNetWork create a new connection and protocol
                // next time; m_protocol keeps the old instance until then.
                m_NetWork = null;
			}
		}

		public void SendData( byte[] byData )
		{
			// With no connection object the data is dropped without any error.
			if( m_NetWork != null )
				m_NetWork.SendToServer( byData );
		}

		public eNetState GetCurNetState
		{
			get
			{
				// NetState_None here means there is no connection object at all, as before
				// StartNetWork or after StopNetWork.
				if( m_NetWork != null )
					return m_NetWork.CurNetState;
				else 
					return eNetState.NetState_None;
			}
		}

		public bool IsStartConnecting()
		{
			if( m_NetWork != null )
				return m_NetWork.IsStartConnecting();

			return false;
		}

		public bool IsNetConnect()
		{
			// Only the Connected state counts; any other state, including Dropped, returns false.
			if( m_NetWork != null && m_NetWork.CurNetState == eNetState.NetState_Connected )
				return true;
			return false;
		}

		public bool IsNetDropped()
		{
			if( m_NetWork != null && m_NetWork.CurNetState == eNetState.NetState_Dropped )
				return true;
			return false;
		}

	}
}
