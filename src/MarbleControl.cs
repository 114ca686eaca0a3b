/*
 * Drives a player-controlled rolling ball each physics step. Camera-relative input becomes torque
 * and force, and a jump impulse is applied against the contacted surface, with the reaction
 * applied to that surface's rigidbody. Holding the shoot control with the power makes the ball
 * hover and turn toward the camera view while the top panel opens. Collision callbacks set bounce
 * and rolling sound volume and pitch from impact and sliding speed. Die disables the component and
 * schedules Respawn 1.5 seconds later, which hands the object to the scene's PortalNetwork and
 * notifies registered observers.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarbleControl : MonoBehaviour
{
    public MarbleCamera camera;

    /// <summary>Control velocity of the marble.</summary>
    public float angularControl = 1.5f;
    public float linearControl = 5f;
    public float jumpControl = 7.5f;
    /// <summary>
    /// Set on each jump and cleared by EnableJump 0.1 s later, so a held jump button cannot fire
    /// again on the next physics steps.
    /// </summary>
    private bool jumpDisabled = false;
    
    public MarblePanel[] panels;
    public MarbleGun gun;
    public MarbleColor colorControl;
    public Color baseColor;

    public bool hasJumpPower;
    public bool hasShootPower;

    public AudioSource bounceSource, jumpSource, hoverSource, gunSource;
    public AudioClip gunOnSound, gunOffSound;

    // RESPAWN
    public GameObject explodingPrefab;
    public AudioClip explodeSound;

    public VoiceOver[] respawnVoices;
    /// <summary>
    /// Index of the next respawn voice; it wraps to 0 after the last entry, so the voices play in
    /// rotation.
    /// </summary>
    private int rvI = 0;
    public int respawnCount = 0;

    /// <summary>
    /// Filled by RegisterRespawn; each observer gets OnRespawn at the end of every Respawn call, in
    /// registration order, and a duplicate registration is notified twice.
    /// </summary>
    private List<HasOnRespawn> respawnObservers = new List<HasOnRespawn>();
    

    private void Start()
    {
        // Raises the spin limit so the high spin rates produced by the torque in FixedUpdate are
        // not clipped.
        GetComponent<Rigidbody>().maxAngularVelocity = 100000;
        colorControl.targetColor = baseColor;
        colorControl.currentColor = baseColor;

        // Jump code picks panels by array position (0 top, 1-6 upper ring, 7-12 equator, 13-18
        // lower ring, 19 bottom), so the array needs 20 entries in that order.
        for (int i = 0; i < panels.Length; i++) {
            panels[i].panelIndex = i;
        }

        Respawn();
    }

    private void FixedUpdate()
    {
        // Directions relative to camera
        Vector3 right = camera.transform.right;
        Vector3 forward = camera.transform.forward;
        // Flattening onto the horizontal plane keeps a tilted camera from pushing the ball into or
        // away from the ground.
        right = Vector3.ProjectOnPlane(right, Vector3.down).normalized;
        forward = Vector3.ProjectOnPlane(forward, Vector3.down).normalized;

        Vector3 upDirection = Vector3.up;
        // In Unity's left-handed axes Cross(right, forward) points down for an upright camera,
        // e.g. (1,0,0)×(0,0,1) = (0,-1,0), so upSign is -1 and the -inputY terms cancel it; a
        // mirrored camera frame flips the sign.
        float upSign = Vector3.Dot(Vector3.Cross(right, forward), upDirection);

        // Input
        float inputY = InputSystem.GetControl("Vertical", false);
        float inputX = InputSystem.GetControl("Horizontal", false);

        // Control angularVelocity and velocity
        Rigidbody body = GetComponent<Rigidbody>();
        if (body.IsSleeping()) {
            body.WakeUp();
        }
        Vector3 dir = forward * upSign * -inputY + right * inputX;
        // Torque boost for input against the current motion: 1 when input aligns with or is
        // perpendicular to velocity, up to 1.6 when directly opposed. For example, a dot of -0.5
        // gives 1.3. A zero vector normalizes to zero, giving 1.
        float dirToVelMag = 1f - 0.6f * Mathf.Min(0, Vector3.Dot(dir.normalized, body.velocity.normalized));
        // While the hover is active, the ball gets no rolling torque; the direct forces below
        // still apply.
        if (InputSystem.GetControl("Circle", false) < 0.5f || !hasShootPower) {
            body.AddTorque(right * inputY * angularControl * dirToVelMag);
            body.AddTorque(forward * upSign * inputX * angularControl * dirToVelMag);
        }

        body.AddForce(forward * upSign * -inputY * linearControl);
        body.AddForce(right * inputX * linearControl);

        // Jumping
        CheckCollision check = GetComponent<CheckCollision>();
        // Sound stuff
        GetComponent<AudioSource>().mute = !check.isColliding;

        // Needs contact, the jump button past half, the jump power, the cooldown clear, and no
        // active hover.
        if (!jumpDisabled && check.isColliding && InputSystem.GetControl("Cross", false) > 0.5 &&
                (InputSystem.GetControl("Circle", false) <= 0.5 || !hasShootPower) && hasJumpPower) {
            jumpDisabled = true;
            // EnableJump is called by its name as a string, so renaming that method silently stops
            // re-enabling jumps.
            Invoke("EnableJump", 0.1f);
            
            // Get colliders' rigidbody
            Collider hit = check.other;
            Rigidbody hitBody = null;
            if (hit != null) {
                hitBody = hit.attachedRigidbody;
            }

            // Calculate velocity we hit the surface from
            Vector3 hitVelocity = Vector3.zero;
            // Velocity of the contacted body's surface, taken at the marble's centre: linear
            // velocity plus angular velocity crossed with the offset from that body's position. A
            // collider without a rigidbody counts as still.
            if (hitBody != null) {
                // v = angularVel × (point - position) + linearVel
                Vector3 hitLinearVelocity = hitBody.velocity;
                Vector3 hitAngularVelocity = hitBody.angularVelocity;
                Vector3 position = hitBody.position;
                Vector3 hitPoint = body.position;
                Vector3 diff = hitPoint - position;
                Vector3 hitAngularVelocityAsDifferential = Vector3.Cross(hitAngularVelocity, diff);
                Vector3 totalVelocityAtSurface = hitLinearVelocity + hitAngularVelocityAsDifferential;

                hitVelocity = totalVelocityAtSurface;
            }

            Vector3 jumpForce = check.normal * jumpControl;
            float normalVelocity = Vector3.Dot(body.velocity - hitVelocity, check.normal);
            // The impulse is jumpControl minus the current relative speed away from the surface.
            // With 7.5, a marble already separating at 2 gets 5.5, one approaching at -3 gets
            // 10.5, and at 7.5 or more no jump impulse is applied.
            if (normalVelocity < jumpControl) {
                jumpForce = jumpForce - check.normal * normalVelocity;
                body.AddForce(jumpForce, ForceMode.Impulse);
                if (hitBody != null) {
                    // An equal and opposite impulse at the contact point pushes the other body
                    // away.
                    hitBody.AddForceAtPosition(-jumpForce, check.point, ForceMode.Impulse);
                }
            }
            
            // Animation
            colorControl.currentColor = new Color(0, 0.6f, 1);
            colorControl.targetColor = baseColor;

            // The contact normal in the marble's own frame selects which shell panel faces the
            // surface.
            Vector3 localNormal = transform.InverseTransformDirection(check.normal);
            if (localNormal != Vector3.zero) {
                Quaternion lookFlippedLocal = Quaternion.LookRotation(localNormal, Vector3.up);
                
                // Euler angles come as 0..360; mapping values above 180 to negative gives a signed
                // pitch.
                float xRot = lookFlippedLocal.eulerAngles.x;
                if (xRot > 180) {
                    xRot = xRot - 360;
                }

                // Splits yaw into six 60° sectors. For example, y = 100 gives floor(260/60) - 1 =
                // 3. Both y = 0 and y above 300 land on sector 5 after the -1 wrap.
                int dir60 = Mathf.FloorToInt((360 - lookFlippedLocal.eulerAngles.y) / 60) - 1;
                if (dir60 == -1) dir60 = 5;
                
                MarblePanel panel;
                // Pitch beyond ±66° selects the top or bottom panel; 11° to 66° on either side
                // selects the upper or lower ring, and the equator lies between. The six-panel
                // rings start at offsets 1, 7 and 13.
                if (xRot > 66) {
                    // Top
                    panel = panels[0];
                } else if (xRot < -66) {
                    // Bottom
                    panel = panels[19];
                } else if (xRot > 11) {
                    // Upper ring
                    panel = panels[1 + dir60];
                } else if (xRot < -11) {
                    // Lower ring
                    panel = panels[13 + dir60];
                } else {
                    // Equator
                    panel = panels[7 + dir60];
                }

                panel.JumpAnimation(localNormal);
            }

            // The surface's material supplies the jump sound; force fields also get a ripple sized
            // by jumpControl.
            var surface = check.other.GetComponent<SonicSurface>();
            if (surface != null) {
                AudioClip jumpSound = surface.material.jumpSound;
                jumpSource.PlayOneShot(jumpSound);

                // Also check if it's a forcefield
                if (surface.isForceField) {
                    GetComponent<UpdateGlassPos>().AddRipple(jumpControl);
                }
            }
        }

        // Gun
        if (InputSystem.GetControl("Circle", false) > 0.5f && hasShootPower) {
            // isUsingGun still holds last step's state here, so the on and off sounds play only on
            // transitions.
            if (!isUsingGun) {
                gunSource.PlayOneShot(gunOnSound);
            }

            isUsingGun = true;

            RaycastHit info;
            // The ray starts 0.2 below the centre and reaches 0.6 below it. Support is the
            // marble's weight times 1 + 5·(0.2 - dist): none at dist 0.4, exact weight at 0.2,
            // double at 0. This settles the ball near 0.4 above ground, while the
            // projected-velocity term damps bouncing.
            if (Physics.Raycast(transform.position + Vector3.down * 0.2f, Vector3.down, out info, 0.4f)) {
                float dist = Vector3.Distance(transform.position + Vector3.down * 0.2f, info.point);
                Vector3 forceDir = (1f + 5f * (0.2f - dist)) * info.normal * Physics.gravity.magnitude * body.mass - 5f * Vector3.Project(body.velocity, info.normal);
                body.AddForce(forceDir);
            }

            // Rotationing
            if (!Physics.Raycast(transform.position + Vector3.down * 0.2f, Vector3.down, out info, 0.1f)) {
                Quaternion lookState = camera.transform.rotation * Quaternion.Euler(90, 0, 0);
                float angle = Quaternion.Angle(body.rotation, lookState);
                // Skipping a zero angle avoids dividing by zero.
                if (angle > 0) {
                    body.MoveRotation(Quaternion.Slerp(body.rotation, lookState, 180 * Time.deltaTime / angle));
                }
            }
            
            // Animation
            panels[0].OpenGun();

            colorControl.targetColor = new Color(0.4f, 1f, 0f);

            // floatSoundT ramps between 0 and 1 over half a second as the hover starts or stops.
            floatSoundT += Time.deltaTime * 2;
            if (floatSoundT >= 1) {
                floatSoundT = 1;
            }
        } else {
            if (isUsingGun) {
                gunSource.PlayOneShot(gunOffSound);
            }

            isUsingGun = false;

            // Animation
            panels[0].CloseGun();

            colorControl.targetColor = baseColor;

            floatSoundT -= Time.deltaTime * 2;
            if (floatSoundT <= 0) {
                floatSoundT = 0;
            }
        }

        // Volume hits its 0.6 cap at floatSoundT 0.5; pitch rises linearly to 2.
        hoverSource.volume = Mathf.Clamp01(floatSoundT * 2) * 0.6f;
        hoverSource.pitch = Mathf.Clamp01(floatSoundT) * 2;
    }

    private void EnableJump()
    {
        jumpDisabled = false;
    }

    private float floatSoundT = 0f;
    private bool isUsingGun = false;

    private void OnCollisionEnter(Collision collision) {
        // Impact strength is the collision impulse's component along the first contact normal.
        float forceMag = Vector3.Project(collision.impulse, collision.contacts[0].normal).magnitude;

        var surface = collision.collider.GetComponent<SonicSurface>();
        if (surface != null) {
            // Volume is silent up to 3 and full at 13; pitch spans 2 to 3 over 0..20. For example,
            // 8 gives volume 0.5 and pitch 2.4.
            bounceSource.volume = Mathf.Clamp01((forceMag - 3) / (10f));
            bounceSource.pitch = 2 + Mathf.Clamp01(forceMag / 20f);

            AudioClip bounceSound = surface.material.bounceSound;
            bounceSource.PlayOneShot(bounceSound);

            // Also check if it's a forcefield
            if (surface.isForceField) {
                GetComponent<UpdateGlassPos>().AddRipple(forceMag);
            }
        }
    }

    private void OnCollisionStay(Collision collision) {
        // ROLLING SOUNDS
        var surface = collision.collider.GetComponent<SonicSurface>();
        if (surface != null) {

            // Get colliders' rigidbody
            Vector3 hitV = GetComponent<Rigidbody>().velocity;
            Rigidbody hitBody = collision.collider.attachedRigidbody;

            // Calculate velocity we hit the surface from
            Vector3 hitVelocity = Vector3.zero;
            if (hitBody != null) {
                // v = angularVel × (point - position) + linearVel
                Vector3 hitLinearVelocity = hitBody.velocity;
                Vector3 hitAngularVelocity = hitBody.angularVelocity;
                Vector3 position = hitBody.transform.position;
                Vector3 hitPoint = transform.position;
                Vector3 diff = hitPoint - position;
                Vector3 hitAngularVelocityAsDifferential = Vector3.Cross(hitAngularVelocity, diff);
                Vector3 totalVelocityAtSurface = hitLinearVelocity + hitAngularVelocityAsDifferential;

                hitVelocity = totalVelocityAtSurface;
            }

            Vector3 forceV = Vector3.ProjectOnPlane(hitV - hitVelocity, collision.contacts[0].normal);
            float forceMag = forceV.magnitude;

            AudioSource rollingSource = GetComponent<AudioSource>();
            // Volume is the square of speed/10 capped at 1, and pitch is speed/10 unclamped. For
            // example, speed 5 gives volume 0.25 and pitch 0.5.
            rollingSource.volume = Mathf.Clamp01(Mathf.Pow(forceMag / (10f), 2));
            rollingSource.pitch = forceMag / 10f;

            AudioClip rollingSound = surface.material.rollingSound;
            rollingSource.clip = rollingSound;
            // Starting only when stopped keeps the loop from restarting every contact step.
            if (!rollingSource.isPlaying) {
                rollingSource.Play();
            }
        }
    }

    // RESPAWN
    // Explode animation
    public void Explode() {
        // Instantiate exploding version of this marble, play the distinct sound, and deactivate self
        var explodingMarble = Instantiate(explodingPrefab);
        explodingMarble.transform.position = transform.position;
        explodingMarble.transform.rotation = transform.rotation;
        gameObject.SetActive(false);

        // The sound plays from the camera's AudioSource because this object was just deactivated.
        camera.GetComponent<AudioSource>().PlayOneShot(explodeSound);
        

        Die();
    }
    // Regular respawn
    public void Die()
    {
        // Repeated calls before Respawn re-enables the component neither reschedule nor advance
        // the voice and counter.
        if (!enabled) {
            return;
        }

        enabled = false;
        Invoke("Respawn", 1.5f);

        respawnVoices[rvI].StartAudioClip();
        rvI++;
        if (rvI >= respawnVoices.Length) {
            rvI = 0;
        }
        respawnCount++;
    }

    public void Respawn()
    {
        enabled = true;
        
        // The object is left inactive here; the portal network receives it and runs set, update
        // and start in that order, so a PortalNetwork must exist in the scene.
        gameObject.SetActive(false);

        PortalNetwork portalNetwork = GameObject.FindObjectOfType<PortalNetwork>();
        portalNetwork.SetMarble(gameObject);
        portalNetwork.UpdateNewPortal();
        portalNetwork.StartPortaling();

        // Observer pattern
        foreach (var observer in respawnObservers) {
            observer.OnRespawn();
        }
    }

    public void DisableControls()
    {
        enabled = false;
        // Disabling stops FixedUpdate input; freezing all constraints also holds the body still.
        // EnableControls reverses both.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }
   
        public void EnableControls()
    {
        enabled = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    // Observer pattern function to register
    public void RegisterRespawn(HasOnRespawn observer)
    {
        respawnObservers.Add(observer);
    }
}
