/*
 * Moves this object each frame at 20 units per second toward the first Player-tagged object,
 * aiming from its first child.
 */
using UnityEngine;

public class FlyToMarble : MonoBehaviour
{
    void Update() {
        GameObject[] marbles = GameObject.FindGameObjectsWithTag("Player");

        if (marbles.Length > 0) {
            Vector3 dir = marbles[0].transform.position - transform.GetChild(0).position;
            transform.Translate(dir.normalized * Time.deltaTime * 20, Space.World);
        }
    }
}
