/*
 * A hovering drone that cancels gravity, springs toward its start point or an orbit around a boss
 * position, and aims a gun at the first Player-tagged object. With a clear line of sight to a
 * nearly still player it enters a readying state and fires after a countdown. A hit from the
 * player or a marble bullet, or the orbited Cybur's health reaching zero, ends control; it
 * explodes one second later and destroys itself half a second after that.
 */
using UnityEngine;

public class QuadCopter : MonoBehaviour
{
    /// <summary>
    /// Cleared once, on a hit or when the orbiter dies; after that steering and aiming stop and the
    /// rotor sound pitch falls.
    /// </summary>
    bool controlled = true;
    Vector3 originalPosition;
    Vector3 explosionPosition;

    public Transform gunHolder;
    public Transform gun;

    public Transform laser;

    public Renderer lights;
    public Material normalMat;
    public Material readyingMat;

    public GameObject explosionPrefab;
    public GameObject bulletPrefab;

    //The initial look rotation should kinda look down
    Quaternion destRotation = Quaternion.Euler(90, 0, 0);
    /// <summary>
    /// Shot countdown: aiming runs only while it is in (0, 1.5], readying counts it down, and a
    /// shot fires at -0.25.
    /// </summary>
    float shotTimer = 2f;
    bool readying;

    public AudioSource gunAim;
    public AudioSource gunShoot;
    public AudioSource exploder;

    public bool orbit;
    public Vector3 orbitPosition;

    public Cybur orbiter;
    
	void Start ()
    {
        originalPosition = transform.position;
	}

