// Stand-in for the phone running the app: the start program's main loop, with standard input as the screen's touches and keys.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace PlayerHost
{
    /// <summary>
    /// Player [SETTINGS]: starts the game with the settings file (default stubs/Player/player.settings
    /// from the current folder) and runs its frames; commands read from standard input are handled
    /// between frames and their output goes to standard output (the engine's log goes to standard error).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 1)
            {
                Console.Error.WriteLine("usage: Player [SETTINGS]");
                return 2;
            }
            string file = args.Length > 0 ? args[0] : Path.Combine("stubs", "Player", "player.settings");
            PlayerSettings settings;
            try
            {
                settings = PlayerSettings.Read(file);
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(delegate ()
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Add(line);
                }
            });
            reader.IsBackground = true;

            Player player = new Player();
            player.Start(settings);
            Console.WriteLine("player started; persistentDataPath " + settings.PersistentFolder);
            reader.Start();

            while (!player.Quitting)
            {
                string command;
                while (!player.Quitting && commands.TryTake(out command))
                {
                    string output = player.Execute(command);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                if (!player.Quitting)
                {
                    player.RunFrame();
                }
            }
            player.Quit();
            return 0;
        }
    }
}
