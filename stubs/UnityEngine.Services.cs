// Stand-in for the Unity engine's services, assets and devices (Unity can't be had here): time,
// input set by the host, random numbers, PlayerPrefs in memory, the log, the application, a WWW
// that does a real HTTP GET, and plain animator, audio, material, texture and UI state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float timeScale = 1f;
    }

    /// <summary>
    /// The pointer as the host sets it; there is no keyboard.
    /// </summary>
    public static class Input
    {
        static bool sHeld, sDown;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => sDown;
        public static bool GetMouseButton(int button) => sHeld;
        public static bool GetButton(string buttonName) => false;

        /// <summary>
        /// Moves the pointer and presses or releases it; a press is "down" for the next frame.
        /// </summary>
        public static void SetPointer(Vector3 position, bool held)
        {
            mousePosition = position;
            sDown = held && !sHeld;
            sHeld = held;
        }

        internal static void EndFrame() => sDown = false;
    }

    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();

        /// <summary>
        /// Excludes max.
        /// </summary>
        public static int Range(int min, int max) => sRandom.Next(min, max);

        /// <summary>
        /// Includes both ends.
        /// </summary>
        public static float Range(float min, float max) => min + sRandom.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min);

        public static float value => Range(0f, 1f);
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> sValues = new SortedDictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> Saved => sValues;

        static T Get<T>(string key, T defaultValue) => sValues.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => sValues[key] = value;
        public static void SetFloat(string key, float value) => sValues[key] = value;
        public static void SetString(string key, string value) => sValues[key] = value;
        public static void DeleteAll() => sValues.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int loadedLevel => Player.sLoadedLevel;

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index) => Player.Schedule(index);
        public static AsyncOperation LoadLevelAsync(int index) => Player.Schedule(index);
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    /// <summary>
    /// A real HTTP GET through HttpClient, so HttpClient.DefaultProxy applies.
    /// </summary>
    public class WWW
    {
        readonly string mUrl;
        readonly Task<(string Text, string Error)> mGet;

        public WWW(string url)
        {
            mUrl = url;
            mGet = Get(url);
        }

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                return (await client.GetStringAsync(url), null);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        /// <summary>
        /// A frame that asks holds until the download ends, so frames don't run ahead of it.
        /// </summary>
        public bool isDone => ((IAsyncResult)mGet).AsyncWaitHandle.WaitOne();

        public float progress => mGet.IsCompleted ? 1f : 0f;
        public string error => isDone ? mGet.Result.Error : null;
        public string text => isDone ? mGet.Result.Text : null;

        /// <summary>
        /// A blank placeholder named after the URL.
        /// </summary>
        public Texture texture => new Texture { name = mUrl };
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(name + " plays " + clip.name);
    }

    /// <summary>
    /// Remembers its bools and last trigger.
    /// </summary>
    public class Animator : Component
    {
        internal Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        string mTrigger;

        public void SetBool(string name, bool value) => mBools[name] = value;
        public void SetTrigger(string name) => mTrigger = name;

        public override string ToString() =>
            string.Join(" ", mBools.Select(p => p.Key + "=" + p.Value).Concat(mTrigger == null ? new string[0] : new[] { "trigger " + mTrigger }));
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : Component
    {
        public PlayState state { get; private set; }
        public void Play() => state = PlayState.Playing;
        public void Stop() => state = PlayState.Paused;
    }
}
