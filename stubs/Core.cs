// Stand-in for the Unity engine's value types and services: vectors, colours, Mathf, Debug, Time,
// Application, Screen, immediate-mode GUI buttons, PlayerPrefs (a JSON file in
// Application.persistentDataPath), Resources (files under Resources/ beside the program),
// JsonUtility, and blank sprites, audio clips, audio sources and animators.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Settable and advanced only by Engine.RunFrame, where Unity's Time.time is read-only.
        /// </summary>
        public static float time;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>
        /// platform and identifier are fixed, settable values here; Unity's are read-only and
        /// describe the running build.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string persistentDataPath;
        public static string identifier = "com.company.product";

        /// <summary>Nothing is opened here; the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here, not the real screen's.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle(string styleName)
        {
        }
    }

    public static class GUI
    {
        /// <summary>True when this frame's click from the host falls inside the button.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Engine.guiClick.HasValue && position.Contains(Engine.guiClick.Value);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        /// <summary>The file that keeps the values: PlayerPrefs.json in persistentDataPath.</summary>
        public static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            // Values are all stored as strings, so GetInt on a non-numeric value throws and
            // GetString on an int key gives its digits; Unity keeps types apart and returns the
            // default.
            return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each set rewrites the file at once; Unity keeps changes in memory until Save or a
            // normal quit.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.* beside the program as a TextAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any T but TextAsset or a base of it gives null, where Unity loads assets of every
            // type.
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, public properties are read and written too, and private
        /// fields marked for serialization are not.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A silent placeholder with a name and a length.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        readonly List<(AudioClip clip, float end)> oneShots = new List<(AudioClip, float)>();

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake;
        public float time;

        public bool isPlaying { get; private set; }

        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                base.enabled = value;
                if (!value)
                    Stop();
            }
        }

        public void Play()
        {
            time = 0f;
            isPlaying = enabled && clip != null;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (enabled)
                oneShots.Add((oneShot, Time.time + oneShot.length));
        }

        internal override void Tick(float deltaTime)
        {
            oneShots.RemoveAll(shot => shot.end <= Time.time);
            if (isPlaying && (time += deltaTime) >= clip.length)
            {
                if (loop)
                    time -= clip.length;
                else
                    Stop();
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "clip={0} playing={1} time={2:F2} enabled={3} mute={4} oneShots=[{5}]",
                clip == null ? "" : clip.name, isPlaying, time, enabled, mute, string.Join(",", oneShots.Select(s => s.clip.name)));
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        /// <summary>
        /// Matches only the bare state name; Unity also accepts the layer-qualified path.
        /// </summary>
        public bool IsName(string name)
        {
            return state == name;
        }
    }

    /// <summary>
    /// A trigger starts the state of that name on the next frame; it lasts stateLength seconds and then
    /// leaves the Animator in End, where it starts.
    /// </summary>
    public class Animator : Behaviour
    {
        public const float stateLength = 0.5f;

        string state = "End";
        string trigger;
        float stateTime;

        public void SetTrigger(string name)
        {
            trigger = name;
        }

        /// <summary>
        /// layerIndex is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        internal override void Tick(float deltaTime)
        {
            if (state != "End" && (stateTime += deltaTime) >= stateLength)
                state = "End";
            if (trigger != null)
            {
                state = trigger;
                trigger = null;
                stateTime = 0f;
            }
        }

        public override string ToString()
        {
            return "state=" + state + " enabled=" + enabled;
        }
    }
}
