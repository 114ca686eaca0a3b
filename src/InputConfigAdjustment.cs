/*
 * Chooses which gamepad config file InputSystem uses for slot configIndex. The .config files in
 * the GamepadConfigs folder under Application.dataPath are listed once into a static list that all
 * instances share. Each instance cycles through -1 (none) and those files, writes the choice into
 * InputSystem.controllerBindingsFiles, and then calls UpdateControllerConfigs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class InputConfigAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    public int configIndex;
    /// <summary>
    /// Filled by the first Start to run; later instances reuse it, so files added to the folder
    /// afterward are not listed.
    /// </summary>
    static List<string> configFiles;

    /// <summary>
    /// -1 means none. It stays -1 if the slot's current path matches no listed file.
    /// </summary>
    int fileIndex = -1;

    // Start is called before the first frame update
    void Start()
    {
        if (configFiles == null) {
            configFiles = new List<string>();
            foreach (var file in Directory.GetFiles(Application.dataPath + "/GamepadConfigs")) {
                if (file.EndsWith(".config")) {
                    configFiles.Add(file);
                }
            }
        }

        for (int i = 0; i < configFiles.Count; i++) {
            // Full path strings are compared, so the stored path must match the form
            // Directory.GetFiles returns exactly.
            if (InputSystem.controllerBindingsFiles[configIndex] == configFiles[i]) {
                fileIndex = i;
            }
        }
    }

    public void AdjustLeft()
    {
        fileIndex--;
        // With 3 files, stepping left from -1 gives -2, which wraps to 2; stepping left from 0
        // gives -1, which clears the slot.
        if (fileIndex < -1) {
            fileIndex = configFiles.Count - 1;
        }

        if (fileIndex < 0) {
            InputSystem.controllerBindingsFiles[configIndex] = null;
        } else {
            InputSystem.controllerBindingsFiles[configIndex] = configFiles[fileIndex];
        }
        // Called after every change so InputSystem reloads the slot's bindings.
        InputSystem.UpdateControllerConfigs();
    }

    public void AdjustRight()
    {
        fileIndex++;
        if (fileIndex >= configFiles.Count) {
            fileIndex = -1;
        }

        if (fileIndex < 0) {
            InputSystem.controllerBindingsFiles[configIndex] = null;
        } else {
            InputSystem.controllerBindingsFiles[configIndex] = configFiles[fileIndex];
        }
        InputSystem.UpdateControllerConfigs();
    }

    public string GetCurrentValue()
    {
        if (fileIndex < 0) {
            return "(none)";
        } else {
            // Shown as the bare file name with underscores as spaces: "my_pad.config" shows as "my
            // pad".
            return Path.GetFileNameWithoutExtension(configFiles[fileIndex]).Replace('_', ' ');
        }
    }
}
