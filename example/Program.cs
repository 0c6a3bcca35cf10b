/*
 * Runs the game without a screen, driven by a script of touches read from standard input. It picks
 * the scene from the arguments and sets the save folder, the optional launch intent and the
 * optional popularity file. It tries to start a content host, then seeds randomness, registers the
 * scene builders and starts the scene. Each input line becomes a touch down, move or up, an
 * ad-ready event or a pause and resume, and is then followed by whole 1/30 s frames. The shared
 * counters frames, printed_second and printed_frame print the screen texts at each simulated
 * second, and once more at the end if the last frame went unprinted.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using Example;
using OBTAVEL;
using OBTAVEL.ADS;
using UnityEngine;

/// <summary>The example host; see README.md.</summary>
static class Program
{
    /// <summary>
    /// Fixed step for every frame, so one scripted second runs 30 frames.
    /// </summary>
    const float FrameLength = 1f / 30f;

    /// <summary>Port of the content host on 127.0.0.1, as popularity-children.json names it.</summary>
    const int ContentPort = 47013;

    static int frames;
    static int printed_second;
    /// <summary>
    /// Starting at -1 makes an empty script still print once, at 0.0s, because frames is 0 and
    /// differs from it.
    /// </summary>
    static int printed_frame = -1;

    static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        string scene = args.Length > 0 ? args[0] : Scenes.game;
        if (scene != Scenes.game && scene != Scenes.MainMenu && scene != Scenes.RateMeScene)
        {
            Console.Error.WriteLine("usage: Example [game|MainMenu|RateMeScene] [launch_intent] [popularity_file] < touches.txt");
            return 2;
        }

        UnityHost.data_folder = Path.Combine(AppContext.BaseDirectory, "save");
        if (args.Length > 1)
        {
            NativeNotifications.SetLaunchIntent(args[1]);
        }
        if (args.Length > 2)
        {
            SceneBuilders.popularity_file = args[2];
        }
        // Serves the children's cards' icons from content/ until the program ends.
        try
        {
            new ContentHost(Path.Combine(AppContext.BaseDirectory, "content"), ContentPort);
        }
        catch (HttpListenerException e)
        {
            Console.Error.WriteLine("content host not started: " + e.Message);
        }
        // A fixed seed gives the same random sequence on every run with the same script.
        UnityEngine.Random.InitState(1);
        SceneBuilders.RegisterAll();
        UnityHost.Start(scene);

        bool finger_down = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
            {
                continue;
            }
            if (parts.Length == 1 && parts[0] == "ad")
            {
                // The ad network reports an interstitial loaded.
                AdEventsListener.SetAdReady(AdEventsListener.EventSource.Video, AdNetwork.AdMob, true);
                continue;
            }
            float x = 0, y = 0, seconds;
            if (parts.Length == 2 && parts[0] == "away" && Number(parts[1], out seconds))
            {
                // No frames run in the background, and the stand-in's clock moves only with
                // frames, so the game's clock stands still while the app is away.
                UnityHost.Pause(true);
                UnityHost.Pause(false);
                continue;
            }
            bool lift = parts.Length == 2 && parts[0] == "-";
            bool hold = parts.Length == 3 && Number(parts[0], out x) && Number(parts[1], out y);
            // SECONDS is always the last word: parts[1] for a lift, parts[2] for a hold.
            if (!(lift || hold) || !Number(parts[parts.Length - 1], out seconds))
            {
                Console.Error.WriteLine("skipped line (want \"X Y SECONDS\", \"- SECONDS\", \"ad\" or \"away SECONDS\"): " + line);
                continue;
            }

            // A lift with no finger down changes nothing, but its frames still run; a hold while
            // down is a move.
            if (lift && finger_down)
            {
                UnityHost.TouchUp();
                finger_down = false;
            }
            else if (hold && finger_down)
            {
                UnityHost.TouchMove(new Vector2(x, y));
            }
            else if (hold)
            {
                UnityHost.TouchDown(new Vector2(x, y));
                finger_down = true;
            }
            Run(seconds);
        }
        // Releases a finger left down and runs one frame so the release is handled before the
        // final print.
        if (finger_down)
        {
            UnityHost.TouchUp();
            Run(FrameLength);
        }
        if (printed_frame != frames)
        {
            PrintScreen();
        }
        UnityHost.Quit();
        return 0;
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Runs whole frames for the given time (at least one), printing at each new second.
    /// </summary>
    static void Run(float seconds)
    {
        // Rounded to whole frames and never below one: 0.5 s gives 15 frames, while 0 or 0.01 s
        // gives 1.
        int count = Math.Max(1, (int)Math.Round(seconds / FrameLength));
        for (int i = 0; i < count; i++)
        {
            UnityHost.Step(FrameLength);
            frames++;
            // The 1e-3 margin lets frame 30 count as one second even if 30 × (1/30f) falls just
            // short of 1 in float arithmetic.
            if (frames * FrameLength >= printed_second + 1 - 1e-3f)
            {
                printed_second++;
                PrintScreen();
            }
        }
    }

    static void PrintScreen()
    {
        printed_frame = frames;
        // Prints the time, the scene and the screen texts joined with " | ", e.g. "   1.0s game: A
        // | B".
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.0}s {1}: {2}",
            frames * FrameLength, UnityHost.ActiveScene, string.Join(" | ", SceneBuilders.ScreenTexts())));
    }
}
