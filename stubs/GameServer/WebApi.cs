// Stand-in for the sign-in web API (and, optionally, a plain file host): minimal HTTP/1.1 on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>One HTTP request received.</summary>
    public sealed class ReceivedHttp
    {
        public string Method;
        /// <summary>Path and query as sent, e.g. /client.php?passport=a&amp;password=b.</summary>
        public string Target;
        /// <summary>The request body (a form for POST), decoded as UTF-8.</summary>
        public string Body;
    }

    /// <summary>
    /// Answers each request with the script's next "http" body for its method and path (query
    /// ignored), else with a file under the file root for GET, else 404. One request per
    /// connection (Connection: close).
    /// </summary>
    public sealed class WebApi
    {
        private readonly ReplyScript script;
        private readonly string fileRoot;
        private readonly Action<string> log;
        private readonly List<ReceivedHttp> requests = new List<ReceivedHttp>();
        private TcpListener listener;

        public WebApi(ReplyScript script, int port, string fileRoot, Action<string> log)
        {
            this.script = script;
            this.fileRoot = fileRoot == null ? null : Path.TrimEndingDirectorySeparator(Path.GetFullPath(fileRoot));
            this.log = log;
            Port = port;
        }

        public int Port { get; private set; }

        public ReceivedHttp[] Requests
        {
            get { lock (requests) { return requests.ToArray(); } }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener current = listener;
            Thread thread = new Thread(delegate () { AcceptLoop(current, socket => ThreadPool.QueueUserWorkItem(delegate { Serve(socket); })); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        /// <summary>Hands each accepted connection on until the listener stops.</summary>
        internal static void AcceptLoop(TcpListener current, Action<TcpClient> accepted)
        {
            while (true)
            {
                TcpClient socket;
                try
                {
                    socket = current.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                accepted(socket);
            }
        }

        private void Serve(TcpClient socket)
        {
            try
            {
                using (socket)
                {
                    NetworkStream stream = socket.GetStream();
                    ReceivedHttp request = ReadRequest(stream);
                    if (request == null)
                    {
                        return;
                    }
                    lock (requests)
                    {
                        requests.Add(request);
                    }
                    int query = request.Target.IndexOf('?');
                    string path = query < 0 ? request.Target : request.Target.Substring(0, query);
                    string body = script.NextHttpBody(request.Method, path);
                    if (body != null)
                    {
                        Answer(stream, "200 OK", "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(body));
                        log("http " + request.Method + " " + path + " -> " + body);
                        return;
                    }
                    string file = request.Method == "GET" ? FindFile(path) : null;
                    if (file != null)
                    {
                        Answer(stream, "200 OK", "application/octet-stream", File.ReadAllBytes(file));
                        log("http " + request.Method + " " + path + " -> file");
                        return;
                    }
                    Answer(stream, "404 Not Found", "text/plain; charset=utf-8", new byte[0]);
                    log("http " + request.Method + " " + path + " -> 404");
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Reads the request line, the headers and a Content-Length body; null if cut short.</summary>
        private static ReceivedHttp ReadRequest(NetworkStream stream)
        {
            MemoryStream head = new MemoryStream();
            int end = -1;
            byte[] buffer = new byte[4096];
            while (end < 0)
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                {
                    return null;
                }
                head.Write(buffer, 0, read);
                end = IndexOfBlankLine(head.GetBuffer(), (int)head.Length);
            }
            byte[] data = head.ToArray();
            string[] lines = Encoding.ASCII.GetString(data, 0, end).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first.Length < 2)
            {
                return null;
            }
            int length = 0;
            for (int i = 1; i < lines.Length; ++i)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0 && lines[i].Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    int.TryParse(lines[i].Substring(colon + 1).Trim(), out length);
                }
            }
            MemoryStream body = new MemoryStream();
            body.Write(data, end + 4, data.Length - end - 4);
            while (body.Length < length)
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                {
                    return null;
                }
                body.Write(buffer, 0, read);
            }
            ReceivedHttp request = new ReceivedHttp();
            request.Method = first[0].ToUpperInvariant();
            request.Target = first[1];
            request.Body = Encoding.UTF8.GetString(body.ToArray());
            return request;
        }

        private static int IndexOfBlankLine(byte[] data, int length)
        {
            for (int i = 0; i + 3 < length; ++i)
            {
                if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }

        private static void Answer(NetworkStream stream, string status, string type, byte[] body)
        {
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
                + "\r\nConnection: close\r\n\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        /// <summary>The file under the file root named by a URL path, or null (also for paths leaving the root).</summary>
        private string FindFile(string path)
        {
            if (fileRoot == null)
            {
                return null;
            }
            string relative = Uri.UnescapeDataString(path).TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(fileRoot, relative));
            if (!full.StartsWith(fileRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full))
            {
                return null;
            }
            return full;
        }
    }
}
