/*
 * Steps GraphicsSettingsSystem.resolution through the screen's supported resolutions, sorted by
 * width and then height, wrapping at both ends. Entries with the same width and height count as
 * equal, so they are skipped as one step.
 */
using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    Resolution[] resolutions;

    /// <summary>
    /// Width is compared first, so 1280x1024 sorts before 1920x1080.
    /// </summary>
    int CompareResolutions(Resolution a, Resolution b) {
        if (a.width < b.width) {
            return -1;
        } else if (a.width > b.width) {
            return 1;
        } else {
            if (a.height < b.height) {
                return -1;
            } else if (a.height > b.height) {
                return 1;
            } else {
                return 0;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // A clone is sorted, which leaves the array returned by Screen.resolutions in its original
        // order.
        resolutions = (Resolution[]) Screen.resolutions.Clone();
        System.Array.Sort(resolutions, CompareResolutions);
    }

    public void AdjustLeft()
    {
        int index;
        // Walks down to the largest entry strictly smaller than the current resolution, so it
        // works even if the current one is not in the list. If nothing is smaller, it wraps to the
        // largest.
        for (index = resolutions.Length - 1; index >= 0 && CompareResolutions(resolutions[index], GraphicsSettingsSystem.resolution) >= 0; index--);
        if (index < 0) {
            index = resolutions.Length - 1;
        }

        GraphicsSettingsSystem.resolution = resolutions[index];
    }

    public void AdjustRight()
    {
        int index;
        // Walks up to the smallest entry strictly larger than the current resolution. If nothing
        // is larger, it wraps to the smallest.
        for (index = 0; index < resolutions.Length && CompareResolutions(resolutions[index], GraphicsSettingsSystem.resolution) <= 0; index++);
        if (index >= resolutions.Length) {
            index = 0;
        }

        GraphicsSettingsSystem.resolution = resolutions[index];
    }

    public string GetCurrentValue()
    {
        return $"{GraphicsSettingsSystem.resolution.width} x {GraphicsSettingsSystem.resolution.height}";
    }
}
