using UnityEngine;

/// <summary>
/// A script that makes an object spin over time for visual effect.
/// </summary>
public class SlowSpin : MonoBehaviour
{
    public float period = 246;

    void Update()
    {
        // One full turn every period seconds. 246 gives about 1.46° per second. period must be
        // nonzero.
        transform.Rotate(0.0f, (Time.deltaTime * 360.0f / period), 0.0f);
    }
}
