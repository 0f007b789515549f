/*
 * Runs the game as a console program driven by standard input. BuildScene is registered under
 * kGame.kSceneName and booted, then each input line is one command that advances game time, taps
 * an object by path, prints a dump, pauses or resumes, switches internet reachability or sets the
 * mouse wheel. Commands run in input order, and the loop ends at quit or at end of input.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: does the host's part. Registers the game's one scene (an object carrying eAppState
    /// and the placeholder "Loading"), boots it and reads commands, one a line, from standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Main and the tests both pass this method to RegisterScene, so a test boot builds the
        /// same objects as a console run.
        /// </summary>
        public static void BuildScene()
        {
            new GameObject("AppState").AddComponent<eAppState>();
            Standin.Engine.CreatePlaceholder("Loading");
        }

        public static int Main(string[] args)
        {
            Standin.Engine.RegisterScene(kGame.kSceneName, BuildScene);
            Standin.Engine.Boot();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splits into at most two parts, the command word and the rest, so an argument may
                // hold spaces: "tap Loading/tractor" gives ["tap", "Loading/tractor"]. A blank or
                // all-space line yields no words.
                string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                // Null when the line has only a command; each command below treats null as its
                // default.
                string argument = words.Length > 1 ? words[1].Trim() : null;
                switch (words[0])
                {
                    case "wait":
                        // With no argument or an unreadable one, the wait is one second; "wait
                        // 0.5" waits half a second.
                        Standin.Engine.Run(ParseNumber(argument, 1f));
                        break;
                    case "tap":
                        // A frame is stepped only when the engine reports that the tap went
                        // through.
                        if (argument != null && Standin.Engine.Tap(argument))
                        {
                            Standin.Engine.Frame();
                        }
                        break;
                    case "show":
                        Console.Write(Standin.Engine.Dump(argument));
                        break;
                    case "pause":
                        Standin.Engine.Pause(true);
                        break;
                    case "resume":
                        Standin.Engine.Pause(false);
                        break;
                    case "net":
                        // Only the exact argument "off" cuts the network; any other argument, or
                        // none, restores it.
                        Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "wheel":
                        Standin.Engine.SetMouseWheel(ParseNumber(argument, 0f));
                        Standin.Engine.Frame();
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine("unknown command: " + words[0] + " (wait, tap, show, pause, resume, net, wheel, quit)");
                        break;
                }
            }
            // End of input ends the program with the same result as quit.
            return 0;
        }

        static float ParseNumber(string text, float fallback)
        {
            float value;
            // The invariant culture makes "1.5" parse the same in every locale; null, empty or
            // unparsable text gives the fallback.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }
    }
}
