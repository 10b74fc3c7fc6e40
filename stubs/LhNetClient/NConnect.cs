// Stand-in for the network library's TCP connection (NConnect), framed by NetFrame.
using System;
using System.Net.Sockets;
using System.Threading;

namespace LhNetClient
{
    public enum eNetState
    {
        NetState_None,
        NetState_Connected,
        NetState_Dropped,
    }

    public static class KNetDefine
    {
        /// <summary>
        /// Largest message accepted, the most a frame can carry.
        /// </summary>
        public static readonly int m_NetBufLen = NetFrame.MaxMessageLength;
    }

    /// <summary>
    /// One received message: Buffer holds exactly BufSize bytes, starting at the type byte.
    /// </summary>
    public class NetEventHandle : EventArgs
    {
        public byte[] Buffer;
        public ushort BufSize;

        public NetEventHandle(byte[] buffer)
        {
            Buffer = buffer;
            BufSize = (ushort)buffer.Length;
        }
    }

    public delegate void NetEventHandler(object src, NetEventHandle mea);

    /// <summary>
    /// One TCP connection to the game server. It connects and reads on a background thread;
    /// m_NetEvent is raised on that thread once per whole message.
    /// </summary>
    public class NConnect
    {
        public event NetEventHandler m_NetEvent;

        private readonly string m_Ip;
        private readonly int m_Port;
        private readonly object m_SendLock = new object();
        private TcpClient m_Client;
        private NetworkStream m_Stream;
        private volatile eNetState m_State = eNetState.NetState_None;
        private volatile bool m_Connecting;
        private volatile bool m_Closed;

        /// <summary>
        /// Stores the endpoint only; StartConnect opens the connection.
        /// </summary>
        public NConnect(string ip, int port)
        {
            m_Ip = ip;
            m_Port = port;
        }

        public eNetState CurNetState
        {
            get { return m_State; }
        }

        public bool IsStartConnecting()
        {
            return m_Connecting;
        }

        /// <summary>
        /// Starts connecting in the background and returns at once. A failed connect ends in
        /// NetState_Dropped. Returns false if this object was already started.
        /// </summary>
        public bool StartConnect()
        {
            if (m_Client != null || m_Closed)
            {
                return false;
            }
            m_Client = new TcpClient();
            m_Client.NoDelay = true;
            m_Connecting = true;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "NConnect " + m_Ip + ":" + m_Port;
            thread.Start();
            return true;
        }

        /// <summary>
        /// Sends the whole array as one message. Drops it silently when not connected; a failed
        /// send marks the connection dropped.
        /// </summary>
        public void SendToServer(byte[] data)
        {
            if (data == null || data.Length > NetFrame.MaxMessageLength || m_State != eNetState.NetState_Connected)
            {
                return;
            }
            lock (m_SendLock)
            {
                try
                {
                    NetFrame.Write(m_Stream, data);
                }
                catch (Exception)
                {
                    if (!m_Closed)
                    {
                        m_State = eNetState.NetState_Dropped;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the socket, which also ends the reader thread. No event is raised afterwards.
        /// </summary>
        public void CloseConnect()
        {
            m_Closed = true;
            if (m_Client != null)
            {
                m_Client.Close();
            }
            m_State = eNetState.NetState_None;
            m_Connecting = false;
        }

        private void Run()
        {
            try
            {
                m_Client.Connect(m_Ip, m_Port);
                m_Stream = m_Client.GetStream();
            }
            catch (Exception)
            {
                Finish();
                return;
            }
            if (m_Closed)
            {
                return;
            }
            m_State = eNetState.NetState_Connected;
            m_Connecting = false;

            // The caller subscribes right after StartConnect returns: wait for it so no message
            // is lost.
            while (m_NetEvent == null && !m_Closed)
            {
                Thread.Sleep(1);
            }
            try
            {
                byte[] message;
                while (!m_Closed && (message = NetFrame.Read(m_Stream)) != null)
                {
                    NetEventHandler handler = m_NetEvent;
                    if (handler != null && !m_Closed)
                    {
                        handler(this, new NetEventHandle(message));
                    }
                }
            }
            catch (Exception)
            {
            }
            Finish();
        }

        private void Finish()
        {
            if (!m_Closed)
            {
                m_State = eNetState.NetState_Dropped;
            }
            m_Connecting = false;
        }
    }
}
