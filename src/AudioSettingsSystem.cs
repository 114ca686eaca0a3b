/*
 * Copies each exposed mixer parameter named in volumes to and from PlayerPrefs, with the name also
 * used as the preference key. The static methods go through instance, so they work only after
 * Start has run.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettingsSystem : MonoBehaviour
{
    public AudioMixer mixer;
    public string[] volumes;
    private static AudioSettingsSystem instance;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        LoadSettings();
    }

    public static void LoadSettings()
    {
        foreach(var volume in instance.volumes)
        {
            // An unsaved value defaults to -10 for MusicVolume and to 0 for every other name.
            float value = PlayerPrefs.GetFloat(volume, volume == "MusicVolume" ? -10f : 0f);
            instance.mixer.SetFloat(volume, value);
        }
    }

    public static void SaveSettings()
    {
        foreach (var volume in instance.volumes)
        {
            float value;
            instance.mixer.GetFloat(volume, out value);
            PlayerPrefs.SetFloat(volume, value);
            PlayerPrefs.Save();
        }
    }
}
