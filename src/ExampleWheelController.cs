using UnityEngine;

/// <summary>
/// This script displays an example of how to control the movement of a wheel on a vehicle, and how to update the wheel's shader in relative ways, like motion vectors.
/// </summary>
public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
	public Renderer motionVectorRenderer;

	private Rigidbody m_Rigidbody;

	private void Start()
	{
		// get the rigidbody on this wheel
		m_Rigidbody = GetComponent<Rigidbody>();
		// Unity's default limit is far lower. 100 rad/s matches the divisor below, so full speed
		// maps to ±1 before the clamp.
		m_Rigidbody.maxAngularVelocity = 100;
	}

	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	private void Update()
	{
		// Up is checked first, so it wins when both keys are held. Negative x torque is treated as
		// forward.
		if (Input.GetKey(KeyCode.UpArrow)) // add torque "forward"
			m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0, 0), ForceMode.Acceleration);
		else if (Input.GetKey(KeyCode.DownArrow)) // add torque "backward"
			m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0, 0), ForceMode.Acceleration);

		// calculate motion vectors from the wheel's angular velocity
		// send the resulting value to vertex shader for wheel, to be displayed as "spinning" texture
		float motionVectorAmount = -m_Rigidbody.angularVelocity.x / 100.0f; // angular velocity in radians per second, value around zero
		// The clamp caps the value at ±0.25, so any spin above 25 rad/s looks the same. For
		// example, -10 rad/s on x gives 0.1.
		if (motionVectorRenderer)
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionVectorAmount, -0.25f, 0.25f));
	}
}
