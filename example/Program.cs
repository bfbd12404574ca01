// The start: the host's part. Registers the scenes, starts the local stand-in site, loads scene 0 (or the one named by
// the first argument), and plays typed commands from standard input, one a line, printing what a player sees change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

static class Program
{
    static void Main(string[] args)
    {
        Site.Start();
        // How the stand-ins answer, as the user sets them: the viewer's end of a video ad, Play Games sign-in, the site's version.
        if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_AD_RESULT"), out UnityEngine.Advertisements.ShowResult ad))
            UnityEngine.Advertisements.Advertisement.viewerResult = ad;
        GooglePlayGames.PlayGamesPlatform.SignInFails = Environment.GetEnvironmentVariable("GAME_SIGN_IN_FAILS") == "1";
        Site.LatestVersion = Environment.GetEnvironmentVariable("GAME_SITE_VERSION");
        // Without an argument the game starts on scene 0; a non-number argument makes int.Parse
        // throw here, before the command loop begins.
        int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
        Host.Load(scene);
        // Show is given an empty list, so every text on the first screen is printed, and the list
        // it returns becomes the baseline that later commands are compared against.
        var shown = Show(new List<KeyValuePair<string, string>>());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, the command word and the rest kept whole. So
            // "type Name hello world" gives the arg "Name hello world", which the type case splits
            // again into a name and its text.
            var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped before the echo, so they never
            // show in the transcript.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            string arg = w.Length > 1 ? w[1] : "";
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "tap": if (!Host.Tap(arg)) Console.WriteLine("  (" + arg + " can't be pressed)"); break;
                    case "down": Host.Down(arg); break;
                    case "up": Host.Up(arg); break;
                    case "touch":
                        var xy = arg.Split(' ');
                        Host.Touch(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                        break;
                    case "type": var nt = arg.Split(' ', 2); Host.Type(nt[0], nt.Length > 1 ? nt[1] : ""); break;
                    case "focus": Host.Focus(arg == "on"); break;
                    case "scene": Host.Load(int.Parse(arg)); break;
                    case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "screen":
                        foreach (var p in Host.Screen()) Console.WriteLine("  " + p.Key + ": " + Flat(p.Value));
                        break;
                    case "opponent": Opponent(arg); break;
                    case "quit": Host.Quit(); Site.Stop(); return;
                    // An unknown command word prints the list of commands.
                    default: Console.WriteLine("  commands: tap NAME, down NAME, up NAME, touch X Y, type NAME TEXT, focus on|off, scene N, wait SECONDS, screen, quit, opponent [create ROOM MODE|join [ROOM]|leave|rpc OBJECT METHOD ARGS|spawn PREFAB UPGRADE TIER]"); break;
                }
            }
            catch (ArgumentException e) { Console.WriteLine("  " + e.Message); }
            // Show runs after every command, even one that threw, and its result becomes the
            // baseline for the next command.
            shown = Show(shown);
            // This check comes after Show, so the last changes are printed first. Breaking out of
            // the loop still reaches Site.Stop below, whereas the quit command stops the site
            // itself and returns.
            if (UnityEngine.Application.QuitCalled) { Console.WriteLine("  (the game quits)"); Host.Quit(); break; }
        }
        Site.Stop();
    }

    /// <summary>The second player (the Photon stand-in's opponent); alone, prints what it received since the last look.</summary>
    static void Opponent(string arg)
    {
        var o = PhotonServer.Opponent;
        var a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest holds the arguments after the fixed ones. For rpc it skips "rpc OBJECT METHOD", so
        // "rpc Castle Hit 5 0.5 true" gives [5, 0.5f, true]. For spawn it skips two, so "spawn
        // Blue 2 1" gives [2, 1].
        object[] rest = a.Skip(a.Length > 0 && a[0] == "rpc" ? 3 : 2).Select(Value).ToArray();
        try
        {
            switch (a.Length > 0 ? a[0] : "")
            {
                // The room's properties hold the mode as an int under the key "m".
                case "create": o.CreateRoom(a[1], new ExitGames.Client.Photon.Hashtable { { "m", int.Parse(a[2]) } }); break;
                // With no room named, the opponent uses the local player's current room name,
                // which is null when the local player is in no room.
                case "join": if (!o.JoinRoom(a.Length > 1 ? a[1] : PhotonNetwork.room?.Name)) Console.WriteLine("  (no room to join)"); break;
                case "leave": o.Leave(); break;
                case "rpc": o.RPC(a[1], a[2], rest); break;
                // The upgrade and the tier come from rest and default to 0 when they are not
                // given.
                case "spawn": o.Instantiate("Prefabs/Enemies/Slimes/" + a[1], UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, o.Player.NickName, rest.Length > 0 ? rest[0] : 0, rest.Length > 1 ? rest[1] : 0); break;
                // Any other word, or none, prints the messages received and then clears them, so
                // each message is printed once.
                default: foreach (var m in o.Received) Console.WriteLine("  opponent got " + m); o.Received.Clear(); break;
            }
        }
        catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException) { Console.WriteLine("  " + e.Message); }
        // A frame runs after every opponent command, even a failed one, before the caller's Show
        // prints the changes.
        UnityEngine.PlayerLoop.Frame();
    }

    /// <summary>
    /// Parsing tries int, then invariant float, then bool, and falls back to the string. So "3"
    /// gives 3, "3.5" gives 3.5f, "True" gives true and "Blue" stays "Blue".
    /// </summary>
    static object Value(string s) => int.TryParse(s, out int i) ? i : float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f
        : bool.TryParse(s, out bool b) ? b : (object)s;

    /// <summary>
    /// Null prints as empty, and newlines become " | " so a text of several lines stays on one
    /// printed line.
    /// </summary>
    static string Flat(string s) => (s ?? "").Replace("\n", " | ");

    /// <summary>
    /// These counts hold what was already reported; Show prints only the entries past them.
    /// </summary>
    static int urls, shots, ads, achievementScreens, leaderboardScreens;
    static string console;

    /// <summary>Prints the texts that changed since the last look, and what the stand-ins showed in the meantime
    /// (pages opened, screenshots, ads, the Play Games screens, the log console); returns the texts shown now.</summary>
    static List<KeyValuePair<string, string>> Show(List<KeyValuePair<string, string>> before)
    {
        var now = Host.Screen();
        // Except compares key and value together, so a text prints when it is new or its value
        // changed. Texts that disappeared are not printed.
        foreach (var p in now.Except(before)) Console.WriteLine("  " + p.Key + ": " + Flat(p.Value));
        // With 3 URLs reported before and 5 now, Skip(3) prints only the last two.
        foreach (var u in UnityEngine.Application.OpenedUrls.Skip(urls)) Console.WriteLine("  (opens " + u + ")");
        foreach (var f in UnityEngine.Application.Screenshots.Skip(shots)) Console.WriteLine("  (screenshot " + f + ")");
        foreach (var a in UnityEngine.Advertisements.Advertisement.shown.Skip(ads)) Console.WriteLine("  (ad shown: " + a + ")");
        // The counters are compared, not subtracted, so two openings between looks print one line.
        if (GooglePlayGames.PlayGamesPlatform.AchievementsUIShown > achievementScreens) Console.WriteLine("  (Play Games achievements screen)");
        if (GooglePlayGames.PlayGamesPlatform.LeaderboardUIShown > leaderboardScreens) Console.WriteLine("  (Play Games leaderboards screen)");
        // Only the first line of the console text is printed; a null text prints an empty newest
        // line.
        if (UnityEngine.GUI.LastTextArea != console) Console.WriteLine("  console, newest line: " + UnityEngine.GUI.LastTextArea?.Split('\n')[0]);
        // The baselines are updated only after printing, so the next look reports just what comes
        // later.
        urls = UnityEngine.Application.OpenedUrls.Count;
        shots = UnityEngine.Application.Screenshots.Count;
        ads = UnityEngine.Advertisements.Advertisement.shown.Count;
        achievementScreens = GooglePlayGames.PlayGamesPlatform.AchievementsUIShown;
        leaderboardScreens = GooglePlayGames.PlayGamesPlatform.LeaderboardUIShown;
        console = UnityEngine.GUI.LastTextArea;
        return now;
    }
}
