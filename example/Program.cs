using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host: does the Unity player's part. It loads the boot scene, runs frames at a fixed
    /// frame time and passes on the player's input, a line each from standard input:
    /// `tap NAME`, `wait SECONDS`, `look`; the end of input is the player leaving.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static void Main(string[] args)
        {
            Application.persistentDataPath = args.Length > 0 ? args[0] : "save";
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                Command(line.Trim());
            Engine.SendFocus(false);
        }

        public static void Start()
        {
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.SendFocus(true);
        }

        public static void Command(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "tap":
                    Tap(parts[1]);
                    break;
                case "wait":
                    Wait(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "look":
                    Console.WriteLine(Look());
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }

        /// <summary>The player taps the active object of that name, or the IMGUI button with that label.</summary>
        public static void Tap(string name)
        {
            var target = UnityEngine.Object.FindObjectsOfType<GameObject>().LastOrDefault(g => g.name == name);
            if (target == null || !EventSystem.Click(target))
                GUILayout.Tap(name);
            Engine.Frame(FrameTime);
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
                Engine.Frame(FrameTime);
        }

        /// <summary>The screen: the active objects, with what their texts say.</summary>
        public static string Look()
        {
            var shown = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => (g.hideFlags & HideFlags.HideInHierarchy) == 0);
            return string.Join(Environment.NewLine, shown.Select(g =>
            {
                var text = g.GetComponent<Text>();
                return text == null ? g.name : $"{g.name}: {text.text}";
            }));
        }
    }
}
