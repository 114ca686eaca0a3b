/*
 * A button that activates its portal on its first collision and selects it in the PortalNetwork.
 * It then slides its local z at one unit per second up to 1.25.
 */
using UnityEngine;

public class PortalButton : MonoBehaviour
{
    public GameObject portal;
    public bool pressed;

    private void Update() {
        if (pressed) {
            float newVal = transform.localPosition.z;
            newVal = Mathf.Min(1.25f, newVal + Time.deltaTime);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, newVal);
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if(!pressed) {
            portal.SetActive(true);
            FindObjectOfType<PortalNetwork>().SetSelectedPortal(portal.GetComponent<PortalTrigger>());
        }
        pressed = true;
    }
}
