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
			// Eases at 4 × speedMod per second. EnableOverride resets speedMod to 1, so
			// SetSpeedMod must come after it.
			base.transform.position = Vector3.Lerp(base.transform.position, overridePosition, 4f * Time.deltaTime * speedMod);
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, overrideRotation, 4f * Time.deltaTime * speedMod);
		}
		else
		{
			// Look mode returns before the orbit input, so yaw and pitch stay unchanged while it
			// lasts.
			if (lookMode)
			{
				if (!lookIsFreeze)
				{
					base.transform.rotation = Quaternion.LookRotation(marble.transform.position - base.transform.position, Vector3.up);
				}
				return;
			}
			if (freeMode)
			{
				float num = InputSystem.GetControl("Yaw", false) * InputSystem.cameraSpeed;
				float num2 = InputSystem.GetControl("Pitch", false) * InputSystem.cameraSpeed;
				num += Input.GetAxis("Mouse X") * 0.2f * InputSystem.mouseSensitivity;
				num2 += Input.GetAxis("Mouse Y") * 0.2f * InputSystem.mouseSensitivity;
				float num3 = 3f;
				yaw += num * num3 * Time.deltaTime;
				pitch -= num2 * num3 * Time.deltaTime;
				pitch = Mathf.Clamp(pitch, -1.5f, 1.5f);
				// yaw and pitch are in radians, and 57.29578 converts them to degrees.
				Quaternion quaternion = Quaternion.Euler(57.29578f * pitch, 57.29578f * yaw, 0f);
				freePosition += InputSystem.GetControl("Vertical", false) * 30f * Time.deltaTime * (quaternion * Vector3.forward);
				freePosition += InputSystem.GetControl("Horizontal", false) * 30f * Time.deltaTime * (quaternion * Vector3.right);
				base.transform.position = freePosition;
				base.transform.rotation = quaternion;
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
				freePosition = base.transform.position;
				marble.DisableControls();
				overlayCamera.enabled = false;
				return;
			}
			if (InputSystem.GetControl("Circle", false) > 0.5f && marble.hasShootPower)
			{
				// The rate shrinks as zoomT nears its end, and the 0.2 floor lets it actually
				// reach 0 or 1. Releasing Circle or losing shoot power zooms back out.
				zoomT = Mathf.Min(1f, zoomT + Time.deltaTime * ((1f - zoomT) * 6f + 0.2f));
			}
			else
			{
				zoomT = Mathf.Max(0f, zoomT - Time.deltaTime * (zoomT * 6f + 0.2f));
			}
			// With the defaults and zoomT 0.5, distance is 1.35 and offset is 0.45.
			distance = regularDistance * (1f - zoomT) + zoomDistance * zoomT;
			offset = 0.55f * (1f - zoomT) + zoomOffset * zoomT;
			Quaternion quaternion2 = Quaternion.Euler(57.29578f * pitch, 57.29578f * yaw, 0f);
			Vector3 position = marble.transform.position + quaternion2 * new Vector3(0f, offset, 0f);
			Vector3 vector2 = quaternion2 * new Vector3(0f, 0f, 0f - distance);
			Vector3 targetPosition = position + vector2;
			RaycastHit hitInfo;
			float num4 = 0.001f;
			int i = 0;
			// Each hit slides the target onto the hit surface's plane, nudges it num4 off, and
			// casts again. The cap of about 100 passes keeps corners from looping forever.
			while (Physics.Raycast(position, targetPosition - position, out hitInfo, Vector3.Distance(targetPosition, position), -2305))
			{
				targetPosition += Vector3.Project(hitInfo.point - targetPosition, hitInfo.normal);
				targetPosition += hitInfo.normal * num4;
				vector2 = targetPosition - position;
				i++;
				if (i > 100)
				{
					break;
				}
			}
			Vector3[] array = new Vector3[14]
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
			float num5 = 0.05f;
			int num6 = 0;
			// Up to five passes push the camera 0.05 out from any surface near it along the 14
			// probe directions. A pass with no hit ends the loop early.
			while (num6 < 5)
			{
				bool flag = false;
				for (int j = 0; j < array.Length; j++)
				{
					// The ray is num4 shorter than num5, so a point just pushed to 0.05 from a
					// surface does not hit that surface again.
					if (Physics.Raycast(position + vector2, array[j], out hitInfo, num5 - num4))
					{
						flag = true;
						vector2 = hitInfo.point + hitInfo.normal * num5 - position;
					}
				}
				if (flag)
				{
					num6++;
					continue;
				}
				break;
			}
			Vector3 normalized = -vector2.normalized;
			Vector3 position2 = position + vector2;
			Quaternion b = Quaternion.LookRotation(normalized, Vector3.up);
			// The factor is deltaTime / looseness. At 0.001 it exceeds 1 and the camera snaps
			// every frame. At 1, set when leaving override, it glides while looseness eases back
			// to loosenessSetting.
			base.transform.position = Vector3.Lerp(base.transform.position, position2, Time.deltaTime / looseness);
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, b, Time.deltaTime / looseness);
			looseness = Mathf.Lerp(looseness, loosenessSetting, 5f * Time.deltaTime);
			// Orbit input is applied after positioning, so it takes effect on the next frame.
			float num7 = InputSystem.GetControl("Yaw", false) * InputSystem.cameraSpeed;
			float num8 = InputSystem.GetControl("Pitch", false) * InputSystem.cameraSpeed;
			num7 += Input.GetAxis("Mouse X") * 0.2f * InputSystem.mouseSensitivity;
			num8 += Input.GetAxis("Mouse Y") * 0.2f * InputSystem.mouseSensitivity;
			float num9 = 3f;
			yaw += num7 * num9 * Time.deltaTime;
			pitch -= num8 * num9 * Time.deltaTime;
			// Clamped to ±1.5 rad, just short of straight up or down, where LookRotation with
			// Vector3.up breaks down.
			pitch = Mathf.Clamp(pitch, -1.5f, 1.5f);
		}
	}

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
	/// Holds the camera at its current pose.
	/// </summary>
	public void EnableOverride()
	{
		EnableOverride(base.transform);
	}

	public void SetSpeedMod(float sm)
	{
		speedMod = sm;
	}

	public void JumpCut()
	{
		base.transform.position = overridePosition;
		base.transform.rotation = overrideRotation;
	}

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
