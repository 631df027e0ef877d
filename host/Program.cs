// The start: does the engine's part for the game's scripts. It registers the scene builders,
// loads a scene, runs frames and turns typed commands into input (see README).
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Drives the game from standard input: each line that is neither blank nor starting with "#"
    /// is echoed with "&gt; ", run as one command, and followed by the log collected meanwhile.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The first argument names the start scene, "First" by default. A failing command prints
        /// "error: " with its message, and the loop goes on to the next line.
        /// </summary>
        public static int Main(string[] args)
        {
            // With echo off, log lines reach the console only through Print: after the start,
            // after each command and at quit.
            EngineHost.EchoLog = false;
            Scenes.RegisterAll();
            Start(args.Length > 0 ? args[0] : "First");
            Print();
            string line;
            while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                Print();
            }
            // The end of input quits the game as the player would.
            if (!EngineHost.HasQuit)
            {
                // When input runs out, the quit is followed by one more Step so it takes effect
                // before the last log is printed; nothing is done if the game has already quit.
                Application.Quit();
                EngineHost.Step();
                Print();
            }
            return 0;
        }

        /// <summary>Loads a scene and runs the frames that wake and start it.</summary>
        public static void Start(string scene)
        {
            SceneManager.LoadScene(scene);
            // Runs two seconds of game time after the load.
            EngineHost.Wait(2f);
        }

        /// <summary>One typed command: click, swipe, drag, hold, key, touch, type, wait, show.</summary>
        public static void Run(string line)
        {
            // Splits into at most three parts, so the third keeps its spaces: "type Path my level"
            // gives arg "Path" and parts[2] "my level".
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "click":
                    // Everything after "click " is the name, so names with spaces work; a false
                    // result prints a note, and the half-second wait still runs.
                    if (!EngineHost.Click(line.Trim().Substring(6)))
                    {
                        Console.WriteLine("(no active object of that name; taken as a GUI label)");
                    }
                    EngineHost.Wait(0.5f);
                    break;
                case "swipe":
                    Swipe(arg);
                    break;
                case "drag":
                    // drag needs "NAME DX DY"; the last part is split on one space into two
                    // floats.
                    string[] delta = parts[2].Split(' ');
                    EngineHost.Drag(arg, new Vector2(float.Parse(delta[0]), float.Parse(delta[1])));
                    break;
                case "hold":
                    EngineHost.Hold(arg, float.Parse(parts[2]));
                    break;
                case "key":
                    EngineHost.PressKey(Enum.Parse<KeyCode>(arg, true));
                    EngineHost.Wait(0.1f);
                    break;
                case "touch":
                    // touch presses and releases at one point, with one frame between Began and
                    // Ended.
                    Vector2 point = new Vector2(float.Parse(arg), float.Parse(parts[2]));
                    EngineHost.SetTouch(0, point, TouchPhase.Began);
                    EngineHost.Step();
                    EngineHost.SetTouch(0, point, TouchPhase.Ended);
                    EngineHost.Wait(0.1f);
                    break;
                case "type":
                    EngineHost.Type(arg, parts.Length > 2 ? parts[2] : "");
                    EngineHost.Wait(0.1f);
                    break;
                case "wait":
                    EngineHost.Wait(float.Parse(arg));
                    break;
                case "show":
                    Console.WriteLine(Show());
                    break;
                // Any other first word prints the list of commands.
                default:
                    Console.WriteLine("commands: click NAME, swipe up|down|left|right, drag NAME DX DY, hold NAME SECONDS, key KEYCODE, touch X Y, type NAME TEXT, wait SECONDS, show");
                    break;
            }
        }

        /// <summary>A touch drag across the screen centre, then frames for the roll to finish.</summary>
        public static void Swipe(string direction)
        {
            Vector2 dir = direction switch
            {
                "up" => Vector2.up,
                "down" => Vector2.down,
                "left" => Vector2.left,
                "right" => Vector2.right,
                _ => throw new ArgumentException("swipe up|down|left|right"),
            };
            // Starts at the screen centre, moves 150 pixels along the direction and ends at 300:
            // on a 1080 x 1920 screen, "up" runs from (540, 960) to (540, 1260). Each phase gets
            // its own frame, and one second of frames follows.
            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            EngineHost.SetTouch(0, start, TouchPhase.Began);
            EngineHost.Step();
            EngineHost.SetTouch(0, start + dir * 150f, TouchPhase.Moved);
            EngineHost.Step();
            EngineHost.SetTouch(0, start + dir * 300f, TouchPhase.Ended);
            EngineHost.Wait(1f);
        }

        /// <summary>The active scene, the texts on screen and the pharaoh's cells and pose.</summary>
        public static string Show()
        {
            // Names is indexed by build index, which RegisterAll hands out as 0 to 3 in the same
            // order. Newlines in a text become " | " so each text stays on one line.
            var lines = new List<string> { "scene: " + Scenes.Names[SceneManager.GetActiveScene().buildIndex] };
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                lines.Add("  " + text.gameObject.name + ": " + text.text.Replace("\n", " | "));
            }
            // Active is read only when PlayerController.Instance exists; a lying pharaoh covers
            // two cells, and both are shown.
            PlayerRoll active = PlayerController.Instance != null ? PlayerController.Active : null;
            if (active != null)
            {
                lines.Add(active.isLying
                    ? string.Format("pharaoh: {0} on {1} {2}", active.status, active.CoverCoors0, active.CoverCoors1)
                    : string.Format("pharaoh: {0} on {1}", active.status, active.CoverCoors0));
            }
            return string.Join(Environment.NewLine, lines);
        }

        static void Print()
        {
            // Writes out each log line TakeLog returns.
            foreach (string log in EngineHost.TakeLog())
            {
                Console.WriteLine(log);
            }
        }
    }
}
