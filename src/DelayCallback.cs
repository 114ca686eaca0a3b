using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This component delays calling its callback by the specified amount. The timer starts if DoCallback is called.
/// </summary>
public class DelayCallback : MonoBehaviour
{
    public float delayTime;
    public UnityEvent callback;

    public void DoCallback()
    {
        // Each call schedules its own invocation, so two calls within delayTime fire the callback
        // twice. Invoke finds the method by name, so renaming RealDoCallback breaks it.
        Invoke("RealDoCallback", delayTime);
    }

    void RealDoCallback()
    {
        callback.Invoke();
    }
}
