/*
 * Drives the camera around the marble in one of four modes checked in order each frame: override
 * eases toward a set pose, look mode turns toward the marble from where the camera stands, free
 * mode flies from yaw, pitch and movement input, and otherwise it orbits. The orbit builds a pivot
 * above the marble and a camera offset from yaw, pitch and a zoom blend, pulls the target in front
 * of walls with repeated raycasts, pushes it off nearby surfaces, then eases toward it by
 * looseness. Yaw and pitch are in radians and are updated after positioning, so input shows up on
 * the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarbleCamera : MonoBehaviour
{
	public MarbleControl marble;

	public float regularDistance = 2.5f;

	public float yaw;

	public float pitch = 0.45f;

	public float zoomDistance = 0.2f;

	public float zoomOffset = 0.35f;

	public float loosenessSetting = 0.001f;

	private float distance;

	private float offset;

	private float zoomT;

	private float looseness = 0.001f;

	private bool overrideMode;

	private Vector3 overridePosition;

	private Quaternion overrideRotation;

	private bool lookMode;

	private bool lookIsFreeze;

	private float speedMod = 1f;

	private bool freeMode;

	private Vector3 freePosition;

	public GameObject portalOverlay;

	public Text portalText;

	public Text levelCompleteName;

	public Text levelCompleteInfo;

	/// <summary>
	/// totalTime accumulates while enableTimer is set, whatever the mode.
	/// </summary>
	public float totalTime;

	public Camera overlayCamera;

	public bool enableTimer = true;

	private void Start()
	{
		distance = regularDistance;
		offset = 0f;
	}

	private void Update()
	{
		if (enableTimer)
		{
			totalTime += Time.deltaTime;
		}
		if (overrideMode)
		{
			// At 60 fps with speedMod 1, the blend covers about 0.067 of the remaining gap per
			// frame.
			transform.position = Vector3.Lerp(transform.position, overridePosition, 4f * Time.deltaTime * speedMod);
			transform.rotation = Quaternion.Slerp(transform.rotation, overrideRotation, 4f * Time.deltaTime * speedMod);
		}
		else
		{
			if (lookMode)
			{
				if (!lookIsFreeze)
				{
					transform.rotation = Quaternion.LookRotation(marble.transform.position - transform.position, Vector3.up);
				}
				// Look mode never moves the camera, and with freeze it leaves the rotation alone
				// too.
				return;
			}
			if (freeMode)
			{
				float freeYaw = InputSystem.GetControl("Yaw", false) * InputSystem.cameraSpeed;
				float freePitch = InputSystem.GetControl("Pitch", false) * InputSystem.cameraSpeed;
				freeYaw += Input.GetAxis("Mouse X") * 0.2f * InputSystem.mouseSensitivity;
				freePitch += Input.GetAxis("Mouse Y") * 0.2f * InputSystem.mouseSensitivity;
				float freeTurnSpeed = 3f;
				yaw += freeYaw * freeTurnSpeed * Time.deltaTime;
				pitch -= freePitch * freeTurnSpeed * Time.deltaTime;
				pitch = Mathf.Clamp(pitch, -1.5f, 1.5f);
				// 57.29578 converts radians to degrees.
				Quaternion freeRotation = Quaternion.Euler(57.29578f * pitch, 57.29578f * yaw, 0f);
				freePosition += InputSystem.GetControl("Vertical", false) * 30f * Time.deltaTime * (freeRotation * Vector3.forward);
				freePosition += InputSystem.GetControl("Horizontal", false) * 30f * Time.deltaTime * (freeRotation * Vector3.right);
				transform.position = freePosition;
				transform.rotation = freeRotation;
				if (Input.GetKeyDown(KeyCode.F3))
				{
					freeMode = false;
					marble.EnableControls();
					overlayCamera.enabled = true;
				}
				return;
			}
			// F3 enters the free camera from the orbit, holding the marble until F3 again.
			if (Input.GetKeyDown(KeyCode.F3))
			{
				freeMode = true;
				freePosition = transform.position;
				marble.DisableControls();
				overlayCamera.enabled = false;
				return;
			}
			if (InputSystem.GetControl("Circle", false) > 0.5f && marble.hasShootPower)
			{
				// Zoom rises fastest when far from 1 and falls fastest when near 1, and the 0.2
				// term keeps it moving at the ends.
				zoomT = Mathf.Min(1f, zoomT + Time.deltaTime * ((1f - zoomT) * 6f + 0.2f));
			}
			else
			{
				zoomT = Mathf.Max(0f, zoomT - Time.deltaTime * (zoomT * 6f + 0.2f));
			}
			// At zoomT 0.5 with the defaults, distance is 1.35 and the pivot offset is 0.45.
			distance = regularDistance * (1f - zoomT) + zoomDistance * zoomT;
			offset = 0.55f * (1f - zoomT) + zoomOffset * zoomT;
			Quaternion orbitRotation = Quaternion.Euler(57.29578f * pitch, 57.29578f * yaw, 0f);
			Vector3 pivot = marble.transform.position + orbitRotation * new Vector3(0f, offset, 0f);
			Vector3 toCamera = orbitRotation * new Vector3(0f, 0f, -distance);
			Vector3 targetPosition = pivot + toCamera;
			RaycastHit hitInfo;
			float surfaceOffset = 0.001f;
			int i = 0;
			// Each hit slides the target onto the hit surface's plane, nudges it surfaceOffset off,
			// and casts again. The cap of about 100 passes keeps corners from looping forever.
			while (Physics.Raycast(pivot, targetPosition - pivot, out hitInfo, Vector3.Distance(targetPosition, pivot), -2305))
			{
				targetPosition += Vector3.Project(hitInfo.point - targetPosition, hitInfo.normal);
				targetPosition += hitInfo.normal * surfaceOffset;
				// toCamera keeps the adjusted offset for the probe pass and the final pose.
				toCamera = targetPosition - pivot;
				i++;
				if (i > 100)
				{
					break;
				}
			}
			Vector3[] probeDirections = new Vector3[]
			{
				Vector3.down,
				Vector3.up,
				Vector3.forward,
				Vector3.right,
				Vector3.left,
				Vector3.back,
				new Vector3(1f, 1f, 1f),
				new Vector3(-1f, 1f, 1f),
				new Vector3(1f, -1f, 1f),
				new Vector3(-1f, -1f, 1f),
				new Vector3(1f, 1f, -1f),
				new Vector3(-1f, 1f, -1f),
				new Vector3(1f, -1f, -1f),
				new Vector3(-1f, -1f, -1f)
			};
			float clearance = 0.05f;
			int pass = 0;
			// Runs up to five passes, and each pass retries all 14 directions until none hits,
			// since one push can move the point near another surface.
			while (pass < 5)
			{
				bool pushed = false;
				for (int j = 0; j < probeDirections.Length; j++)
				{
					// The ray is surfaceOffset shorter than clearance, so a point just pushed to 0.05
					// from a surface does not hit that surface again.
					if (Physics.Raycast(pivot + toCamera, probeDirections[j], out hitInfo, clearance - surfaceOffset))
					{
						pushed = true;
						// Later directions in the same pass cast from the already pushed point.
						toCamera = hitInfo.point + hitInfo.normal * clearance - pivot;
					}
				}
				if (pushed)
				{
					pass++;
					continue;
				}
				break;
			}
			Vector3 lookDirection = -toCamera.normalized;
			Vector3 cameraPosition = pivot + toCamera;
			Quaternion cameraRotation = Quaternion.LookRotation(lookDirection, Vector3.up);
			// With looseness 0.001 the blend factor is far above 1 and Lerp clamps it, so the
			// camera snaps into place. After DisableOverride sets looseness to 1, a 0.016 s frame
			// moves the camera only 1.6% of the way, and looseness drifts back toward
			// loosenessSetting by 5 × deltaTime per frame.
			transform.position = Vector3.Lerp(transform.position, cameraPosition, Time.deltaTime / looseness);
			transform.rotation = Quaternion.Slerp(transform.rotation, cameraRotation, Time.deltaTime / looseness);
			looseness = Mathf.Lerp(looseness, loosenessSetting, 5f * Time.deltaTime);
			float yawInput = InputSystem.GetControl("Yaw", false) * InputSystem.cameraSpeed;
			float pitchInput = InputSystem.GetControl("Pitch", false) * InputSystem.cameraSpeed;
			yawInput += Input.GetAxis("Mouse X") * 0.2f * InputSystem.mouseSensitivity;
			pitchInput += Input.GetAxis("Mouse Y") * 0.2f * InputSystem.mouseSensitivity;
			float turnSpeed = 3f;
			yaw += yawInput * turnSpeed * Time.deltaTime;
			pitch -= pitchInput * turnSpeed * Time.deltaTime;
			pitch = Mathf.Clamp(pitch, -1.5f, 1.5f);
		}
	}

	/// <summary>
	/// Looseness is reset only when leaving override, so the orbit blends out of the override pose
	/// rather than snapping.
	/// </summary>
	public void DisableOverride()
	{
		if (overrideMode)
		{
			looseness = 1f;
		}
		overrideMode = false;
		lookMode = false;
	}

	public void EnableOverride(Vector3 position, Quaternion rotation)
	{
		overrideMode = true;
		lookMode = false;
		overridePosition = position;
		overrideRotation = rotation;
		speedMod = 1f;
	}

	public void EnableOverride(Transform transform)
	{
		EnableOverride(transform.position, transform.rotation);
	}

	/// <summary>
	/// Uses this camera's own transform, holding the current pose as the override target.
	/// </summary>
	public void EnableOverride()
	{
		EnableOverride(transform);
	}

	public void SetSpeedMod(float sm)
	{
		speedMod = sm;
	}

	/// <summary>
	/// Moves straight to the override target without the per-frame blend.
	/// </summary>
	public void JumpCut()
	{
		transform.position = overridePosition;
		transform.rotation = overrideRotation;
	}

	/// <summary>
	/// Clears override so that look mode takes effect in Update.
	/// </summary>
	public void SetLookMode(bool freeze)
	{
		overrideMode = false;
		lookMode = true;
		lookIsFreeze = freeze;
	}

	public void SetPortalOverlay(bool enable)
	{
		portalOverlay.SetActive(enable);
	}

	public void SetPortalName(string name)
	{
		portalText.text = name;
	}
}
