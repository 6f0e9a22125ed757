using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game and reads the player's commands, one a line, from standard input.
/// Options: --platform NAME (the device, e.g. Android for the back key and touch), --free (the free build),
/// --log (show the game's log).
/// </summary>
public static class Program
{
    const string Help = "commands: tap NAME | press NAME | press X Z | move NAME | move X Z | release | drag NAME X Z | key escape|menu|space | hold space | let space | wait SECONDS | show | help";

    public static int Main(string[] args)
    {
        RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        bool free = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform" && i + 1 < args.Length)
            {
                RuntimePlatform named;
                if (Enum.TryParse(args[++i], true, out named)) platform = named;
                else Console.WriteLine("--platform takes a device: " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))));
            }
            else if (args[i] == "--free") free = true;
            else if (args[i] == "--log") Engine.onLog = line => Console.WriteLine("log: " + line);
            else { Console.Error.WriteLine("options: --platform NAME, --free, --log"); return 2; }
        }
        GameHost host = new GameHost(Console.Out, platform, free);
        host.Start();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (line.Trim() == "help") Console.WriteLine(Help);
            else if (!host.Execute(line)) Console.WriteLine("unknown command; " + Help);
        }
        return 0;
    }
}
