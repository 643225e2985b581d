// Stand-in for the Unity engine's application services (Application, PlayerPrefs, JsonUtility, Resources,
// SceneManager, Debug) and coroutine yield instructions. Application.dataPath is the Assets/ folder that
// ships with the game and is copied beside each build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static void Quit() => Host.Quit = true;
    }

    /// <summary>
    /// Values live only in this dictionary and are lost when the program exits, whereas Unity's
    /// PlayerPrefs keep them on disk between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        static readonly Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
        { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace };

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Newtonsoft.Json.JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    /// <summary>Placeholder assets under dataPath/Resources: a Material for a .mat file, a Sprite for an image.</summary>
    public static class Resources
    {
        static string Root => Path.Combine(Application.dataPath, "Resources");

        /// <summary>
        /// Unity would return the imported asset; here only a bare Material or Sprite carrying the
        /// file's name is made, and any other type gives null.
        /// </summary>
        static Object Make(Type type, string file) =>
            type == typeof(Material) ? new Material { name = Path.GetFileNameWithoutExtension(file) }
            : type == typeof(Sprite) ? new Sprite { name = Path.GetFileNameWithoutExtension(file) }
            : (Object)null;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, Path.GetExtension(Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)) ?? Root, Path.GetFileName(path) + ".*").FirstOrDefault() ?? "") == ".mat" ? typeof(Material) : typeof(Sprite));
        public static Object Load(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Make(type, file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Make(typeof(T), f)).OfType<T>().ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write(message?.ToString() ?? "Null");

        static void Write(string line)
        {
            Host.Log.Add(line);
            Console.Error.WriteLine(line);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Unloads every object and builds the registered scene, at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
    }
}
