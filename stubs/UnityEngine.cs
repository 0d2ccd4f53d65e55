// Stand-in for the Unity engine, which is not rebuilt here: only the members that the menu
// script, JsonParsing and the example host use. Methods are found by name, private ones too,
// as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        internal bool Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(this, null);
            return method != null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<(float due, string methodName)> invokes = new List<(float, string)>();
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

        // Runs to the first yield at once; the host resumes it each frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields is ignored, and the host resumes it on the next frame
            // even after a WaitForSeconds, unlike Unity, which honours yield instructions.
            if (routine.MoveNext())
                coroutines.Add(routine);
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool mute;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly string name;
        public string tag = "Untagged";
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here, unlike Unity, where AddComponent runs the new behaviour's
            // Awake at once; only Start runs, on the host's next frame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
                received |= component.Call(methodName);
            if (!received)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => all.Find(o => o.activeSelf && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => all.Find(o => o.activeSelf && o.tag == tag);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    // Saved in a plain key=value text file in the working directory, so the values are there at
    // the next start.
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FileName))
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] pair = line.Split('=', 2);
                    if (pair.Length == 2)
                        values[pair[0].Trim()] = pair[1].Trim();
                }
            return values;
        }

        static void Save(string key, IFormattable value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value.ToString(null, CultureInfo.InvariantCulture);
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            // The whole file is rewritten on every set, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits.
            File.WriteAllLines(FileName, lines);
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static int GetInt(string key) =>
            Load().TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;

        public static float GetFloat(string key) =>
            Load().TryGetValue(key, out string text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;

        public static void SetInt(string key, int value) => Save(key, value);

        public static void SetFloat(string key, float value) => Save(key, value);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        // Objects not kept with DontDestroyOnLoad go, and their coroutines and Invokes with them.
        public static void LoadLevel(string name)
        {
            GameObject.all.RemoveAll(o => !o.kept);
            loadedLevelName = name;
            Console.WriteLine("Level loaded: " + name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Debug.Log: " + message);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Alpha is left out, unlike Unity, which prints RGBA(r, g, b, a).
        /// </summary>
        public override string ToString() => r + "," + g + "," + b;
    }

    public class TextAsset
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }
}
