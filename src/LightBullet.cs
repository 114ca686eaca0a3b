/*
 * When a marble bullet enters this trigger, spawns a fire effect at the bullet and parents it
 * there so it travels with the bullet.
 */
using UnityEngine;

public class LightBullet : MonoBehaviour
{
    public GameObject firePrefab;

    void OnTriggerEnter(Collider other)
    {
		if(other.tag == "MarbleBullet")
		{
			GameObject fire = Instantiate(firePrefab);

			fire.transform.position = other.transform.position;
			fire.transform.SetParent(other.transform);
		}
    }
}
