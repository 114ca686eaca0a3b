/*
 * Bobs the object down from its start height plus yOffset by up to yDifference and back, on a
 * cosine cycle of period seconds.
 */
using UnityEngine;

public class GlowBallMovement : MonoBehaviour
{
    public float yOffset = 0.02f;
    public float yDifference = 0.06f;
    public float period = 3f;

    float initialY;

    void Start ()
    {
        initialY = transform.localPosition.y + yOffset;
    }

    void Update ()
    {
        // 0.5-0.5cos runs from 0 to 1 and back, so at time period/2 the object sits the full 0.06
        // below initialY.
        transform.localPosition = new Vector3(transform.localPosition.x, initialY - yDifference*(0.5f - 0.5f * Mathf.Cos(Time.time*Mathf.PI*2/period)), transform.localPosition.z);
    }
}
