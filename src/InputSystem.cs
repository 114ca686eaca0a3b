using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's own input layer: named controls read from keyboard bindings and gamepad configs.
/// One object in the scene carries it, and the static methods go through its instance, so they
/// need Start to have run.
/// </summary>
public class InputSystem : MonoBehaviour
{
    public static InputSystem instance;

    public static float cameraSpeed = 1;
    public static float mouseSensitivity = 1;

    /// <summary>
    /// One slot per gamepad config in use, each null or a file from GamepadConfigs.
    /// </summary>
    public static string[] controllerBindingsFiles = new string[4];

    static readonly string[] axes = { "Vertical", "Horizontal", "Yaw", "Pitch" };
    static readonly string[] buttons = { "Cross", "Circle", "Triangle", "Square", "Pause" };

    static readonly Dictionary<string, string> defaultBindings = new Dictionary<string, string> {
        { "Vertical+", "W" }, { "Vertical-", "S" }, { "Horizontal+", "D" }, { "Horizontal-", "A" },
        { "Yaw+", "RightArrow" }, { "Yaw-", "LeftArrow" }, { "Pitch+", "UpArrow" }, { "Pitch-", "DownArrow" },
        { "Cross", "Space" }, { "Circle", "Mouse1" }, { "Triangle", "Mouse0" }, { "Square", "E" }, { "Pause", "P" }
    };

    Dictionary<string, string> keyboardBindings = new Dictionary<string, string>(defaultBindings);
    // Each control's gamepad inputs, such as "button 1" or "-axis 2".
    Dictionary<string, List<string>> gamepadBindings = new Dictionary<string, List<string>>();

    bool inMenu;
    float disabledTime;
    bool waitingForControl;
    int waitStartFrame;
    int keyCapturedFrame = -1;
    string capturedKey;

    // Raw values of this frame and the frame before, sampled once a frame so that a press is seen
    // on the same frame by every script, whatever order they update in.
    Dictionary<string, float> values = new Dictionary<string, float>();
    Dictionary<string, float> previousValues = new Dictionary<string, float>();
    int sampledFrame = -1;

    void Start()
    {
        instance = this;

        foreach (var binding in defaultBindings) {
            keyboardBindings[binding.Key] = PlayerPrefs.GetString("Binding " + binding.Key, binding.Value);
        }
        for (int i = 0; i < controllerBindingsFiles.Length; i++) {
            string file = PlayerPrefs.GetString("ControllerBindingsFile" + i, "");
            controllerBindingsFiles[i] = file == "" ? null : file;
        }
        UpdateControllerConfigs();

        OverlayCamera.normalTimeScale = PlayerPrefs.GetFloat("TimeScale", OverlayCamera.normalTimeScale);
        Time.fixedDeltaTime = PlayerPrefs.GetFloat("FixedDeltaTime", Time.fixedDeltaTime);
        cameraSpeed = PlayerPrefs.GetFloat("CameraSpeed", cameraSpeed);
        mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", mouseSensitivity);
    }

    void Update()
    {
        Sample();
    }

