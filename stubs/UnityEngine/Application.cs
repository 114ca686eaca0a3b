// Stand-in for the Unity engine: the application, saved preferences, logging, JSON and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool hasQuit;

        /// <summary>The program's own folder.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>Where saved data goes; the environment variable UNITY_PERSISTENT_DATA_PATH may point it elsewhere.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string path && path != ""
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");

        /// <summary>
        /// Unlike Unity, which closes the running player, this stub only sets hasQuit and sends
        /// OnApplicationQuit, and the program keeps running.
        /// </summary>
        public static void Quit()
        {
            hasQuit = true;
            Engine.SendToAll("OnApplicationQuit");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        // Forgets what is in memory; the next read loads the saved file again.
        internal static void Unload() => prefs = null;

        static string Get(string key) => Prefs.TryGetValue(key, out string v) ? v : null;

        public static int GetInt(string key, int defaultValue) => Get(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => prefs = new Dictionary<string, string>();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Serializes an object's serialized fields, as the engine's JSON utility does.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(object obj) =>
            obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(Engine.IsSerialized);

        public static string ToJson(object obj)
        {
            var json = new JsonObject();
            foreach (FieldInfo f in Fields(obj))
                json[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType);
            return json.ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonObject values = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Fields(objectToOverwrite))
                if (values.TryGetPropertyValue(f.Name, out JsonNode node))
                    f.SetValue(objectToOverwrite, node.Deserialize(f.FieldType));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class AsyncOperation { }
}
