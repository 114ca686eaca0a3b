using UnityEngine;
//This component was made specifically for the pulleyBridgeRoller, but it is used on other things

//Fixed: Genericized it a bit!
public class SwingPlatform : MonoBehaviour
{
    public float angle = 20;
    public float period = 6;

    public float phase;

	void FixedUpdate()
	{
        // The swing is applied on top of the parent's rotation, so the parent must exist and it
        // follows the parent's turning.
        GetComponent<Rigidbody>().MoveRotation(Quaternion.AngleAxis(
            angle * Mathf.Sin((Time.time / period + phase) * Mathf.PI * 2), transform.forward) 
            * transform.parent.rotation);
	}
}
