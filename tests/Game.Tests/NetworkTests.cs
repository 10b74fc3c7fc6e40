/*
 * Tests the client's network layer over a real loopback TCP socket instead of the scripted server.
 * UnityNetWork connects to a listener on a free port. A framed S2C_Login is written to it and
 * dispatched to OnLogin. GameClient.login then writes a C2S_Login frame, which the test reads back
 * and parses byte by byte. WaitUntil polls every 10 ms and fails after five seconds, so a missing
 * connection or reply ends the test instead of hanging it.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LhNetClient;
using ObneTra;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Runs until the condition holds, or fails after five seconds.
        /// </summary>
        internal static void WaitUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void LoginReplyReachesOnLoginAndLoginRequestReachesTheServer()
        {
            // Port 0 lets the system pick a free port, and the client is pointed at whatever was
            // bound.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            UnityNetWork net = UnityNetWork.Instance;
            net.IPAddress = "127.0.0.1";
            net.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            net.StartNetWork();
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    WaitUntil(net.IsNetConnect);

                    int login = -1;
                    bool created = false;
                    net.MyProtocol.MyEvent.OnLogin += (l, c) => { login = l; created = c; };
                    NetFrame.Write(stream, new byte[] { (byte)S2CProtocol.S2C_Login, 1, 1 });
                    // Frames are dispatched only when AnalyzeProtocol runs, so the poll calls it
                    // each time.
                    WaitUntil(() => { net.MyProtocol.AnalyzeProtocol(); return login != -1; });
                    Assert.Equal(1, login);
                    Assert.True(created);

                    GameClient.Instance.AccountType = AccountType.AT_Internal;
                    GameClient.Instance.nVersion = 7;
                    Assert.True(GameClient.Instance.login("42:session"));
                    byte[] request = NetFrame.Read(stream);
                    Assert.Equal((byte)C2SProtocol.C2S_Login, request[0]);
                    Assert.Equal((byte)AccountType.AT_Internal, request[1]);
                    Assert.Equal((byte)ClientDeviceType.CDT_Android, request[2]);
                    // C2S_Login layout: id, account type and device type, then a zero-padded
                    // 128-byte account field at 3..130, an i16 length at 131, the u16 version at
                    // 133 and the device string at 135 with a trailing zero. The length covers
                    // everything from 135 on, so the text is length - 1 bytes.
                    Assert.Equal("42:session", Encoding.UTF8.GetString(request, 3, 128).TrimEnd('\0'));
                    short length = BitConverter.ToInt16(request, 131);
                    Assert.Equal(request.Length - 135, length);
                    Assert.Equal(7, BitConverter.ToUInt16(request, 133));
                    Assert.StartsWith("android_", Encoding.UTF8.GetString(request, 135, length - 1));
                    Assert.Equal(0, request[request.Length - 1]);
                }
            }
            finally
            {
                // StopNetWork runs in finally so the singleton's connection is closed even when an
                // assertion fails.
                net.StopNetWork();
                listener.Stop();
            }
        }
    }
}
