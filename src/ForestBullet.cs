/*
 * Plays a bounce sound when this object hits a collider carrying a SonicSurface. Loudness and
 * pitch scale with the impact impulse projected on the first contact normal.
 */
using UnityEngine;

public class ForestBullet : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        float velocity = Vector3.Project(collision.impulse, collision.contacts[0].normal).magnitude;
        AudioSource source = GetComponent<AudioSource>();

        SonicSurface surface = collision.collider.GetComponent<SonicSurface>();
        if (surface != null)
        {
            // Volume rises from 0 at impulse 3 to 1 at 13, so 8 gives 0.5. Hits that give 0.1 or
            // less stay silent.
            source.volume = Mathf.Clamp01((velocity - 3) / 10);
            source.pitch = (2f + Mathf.Clamp01(velocity / 20f)) * 2f;
            AudioClip clip = surface.material.bounceSound;
            if (source.volume > 0.1f)
                source.PlayOneShot(clip);
        }
    }
}
