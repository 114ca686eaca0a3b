/*
 * When a marble enters, the trigger hides it and points its camera override at cameraFocus. After
 * 0.3 s it hands the marble to PortalNetwork, with this as the selected portal, and starts the
 * transfer. While isEjecting is set, entries are ignored.
 */
using UnityEngine;

public class PortalTrigger : MonoBehaviour
{
    public Transform cameraFocus;
    public AudioClip inEffect;
    public AudioClip outEffect;

    private bool isTransporting = false;
    private bool isEjecting = false;
    public string portalName;
    private GameObject marble = null;

    private void OnTriggerEnter(Collider other) {
        if (isEjecting)
            return;
        if (other.GetComponent<MarbleControl>() != null) {
            marble = other.gameObject;
            // Only the first entry schedules a transfer. isTransporting stays true until
            // TransportMarble runs.
            if (!isTransporting) {
                Invoke("TransportMarble", 0.3f);
                GetComponent<AudioSource>().PlayOneShot(inEffect, 2f);
            }
            other.GetComponent<MarbleControl>().camera.EnableOverride(cameraFocus);
            isTransporting = true;
            other.gameObject.SetActive(false);
        }
    }

    public bool IsTransporting() {
        return isTransporting;
    }

    private void TransportMarble() {
        PortalNetwork p = FindObjectOfType<PortalNetwork>();
        p.SetMarble(marble);
        p.SetSelectedPortal(this);
        p.StartPortaling();
        isTransporting = false;
    }

    /// <summary>
    /// The exit sound plays only when ejecting switches from false to true.
    /// </summary>
    public void SetEjecting(bool ejecting) {
        if(ejecting && !isEjecting)
            GetComponent<AudioSource>().PlayOneShot(outEffect, 2f);
        isEjecting = ejecting;
    }
}
