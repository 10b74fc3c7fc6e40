// Stand-in for the game server's connections: a TCP listener speaking the client's framing, answering from a reply script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LhNetClient;

namespace GameServer
{
    /// <summary>One message received from a client.</summary>
    public sealed class ReceivedRequest
    {
        /// <summary>Connection number, from 1 in connection order.</summary>
        public int Client;
        /// <summary>The C2S opcode's name (or number), or the text-protocol name of a text request.</summary>
        public string Key;
        public bool IsText;
        /// <summary>The whole message, opcode byte first.</summary>
        public byte[] Data;
    }

    /// <summary>
    /// Listens on 127.0.0.1 for game clients and answers each request with the next matching block
    /// of the reply script; also pushes S2C_Ping on the script's timer and serves the sign-in web
    /// API (WebApi). Each connection has its own reader thread. Use: new, Start, ..., Stop.
    /// </summary>
    public sealed class StandInServer
    {
        private sealed class Client
        {
            public int Id;
            public TcpClient Socket;
            public NetworkStream Stream;
            public bool Dropped;
        }

        private readonly ReplyScript script;
        private readonly List<Client> clients = new List<Client>();
        private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
        private readonly WebApi web;
        private TcpListener listener;
        private Timer pingTimer;
        private int nextClientId;

        /// <summary>One line per connection, request, reply and drop; null for silence.</summary>
        public Action<string> Log;

        /// <summary>
        /// port / httpPort: 0 takes any free port (see Port / HttpPort after Start). fileRoot:
        /// a folder whose files the web API serves to GET requests the script does not answer,
        /// or null.
        /// </summary>
        public StandInServer(ReplyScript script, int port, int httpPort, string fileRoot)
        {
            this.script = script;
            Port = port;
            web = new WebApi(script, httpPort, fileRoot, Write);
        }

        public int Port { get; private set; }

        public int HttpPort
        {
            get { return web.Port; }
        }

        public int ClientCount
        {
            get { lock (clients) { return clients.Count; } }
        }

        /// <summary>Every request received so far, oldest first (a copy).</summary>
        public ReceivedRequest[] Requests
        {
            get { lock (requests) { return requests.ToArray(); } }
        }

        /// <summary>HTTP requests received so far, oldest first (a copy).</summary>
        public ReceivedHttp[] HttpRequests
        {
            get { return web.Requests; }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            web.Start();
            StartThread(AcceptLoop);
            if (script.PingSeconds > 0)
            {
                int period = script.PingSeconds * 1000;
                pingTimer = new Timer(delegate { SendToAll(new byte[] { (byte)Opcodes.S2CPing }, false); }, null, period, period);
            }
        }

        public void Stop()
        {
            if (pingTimer != null)
            {
                pingTimer.Dispose();
                pingTimer = null;
            }
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
            web.Stop();
            lock (clients)
            {
                foreach (Client client in clients)
                {
                    client.Dropped = true;
                    client.Socket.Close();
                }
                clients.Clear();
            }
        }

        /// <summary>Sends one message (opcode byte first) to every connected client.</summary>
        public void Push(byte[] message)
        {
            SendToAll(message, true);
        }

        /// <summary>Closes every client connection, so the client sees a dropped link.</summary>
        public void DropClients()
        {
            foreach (Client client in Snapshot())
            {
                Drop(client);
            }
        }

        /// <summary>
        /// Waits until a request with this key (as in ReceivedRequest.Key) has been received, and
        /// returns the first one; null after timeoutMs.
        /// </summary>
        public ReceivedRequest WaitFor(string key, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (requests)
            {
                while (true)
                {
                    foreach (ReceivedRequest request in requests)
                    {
                        if (request.Key == key)
                        {
                            return request;
                        }
                    }
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return null;
                    }
                    Monitor.Wait(requests, left);
                }
            }
        }

        private void AcceptLoop()
        {
            WebApi.AcceptLoop(listener, Accept);
        }

        private void Accept(TcpClient socket)
        {
            socket.NoDelay = true;
            Client client = new Client();
            client.Socket = socket;
            client.Stream = socket.GetStream();
            lock (clients)
            {
                client.Id = ++nextClientId;
                clients.Add(client);
            }
            Write("[" + client.Id + "] connected");
            StartThread(delegate { ReadLoop(client); });
        }

        private void ReadLoop(Client client)
        {
            try
            {
                byte[] message;
                while ((message = NetFrame.Read(client.Stream)) != null)
                {
                    Handle(client, message);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Socket.Close();
            if (!client.Dropped)
            {
                Write("[" + client.Id + "] closed by the client");
            }
        }

        private void Handle(Client client, byte[] message)
        {
            ReceivedRequest request = new ReceivedRequest();
            request.Client = client.Id;
            request.Data = message;
            request.Key = Opcodes.Describe(message, true);
            request.IsText = message.Length > 0 && message[0] == Opcodes.C2STextProtocol && Opcodes.TextName(message) != null;
            lock (requests)
            {
                requests.Add(request);
                Monitor.PulseAll(requests);
            }
            if (message.Length == 0)
            {
                Write("[" + client.Id + "] <- empty message, no reply");
                return;
            }

            string key = request.IsText ? ReplyScript.TextKey(request.Key) : ReplyScript.BinaryKey(message[0]);
            int fields = request.IsText ? 8 + BitConverter.ToInt32(message, 4) : 1;
            ReplyBlock block = script.NextBlock(key, message[fields..]);
            bool ping = !request.IsText && message[0] == Opcodes.C2SPing;
            if (block == null)
            {
                // The client answers every S2C_Ping with C2S_Ping: not worth a line each time.
                if (!ping)
                {
                    Write("[" + client.Id + "] <- " + request.Key + ", no reply");
                }
                return;
            }
            Write("[" + client.Id + "] <- " + request.Key);
            foreach (byte[] reply in block.Messages)
            {
                if (!Send(client, reply))
                {
                    return;
                }
                Write("[" + client.Id + "] -> " + Opcodes.Describe(reply, false));
            }
            if (block.Drop)
            {
                Drop(client);
            }
        }

        private void SendToAll(byte[] message, bool log)
        {
            foreach (Client client in Snapshot())
            {
                if (Send(client, message) && log)
                {
                    Write("[" + client.Id + "] -> " + Opcodes.Describe(message, false) + " (push)");
                }
            }
        }

        /// <summary>False when the connection is gone (its reader then removes it).</summary>
        private bool Send(Client client, byte[] message)
        {
            try
            {
                lock (client)
                {
                    NetFrame.Write(client.Stream, message);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        private void Drop(Client client)
        {
            client.Dropped = true;
            client.Socket.Close();
            Write("[" + client.Id + "] dropped");
        }

        private List<Client> Snapshot()
        {
            lock (clients)
            {
                return new List<Client>(clients);
            }
        }

        private void Write(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        private static void StartThread(ThreadStart body)
        {
            Thread thread = new Thread(body);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
