// Stand-in for the Unity engine (UnityEngine): time, the device, the log, the save (PlayerPrefs), sprites,
// animators, sound and the inspector attributes. Not Unity's code: the plain work the scripts rely on.
// The screen is not drawn: sprites and clips are blank and only hold a name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        // A device build, never the editor.
        public static bool isEditor { get { return false; } }

        public static void Quit() { PlayerPrefs.Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory; written to the host's file, if it names one, by Save().
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        // The host's handle: forgets everything, then reads the save file if there is one.
        public static void UseFile(string path)
        {
            values.Clear();
            filePath = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3) continue;
                values[parts[1]] = parts[0] == "i" ? (object)int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
            }
        }

        public static void Save()
        {
            if (filePath == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add((pair.Value is int ? "i" : "s") + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(filePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component { }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // Plays the clips that the scene gives it: a clip starts when its trigger is set (the default clip, with no
    // trigger, whenever the object becomes active) and calls its events' functions on the object's scripts.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, AnimationEvent[]> clips = new Dictionary<string, AnimationEvent[]>();
        AnimationEvent[] playing;
        float clipTime;
        int lastFrame = -1;

        public void AddClip(string trigger, params AnimationEvent[] events) { clips[trigger ?? ""] = events; }

        public void SetTrigger(string name) { play(name); }

        public void ResetTrigger(string name) { }

        void play(string trigger)
        {
            clips.TryGetValue(trigger, out playing);
            clipTime = 0;
        }

        internal override void engineUpdate()
        {
            if (lastFrame != Engine.frame - 1) play("");
            lastFrame = Engine.frame;
            if (playing == null) return;
            AnimationEvent[] clip = playing;
            float from = clipTime;
            clipTime += Time.deltaTime;
            bool more = false;
            foreach (AnimationEvent ev in clip)
            {
                if (ev.time >= from && ev.time < clipTime) gameObject.sendToScripts(ev.functionName, null);
                more |= ev.time >= clipTime;
            }
            if (!more && playing == clip) playing = null;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float playedFor;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            playedFor = 0;
        }

        internal override void engineUpdate()
        {
            playedFor += Time.deltaTime;
            if (isPlaying && playedFor >= clip.length) isPlaying = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }
}
