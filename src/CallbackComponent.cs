using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Simple component with a method to call a shared UnityEvent.
/// </summary>
public class CallbackComponent : MonoBehaviour {
    public UnityEvent callback;

    /// <summary>
    /// Gives the event a parameterless method that other events or buttons can target.
    /// </summary>
    public void DoCallback()
    {
        callback.Invoke();
    }
}
