/*
 * Homes a projectile each physics step toward the first Player-tagged object, leading that target
 * by its velocity, with capped steering acceleration, and turns the projectile to face its travel
 * direction.
 */
using UnityEngine;

public class CyburBullet : MonoBehaviour
{
	void FixedUpdate ()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        if (players.Length > 0)
        {
            Vector3 velocity = GetComponent<Rigidbody>().velocity;

            float distance = Vector3.Distance(players[0].transform.position, transform.position);
            // The desired velocity is speed 30 toward a point led by distance/30*0.4 seconds of
            // target velocity (0.2 s at 15 units away), minus the current velocity, giving the
            // change still needed.
            Vector3 destVelocity = (players[0].transform.position + players[0].GetComponent<Rigidbody>().velocity * (distance / 30) * 0.4f - transform.position).normalized * 30 - velocity;

            destVelocity *= 7f;
            if (destVelocity.magnitude > 40f)
                destVelocity = destVelocity.normalized * 40f;

            GetComponent<Rigidbody>().AddForce(destVelocity, ForceMode.Acceleration);

            // Facing uses the velocity read before this step's force is applied.
            transform.rotation = Quaternion.LookRotation(velocity);
        }
	}
}
