using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes as a user would: typed commands in, the printed screen out.</summary>
static class Play
{
    static readonly List<string> screen = new List<string>();

    public const string Click = "wait 0.3; key Mouse0; wait 0.5;";

    /// <summary>A fresh, empty folder for the saved data.</summary>
    public static void Fresh() => Application.persistentDataPath =
        Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "store-tests", Guid.NewGuid().ToString("N"), "data")).FullName;

    /// <summary>Starts the game at a scene, with fresh saved data unless kept, and runs the commands.</summary>
    public static string Run(int scene, string commands = "", bool keepData = false)
    {
        if (!keepData) Fresh();
        Game.Output = screen.Add;
        screen.Clear();
        Game.Start(scene);
        return More(commands);
    }

    /// <summary>Runs commands separated by ';' and returns what they printed.</summary>
    public static string More(string commands)
    {
        foreach (var line in commands.Split(';')) Game.Do(line);
        string printed = string.Join("\n", screen);
        screen.Clear();
        return printed;
    }

    public static string Strafe(float metres) => Move("Horizontal", metres);
    public static string Walk(float metres) => Move("Vertical", metres);

    static string Move(string axis, float metres) =>
        string.Create(CultureInfo.InvariantCulture, $"axis {axis} {Math.Sign(metres)}; wait {Math.Abs(metres) / 2.5f}; axis {axis} 0;");

    /// <summary>From x 0 in the store: carries the product at x to the counter, lets it go there and comes back.</summary>
    public static string Buy(float x) => Strafe(x) + "hold Mouse0; wait 0.5;" + Strafe(-2.9f - x) + "release Mouse0; wait 1.5;" + Strafe(2.9f);

    public static GameObject Find(string name) => Host.Objects.First(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>A saved-data file, under the path the scripts build.</summary>
    public static string Data(string name) => Application.persistentDataPath + "/" + name;
}
