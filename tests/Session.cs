/*
 * Test helper: plays the game through the host's command runner from scene Black, with its own
 * save folder, and keeps every line the host prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session
{
    public readonly List<string> Lines = new List<string>();
    public readonly string SaveFolder;
    private readonly GameHost host;

    public Session(string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        host = new GameHost(SaveFolder, l => { Lines.Add(l); if (System.Environment.GetEnvironmentVariable("GAME_ECHO") != null) System.Console.WriteLine(l); });
    }

    /// <summary>Runs commands, one a line; returns what they printed.</summary>
    public string Play(string commands)
    {
        int from = Lines.Count;
        foreach (string line in commands.Split('\n')) host.Run(line);
        return string.Join("\n", Lines.Skip(from));
    }

    /// <summary>A fresh game at its title: scene Black, then the title panel.</summary>
    public static Session AtTitle(string saveFolder = null)
    {
        var s = new Session(saveFolder);
        s.Play("wait 4");
        return s;
    }

    /// <summary>A new game after its opening, in the alley.</summary>
    public static Session NewGame()
    {
        var s = AtTitle();
        s.Play("tap UICanvas/TitlePrefab/Other/BtnGroup/NewGame\ntap UICanvas/TitlePrefab/NewGamePop/YES\nwait 6\n" +
               "tap SpecialCanvas/PREFAB_OPENING/Next\nwait 2\ntap SpecialCanvas/PREFAB_OPENING/Skip\nwait 2");
        return s;
    }

    public const string Alley = "PanoramaView/TOUCH_ALLEY_1/";
    public const string Warehouse = "PanoramaView/TOUCH_WAREHOUSE_1/";
    public const string ExhibitionII = "PanoramaView/TOUCH_EXHIBITIONII_1/";

    /// <summary>The path of a room's touch objects.</summary>
    public static string Touch(string room) { return "PanoramaView/TOUCH_" + room + "_1/"; }

    private static readonly string[] Town = { "ALLEY", "HOUSE", "BUSSTOP", "PARK", "POLICE", "ROOF" };

    /// <summary>A new game walked to a room: a town place from the alley, the others from the warehouse.</summary>
    public static Session In(string room)
    {
        string from = Town.Contains(room) ? "ALLEY" : "WAREHOUSE";
        var s = from == "ALLEY" ? NewGame() : InWarehouse();
        if (room != from) s.Door(Touch(from) + "EVENT_" + from + "_TO_" + room);
        return s;
    }

    /// <summary>A new game walked to the warehouse, its opening skipped.</summary>
    public static Session InWarehouse()
    {
        var s = NewGame();
        s.Door(Alley + "EVENT_ALLEY_TO_WAREHOUSE");
        s.Play("tap SpecialCanvas/PREFAB_OP_SKIP/Skip\nwait 3");
        return s;
    }

    /// <summary>Back to the title through the header's config.</summary>
    public void BackToTitle()
    {
        Play("tap UICanvas/Header/Config\ntap UICanvas/ConfigPop/BackTitle\ntap UICanvas/ConfigPop/TopPop/YES\nwait 6");
    }

    /// <summary>Walks through a door and waits for the next room.</summary>
    public string Door(string path) { return Play("tap " + path + "\nwait 3"); }

    /// <summary>From the warehouse into a room, the commands played there, and back.</summary>
    public string Visit(string room, string commands)
    {
        Door(Warehouse + "EVENT_WAREHOUSE_TO_" + room);
        string shown = Play(commands);
        Door(Touch(room) + "EVENT_" + room + "_TO_WAREHOUSE");
        return shown;
    }

    public IEnumerable<string> Errors { get { return Lines.Where(l => l.StartsWith("error:")).ToList(); } }
}
