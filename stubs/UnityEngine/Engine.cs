// Stand-in for the Unity engine (UnityEngine): the frame loop that the host runs, time, screen,
// application, input, logging, PlayerPrefs and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part, not Unity API: the host calls RunFrame once a frame. Each frame runs Start
    /// once before a behaviour's first Update, then Update, the coroutines and OnGUI, for every enabled
    /// behaviour on an active object.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        public static GameObject[] Objects
        {
            get { return objects.ToArray(); }
        }

        /// <summary>Empties the scene, persistent objects too, and starts time, input and PlayerPrefs anew.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in Objects)
            {
                if (gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }
            routines.Clear();
            Time.Reset();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            GUI.draws.Clear();
        }

        public static void RunFrame(float step)
        {
            Time.Advance(step);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Objects)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour)
                    {
                        behaviours.Add((MonoBehaviour)component);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Runs(behaviour) && behaviour.started)
                {
                    SendMessage(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                // In this stub, a coroutine whose object is inactive is only skipped and resumes
                // once the object is active again. Unity instead stops every coroutine on an
                // object when it is deactivated.
                if (!routine.owner.destroyed && routine.owner.gameObject.activeInHierarchy && Time.time >= routine.resumeAt)
                {
                    Advance(routine);
                }
            }
            GUI.draws.Clear();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Runs(behaviour) && behaviour.started)
                {
                    GUI.matrix = Matrix4x4.identity;
                    // This stub calls OnGUI once a frame. Unity calls it several times a frame,
                    // once for each GUI event, such as layout and repaint.
                    SendMessage(behaviour, "OnGUI");
                }
            }
            Input.Clear();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void SendMessage(Component component, string message)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(component, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
        }

        /// <summary>As in Unity, a coroutine runs to its first yield at once.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // Any yield other than WaitForSeconds, including a nested IEnumerator, resumes on the
            // next frame. Unity would wait for a nested coroutine to finish.
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    /// <summary>WaitForSeconds waits scaled time, so it does not end while timeScale is 0.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; }
        public static float realtimeSinceStartup { get; private set; }

        static Time()
        {
            Reset();
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            timeScale = 1;
            realtimeSinceStartup = 0;
        }

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub gives a fixed 800 by 480 screen, unlike Unity, which reports the real display
        /// size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    /// <summary>Loads and opened addresses are recorded for the host to read.</summary>
    public static class Application
    {
        public static readonly List<int> loadedLevels = new List<int>();
        public static string openedURL;

        public static bool isEditor
        {
            // Always false in this stub, unlike Unity, where it is true inside the editor.
            get { return false; }
        }

        public static int loadedLevel { get; private set; }

        /// <summary>
        /// This stub only records the index and updates loadedLevel. Unlike Unity, no scene is
        /// loaded and no object is destroyed.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            loadedLevels.Add(index);
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
        }

        internal static void Reset()
        {
            loadedLevel = 0;
            loadedLevels.Clear();
            openedURL = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.ContainsKey(key) ? (int)values[key] : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.ContainsKey(key) ? (string)values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the input before a frame; it is cleared after that frame.</summary>
    public static class Input
    {
        private static readonly HashSet<int> buttonsDown = new HashSet<int>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void PressMouseButton(int button)
        {
            buttonsDown.Add(button);
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Clear()
        {
            buttonsDown.Clear();
            keysDown.Clear();
            touches = new Touch[0];
        }

        static Input()
        {
            Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
