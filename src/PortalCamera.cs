/*
 * Keeps this transform at a fixed world offset from follow and copies follow's rotation every
 * frame.
 */
using UnityEngine;

public class PortalCamera : MonoBehaviour
{
    public Transform follow;
    public Vector3 offset;

    private void Update() {
        transform.position = follow.position + offset;
        transform.rotation = follow.rotation;
    }
}
