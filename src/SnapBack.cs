using UnityEngine;

/// <summary>
/// Script that causes a rigidbody to jiggle around and snap back into place.
/// </summary>
public class SnapBack : MonoBehaviour {
    public float linearSpring;
    public float linearDamper;
    public float angularSpring;
    public float angularDamper;

    private Vector3 originalPosition;
    private Quaternion originalRotation;

    void Start()
    {
        // The rest pose is captured once in world space. Moving the object later doesn't change
        // the target.
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }

    void FixedUpdate()
    {
        // do force math for the position driven by the spring system
        // Apply a force to the rigidbody of the object this script is on.
        Vector3 displacement = transform.position - originalPosition;
        Vector3 velocity = GetComponent<Rigidbody>().velocity;
        // Damped spring: force = -k·x - c·v. A 0.5 offset with k=10 at rest gives a force of 5
        // back toward the start.
        GetComponent<Rigidbody>().AddForce(-displacement * linearSpring - velocity * linearDamper);

        // calculate the difference in quaternions to turn original into this
        // convert it to angle-axis for nicer math
        // then apply a torque to correct the error
        Quaternion rotationError = transform.rotation * Quaternion.Inverse(originalRotation);
        Vector3 rotationAxis;
        float rotationAngle;
        // ToAngleAxis returns the angle in degrees, so angularSpring is scaled against degrees,
        // not radians.
        rotationError.ToAngleAxis(out rotationAngle, out rotationAxis);
        // Past 180 the same rotation is shorter the other way round the axis.
        if (rotationAngle > 180f)
            rotationAngle -= 360f;
        Vector3 angularVelocity = GetComponent<Rigidbody>().angularVelocity;
        GetComponent<Rigidbody>().AddTorque(-rotationAxis * rotationAngle * angularSpring - angularVelocity * angularDamper);
    }
}
