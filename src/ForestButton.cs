/*
 * A physical button that sinks to local y -0.3 while pressed and rises back to 0 when released,
 * moving one unit per second, and runs its callback on a press.
 */
using UnityEngine;
using UnityEngine.Events;

public class ForestButton : MonoBehaviour
{
	public UnityEvent callback;

    bool pressed;
	void Update ()
    {
		if(pressed)
        {
			float yPos = transform.localPosition.y;
			yPos = Mathf.Max(-0.3f, yPos - Time.deltaTime);
			transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
        }
		else
        {
			float yPos = transform.localPosition.y;
			yPos = Mathf.Min(0f, yPos + Time.deltaTime);
			transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        // The sound and callback fire only on the first contact after Unpress; further collisions
        // just keep it pressed.
        if (!pressed)
        {
            GetComponent<AudioSource>().Play();
            callback.Invoke();
        }

        pressed = true;
    }

    public void Unpress()
    {
        pressed = false;
    }
}
