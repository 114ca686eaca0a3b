using UnityEngine;
using UnityEngine.Events;

public class GeneralTrigger : MonoBehaviour
{
    public UnityEvent callback;

    /// <summary>
    /// Only a MarbleControl on the entering collider's own object counts. Fires once per entry.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Send a callback if the thing that entered the trigger was a marble.
        if (other.GetComponent<MarbleControl>() != null)
        {
            callback.Invoke();
        }
    }
}
