// The start program: does the engine player's part for the game's scripts, and no more. It sets the
// application folders, builds each scene the game loads by name from Assets/Scenes/ (SceneFolders),
// loads the entry scene, runs frames at a fixed time step and passes typed keys to the engine's input
// (PlayerSession). What the game logs comes out through the engine stand-in's Debug.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args) => Run(args, Console.In, Console.Out);

        /// <summary>The program with its input and output given: 0 when it ran, 2 for wrong arguments.</summary>
        public static int Run(string[] args, TextReader input, TextWriter output)
        {
            PlayerOptions options = PlayerOptions.Parse(args, Environment.GetEnvironmentVariable, out string error);
            if (options == null)
            {
                if (error.Length > 0) output.WriteLine("Player: " + error);
                output.WriteLine(PlayerOptions.Usage);
                return error.Length > 0 ? 2 : 0;
            }
            new PlayerSession(options, output).Run(input);
            return 0;
        }
    }
}
