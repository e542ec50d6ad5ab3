// The example host: does the engine's part for the game. It creates the root objects of the start
// scene, runs the frame loop at about 30 frames a second and reads commands from standard input:
//   wait S                    run frames for S seconds
//   tap NAME                  a tap on the board object NAME
//   hold NAME                 tap and hold on it
//   press NAME METHOD [ARG]   what a button or toggle does: call METHOD on the active object NAME
//   screen                    print the active views with their texts, images and buttons
//   pause, resume             the game goes to the background, comes back
//   quit
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Belsavel.CellBoard;
using Belsavel.Core.Initialization;
using Belsavel.Game;
using Belsavel.Game.OrderBoard;
using Belsavel.InputHandling;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        private const float kFrame = 1f / 30f;

        public static int Main(string[] args)
        {
            CreateStartScene();
            Engine.Step(kFrame);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                try
                {
                    switch (words[0])
                    {
                        case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                        case "tap": Send(words[1], "OnObjectTapEnded", t => t.Tap()); break;
                        case "hold": Send(words[1], "OnObjectTapHoldStarted", t => t.TapAndHold()); break;
                        case "press": Press(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                        case "screen": Screen(); break;
                        case "pause": Engine.SetApplicationPaused(true); break;
                        case "resume": Engine.SetApplicationPaused(false); break;
                        case "quit": return 0;
                        default: Console.WriteLine("unknown command: " + words[0]); break;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    // A handler called through reflection (press) fails with its own exception inside.
                    Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Console.WriteLine("command failed: " + line + ": " + cause.GetType().Name + ": " + cause.Message);
                }
                Console.Out.Flush();
            }
            return 0;
        }

        /// <summary>
        /// The root objects that the start scene held, which the game's code does not make itself:
        /// the main camera, the event system, the packed sprite codex, AppInit, the
        /// ApplicationController with its feature preloader, the FastSimulationManager and the
        /// BakerManager (they must hear the board's first build) and the Board. AppInit comes first, so that its Awake subscribes
        /// to the shared init before any object starts.
        /// </summary>
        private static void CreateStartScene()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var codex = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PackedSpriteCodex"));
            codex.name = "PackedSpriteCodex";
            new GameObject("AppInit").AddComponent<AppInit>();
            var preloader = new GameObject("FeaturePreloader").AddComponent<FeaturePreloader>();
            new GameObject("ApplicationController").AddComponent<ApplicationController>().featurePreloader = preloader;
            new GameObject("FastSimulationManager").AddComponent<FastSimulationManager>();
            new GameObject("BakerManager").AddComponent<BakerManager>();
            new GameObject("OrderBoardManager").AddComponent<OrderBoardManager>();
            new GameObject("Board").AddComponent<BoardManager>();
        }

        private static void Wait(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 1, n = Math.Max(1, (int)Math.Round(seconds / kFrame)); i <= n; i++)
            {
                Engine.Step(kFrame);
                int ahead = (int)(i * kFrame * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }

        private static GameObject Find(string name)
        {
            var go = GameObject.Find(name);
            if (go == null) Console.WriteLine("no active object named " + name);
            return go;
        }

        /// <summary>
        /// A tap or hold on an object with a TappableObject goes through the game's input path;
        /// on any other object the message is sent as it is.
        /// </summary>
        private static void Send(string name, string message, Func<TappableObject, bool> input)
        {
            var go = Find(name);
            if (go == null) return;
            var tappable = go.GetComponent<TappableObject>();
            if (tappable == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            else if (!input(tappable)) Console.WriteLine(name + " is not on a layer that taps reach now");
            Engine.Step(kFrame);
        }

        private static void Press(string name, string method, string arg)
        {
            var go = Find(name);
            if (go == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                var m = c.GetType().GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                m.Invoke(c, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
                Engine.Step(kFrame);
                return;
            }
            Console.WriteLine(name + " has no method " + method);
        }

        private static object Convert(string arg, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, arg);
            return type == typeof(string) || type == typeof(object) ? arg : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The stand-in's renderer: each active canvas with the views, texts, images and buttons under it.</summary>
        private static void Screen()
        {
            var roots = UnityEngine.Object.FindObjectsOfType<Canvas>().Select(c => c.transform).Where(t => t.parent == null).ToList();
            Console.WriteLine("screen: " + roots.Count + " active view root(s)");
            foreach (var root in roots) Print(root, 1);
        }

        private static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var parts = new System.Collections.Generic.List<string>();
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled) parts.Add("text \"" + text.text + "\"");
            var image = t.GetComponent<Image>();
            if (image != null && image.enabled) parts.Add("image " + (image.sprite != null ? image.sprite.name : "(none)"));
            if (t.GetComponent<Button>() != null) parts.Add("button");
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) parts.Add("toggle " + (toggle.isOn ? "on" : "off"));
            var slider = t.GetComponent<Slider>();
            if (slider != null) parts.Add("slider " + slider.value.ToString(CultureInfo.InvariantCulture));
            Console.WriteLine(new string(' ', depth * 2) + t.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
            foreach (Transform child in t) Print(child, depth + 1);
        }
    }
}
