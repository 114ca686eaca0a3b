/*
 * A minimal adjustment: it steps a private counter up or down with no bounds and shows its value.
 */
using UnityEngine;

public class TestAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    int value;

    public void AdjustLeft()
    {
        value--;
    }

    public void AdjustRight()
    {
        value++;
    }

    public string GetCurrentValue()
    {
        return value.ToString();
    }
}
