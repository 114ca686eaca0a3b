/*
 * Flips the child puzzle tile and its neighbours when hit by the player or a marble bullet;
 * Crumble drops the body, pushes it forward and starts a four-second shrink.
 */
using UnityEngine;

//well, it's currently not a body
public class FPTBody : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        Collider col = collision.collider;
        if (col.tag != "Player" && col.tag != "MarbleBullet")
            return;

        GetComponentInChildren<ForestPuzzleTile>().SwitchMeFull();
        GetComponent<AudioSource>().Play();
    }

    public void Crumble ()
    {
		// Only a still-kinematic body crumbles, so repeat calls do nothing.
		if (!GetComponent<Rigidbody>().isKinematic)
			return;
		
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(transform.forward * 100, ForceMode.VelocityChange);
        
        GetComponent<ShrinkDestroy>().SetScaleTimer(4f);
    }
}
