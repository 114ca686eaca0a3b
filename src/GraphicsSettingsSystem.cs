/*
 * Keeps the shader settings and screen resolution in effect and persisted. Start loads the saved
 * values, or the defaults if none were saved, into the static fields and applies them once. Update
 * compares the statics against a private copy of what was last applied, so anything that edits
 * currentSettings or resolution is applied and saved on the next frame.
 */
using UnityEngine;

/// <summary>
/// Holds the chosen shader settings and resolution, and applies and saves them whenever they change.
/// </summary>
public class GraphicsSettingsSystem : MonoBehaviour
{
    public static ShaderSettings currentSettings;
    public static Resolution resolution;

    public ShaderSettings defaultSettings;

    ShaderSettings appliedSettings;
    Resolution appliedResolution;

    void Start()
    {
        // A copy of its own, since QualityAdjustment overwrites it with a preset's values.
        currentSettings = ScriptableObject.CreateInstance<ShaderSettings>();
        // The saved JSON, or else the defaults serialized, is written field by field onto the new
        // instance.
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("ShaderSettings", JsonUtility.ToJson(defaultSettings)), currentSettings);

        resolution = Screen.currentResolution;
        resolution.width = PlayerPrefs.GetInt("ResolutionWidth", resolution.width);
        resolution.height = PlayerPrefs.GetInt("ResolutionHeight", resolution.height);

        // A separate object is needed so that later edits to currentSettings show up as
        // differences in Update.
        appliedSettings = ScriptableObject.CreateInstance<ShaderSettings>();
        Apply();
    }

    void Update()
    {
        // Settings are compared by value through ShaderSettings.Equals, and the resolution by its
        // width and height.
        if (!currentSettings.Equals(appliedSettings) || resolution.width != appliedResolution.width || resolution.height != appliedResolution.height) {
            Apply();
        }
    }

    void Apply()
    {
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        Shader.SetGlobalFloat("_DetailLevel", currentSettings.detailLevel);
        Shader.SetGlobalFloat("_Reflections", currentSettings.reflections ? 1f : 0f);

        string json = JsonUtility.ToJson(currentSettings);
        // The JSON round trip copies the values, so appliedSettings does not share an object with
        // currentSettings.
        JsonUtility.FromJsonOverwrite(json, appliedSettings);
        // Resolution is a struct, so this stores a copy.
        appliedResolution = resolution;

        PlayerPrefs.SetString("ShaderSettings", json);
        PlayerPrefs.SetInt("ResolutionWidth", resolution.width);
        PlayerPrefs.SetInt("ResolutionHeight", resolution.height);
        PlayerPrefs.Save();
    }
}
