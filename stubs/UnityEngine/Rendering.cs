// Stand-in for the Unity engine: rendering, screen and cursor. Nothing is drawn; each part keeps what it is told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Color color { get; set; } = Color.white;
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out object v) ? (Color)v : default;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.names[nameID], value);
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetVector(string name, Vector4 value) => values[name] = value;
    }

    public sealed class Shader : Object
    {
        internal static readonly List<string> names = new List<string>();
        internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();

        public static int PropertyToID(string name)
        {
            lock (names)
            {
                if (!names.Contains(name)) names.Add(name);
                return names.IndexOf(name);
            }
        }

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[0];

        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                // Returns the slot's own Material, unlike Unity, which gives each renderer a copy
                // of its shared material on first read.
                if (slots.Length == 0) slots = new[] { new Material() };
                return slots[0];
            }
            set
            {
                if (slots.Length == 0) slots = new Material[1];
                slots[0] = value;
            }
        }

        // Both return a copy of the slots, which the caller edits and assigns back.
        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
        /// <summary>
        /// Like materials, this copies only the array, so both hold the same Material objects,
        /// unlike Unity, where materials gives the renderer its own instances.
        /// </summary>
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public string playing { get; private set; }
        public void Play(string stateName) => playing = stateName;
    }

    public class Texture2D : Object { }

    public sealed class Sprite : Object { }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // A plain perspective projection over the screen's size.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
            float y = (pos.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => $"{width} x {height}";
    }

    public static class Screen
    {
        static readonly int[,] sizes = { { 800, 600 }, { 1280, 720 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 } };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        /// <summary>
        /// A fixed list of five sizes in this stub, unlike Unity, which lists the display's modes.
        /// </summary>
        public static Resolution[] resolutions =>
            Enumerable.Range(0, sizes.GetLength(0)).Select(i => new Resolution { width = sizes[i, 0], height = sizes[i, 1] }).ToArray();

        public static Resolution currentResolution => new Resolution { width = width, height = height };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);

        static Screen() => Reset();
    }

    public enum CursorLockMode { None, Locked, Confined }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which changes the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
    }
}
