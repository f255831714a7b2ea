// Stand-in for Unity's engine, not Unity's code: application, time, input, files and web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage { English, German }

    public static class Application
    {
        /// <summary>
        /// Starts at 30 here, while Unity's default is -1.
        /// </summary>
        public static int targetFrameRate = 30;
        public static string persistentDataPath { get; set; } = "save";

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? SystemLanguage.German : SystemLanguage.English;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Host.Load(name);
        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opens " + url);
        public static void Quit() => Host.Quit();
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Time
    {
        /// <summary>The fixed step inside FixedUpdate, else the frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>The project has no Resources folder.</summary>
        public static T[] LoadAll<T>(string path) where T : Object => Array.Empty<T>();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Posts the form over HTTP; text is the reply's body, empty when there is no reply.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; } = "";

        public WWW(string url, WWWForm form)
        {
            try
            {
                // Blocks until the reply comes or the ten-second timeout ends; Unity's WWW
                // downloads in the background and is read once it is done.
                text = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result.Content.ReadAsStringAsync().Result;
            }
            catch (AggregateException e)
            {
                Console.Error.WriteLine(url + ": " + e.InnerException?.Message);
            }
        }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>What the host presses holds for one frame.</summary>
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly bool[] buttons = new bool[3];
        public static bool anyKeyDown { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => buttons[button];

        internal static void Clear()
        {
            anyKeyDown = false;
            touches.Clear();
            Array.Clear(buttons);
        }
    }
}