    void Sample()
    {
        if (sampledFrame == Time.frameCount) {
            return;
        }
        sampledFrame = Time.frameCount;
        disabledTime -= Time.unscaledDeltaTime;

        // The press that started the wait is on an earlier frame, so it is not taken.
        if (waitingForControl && Time.frameCount > waitStartFrame) {
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode))) {
                if (key != KeyCode.None && Input.GetKeyDown(key)) {
                    capturedKey = key.ToString();
                    keyCapturedFrame = Time.frameCount;
                    waitingForControl = false;
                    break;
                }
            }
        }

        var swap = previousValues;
        previousValues = values;
        values = swap;
        ReadValues();
    }

    void ReadValues()
    {
        foreach (string axis in axes) {
            values[axis] = Strongest(KeyValue(axis + "+") - KeyValue(axis + "-"), axis);
        }
        foreach (string button in buttons) {
            values[button] = Strongest(KeyValue(button), button);
        }
    }

    float KeyValue(string identifier)
    {
        return Input.GetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), keyboardBindings[identifier])) ? 1f : 0f;
    }

    /// <summary>
    /// The keyboard's value or the gamepads', whichever is further from 0.
    /// </summary>
    float Strongest(float value, string control)
    {
        if (!gamepadBindings.TryGetValue(control, out var inputs)) {
            return value;
        }
        foreach (string input in inputs) {
            string source = input.TrimStart('-');
            float v = source.StartsWith("axis") ? Input.GetAxis("joystick " + source) : (Input.GetKey("joystick " + source) ? 1f : 0f);
            if (input.StartsWith("-")) {
                v = -v;
            }
            if (Mathf.Abs(v) > Mathf.Abs(value)) {
                value = v;
            }
        }
        return value;
    }

    // A game read gives 0 while a menu is open; menus and the pause key read with inMenu true.
    bool IsBlocked(bool inMenu)
    {
        Sample();
        return ShouldSuppress() || (this.inMenu && !inMenu);
    }

    public static float GetControl(string name, bool inMenu = false)
    {
        return instance.IsBlocked(inMenu) ? 0f : instance.values[name];
    }

    public static bool GetControlPressed(string name, bool inMenu = false)
    {
        return !instance.IsBlocked(inMenu) && instance.values[name] > 0.5f && !(instance.previousValues.TryGetValue(name, out float before) && before > 0.5f);
    }

    public static bool GetControlPressedNeg(string name, bool inMenu = false)
    {
        return !instance.IsBlocked(inMenu) && instance.values[name] < -0.5f && !(instance.previousValues.TryGetValue(name, out float before) && before < -0.5f);
    }

    public static void SetInMenu(bool inMenu)
    {
        instance.inMenu = inMenu;
    }

    public static void DisableControlsTimed(float seconds)
    {
        instance.disabledTime = seconds;
    }

    /// <summary>
    /// True while controls are disabled or a key is awaited, including the frame the key came.
    /// </summary>
    public static bool ShouldSuppress()
    {
        return instance.disabledTime > 0 || instance.waitingForControl || instance.keyCapturedFrame == Time.frameCount;
    }

    public static string GetKeyboardBinding(string identifier)
    {
        return instance.keyboardBindings[identifier];
    }

    public static void SetKeyboardBinding(string identifier, string key)
    {
        instance.keyboardBindings[identifier] = key;
        // Read again with the new key, so a key held while it is bound is not pressed next frame.
        instance.ReadValues();
        PlayerPrefs.SetString("Binding " + identifier, key);
        PlayerPrefs.Save();
    }

    public static void WaitForControl()
    {
        instance.waitingForControl = true;
        instance.waitStartFrame = Time.frameCount;
        instance.capturedKey = null;
    }

    /// <summary>
    /// Null until a key is pressed after WaitForControl, then that key's KeyCode name.
    /// </summary>
    public static string GetWFCKey()
    {
        instance.Sample();
        return instance.capturedKey;
    }

    /// <summary>
    /// Reads the chosen config files, one "Control = button N" or "Control = -axis N" a line, and
    /// saves the choice.
    /// </summary>
    public static void UpdateControllerConfigs()
    {
        instance.gamepadBindings.Clear();
        for (int i = 0; i < controllerBindingsFiles.Length; i++) {
            string file = controllerBindingsFiles[i];
            PlayerPrefs.SetString("ControllerBindingsFile" + i, file ?? "");
            if (file == null || !File.Exists(file)) {
                continue;
            }
            foreach (string line in File.ReadAllLines(file)) {
                string[] parts = line.Split('=');
                if (parts.Length != 2) {
                    continue;
                }
                string control = parts[0].Trim();
                if (!instance.gamepadBindings.ContainsKey(control)) {
                    instance.gamepadBindings[control] = new List<string>();
                }
                instance.gamepadBindings[control].Add(parts[1].Trim());
            }
        }
        PlayerPrefs.Save();
    }

    public void SaveMiscellaneous()
    {
        PlayerPrefs.SetFloat("TimeScale", OverlayCamera.normalTimeScale);
        PlayerPrefs.SetFloat("FixedDeltaTime", Time.fixedDeltaTime);
        PlayerPrefs.SetFloat("CameraSpeed", cameraSpeed);
        PlayerPrefs.SetFloat("MouseSensitivity", mouseSensitivity);
        PlayerPrefs.Save();
    }
}
