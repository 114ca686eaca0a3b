/*
 * A spinning pickup. When the player touches it, it pauses the game, starts the module animation
 * and grants shoot power. About 0.1 s later it puts the module's material on the matching panel of
 * the marble, shows the HUD module, destroys itself and starts the voice-over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModuleBall : MonoBehaviour
{
    public GameObject module;
    public int panelIndex;

    private MarbleControl marble;

    public VoiceOver voiceOver;
    public GameObject hudModule;

    void Update()
    {
        transform.Rotate(Vector3.up * 90f * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Player")
        {
            return;
        }

        OverlayCamera.gameIsPaused = true;
        OverlayCamera.gamePauseEnabled = false;

        FindObjectOfType<OverlayCamera>().ActivateGMA();
        FindObjectOfType<GetModuleAnimation>().DoMyThing(module, panelIndex);

        gameObject.SetActive(false);

        marble = other.GetComponent<MarbleControl>();

        Invoke("GiveMarbleModuleMaterial", 0.1f);
        marble.hasShootPower = true;
    }

    private void GiveMarbleModuleMaterial()
    {
        Material moduleMat = module.GetComponent<Renderer>().materials[2];
        Material[] marbleMats = marble.panels[panelIndex].transform.Find("MarbleModule").GetComponent<Renderer>().materials;

        // Only material slot 2 changes. The array is assigned back because materials returns a
        // copy.
        marbleMats[2] = moduleMat;
        marble.panels[panelIndex].transform.Find("MarbleModule").GetComponent<Renderer>().materials = marbleMats;
        hudModule.SetActive(true);

        Destroy(gameObject);
        voiceOver.StartAudioClip();
    }
}
