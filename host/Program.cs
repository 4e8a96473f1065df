// The start: what the engine and the scene would do. Builds the game or the previewer scene and runs the
// commands read from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "";
            if (scene != "game" && scene != "previewer")
            {
                Console.Error.WriteLine("usage: dotnet run --project Game.csproj -- game [--trailer]|previewer [--joystick] [--save DIR] [--seed N]");
                return 2;
            }
            string save = "save";
            int? seed = null;
            var options = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else options.Add(args[i]);
            }
            Session session = Session.Start(scene, save, seed, options.ToArray());
            session.Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!session.Run(line)) break;
            }
            return 0;
        }
    }
}
