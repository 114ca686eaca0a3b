using UnityEngine;

/// <summary>
/// The boss. Its health is read by CyburRespawner and by the drones orbiting it.
/// </summary>
public class Cybur : MonoBehaviour
{
    public int health = 10;

    void OnCollisionEnter(Collision collision)
    {
        // Each marble bullet takes one point, and health stops at zero.
        if (collision.collider.tag == "MarbleBullet" && health > 0) {
            health--;
        }
    }
}
