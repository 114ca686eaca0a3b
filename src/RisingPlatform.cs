using UnityEngine;

/// <summary>
/// Moves down by fallDistance from where it started, or back up to the start, at speed units a
/// second.
/// </summary>
public class RisingPlatform : MonoBehaviour
{
    public float fallDistance = 2f;
    public float speed = 1f;

    Vector3 startPosition;
    bool falling;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        Vector3 target = falling ? startPosition + Vector3.down * fallDistance : startPosition;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
    }

    public void StartFalling()
    {
        falling = true;
    }

    public void StartRising()
    {
        falling = false;
    }
}
