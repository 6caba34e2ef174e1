// The host's part: starts a scene by build index, runs frames for typed commands and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Where the printed screen goes.</summary>
    public static Action<string> Output = Console.WriteLine;

    /// <summary>
    /// Per Text: the string it last showed, the frame that string first appeared, and whether it
    /// was printed.
    /// </summary>
    static Dictionary<Text, (string text, int since, bool printed)> texts = new Dictionary<Text, (string, int, bool)>();

    /// <summary>
    /// The screen hook is set and old texts cleared before Boot, so the first scene event reaches
    /// Print and texts from an earlier run hold back no reprint.
    /// </summary>
    public static void Start(int scene)
    {
        Scenes.Register();
        Host.Screen = Print;
        texts.Clear();
        Host.Boot(scene);
    }

    /// <summary>End of input closes the game as a window close would.</summary>
    public static void Close() => Application.Quit();

    /// <summary>
    /// Print sets this on a "scene " event and Frame clears it before each frame, so it tells
    /// whether the last frame loaded a scene.
    /// </summary>
    static bool loaded;

    static void Print(string what)
    {
        loaded |= what.StartsWith("scene ");
        Output(string.Create(CultureInfo.InvariantCulture, $"{Time.time,7:0.00} {what}"));
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name);

    public static void Do(string line)
    {
        // Text after '#' is dropped; the first word is the command and the rest is its argument.
        string[] words = line.Split('#')[0].Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "": break;
                case "wait":
                    // Seconds become rounded frames at 60 a second, so "wait 0.5" runs 30 frames;
                    // quitting stops it early.
                    for (int frames = (int)Math.Round(Number(argument) * 60); frames > 0 && !Host.HasQuit; frames--) Frame();
                    break;
                case "key":
                    // A press lasts one frame, so a frame runs at once for the scripts to see it.
                    Input.Press(Key(argument));
                    Frame();
                    break;
                case "hold": Input.Hold(Key(argument)); break;
                case "release": Input.Release(Key(argument)); break;
                case "axis":
                    // The value follows the last space, so axis names may contain spaces; with no
                    // space, Substring throws an ArgumentException that the catch reports.
                    int split = argument.LastIndexOf(' ');
                    Input.SetAxis(argument.Substring(0, split).Trim('"'), Number(argument.Substring(split + 1)));
                    break;
                case "click":
                    do Frame(); while (loaded); // a button is clicked in a frame after the scene's scripts have started
                    string[] parts = argument.Split('.');
                    // The first script whose type name matches, then its public method of that
                    // name.
                    var script = Host.Components<MonoBehaviour>().FirstOrDefault(s => s.GetType().Name == parts[0]);
                    var method = script?.GetType().GetMethod(parts[1]) ?? throw new ArgumentException("no " + argument + " in this scene");
                    method.Invoke(script, null);
                    break;
                case "slider": Host.Components<Slider>().First().value = Number(argument); break;
                case "show": Show(argument); break;
                default: throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
        {
            Output($"cannot '{line}': {e.Message}");
        }
    }

    /// <summary>One frame; a text is printed once it has stood on screen for 0.25 s.</summary>
    static void Frame()
    {
        loaded = false;
        Host.Frame();
        var now = new Dictionary<Text, (string text, int since, bool printed)>();
        foreach (var t in Host.Components<Text>())
        {
            // Disabled, inactive or fully transparent Texts count as showing nothing.
            string shown = t.enabled && t.gameObject.activeInHierarchy && t.color.a > 0 ? t.text : "";
            // An unchanged string keeps its start frame and printed flag; any change, to empty as
            // well, restarts the count at this frame.
            var seen = texts.TryGetValue(t, out var last) && last.text == shown ? last : (text: shown, since: Host.Frames, printed: false);
            // 15 frames at 60 a second make the 0.25 s; each appearance prints once.
            if (!seen.printed && shown != "" && Host.Frames - seen.since >= 15)
            {
                seen.printed = true;
                Print($"text {t.gameObject.name}: {shown.Replace("\n", " | ")}");
            }
            now[t] = seen;
        }
        texts = now;
    }

    static void Show(string name)
    {
        // The first object with that name; the line grows by a part for each Text, Image, Light or
        // AudioSource on it.
        var go = Host.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
        string line = $"{name}: position {go.transform.position} angles {go.transform.eulerAngles} {(go.activeInHierarchy ? "active" : "inactive")}";
        if (go.GetComponent<Text>() is Text text) line += $", text \"{text.text}\"";
        if (go.GetComponent<Image>() is Image image) line += string.Create(CultureInfo.InvariantCulture, $", alpha {image.color.a:0.00}");
        if (go.GetComponent<Light>() is Light light) line += string.Create(CultureInfo.InvariantCulture, $", light {(light.enabled ? "on" : "off")} {light.intensity:0.00}");
        if (go.GetComponent<AudioSource>() is AudioSource source)
            line += string.Create(CultureInfo.InvariantCulture, $", sound {(source.isPlaying ? "playing" : "stopped")} volume {source.volume:0.00}");
        Print(line);
    }
}
