/*
 * Starts the game in the example host: `dotnet run --project host [-- SAVEFOLDER]`, then one
 * command a line on standard input.
 */
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameHost");
        var host = new GameHost(saveFolder, Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Run(line)) break;
        }
    }
}
