/*
 * Feeds the material the camera's distance along this object's up axis, mapped from 5–50 to 0–1.
 * For example, 27.5 gives 0.5.
 */
using UnityEngine;

public class PortalTexture : MonoBehaviour
{
    public Transform camera;
    public Material materialToChange;

    private void Update() {
        float pos = Mathf.Clamp(Vector3.Project(transform.position - camera.position, transform.up).magnitude, 5f, 50f);
        pos = (pos - 5f) / (50f - 5f);
        materialToChange.SetFloat("_CameraDistance", pos);
    }
}