    void FixedUpdate()
    {
		Rigidbody body = GetComponent<Rigidbody>();
		// An upward force equal to weight along the drone's own up axis lets it hover when level
		// and drift when tilted.
		body.AddForce(transform.up * Physics.gravity.magnitude * body.mass);

		if(!controlled)
			GetComponent<AudioSource>().pitch -= Time.fixedDeltaTime / 5f; 

		if (controlled)
        {
            Vector3 destPosition;
            
            if(orbit)
            {
                // Horizontal direction from the orbit centre, scaled to an orbit radius of 16.
                Vector3 diffPos = Vector3.ProjectOnPlane(transform.position - orbitPosition, Vector3.up).normalized;
                diffPos *= 16f;

                // The target point is rotated fixedDeltaTime*8000 degrees ahead around the centre;
                // at Unity's default 0.02 s step that is 160 degrees.
                Vector3 targetPos = orbitPosition + Quaternion.Euler(0f, Time.fixedDeltaTime * 8000, 0f) * diffPos;

                // The offset from the target, shifted by a vertical sine bob of amplitude 0.5 and
                // period 6 s; its negation below pulls the drone toward the target.
                destPosition = transform.position - targetPos + Vector3.up * 0.5f * Mathf.Sin(Time.time * 2 * Mathf.PI / 6f);
            }
            else
            {
                destPosition = transform.position - originalPosition + Vector3.up * 0.5f * Mathf.Sin(Time.time * 2 * Mathf.PI / 6f);
            }
            
            Vector3 currentVelocity = body.velocity;

            // Damped spring on position: stiffness 1, damping 2.
            body.AddForce(-destPosition * 1f - currentVelocity * 2);

            Quaternion currentRotation = transform.rotation;
            float angle;
            Vector3 axis;
            currentRotation.ToAngleAxis(out angle, out axis);
            // Converts the rotation to a signed angle so the torque below turns the shortest way
            // back to the identity rotation.
            if (angle > 180f)
                angle -= 360f;
            Vector3 currentAngularVelocity = body.angularVelocity;

            // Spring-damper torque toward the identity rotation: angle in degrees times 0.1,
            // angular damping 1.6.
            body.AddTorque(-axis * angle * 0.1f - currentAngularVelocity * 1.6f);
        }

        // Once the countdown passes 0, the else branch leaves readying set, so a started shot
        // completes even if aiming stops.
        if (controlled && shotTimer <= 1.5f && shotTimer > 0f)
        {
            GameObject[] marbles = GameObject.FindGameObjectsWithTag("Player");
            if (marbles.Length > 0)
            {
                Vector3 pos = marbles[0].transform.position;
                Vector3 target = (pos - gun.position).normalized;
                float dist = (pos - gun.position).magnitude;

                RaycastHit hit;
                // Aim range is 15 units, or 115 while orbiting.
                if (Physics.Raycast(gun.position, target, out hit, 15f + (orbit?100f:0f)))
                {
                    // Line of sight: the first hit must lie within 0.25 of the player's distance,
                    // so nothing stands in between.
                    if(dist - hit.distance < 0.25f)
                    {
                        // Direction to the player in the drone's local space.
                        Quaternion localDestRotation = Quaternion.LookRotation(transform.InverseTransformDirection(target), Vector3.up);
                        
                        float angle = Quaternion.Angle(destRotation, localDestRotation);
                        if (angle > 0)
                            destRotation = Quaternion.Slerp(destRotation, localDestRotation, Time.fixedDeltaTime * 120f / angle);
                        gunHolder.localEulerAngles = new Vector3(-90, 0, destRotation.eulerAngles.y);
                        // The holder yaws to the aim's y angle; the gun pitches to the aim's x
                        // angle minus 90, held no lower than -70.
                        gun.localEulerAngles = new Vector3(Mathf.Max(-70f, destRotation.eulerAngles.x - 90f), 0, 0);

                        float distance = 100f;

                        // The gun shoots along -forward, so the laser ray is cast that way.
                        if (Physics.Raycast(gun.position, -gun.forward, out hit, 100f))
                        {
                            distance = hit.distance;

                            if (hit.collider.tag == "Player")
                            {
                                // The laser sits at half the hit distance with a y scale of half
                                // the distance.
                                laser.localPosition = new Vector3(0f, 0f, -distance / 2f);
                                laser.localScale = new Vector3(0.01f, distance / 2f, 0.01f);
                                gunAim.mute = false;

                                GameObject player = marbles[0];

                                // Readying holds only while the player's speed is under 1; moving
                                // faster cancels the countdown.
                                readying = (player.GetComponent<Rigidbody>().velocity.magnitude < 1f);
                            }
                            else
                            {
                                laser.localPosition = new Vector3(0f, 0f, 0f);
                                laser.localScale = new Vector3(0.01f, 0f, 0.01f);
                                gunAim.mute = true;
                                readying = false;
                            }
                        }
                        //if we hit nothing,
                        //would this ever even happen?
                        //extremely unlikely but technically possible
                    }
                    else
                    {
                        laser.localPosition = new Vector3(0f, 0f, 0f);
                        laser.localScale = new Vector3(0.01f, 0f, 0.01f);
                        gunAim.mute = true;
                        readying = false;
                    }
                }
                else
                {
                    laser.localPosition = new Vector3(0f, 0f, 0f);
                    laser.localScale = new Vector3(0.01f, 0f, 0.01f);
                    gunAim.mute = true;
                    readying = false;
                }
            }
        }
        else
        {
            laser.localPosition = new Vector3(0f, 0f, 0f);
            laser.localScale = new Vector3(0.01f, 0f, 0.01f);
            gunAim.mute = true;

            if (shotTimer > 0f)
                readying = false;
        }
        // The aim sound plays at double pitch while readying.
        gunAim.pitch = readying ? 2f : 1f;

        if(readying)
        {
            laser.GetComponent<Renderer>().material = readyingMat;
            lights.material = readyingMat;

            shotTimer -= Time.fixedDeltaTime;

            // Fires once the countdown reaches -0.25: from 1.5 that is 1.75 s of unbroken
            // readying, or 1 s from 0.75 when orbiting.
            if(shotTimer <= -0.25f)
            {
                // Cooldown: the timer jumps to 4.5 (2.25 orbiting), and aiming resumes once it
                // falls back to 1.5, after 3 s (0.75 s orbiting).
                shotTimer = 4.5f * (orbit?0.5f:1f);

                gunShoot.Play();

                GameObject bullet = Instantiate(bulletPrefab);

                bullet.transform.position = gun.position - gun.forward * 0.6f;
                bullet.transform.rotation = Quaternion.LookRotation(-gun.forward);
                bullet.GetComponent<Rigidbody>().velocity = -gun.forward * 30f;
            }
        }
        else
        {
            laser.GetComponent<Renderer>().material = normalMat;
            lights.material = normalMat;

            // Counts down to a floor of 1.5 (0.75 orbiting), so losing the ready state pushes the
            // countdown back up to that floor.
            shotTimer = Mathf.Max(1.5f * (orbit ? 0.5f : 1f), shotTimer - Time.fixedDeltaTime);
        }

		// When the assigned orbiter's health reaches zero, the drone loses control and explodes
		// one second later.
		if (orbiter != null && orbiter.health <= 0 && controlled)
		{
			controlled = false;
			Invoke("Explode", 1f);
		}
    }

    void OnCollisionEnter(Collision collision)
    {
		// Only the first qualifying hit schedules an explosion.
		if (controlled)
        {
            Collider col = collision.collider;
            if (col.tag != "Player" && col.tag != "MarbleBullet")
                return;

            controlled = false;
			Invoke("Explode", 1f);
        }
    }

    void Explode()
    {
        exploder.Play();
        GetComponent<AudioSource>().Stop();

        GameObject particle = Instantiate(explosionPrefab);
        particle.transform.position = transform.position;

        // Saves the explosion point so the ion is given there after the 0.5 s delay.
        explosionPosition = transform.position;

        Invoke("GiveIonAndDestroy", 0.5f);
    }

	void GiveIonAndDestroy ()
    {
        // Drones set to orbit give no ion.
        if (!orbit)
        {
            GetComponent<GivesIon>().GiveIon(explosionPosition);
        }
        Destroy(gameObject);
    }
}
