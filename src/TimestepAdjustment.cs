/*
 * Sets the physics step, Time.fixedDeltaTime, from a list of intervals ordered shortest first,
 * stopping at both ends. It shows the step as steps per second and saves after each change.
 */
using UnityEngine;

public class TimestepAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    float[] stepIntervals = {
        1.0f / 1000,
        1.0f / 500,
        1.0f / 200,
        1.0f / 100,
        1.0f / 50,
        1.0f / 20
    };

    public void AdjustLeft()
    {
        int i;
        // Left moves to a longer interval, meaning fewer steps per second. From 1/100 the loop
        // stops at index 3 and picks 1/50. At 1/20 it stays.
        for (i = stepIntervals.Length - 2; i >= 0 && stepIntervals[i] > Time.fixedDeltaTime; i--);
        Time.fixedDeltaTime = stepIntervals[i + 1];
        InputSystem.instance.SaveMiscellaneous();
    }

    public void AdjustRight()
    {
        int i;
        // Right moves to a shorter interval. From 1/100 it picks 1/200, and at 1/1000 it stays.
        for (i = 1; i < stepIntervals.Length && stepIntervals[i] < Time.fixedDeltaTime; i++);
        Time.fixedDeltaTime = stepIntervals[i - 1];
        InputSystem.instance.SaveMiscellaneous();
    }

    public string GetCurrentValue()
    {
        // An interval of 1/50 shows as "50".
        return $"{Mathf.RoundToInt(1.0f / Time.fixedDeltaTime)}";
    }
}
