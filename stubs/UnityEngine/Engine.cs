// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, device-effect log, input, time and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host drives: the live objects, the frame loop and the log of device effects.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Printed;
        public static string[] Scenes;
        public static Action<int> Build;
        public static bool Quit;
        internal static int pendingLevel = -1;
        static readonly List<(MonoBehaviour owner, IEnumerator body, float until)> routines = new();

        public static void Log(string line)
        {
            Lines.Add(line);
            Printed?.Invoke(line);
        }

        public static void Reset()
        {
            Lines.Clear();
            PlayerPrefs.values.Clear();
            Quit = false;
            Time.time = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
        }

        public static void Load(int index)
        {
            Objects.Clear();
            routines.Clear();
            pendingLevel = -1;
            Application.loadedLevelName = Scenes[index];
            Log("scene loaded: " + Scenes[index]);
            Build(index);
        }

        public static void Frame()
        {
            // Every frame here advances a fixed 1/60 second times timeScale; Unity measures the
            // real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (var o in Objects.ToArray())
                foreach (var c in o.components.ToArray())
                    if (!c.awoken && o.activeInHierarchy)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
            foreach (var b in Behaviours())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Each("Update");
            foreach (var r in routines.ToArray())
                if (r.owner.gameObject.destroyed)
                    routines.Remove(r);
                else if (Time.time >= r.until && routines.Remove(r))
                    Run(r.owner, r.body);
            Each("LateUpdate");
            GUI.Drawn.Clear();
            Each("OnGUI");
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, message);
        }

        static void Send(Component c, string message) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(c, null);
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static void LoadLevel(int index) => Engine.pendingLevel = index;

        public static void LoadLevel(string name)
        {
            var index = Array.IndexOf(Engine.Scenes, name);
            if (index < 0)
                Engine.Log("scene not in the build: " + name);
            else
                LoadLevel(index);
        }

        /// <summary>
        /// Only logs here; Unity opens the address in a browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("URL opened: " + url);

        public static void Quit()
        {
            Engine.Log("quit");
            Engine.Quit = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Screen
    {
        public const int width = 1280, height = 720;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly List<KeyCode> keysDown = new List<KeyCode>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only here and Reset wipes them; Unity keeps them on disk between
        /// runs.
        /// </summary>
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
