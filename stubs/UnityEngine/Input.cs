// Stand-in for the Unity engine: input. The host says which keys are held and where the axes stand.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>(), down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        // The engine's key names: "space", "escape", "w", "1", "up", "mouse 0", "joystick 1 button 2".
        static string Name(KeyCode key)
        {
            string s = key.ToString();
            if (s.StartsWith("Alpha")) return s.Substring(5);
            if (s.StartsWith("Mouse")) return "mouse " + s.Substring(5);
            if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
            if (s == "Return") return "return";
            if (s.StartsWith("Left") || s.StartsWith("Right")) return (s.StartsWith("Left") ? "left " : "right ") + s.Substring(s.StartsWith("Left") ? 4 : 5).ToLowerInvariant();
            return s.ToLowerInvariant();
        }

        /// <summary>Host-side: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool isHeld) => SetKey(Name(key), isHeld);

        public static void SetKey(string name, bool isHeld)
        {
            if (isHeld) held.Add(name.ToLowerInvariant());
            else held.Remove(name.ToLowerInvariant());
        }

        /// <summary>Host-side: sets an axis, such as "Mouse X" or "joystick axis 2".</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        /// <summary>
        /// A key name that is not known just reads false here, whereas Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
        /// <summary>
        /// An axis that was never set reads 0 here, where Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // A key is down on the first frame it is held.
        internal static void BeginFrame()
        {
            down.Clear();
            foreach (string key in held)
                if (!heldBefore.Contains(key)) down.Add(key);
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldBefore.Clear();
            down.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}
