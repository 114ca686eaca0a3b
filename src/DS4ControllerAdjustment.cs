/*
 * Cycles the controller selected in ControllerFXSystem through -1 (none) and 0 to
 * NumControllers-1, wrapping at both ends.
 */
using UnityEngine;

public class DS4ControllerAdjustment : MonoBehaviour, Adjustment, HasMenuValue
{
    public void AdjustLeft()
    {
        int index = ControllerFXSystem.GetController();
        index--;
        // With 2 controllers, stepping left from -1 gives -2, which wraps to 1; stepping left from
        // 0 gives -1, which means none.
        if (index < -1) {
            index = ControllerFXSystem.NumControllers() - 1;
        }

        ControllerFXSystem.SetController(index);
    }

    public void AdjustRight()
    {
        int index = ControllerFXSystem.GetController();
        index++;
        if (index >= ControllerFXSystem.NumControllers()) {
            index = -1;
        }

        ControllerFXSystem.SetController(index);
    }

    public string GetCurrentValue()
    {
        int index = ControllerFXSystem.GetController();
        if (index < 0) {
            return "none";
        }
        // The stored index starts at 0, so the menu shows it plus one.
        return $"controller {index + 1}";
    }
}
