// Stand-in for the game server's executable: runs StandInServer from the command line.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// GameServer SCRIPT [PORT [HTTP_PORT [FILE_ROOT]]]
    /// PORT defaults to 8888 (the client's default), HTTP_PORT to 0 (any free port; both are
    /// printed). Standard input takes "drop", "push send ..." / "push text ..." and "quit".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 4)
            {
                Console.Error.WriteLine("usage: GameServer SCRIPT [PORT [HTTP_PORT [FILE_ROOT]]]");
                return 2;
            }
            StandInServer server;
            try
            {
                server = new StandInServer(ReplyScript.Load(args[0]), args.Length > 1 ? int.Parse(args[1]) : 8888,
                    args.Length > 2 ? int.Parse(args[2]) : 0, args.Length > 3 ? args[3] : null);
            }
            catch (Exception e) when (e is FormatException || e is System.IO.IOException)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            server.Log = Console.WriteLine;
            server.Start();
            Console.WriteLine("game server on 127.0.0.1:" + server.Port + ", web API on http://127.0.0.1:" + server.HttpPort + "/");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    server.Stop();
                    return 0;
                }
                if (line == "drop")
                {
                    server.DropClients();
                }
                else if (line.StartsWith("push "))
                {
                    try
                    {
                        server.Push(ReplyScript.BuildMessage(line.Substring(5)));
                    }
                    catch (FormatException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                else if (line.Length > 0)
                {
                    Console.WriteLine("commands: drop | push send S2C_NAME fields... | push text S2C_NAME items... | quit");
                }
            }
            // No console input (e.g. started in the background): serve until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
