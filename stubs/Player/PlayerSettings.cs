// Stand-in for the phone's install and the build's inspector settings: the start program's settings file (player.settings).
using System;
using System.Collections.Generic;
using System.IO;

namespace PlayerHost
{
    /// <summary>
    /// What the start program sets up: the app's folders, InitGame's addresses and the host map.
    /// Read from "key = value" lines; see player.settings.
    /// </summary>
    public sealed class PlayerSettings
    {
        /// <summary>The game/ folder: Application.dataPath, with assets/, Resources/ and prefabs/ in it.</summary>
        public string GameFolder;

        /// <summary>Application.persistentDataPath; null or empty for a new folder under the temp folder.</summary>
        public string PersistentFolder;

        public string ServerListUrl;
        public string ServerListBackupIp;
        public string GameServerIp;
        public int GameServerPort;
        public string WebApiUrl;
        public string UpdateUrl;
        public string DownloadUpdateUrl;
        public string ResourceUrl;

        /// <summary>InitGame's accountType: the build (AT_Internal as the inspector's default, AT_AppStore ...).</summary>
        public ObneTra.AccountType AccountType = ObneTra.AccountType.AT_Internal;

        /// <summary>Host name to "host:port" for WWW (EngineHost.MapHost).</summary>
        public Dictionary<string, string> Hosts = new Dictionary<string, string>();

        public static PlayerSettings Read(string file)
        {
            PlayerSettings s = new PlayerSettings();
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    throw new FormatException(file + ":" + (i + 1) + ": expected key = value");
                }
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (key.StartsWith("host "))
                {
                    s.Hosts[key.Substring(5).Trim()] = value;
                    continue;
                }
                switch (key)
                {
                    case "game":
                        s.GameFolder = Path.GetFullPath(Path.Combine(folder, value));
                        break;
                    case "persistent":
                        s.PersistentFolder = value.Length == 0 ? null : Path.GetFullPath(Path.Combine(folder, value));
                        break;
                    case "serverListUrl":
                        s.ServerListUrl = value;
                        break;
                    case "serverListBackupIp":
                        s.ServerListBackupIp = value;
                        break;
                    case "gameServerIp":
                        s.GameServerIp = value;
                        break;
                    case "gameServerPort":
                        s.GameServerPort = int.Parse(value);
                        break;
                    case "webApiUrl":
                        s.WebApiUrl = value;
                        break;
                    case "updateUrl":
                        s.UpdateUrl = value;
                        break;
                    case "downloadUpdateUrl":
                        s.DownloadUpdateUrl = value;
                        break;
                    case "resourceUrl":
                        s.ResourceUrl = value;
                        break;
                    case "accountType":
                        s.AccountType = (ObneTra.AccountType)Enum.Parse(typeof(ObneTra.AccountType), value);
                        break;
                    default:
                        throw new FormatException(file + ":" + (i + 1) + ": unknown key " + key);
                }
            }
            return s;
        }
    }
}
