// The start's entry: `dotnet run --project host [--server URL] [--data DIR]`, then typed commands on
// standard input, one a line, until input ends.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = null;
            string data = null;
            // The loop stops one short of the end so each flag has a value; a trailing flag with
            // nothing after it is ignored, and a repeated flag keeps its last value.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--server")
                {
                    server = args[++i];
                }
                else if (args[i] == "--data")
                {
                    data = args[++i];
                }
            }
            if (data == null)
            {
                // Without --data, each run gets a fresh folder under the temp path, so nothing
                // saved by an earlier run is found.
                data = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
            }
            Directory.CreateDirectory(data);
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            using (Player player = new Player(server, data))
            {
                Console.Error.WriteLine("game server: " + player.ServerUrl + ", player data: " + data);
                string line;
                // ReadLine returns null when input ends; a false from Commands.Run also ends the
                // loop early.
                while ((line = Console.In.ReadLine()) != null)
                {
                    if (!Commands.Run(line, Console.Out))
                    {
                        break;
                    }
                    // Flushing after each command lets a reader see every reply as soon as it is
                    // written.
                    Console.Out.Flush();
                }
            }
            return 0;
        }
    }
}
