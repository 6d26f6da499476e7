using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: dotnet run --project host -- [scene] [--data FOLDER] [--player NAME], then one command a line.
    /// The saved-data folder is --data, else the environment variable FISHING_DATA, else ./save.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = Scenes.Menu;
            string data = Environment.GetEnvironmentVariable("FISHING_DATA");
            string player = Environment.GetEnvironmentVariable("FISHING_PLAYER");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--player" && i + 1 < args.Length) player = args[++i];
                else scene = args[i];
            }

            Game.Start(string.IsNullOrEmpty(data) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : data, player ?? "Player");
            Game.Load(scene);

            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!commands.Run(line)) break;
            EngineHost.Quit();
            return 0;
        }
    }
}
