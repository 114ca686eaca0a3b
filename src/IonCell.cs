/*
 * A spinning pickup: contact from an IonInventory outside place mode adds its value to the score,
 * plays a two-voice sound tuned by the inventory's pitch step, and 0.1 seconds later leaves a
 * particle and hides the cell.
 */
using UnityEngine;

public class IonCell : MonoBehaviour
{
	private Color textColor;

	public int value = 1;

	public GameObject particlePrefab;

	private bool pickedUp;

	private AudioSource secondSource;

	private void Start()
	{
		transform.Rotate(0f, Random.value * 360f, 0f);
		// Values other than 1, 2, 5, 10 and 25 leave textColor at its default.
		if (value == 1)
		{
			textColor = new Color(0.5f, 0.5f, 1f);
		}
		else if (value == 2)
		{
			textColor = new Color(0.5f, 1f, 0.5f);
		}
		else if (value == 5)
		{
			textColor = new Color(1f, 1f, 0.5f);
		}
		else if (value == 10)
		{
			textColor = new Color(1f, 0.5f, 0.5f);
		}
		else if (value == 25)
		{
			textColor = new Color(1f, 0.5f, 1f);
		}
		// The child voice reuses the main clip and mixer group so it can play an octave lower
		// alongside the main voice.
		GameObject secondSourceObject = new GameObject();
		secondSourceObject.transform.position = transform.position;
		secondSourceObject.transform.parent = transform;
		secondSource = secondSourceObject.AddComponent<AudioSource>();
		secondSource.outputAudioMixerGroup = GetComponent<AudioSource>().outputAudioMixerGroup;
		secondSource.playOnAwake = false;
		secondSource.clip = GetComponent<AudioSource>().clip;
		GetComponent<SphereCollider>().radius += 0.2f;
	}

	private void Update()
	{
		transform.Rotate(0f, Time.deltaTime * 270f, 0f);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!pickedUp)
		{
			IonInventory inventory = other.GetComponent<IonInventory>();
			if (inventory != null && !inventory.placeMode)
			{
				// Set before the delayed PickUp, so any later contact scores nothing.
				pickedUp = true;
				inventory.AddScore(value, textColor, transform.position);
				Invoke("PickUp", 0.1f);
				int cellPitch = inventory.GetCellPitch();
				AudioSource source = GetComponent<AudioSource>();
				// cellPitch runs from 0 to 11, and as it rises the volume moves from the main
				// voice to the voice an octave lower; at 6, for example, both play at 0.15, with
				// pitches about 1.41 and 0.71.
				source.volume = 0.3f * Mathf.Pow(1f - cellPitch / 12f, 1f);
				source.pitch = Mathf.Pow(2f, cellPitch / 12f);
				source.PlayScheduled(AudioSettings.dspTime + 0.1f);
				secondSource.volume = 0.3f * Mathf.Pow(cellPitch / 12f, 1f);
				secondSource.pitch = Mathf.Pow(2f, (cellPitch - 12f) / 12f);
				secondSource.PlayScheduled(AudioSettings.dspTime + 0.1f);
			}
		}
	}

	private void PickUp()
	{
		GameObject particle = Instantiate(particlePrefab);
		particle.transform.position = transform.GetChild(0).position;
		// Disabling this component stops the spin in Update, but the object itself stays in the
		// scene.
		enabled = false;
		GetComponentInChildren<Renderer>().enabled = false;
		FlyToMarble flyToMarble = GetComponent<FlyToMarble>();
		if (flyToMarble != null)
		{
			flyToMarble.enabled = false;
		}
	}
}
