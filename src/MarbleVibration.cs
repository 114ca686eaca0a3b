/*
 * Turns sudden velocity changes of the rigidbody into controller rumble. Each physics step the
 * acceleration is scaled down, gated, added into a decaying vector, expressed in the camera's
 * frame, and split into right and left motor strengths.
 */
using UnityEngine;

public class MarbleVibration : MonoBehaviour
{
    public Transform camera;

    private Rigidbody rigidbody;
    private Vector3 previousVelocity;
    private Vector3 vibration3D;

    private void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // Acceleration is divided by 10000, and anything under 0.01 (acceleration 100) is ignored,
        // so gravity and steady rolling don't rumble.
        Vector3 impact = (rigidbody.velocity - previousVelocity) / Time.fixedDeltaTime / 10000f;
        if (impact.magnitude < 0.01f) {
            impact = Vector3.zero;
        }

        vibration3D += impact;
        // Decays the vector by 5·dt of its size each step, e.g. 10% at a 0.02 s step.
        vibration3D = Vector3.Lerp(vibration3D, Vector3.zero, 5 * Time.fixedDeltaTime);

        Vector3 localVibration = camera.InverseTransformDirection(vibration3D);
        // x -> sides
        // y -> up
        // z -> forward
        float sideVibration = Mathf.Clamp01(localVibration.x); // Right
        float sideVibration2 = Mathf.Clamp01(-localVibration.x); // Left
        // Vertical and forward vibration feed both motors, and each side adds its own sideways
        // part; the left motor's sum is tripled.
        float vibration = Vector3.ProjectOnPlane(localVibration, Vector3.right).magnitude;
        float rightVibration = Mathf.Clamp01(sideVibration + vibration);
        float leftVibration = Mathf.Clamp01((sideVibration2 + vibration) * 3);

        ControllerFXSystem.SetControllerVibration(rightVibration, leftVibration);

        previousVelocity = rigidbody.velocity;
    }

    // Testing function
    public void VibrationTest() {
        vibration3D += camera.up * 0.2f;
    }
}
