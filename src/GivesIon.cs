/*
 * Spawns the ion prefab at a given position and sends it flying toward the player.
 */
using UnityEngine;

public class GivesIon : MonoBehaviour
{
    public GameObject ionPrefab;

    public void GiveIon(Vector3 position) {
        GameObject particle = Instantiate(ionPrefab);
        particle.transform.position = position;
        particle.AddComponent<FlyToMarble>();
    }
}
