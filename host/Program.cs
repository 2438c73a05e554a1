using System;
using System.IO;

/// <summary>
/// The start: builds the scenes, loads "init" and plays the commands of the file named on the
/// command line, or of standard input. The saved preferences live in the file that GAME_PREFS names
/// (game.prefs by default).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs");
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Host.Do(line);
        }
    }
}
