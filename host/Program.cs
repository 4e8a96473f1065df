// The start: what the engine and the scene would do. Builds the game or the previewer scene and runs the
// commands read from standard input (see README.md and DESIGN.md).
using System;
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
                Console.Error.WriteLine("usage: dotnet run --project Game.csproj -- game|previewer [--save DIR] [--seed N]");
                return 2;
            }
            string save = "save";
            int? seed = null;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--save") save = args[i + 1];
                else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            Session session = Session.Start(scene, save, seed);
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
