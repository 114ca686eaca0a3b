/*
 * While Circle is held and the marble has shoot power, previews the shot's arc as dots with a
 * crosshair where it first hits, and fires once for each Triangle press. The dots and crosshair
 * are created once in Start, then hidden at the start of each Update and placed again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootPower : MonoBehaviour {

	public float strength = 30f;
	public GameObject aimDotPrefab;
	public GameObject crosshairPrefab;
	public int maxSpheres = 20;
	public int substeps = 5;
	public float timestep = 0.2f;
    public GameObject bulletPrefab;
	public AudioSource gunSource;
	public AudioClip shootClip;

	private List<GameObject> spheres;
	private GameObject crosshair;

	bool wasFiring;

	void Start()
	{
		spheres = new List<GameObject>();
		for(int i = 0; i < maxSpheres; i++)
		{
			GameObject newDot = Instantiate(aimDotPrefab);
			newDot.SetActive(false);
			spheres.Add(newDot);
		}
		crosshair = Instantiate(crosshairPrefab);
		crosshair.SetActive(false);
	}

	void Update()
	{
		crosshair.SetActive(false);
		for(int i = 0; i < maxSpheres; i++)
		{
			spheres[i].SetActive(false);
		}

		if(InputSystem.GetControl("Circle") > 0.5f && GetComponent<MarbleControl>().hasShootPower)
		{
			Vector3 origin = transform.position + transform.up * 0.2f;
			Vector3 velocity = transform.up * strength + GetComponent<Rigidbody>().velocity;

			Vector3 p1 = origin;
			// The arc has maxSpheres × substeps points, 100 points 0.04 s apart with the defaults,
			// at origin + v·t + ½·g·t². Each short segment is raycast, so a hit between dots is
			// still found.
			for(int i = 1; i <= maxSpheres*substeps; i++)
			{
				Vector3 p2 = origin;
				float t = (timestep / substeps) * i;
				p2 += velocity * t;
				p2 += 0.5f*Physics.gravity*t*t;
				RaycastHit hit;

				// ~(1 << 9) hits every layer except layer 9.
				if(Physics.Raycast(p1, p2-p1, out hit, Vector3.Distance(p1, p2), ~(1 << 9)))
				{
					Vector3 position = hit.point + 0.05f*hit.normal;
					Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
					crosshair.SetActive(true);
					crosshair.transform.position = position;
					crosshair.transform.rotation = rotation;
					break;
				}
				else
				{
					// A dot goes at every substeps-th point, so dot k marks the time k × timestep.
					if(i%substeps == 0)
					{
						spheres[i/substeps-1].SetActive(true);
						spheres[i/substeps-1].transform.position = p2;
					}
					p1 = p2;
				}
			}

			if(InputSystem.GetControl("Triangle") > 0.5f)
			{
				// wasFiring makes a held Triangle fire only once until it is released.
				if(wasFiring == false)
				{
					GameObject newProjectile = Instantiate(bulletPrefab);
					newProjectile.transform.position = origin;
					newProjectile.GetComponent<Rigidbody>().velocity = velocity;
					newProjectile.GetComponent<ShrinkDestroy>().SetScaleTimer(4);
					// Recoil moves the marble back by 1% of the shot's velocity.
					GetComponent<Rigidbody>().AddForce(-velocity*0.01f, ForceMode.VelocityChange);
					gunSource.PlayOneShot(shootClip);
                }
				wasFiring = true;
			}
			else
			{
				wasFiring = false;
			}
		}
	}
}
