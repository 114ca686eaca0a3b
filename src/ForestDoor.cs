/*
 * Swings two door halves in mirrored directions about local y, the right side toward +targetRot
 * and the left toward -targetRot degrees, with 80 as fully open.
 */
using UnityEngine;

public class ForestDoor : MonoBehaviour
{
	public Transform leftSide;
    public Transform rightSide;

    float targetRot;

	void Update () 
    {
		float rot = leftSide.localRotation.eulerAngles.y;
		// Maps eulerAngles' 0..360 range to -180..180 so negative openings compare correctly, e.g.
		// 280 becomes -80.
		if (rot >= 180)
			rot -= 360;
        // Speed grows with the left side's remaining gap: closing from -80 toward 0 starts at
        // 80*2+30 = 190 degrees per second and eases to 30 near the target.
        float speed = (Mathf.Abs(rot + targetRot))*2f + 30f;
        // Only the left side's angle picks the direction; the right side takes the same step
        // mirrored.
        if (targetRot > -rot)
        {
            rot = Mathf.Max(-targetRot, rot - speed * Time.deltaTime);
            leftSide.localRotation = Quaternion.Euler(0, rot, 0);

            rot = rightSide.localRotation.eulerAngles.y;
            if (rot >= 180)
                rot -= 360;
            rot = Mathf.Min(targetRot, rot + speed * Time.deltaTime);
            rightSide.localRotation = Quaternion.Euler(0, rot, 0);
        }
        else if (targetRot < -rot)
        {
            rot = Mathf.Min(-targetRot, rot + speed * Time.deltaTime);
            leftSide.localRotation = Quaternion.Euler(0, rot, 0);

            rot = rightSide.localRotation.eulerAngles.y;
            if (rot >= 180)
                rot -= 360;
            rot = Mathf.Max(targetRot, rot - speed * Time.deltaTime);
            rightSide.localRotation = Quaternion.Euler(0, rot, 0);
        }
    }

    public void OpenDoor ()
    {
        // The sound plays only if the door was under 40 degrees, so repeat calls on an open door
        // stay quiet.
        if (targetRot < 40f)
            GetComponent<AudioSource>().Play();

        targetRot = 80f;
    }

    public void OpenDoorPartial (float fraction)
    {
        // Fraction 0.5 gives 40 degrees; this path plays no sound.
        targetRot = 80f * fraction;
    }
}
