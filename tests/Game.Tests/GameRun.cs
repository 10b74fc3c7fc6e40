using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using GameServer;
using Xunit;

// Each run loads its own game, engine and start, so every run begins from the first scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the game as the start joins it (scenes, frame loop and typed commands), in its own
    /// load context, against the game server stand-in on loopback with the test's reply script.
    /// </summary>
    internal sealed class GameRun : IDisposable
    {
        internal static readonly string Root = FindRoot();
        internal static readonly string ExampleScript = File.ReadAllText(Path.Combine(Root, "stubs", "GameServer", "example.script"));

        public readonly StandInServer Server;
        readonly object mPlayer;
        readonly MethodInfo mExecute;
        readonly MethodInfo mQuit;

        /// <summary>The message box's OK button.</summary>
        internal const string OkButton = "click UIResource/MobMessageBoxUI/Anchor/Panel/Downs/Ok/okBtn";

        /// <summary>The main screen's name label once the role "Hero" is in the city.</summary>
        internal const string MainName = "MobMainUI/TopLeft/Panel/Name  label \"Hero\"";

        /// <summary>
        /// The example script with the role already created: every login gets the account. The
        /// test's own blocks (before) come first, so they answer before the example's.
        /// </summary>
        internal static string ExistingRole(string before = "")
        {
            string script = ExampleScript;
            int start = script.IndexOf("  send S2C_GetAccountInfo", StringComparison.Ordinal);
            string account = script.Substring(start, script.IndexOf('\n', start) - start);
            string login = "on C2S_Login\n  send S2C_Login u8 1 u8 1\n" + account + "\n";
            return before + "\n" + login + login + script;
        }

        /// <summary>accountType: the build that player.settings' accountType names for this run (null: the file's).</summary>
        public GameRun(string script, string accountType = null)
        {
            string files = Directory.CreateTempSubdirectory("game-run-").FullName;
            Server = new StandInServer(ReplyScript.Parse(script), 0, 0, files);
            Server.Start();
            // The shipped server list, notice and update link, with this run's ports.
            string shipped = Path.Combine(Root, "game", "assets");
            foreach (string name in new[] { "appserverlist/serverlist.txt", "appserverlist/serverlist.txt2", "appserverlist/notice.txt", "appserverlist/update.txt", "update.txt" })
            {
                string target = Path.Combine(files, name);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllText(target, File.ReadAllText(Path.Combine(shipped, name)).Replace("5665", Server.Port.ToString()).Replace("8000", Server.HttpPort.ToString()));
            }

            Assembly player = new GameContext().LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            Type settingsType = player.GetType("PlayerHost.PlayerSettings");
            object settings = settingsType.GetMethod("Read").Invoke(null, new object[] { Path.Combine(Root, "stubs", "Player", "player.settings") });
            foreach (FieldInfo field in settingsType.GetFields())
            {
                if (field.FieldType == typeof(string) && field.GetValue(settings) is string value && value.Contains(":8000"))
                {
                    field.SetValue(settings, value.Replace(":8000", ":" + Server.HttpPort));
                }
            }
            if (accountType != null)
            {
                FieldInfo build = settingsType.GetField("AccountType");
                build.SetValue(settings, Enum.Parse(build.FieldType, accountType));
            }
            var hosts = (System.Collections.Generic.Dictionary<string, string>)settingsType.GetField("Hosts").GetValue(settings);
            foreach (string host in new System.Collections.Generic.List<string>(hosts.Keys))
            {
                hosts[host] = "127.0.0.1:" + Server.HttpPort;
            }
            Type playerType = player.GetType("PlayerHost.Player");
            mPlayer = Activator.CreateInstance(playerType);
            mExecute = playerType.GetMethod("Execute");
            mQuit = playerType.GetMethod("Quit");
            playerType.GetMethod("Start").Invoke(mPlayer, new[] { settings });
        }

        /// <summary>A command as the start takes it on standard input; its output.</summary>
        public string Do(string command)
        {
            string output = (string)mExecute.Invoke(mPlayer, new object[] { command });
            // A window opens over some frames: a touch on an object not there yet waits for it, as a user would.
            Stopwatch clock = Stopwatch.StartNew();
            while (output.StartsWith("error: no object at") && clock.Elapsed.TotalSeconds < 10)
            {
                mExecute.Invoke(mPlayer, new object[] { "wait 0.2" });
                output = (string)mExecute.Invoke(mPlayer, new object[] { command });
            }
            Assert.False(output.StartsWith("error"), command + ": " + output);
            return output;
        }

        /// <summary>Runs frames until the screen shows the text; the screen then.</summary>
        public string Until(string text, double seconds = 30)
        {
            Stopwatch clock = Stopwatch.StartNew();
            string screen;
            while (!(screen = Do("show")).Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "never showed " + text + ":\n" + screen);
                Do("wait 0.2");
            }
            return screen;
        }

        /// <summary>Runs frames until the client has sent the request; the request.</summary>
        public ReceivedRequest Request(string key, int count = 1, double seconds = 30)
        {
            Stopwatch clock = Stopwatch.StartNew();
            ReceivedRequest[] found;
            while ((found = Array.FindAll(Server.Requests, r => r.Key == key)).Length < count)
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "never sent " + key);
                Do("wait 0.2");
            }
            return found[count - 1];
        }

        /// <summary>A message the server sends at once ("send ..." or "text ...", as the console's push takes it).</summary>
        public void Push(string line)
        {
            Server.Push(ReplyScript.BuildMessage(line));
        }

        /// <summary>The i32 of a request at this byte offset (the opcode is byte 0).</summary>
        internal static int Int(ReceivedRequest request, int offset)
        {
            return BitConverter.ToInt32(request.Data, offset);
        }

        /// <summary>Integer item n of a text request whose items are all integers (after the name, each a type tag and an i32).</summary>
        internal static int TextInt(ReceivedRequest request, int n)
        {
            return BitConverter.ToInt32(request.Data, 8 + BitConverter.ToInt32(request.Data, 4) + n * 5 + 1);
        }

        /// <summary>From the start to the local login: opens it, types the account and logs in.</summary>
        public void LogIn(string name, string password)
        {
            // The login window knows which login to start only once the server list is in (a
            // click before that logs in and then waits), so wait for the list as a user would.
            Until("LoginUI/Anchor/Panel/SwitchAccount/Servers/Server_001/Label");
            Do("click UIResource/LoginUI/Anchor/Panel/NewGame/NewGameBtn");
            Until("LocalLoginUI/Anchor/Panel/Reg/btnStartLogin");
            Do("click UIResource/LocalLoginUI/Anchor/Panel/Reg/btnStartLogin");
            Do("type UIResource/LocalLoginUI/Anchor/Panel/Login/NameInput " + name);
            Do("type UIResource/LocalLoginUI/Anchor/Panel/Login/PassWordInput " + password);
            Do("click UIResource/LocalLoginUI/Anchor/Panel/Login/btnLogin");
        }

        /// <summary>The game's assembly as this run loaded it (for a test's own call into the game).</summary>
        public Assembly Game
        {
            get { return AssemblyLoadContext.GetLoadContext(mPlayer.GetType().Assembly).Assemblies.First(a => a.GetName().Name == "Game"); }
        }

        /// <summary>Logs in with the role already created (ExistingRole) and waits for the main screen.</summary>
        public string ToMainScreen()
        {
            LogIn("hero01", "secret1");
            return Until(MainName);
        }

        public void Dispose()
        {
            mQuit.Invoke(mPlayer, null);
            Server.Stop();
        }

        /// <summary>The repository: two folders above this source file.</summary>
        static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        /// <summary>Loads the start, the game and the engine anew; the rest is shared.</summary>
        sealed class GameContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return (name.Name == "Game" || name.Name == "UnityEngine") ? LoadFromAssemblyPath(file) : null;
            }
        }
    }
}
