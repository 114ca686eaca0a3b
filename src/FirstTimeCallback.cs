using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Simple component with a method to call a shared UnityEvent. The event will only be triggered once (on the FIRST call).
/// </summary>
public class FirstTimeCallback : MonoBehaviour {
    public UnityEvent callback;

    /// <summary>
    /// Never set back to true, so calls after the first do nothing.
    /// </summary>
    private bool firstTime = true;
    public void DoCallback()
    {
        if (firstTime)
        {
            callback.Invoke();
            firstTime = false;
        }
    }
}
