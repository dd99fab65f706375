/*
 * Drives a scene through a list of words and prints what changed after each one. The first word
 * names the scene for Scenes.Build. Words holding '=' that come before any other word set
 * singleton fields before the first frame. The first other word, or the end of the list, then runs
 * one frame and reports "(scene starts)". Do turns each word into simulated input, a wait, an
 * assignment or a script call, and Report compares a fresh Snapshot with the dictionary kept
 * between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs a scene as the engine would and feeds it the player's words; after each word it prints what
/// changed: objects shown or hidden, the public state of the scene's components (labels, money, the
/// selection, what is owned, the car's place, the wheel), the scene loaded, a page opened and what the
/// stand-ins recorded.
/// </summary>
public static class Player
{
    /// <summary>
    /// Seconds of game time per simulated frame, so "wait:1" runs 1 / 0.02 = 50 frames.
    /// </summary>
    public const float FrameStep = 0.02f;

    public static void Run(string[] words, TextWriter output)
    {
        Engine.Reset();
        // A new run of the game: the engine and the outside services start anew.
        Analytics.gua = new GoogleUniversalAnalytics();
        Scenes.Build(words[0]);
        Dictionary<string, string> seen = Snapshot();
        bool started = false;
        // The loop runs one step past the last word with word null, so a list holding only the
        // scene name, or only assignments, still starts the scene and reports it.
        for (int i = 1; i <= words.Length; i++)
        {
            string word = i < words.Length ? words[i] : null;
            // Assignments met before the start are applied before the scene's first frame. Once
            // started is true, an assignment is applied between frames like any other word.
            if (!started && (word == null || !word.Contains("=")))
            {
                started = true;
                RunFrames(1);
                Report("(scene starts)", seen, output);
            }
            if (word != null)
            {
                Do(word, output);
                Report(word, seen, output);
            }
        }
    }

    /// <summary>
    /// The word splits at its first colon into verb and argument, as in "touch:120,40,Began". The
    /// checks run in order: any '=' means an assignment, even in a word that also holds a dot or a
    /// colon. Then come show, wait, touch, type and the exact word Escape. After those, a verb with
    /// a dot is a script call, and anything else is clicked by its full text.
    /// </summary>
    public static void Do(string word, TextWriter output)
    {
        int colon = word.IndexOf(':');
        string verb = colon < 0 ? word : word.Substring(0, colon);
        string argument = colon < 0 ? null : word.Substring(colon + 1);
        if (word.Contains("="))
        {
            // Splits at the first '=', so the value may itself contain '='.
            Set(word.Substring(0, word.IndexOf('=')), word.Substring(word.IndexOf('=') + 1));
        }
        else if (verb == "show")
        {
            FindAny(argument).SetActive(true);
        }
        else if (verb == "wait")
        {
            // Seconds become frames, rounded, so wait:0.5 gives 0.5 / 0.02 = 25 frames.
            RunFrames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameStep));
        }
        else if (verb == "touch")
        {
            string[] parts = argument.Split(',');
            // The argument is x,y,phase[,finger]. The phase must be the exact TouchPhase member
            // name, and the finger id is 0 when left out.
            Touch touch = new Touch { position = new Vector2(Number(parts[0]), Number(parts[1])), phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), parts[2]), fingerId = parts.Length > 3 ? int.Parse(parts[3]) : 0 };
            Input.touches = new[] { touch };
            RunFrames(1);
        }
        else if (verb == "type")
        {
            // Keyboard text reaches an input field only while it is shown and enabled.
            foreach (UIInput input in Components<UIInput>())
            {
                if (input.enabled && input.gameObject.activeInHierarchy)
                {
                    input.value = argument;
                }
            }
            RunFrames(1);
        }
        else if (word == "Escape")
        {
            Input.PressKey(KeyCode.Escape);
            RunFrames(1);
        }
        else if (verb.Contains("."))
        {
            Call(verb, argument);
        }
        else
        {
            Click(word, output);
        }
    }

    /// <summary>The mouse over the object's centre, the button down for one frame.</summary>
    private static void Click(string name, TextWriter output)
    {
        // On a miss the message is printed and the click still happens, at (-100,-100) off the
        // screen, so the frame runs with nothing under the mouse.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            output.WriteLine("  (no " + name + " is shown: the click hits nothing)");
        }
        // The object's world position is used as the screen position; Scenes.Button places every
        // clickable object on a pixel grid for this.
        Input.mousePosition = target == null ? new Vector3(-100, -100, 0) : target.transform.position;
        Input.PressMouseButton(0);
        RunFrames(1);
    }

    private static void RunFrames(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.RunFrame(FrameStep);
        }
    }

    /// <summary>Class.member=value: sets a member of a singleton of the game.</summary>
    private static void Set(string path, string value)
    {
        string[] parts = path.Split('.');
        Type type = typeof(SaveScore).Assembly.GetType(parts[0], true);
        object instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
        FieldInfo field = type.GetField(parts[1]);
        field.SetValue(instance, Parse(value, field.FieldType));
    }

    /// <summary>Script.Method or Script.Method:ARG calls a public method of the scene's script.</summary>
    private static void Call(string path, string argument)
    {
        string[] parts = path.Split('.');
        foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
        {
            if (behaviour.GetType().Name == parts[0])
            {
                MethodInfo method = behaviour.GetType().GetMethod(parts[1]);
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments = parameters.Length == 0 ? null : new[] { Parse(argument, parameters[0].ParameterType) };
                method.Invoke(behaviour, arguments);
                return;
            }
        }
        throw new ArgumentException("no script " + parts[0] + " in the scene");
    }

    /// <summary>An array is given as its items with commas between them.</summary>
    private static object Parse(string text, Type type)
    {
        if (type.IsArray)
        {
            string[] items = text.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Parse(items[i], type.GetElementType()), i);
            }
            return array;
        }
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>A scene object of that name, shown or hidden.</summary>
    public static GameObject FindAny(string name)
    {
        foreach (GameObject gameObject in Engine.Objects)
        {
            if (gameObject.name == name)
            {
                return gameObject;
            }
        }
        throw new ArgumentException("no object called " + name);
    }

    /// <summary>
    /// Collects components from every object, hidden ones too, in Engine.Objects order.
    /// GetComponents&lt;T&gt; returns subclasses as well, so Components&lt;MonoBehaviour&gt;()
    /// yields every script.
    /// </summary>
    public static List<T> Components<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (GameObject gameObject in Engine.Objects)
        {
            found.AddRange(gameObject.GetComponents<T>());
        }
        return found;
    }

    private static void Report(string word, Dictionary<string, string> seen, TextWriter output)
    {
        output.WriteLine("> " + word);
        Dictionary<string, string> now = Snapshot();
        // An object that comes or goes is printed with its place alone, without its members.
        foreach (KeyValuePair<string, string> entry in now)
        {
            string before;
            if (!seen.TryGetValue(entry.Key, out before))
            {
                string owner = entry.Key.Split('.')[0];
                // A new key prints only when it has no dot, its object was already there, or it is
                // a new object's position. An object that appears therefore prints two lines, such
                // as "Car: shown" and "Car.position: (…)".
                if (owner == entry.Key || seen.ContainsKey(owner) || entry.Key == owner + ".position")
                {
                    output.WriteLine("  " + entry.Key + ": " + entry.Value);
                }
            }
            else if (before != entry.Value)
            {
                output.WriteLine("  " + entry.Key + ": " + before + " -> " + entry.Value);
            }
        }
        // Only dotless keys are reported gone, so a vanished object or drawn texture gets one
        // line, while a member missing from a remaining object prints nothing.
        foreach (string key in seen.Keys)
        {
            if (!now.ContainsKey(key) && !key.Contains("."))
            {
                output.WriteLine("  " + key + ": gone");
            }
        }
        // Refilled in place because the caller keeps this same dictionary across words.
        seen.Clear();
        foreach (KeyValuePair<string, string> entry in now)
        {
            seen[entry.Key] = entry.Value;
        }
    }

    /// <summary>What a player sees and what the stand-ins recorded, keyed by object and member.</summary>
    private static Dictionary<string, string> Snapshot()
    {
        Dictionary<string, string> state = new Dictionary<string, string>();
        state["scene loaded"] = string.Join(", ", Application.loadedLevels);
        state["page opened"] = Format(Application.openedURL);
        state["time scale"] = Format(Time.timeScale);
        state["analytics hits"] = Format(Analytics.gua.Hits);
        foreach (GUI.Draw draw in GUI.draws)
        {
            // The rotation in degrees comes from the matrix's first column: a 90° turn has m00 = 0
            // and m10 = 1, giving 90. A turn of -30 wraps by Repeat to 330. Draws of one texture
            // share a key, so the last one wins.
            state["drawn " + draw.texture.name + " at angle"] = Format(Mathf.Repeat(Mathf.Atan2(draw.matrix[1, 0], draw.matrix[0, 0]) / Mathf.Deg2Rad, 360));
        }
        foreach (GameObject gameObject in Engine.Objects)
        {
            // Objects with the same name get #2, #3 and so on in Engine.Objects order; the four
            // Icon children of the garage become Icon, Icon#2, Icon#3 and Icon#4.
            string name = Unique(state, gameObject.name);
            state[name] = gameObject.activeSelf ? "shown" : "hidden";
            state[name + ".position"] = gameObject.transform.position.ToString();
            state[name + ".eulerAngles"] = gameObject.transform.eulerAngles.ToString();
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                AudioSource source = component as AudioSource;
                // A component named like its object drops its type from the key:
                // "MainManager.TheSuperSonicBehaviour" belongs to MainManager's own script.
                string type = component.GetType().Name == name ? string.Empty : "." + component.GetType().Name;
                // An AudioSource adds its clip's name to the key, so each per-clip source
                // AudioManager makes is kept apart.
                string prefix = name + type + (source == null ? string.Empty : "(" + Format(source.clip) + ")");
                foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
                {
                    string value = Read(component, member);
                    // When two components give the same key, the first one's value stays.
                    if (value != null && !state.ContainsKey(prefix + "." + member.Name))
                    {
                        state[prefix + "." + member.Name] = value;
                    }
                }
            }
        }
        return state;
    }

    private static string Unique(Dictionary<string, string> state, string key)
    {
        string unique = key;
        for (int count = 2; state.ContainsKey(unique); count++)
        {
            unique = key + "#" + count;
        }
        return unique;
    }

    /// <summary>The member's value, or null for the engine's own members and values that print nothing useful.</summary>
    private static string Read(Component component, MemberInfo member)
    {
        if (member.DeclaringType == typeof(UnityEngine.Object) || member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(Transform))
        {
            return null;
        }
        FieldInfo field = member as FieldInfo;
        PropertyInfo property = member as PropertyInfo;
        if (field != null)
        {
            return Format(field.GetValue(component));
        }
        if (property != null && property.CanRead && property.GetIndexParameters().Length == 0 && Printable(property.PropertyType))
        {
            return Format(property.GetValue(component));
        }
        return null;
    }

    private static bool Printable(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine";
    }

    private static string Format(object value)
    {
        // Checked first because the engine's object overloads ==, so an object the engine counts
        // as destroyed prints "none" instead of its name.
        if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
        {
            return "none";
        }
        if (value is UnityEngine.Object)
        {
            return ((UnityEngine.Object)value).name;
        }
        // Strings are tested before IEnumerable, which they also are, so they do not print as a
        // list of characters. Newlines are escaped to keep each report line single.
        if (value is string)
        {
            return "\"" + ((string)value).Replace("\n", "\\n") + "\"";
        }
        if (value is float)
        {
            return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        }
        // Arrays and lists print their formatted items, so Bought_Cars shows as "[True, False,
        // False]".
        if (value is IEnumerable)
        {
            List<string> items = new List<string>();
            foreach (object item in (IEnumerable)value)
            {
                items.Add(Format(item));
            }
            return "[" + string.Join(", ", items) + "]";
        }
        Type type = value.GetType();
        // Any other type prints only its name, such as "(CarCustomization)".
        return type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" ? value.ToString() : "(" + type.Name + ")";
    }
}
