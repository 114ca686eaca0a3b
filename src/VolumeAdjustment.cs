/*
 * Steps an exposed mixer volume parameter in 5 dB steps, clamped between -80 and 20 dB, and saves
 * the audio settings after each change.
 */
using UnityEngine;
using UnityEngine.Audio;

public class VolumeAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    public AudioMixer mixer;
    public string volumeName;

    public void AdjustLeft()
    {
        float volume;
        mixer.GetFloat(volumeName, out volume);
        // Values off the 5 dB grid are first snapped up: from -7, the value rounds up to -5 and
        // then steps to -10.
        volume = Mathf.Ceil(volume / 5.0f) * 5.0f;
        volume -= 5;
        if (volume < -80) {
            volume = -80;
        }
        mixer.SetFloat(volumeName, volume);
        AudioSettingsSystem.SaveSettings();
    }

    public void AdjustRight()
    {
        float volume;
        mixer.GetFloat(volumeName, out volume);
        // Values off the grid are snapped down first: from -7, the value rounds down to -10 and
        // then steps to -5.
        volume = Mathf.Floor(volume / 5.0f) * 5.0f;
        volume += 5;
        if (volume > 20) {
            volume = 20;
        }
        mixer.SetFloat(volumeName, volume);
        AudioSettingsSystem.SaveSettings();
    }

    public string GetCurrentValue()
    {
        float volume;
        mixer.GetFloat(volumeName, out volume);
        // Shown as whole decibels.
        return $"{Mathf.RoundToInt(volume)} dB";
    }
}
