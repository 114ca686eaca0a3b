/*
 * Passes left and right to inspector events; the value is read by firing valueEvent, whose
 * listener must fill OneMessage.value before it is returned.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventAdjustment : MonoBehaviour, Adjustment, HasMenuValue {
    public UnityEvent leftEvent;
    public UnityEvent rightEvent;
    public UnityEvent valueEvent;

    public void AdjustLeft() {
        leftEvent.Invoke();
    }

    public void AdjustRight() {
        rightEvent.Invoke();
    }

    public string GetCurrentValue() {
        valueEvent.Invoke();
        return OneMessage.value;
    }
}
