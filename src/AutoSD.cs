using UnityEngine;

public class AutoSD : MonoBehaviour
{
	/// <summary>
	/// Needs a ShrinkDestroy on the same object. Without one, GetComponent returns null and Start
	/// throws.
	/// </summary>
	void Start()
	{
		// ShrinkDestroy component of the attached object
		// Set to grow from 0 with period 4 s because shortened time causes too small scale value to grow
		GetComponent<ShrinkDestroy>().SetScaleTimer(4.0f);
	}
}
