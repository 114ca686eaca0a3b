/*
 * Steps OverlayCamera.normalTimeScale through a fixed ascending list, stopping at both ends, and
 * saves after each change.
 */
using UnityEngine;

public class TimescaleAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    float[] timeScales = {
        0.1f,
        0.25f,
        0.4f,
        0.5f,
        0.6f,
        0.75f,
        0.9f,
        1.0f,
        1.25f,
        1.5f,
        1.75f,
        2f,
        2.5f,
        3f,
        4f
    };

    public void AdjustLeft()
    {
        int i;
        // Finds the first entry not below the current scale and takes the one before it. From 1.0
        // the loop stops at index 7 and picks 0.9. From 1.1 it stops at 1.25 and picks 1.0. At 0.1
        // it stays at 0.1.
        for (i = 1; i < timeScales.Length && timeScales[i] < OverlayCamera.normalTimeScale; i++);
        OverlayCamera.normalTimeScale = timeScales[i - 1];
        InputSystem.instance.SaveMiscellaneous();
    }

    public void AdjustRight()
    {
        int i;
        // Mirrors AdjustLeft, walking down from the second-to-last entry. From 1.0 it picks 1.25,
        // and at 4 it stays at 4.
        for (i = timeScales.Length - 2; i >= 0 && timeScales[i] > OverlayCamera.normalTimeScale; i--);
        OverlayCamera.normalTimeScale = timeScales[i + 1];
        InputSystem.instance.SaveMiscellaneous();
    }

    public string GetCurrentValue()
    {
        return $"{OverlayCamera.normalTimeScale}";
    }
}
