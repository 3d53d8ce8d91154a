/*
 * Drives the game from standard input. Main seeds Random with 1 so runs repeat, registers the
 * scenes, loads scene 0, then handles one command per line until input ends or Application.Quit
 * sets Host.quitRequested. Run turns each command into held keys, a key press, a mouse move, a
 * wait or a call, all advanced in frames of DeltaTime. Show prints the command, the log lines
 * taken since the last Show and a one-line summary of the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game as Unity does: registers the build list, loads scene 0, then runs frames for typed commands
public static class Program
{
    /// <summary>
    /// Each frame advances 0.1 seconds, so 'hold W 5' holds W for 5 frames, half a second of game
    /// time.
    /// </summary>
    private const float DeltaTime = 0.1f;

    public static void Main()
    {
        UnityEngine.Random.InitState(1);
        GameScenes.Register();
        Host.LoadScene(0);
        Show("start");
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // Only format, argument and index errors are caught. They print the usage line and
            // skip Show, so no screen line follows a bad command; any other exception ends Main.
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"? {line}: hold KEY.. FRAMES | press KEY | mouse X Y | wait SECONDS | call METHOD");
                continue;
            }
            Show(line);
        }
        if (Host.quitRequested) Console.WriteLine("Application.Quit: the game has stopped");
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "hold":
                // Every word between 'hold' and the frame count is a KeyCode name, matched
                // case-sensitively: 'hold W D 3' holds W and D for three frames, then releases
                // both, and 'hold 3' just runs three frames.
                var keys = words.Skip(1).SkipLast(1).Select(Enum.Parse<KeyCode>).ToArray();
                int frames = int.Parse(words[^1]);
                Host.Hold(keys);
                for (int i = frames; i > 0; i--) Host.Frame(DeltaTime);
                Host.Release(keys);
                break;
            case "press":
                Host.Press(Enum.Parse<KeyCode>(words[1]), DeltaTime);
                break;
            case "mouse":
                Host.MoveMouse(float.Parse(words[1]), float.Parse(words[2]));
                Host.Frame(DeltaTime);
                break;
            case "wait":
                Host.Run(float.Parse(words[1]), DeltaTime);
                break;
            case "call":
                Call(words[1]);
                Host.Frame(DeltaTime);
                break;
            default:
                throw new ArgumentException(words[0]);
        }
    }

    // The host's part of a uGUI button or pointer event: a public method of the scene's UI
    private static void Call(string method)
    {
        // Picks the first MonoBehaviour from Host.Find that has a public parameterless method of
        // that name, so when several have one, the order of Host.Find decides. If none has it, the
        // call throws ArgumentException, which Main reports as usage.
        var target = Host.Find<MonoBehaviour>().FirstOrDefault(m => m.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (target == null) throw new ArgumentException(method);
        target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
    }

    // What the screen shows, then the lines the frames wrote
    private static void Show(string command)
    {
        Console.WriteLine("> " + command);
        foreach (var line in Host.TakeLog()) Console.WriteLine("  " + line);
        var scene = SceneManager.GetActiveScene();
        var screen = new List<string> { $"scene {scene.buildIndex} {scene.name}" };
        if (PlayerManager.instance) screen.Add("player at " + PlayerManager.instance.transform.position);
        screen.AddRange(Host.Find<Canvas>().Select(c => $"{c.name} {(c.enabled ? "shown" : "hidden")}"));
        screen.AddRange(Host.Find<TextMeshProUGUI>().Select(t => $"{t.name} \"{t.text}\" {Hex(t.color)}"));
        screen.AddRange(Host.Find<RawImage>().Select(i => $"{i.name} {(i.enabled ? "on" : "off")}"));
        Console.WriteLine("  = " + string.Join(" | ", screen));
    }

    /// <summary>
    /// Truncates each channel and drops alpha: white is #FFFFFF, and a channel of 0.5 gives 7F.
    /// </summary>
    private static string Hex(Color c) => $"#{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";
}
