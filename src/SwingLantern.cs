using UnityEngine;
//This component is made specifically for the lanterns, but it is used on other things

//Fixed: Genericized it
public class SwingLantern : MonoBehaviour
{
    public float angle = 30;
    public float period = 6;

    public float phase;

    void FixedUpdate()
    {
        // The axis is the object's own right vector, which changes as it rotates, so the swing
        // axis drifts.
        transform.rotation = Quaternion.AngleAxis(
            angle * Mathf.Sin((Time.time / period + phase) * Mathf.PI * 2), transform.right);
    }
}
