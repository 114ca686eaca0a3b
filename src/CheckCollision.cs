using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This component records and maintains a boolean value, indicating if this game
/// object is touching something else (i.e. in "collision" with something else).
/// This bool can be read by other scripts as, i.e. a gate for modifying input.
///</summary>
public class CheckCollision : MonoBehaviour
{
    /// <summary>
    /// Boolean, true if this object is touching something else.
    /// </summary>
    public bool isColliding;

    /// <summary>
    /// Normal of most recently detected collision (undefined if isColliding is false)
    /// </summary>
    public Vector3 normal;

    /// <summary>
    /// Most recently detected collision point (undefined if isColliding is false)
    /// </summary>
    public Vector3 point;

    /// <summary>
    /// Most recently detected object in collision (undefined if isColliding is false)
    /// </summary>
    public Collider other;

    /// <summary>
    /// Tracks when each collider was last reported touching.
    /// </summary>
    class CollisionRecord {
        public Collider collider;
        public float time;
    }

    private List<CollisionRecord> collisions;

    private void Start()
    {
        collisions = new List<CollisionRecord>();
    }

    private void FixedUpdate()
    {
        // Loops backwards so RemoveAt doesn't skip entries. Records for destroyed colliders, or
        // not refreshed within 0.1 s, are dropped so a missed exit still clears isColliding. A
        // record refreshed at t=2.00 goes after 2.10.
        for (int i = collisions.Count - 1; i >= 0; i--)
        {
            if (collisions[i].collider == null || collisions[i].collider.gameObject == null || collisions[i].time < (Time.time - 0.100f))
            {
                collisions.RemoveAt(i);
            }
        }

        isColliding = (collisions.Count > 0);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact is kept. normal, point and other reflect whichever collision
        // callback ran last.
        normal = collision.contacts[0].normal;
        point = collision.contacts[0].point;
        other = collision.collider;
        // Enter adds without checking for an existing record for this collider.
        collisions.Add(new CollisionRecord(){collider = other, time = Time.time});
        isColliding = true;
    }

    void OnCollisionStay(Collision collision)
    {
        normal = collision.contacts[0].normal;
        point = collision.contacts[0].point;
        other = collision.collider;

        // A tracked collider only gets its time refreshed. An untracked one is added below,
        // covering contacts whose Enter was not recorded.
        for (var i = 0; i < collisions.Count; i++)
        {
            if (collisions[i].collider == other)
            {
                collisions[i].time = Time.time;
                return;
            }
        }

        collisions.Add(new CollisionRecord(){collider = other, time = Time.time});
        isColliding = true;
    }

    void OnCollisionExit(Collision collision)
    {
        for (var i = collisions.Count - 1; i >= 0; i--)
        {
            if (collisions[i].collider == collision.collider)
            {
                collisions.RemoveAt(i);
            }
        }

        // Recomputed rather than cleared, so it stays true while other colliders are still
        // recorded.
        isColliding = (collisions.Count > 0);
    }
}
