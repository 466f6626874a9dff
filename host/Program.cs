/*
 * Runs the game from a text script: Start builds the scene, loads it and runs one frame, then Main
 * reads standard input line by line and passes each remaining line, split into words, to Run. Run
 * chooses by the first word. Most commands feed Input, wait, or call a live component, and then
 * advance the engine, so the next command sees the result. A failing command only prints an error
 * line, and the loop goes on to the next one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI.Extensions;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: builds the scene, loads it as scene 1, then runs the commands read from
    /// standard input, one a line. At the end of input the game is told it quits.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Start();

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                // Everything from the first '#' is dropped, so "tap 10 20 # note" becomes "tap 10
                // 20"; a line holding only a comment ends up empty and is skipped.
                line = line.Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;
                try
                {
                    Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    // Click calls through MethodInfo.Invoke, which wraps the game method's
                    // exception in TargetInvocationException, so the inner message is printed; a
                    // command with too few words fails here too, with an IndexOutOfRangeException.
                    Console.WriteLine("error: " + line + ": " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>Builds the scene, loads it as scene 1 and runs its first frame.</summary>
        public static void Start()
        {
            // Any game code that parses or formats numbers without naming a culture then reads and
            // writes '.' decimals on every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            SceneBuilder.Build();
            Engine.LoadScene(1);
            Engine.Frame();
        }

        /// <summary>One command of the host (README: "The start").</summary>
        public static void Run(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    Engine.Frames(int.Parse(words[1]));
                    break;
                case "wait":
                    Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "touch":
                    // The phase name is matched without case, so "began" and "Began" both work;
                    // the two numbers are screen coordinates.
                    Touch((TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true), words[2], words[3]);
                    break;
                case "tap":
                    // A tap is a Began touch and then an Ended touch at the same point, one frame
                    // each.
                    Touch(TouchPhase.Began, words[1], words[2]);
                    Touch(TouchPhase.Ended, words[1], words[2]);
                    break;
                case "key":
                    // Unlike the touch phase, the key name must match the KeyCode member's case
                    // exactly.
                    Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Frame();
                    break;
                case "click":
                    // The optional third word becomes the single argument of the called method.
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "hold":
                    // The object is found by its name, for example "upgradeBuyButton", which
                    // SceneBuilder creates; it is pressed, the engine runs for the given seconds,
                    // then it is released.
                    var button = GameObject.Find(words[1]).GetComponent<UISelectableExtension>();
                    button.Press();
                    Engine.Wait(float.Parse(words[2], CultureInfo.InvariantCulture));
                    button.Release();
                    break;
                case "pause":
                    Engine.Pause(true);
                    break;
                case "resume":
                    Engine.Pause(false);
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// Each touch is followed by one frame, so scripts that read Input during Update see it.
        /// </summary>
        static void Touch(TouchPhase phase, string x, string y)
        {
            Input.SetTouch(phase, new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture)));
            Engine.Frame();
        }

        /// <summary>What a Button's OnClick does: the public method on the live component.</summary>
        static void Click(string target, string argument)
        {
            // The target has the form "Type.Method", for example "UpgradeGUI.Upgrade", or
            // "ResearchGUI.UnlockTech 2" with an argument.
            string[] parts = target.Split('.');
            // Types are searched by simple name in the assembly holding StatsManager; First throws
            // if none matches, and that becomes an error line.
            Type type = typeof(StatsManager).Assembly.GetTypes().First(t => t.Name == parts[0]);
            Object component = Object.FindObjectOfType(type);
            // The overload is chosen by parameter count: none without an argument, one with it.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
            // The word is converted to the parameter's type, so "2" becomes the int 2 for
            // UnlockTech(int).
            object[] args = argument == null ? new object[0] : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            method.Invoke(component, args);
            Engine.Frame();
        }
    }
}
