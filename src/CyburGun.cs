/*
 * Fires one bullet out of this object's back side two to three seconds after it starts, playing
 * the shot sound and launching the bullet backward at speed 30.
 */
using UnityEngine;

public class CyburGun : MonoBehaviour
{
    public AudioSource gunShoot;

    public GameObject bulletPrefab;

    void Start()
    {
        Invoke("FireGun", 2f + Random.value);
    }

    void FireGun ()
    {
        gunShoot.Play();

        GameObject bullet = Instantiate(bulletPrefab);
        
        bullet.transform.position = transform.position - (transform.forward * 1.5f);
        bullet.transform.rotation = Quaternion.LookRotation(-transform.forward);
        bullet.GetComponent<Rigidbody>().velocity = -transform.forward * 30f;
    }
}
