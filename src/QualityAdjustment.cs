/*
 * Cycles GraphicsSettingsSystem.currentSettings through a list of presets, compared with Equals.
 * The chosen preset is copied into the existing settings object through a JSON round trip, so the
 * object keeps its identity while its fields change. Settings that match no preset show as
 * "custom".
 */
using UnityEngine;

public class QualityAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    public ShaderSettings[] presets;

    public void AdjustLeft()
    {
        ShaderSettings prev = null;
        // The scan runs downward, so if several presets match, the lowest matching index decides
        // the step.
        for (int i = presets.Length - 1; i >= 0; i--) {
            if (presets[i].Equals(GraphicsSettingsSystem.currentSettings)) {
                if (i == 0) {
                    prev = presets[presets.Length - 1];
                } else {
                    prev = presets[i - 1];
                }
            }
        }
        // With no match, as with custom settings, stepping left starts from the last preset and
        // stepping right from the first.
        if (prev == null) {
            prev = presets[presets.Length - 1];
        }
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(prev), GraphicsSettingsSystem.currentSettings);
    }

    public void AdjustRight()
    {
        ShaderSettings next = null;
        for (int i = 0; i < presets.Length; i++) {
            if (presets[i].Equals(GraphicsSettingsSystem.currentSettings)) {
                if (i == presets.Length - 1) {
                    next = presets[0];
                } else {
                    next = presets[i + 1];
                }
            }
        }
        if (next == null) {
            next = presets[0];
        }
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(next), GraphicsSettingsSystem.currentSettings);
    }

    public string GetCurrentValue()
    {
        foreach (ShaderSettings preset in presets) {
            if (preset.Equals(GraphicsSettingsSystem.currentSettings)) {
                // The first matching preset's name is shown.
                return preset.name;
            }
        }
        return "custom";
    }
}
