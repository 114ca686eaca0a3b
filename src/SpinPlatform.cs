/*
 * Rotates a rigidbody about world up, oscillating around offset by spins*360 degrees on a cosine
 * cycle; the defaults swing -45 plus or minus 135 degrees every 12 s.
 */
using UnityEngine;

public class SpinPlatform : MonoBehaviour
{
    public float spins = 0.375f;
    public float offset = -45f;
    public float period = 12f;

    void FixedUpdate ()
    {
        GetComponent<Rigidbody>().MoveRotation(Quaternion.AngleAxis(offset + spins * 360f * Mathf.Cos(Time.time*Mathf.PI*2f/period), Vector3.up));
    }
}
