/*
 * Plays a scripted sequence, timed with unscaled time so it runs while the game is paused, in
 * which UI-layer copies of the marble and of a collected module are posed and the module is
 * swapped into the marble's panel. DoMyThing records the module and panel and schedules
 * DoTheThing, which builds the copies and resets t. Update then steps through fixed time phases
 * keyed on t. After the last phase, Pause, Cross or Triangle ends the sequence and turns pausing
 * back on.
 */
using UnityEngine;

public class GetModuleAnimation : MonoBehaviour
{
    public Canvas moduleInfo;
    public GameObject marbleModel;

    private GameObject fakeMarble;
    private GameObject realModule;
    private GameObject fakeModule;

    private int panelIndex;
    private int rotIndex;

    private GameObject fakeOldModule;

    private float t;

    /// <summary>
    /// Sets the layer on the object and on every descendant, depth first, so each copy renders on
    /// that layer as a whole.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (obj == null) return;
        obj.layer = newLayer;
        foreach (Transform child in obj.transform)
        {
            if (child != null)
            {
                SetLayerRecursively(child.gameObject, newLayer);
            }
        }
    }

    public void DoMyThing(GameObject module, int pIndex)
    {
        realModule = module;
        panelIndex = pIndex;
        // rotIndex picks the 60-degree step that turns the marble copy toward the panel; for
        // example, panel 2 gives rotIndex 1 and a yaw of 210 degrees in the first phase.
        rotIndex = panelIndex - 1;

        Invoke("DoTheThing", 0);
    }

    void DoTheThing()
    {
        // Both copies keep their current world pose, so the animation starts from where the
        // originals are.
        fakeMarble = Instantiate(marbleModel, transform, true);
        SetLayerRecursively(fakeMarble, LayerMask.NameToLayer("UI"));
        fakeModule = Instantiate(realModule, transform, true);
        SetLayerRecursively(fakeModule, LayerMask.NameToLayer("UI"));
        foreach (var panel in fakeMarble.GetComponentsInChildren<MarblePanel>())
        {
            if(panel.panelIndex == panelIndex)
            {
                // This is the copy's module on the matching panel, which gets moved out. If no
                // panel matches, it keeps its previous value.
                fakeOldModule = panel.transform.Find("MarbleModule").gameObject;
            }
        }

        t = 0;

        GetComponent<AudioSource>().Play();
    }

    void Update()
    {
        t += Time.unscaledDeltaTime;

        if (fakeMarble != null)
        {
            // Phases in seconds: up to 1.5 both copies come forward, to 2 the old module lifts, to
            // 2.5 the new one moves into its place while the old one drops, to 2.7 the parts are
            // reparented, to 3.5 the marble bounces, and then everything settles and waits for
            // input.
            if(t < 1.5f)
            {
                Vector3 targetPosition = transform.TransformPoint(new Vector3(0.3f, 0f, 0.6f));

                Quaternion targetRotation = transform.rotation * Quaternion.Euler(-30f, 0, 0) * Quaternion.Euler(0, 150f + 60f * rotIndex, 0);

                // A Lerp factor of 5 times the frame time covers a fixed share of the remaining
                // distance each frame, about 8% at 60 fps, so motion slows as it nears the target.
                fakeMarble.transform.position = Vector3.Lerp(fakeMarble.transform.position, targetPosition, 5f * Time.unscaledDeltaTime);
                fakeMarble.transform.rotation = Quaternion.Slerp(fakeMarble.transform.rotation, targetRotation, 5f * Time.unscaledDeltaTime);

                Vector3 targetPosition2 = transform.TransformPoint(new Vector3(-0.3f, 0f, 0.6f));

                Quaternion targetRotation2 = transform.rotation * Quaternion.Euler(-120f, 0, -90f);

                fakeModule.transform.position = Vector3.Lerp(fakeModule.transform.position, targetPosition2, 5f * Time.unscaledDeltaTime);
                fakeModule.transform.rotation = Quaternion.Slerp(fakeModule.transform.rotation, targetRotation2, 5f * Time.unscaledDeltaTime);
            }
            else if (t < 2f)
            {
                Vector3 targetPosition = transform.TransformPoint(new Vector3(0.15f, 0.08f, 0.45f));

                fakeOldModule.transform.position = Vector3.Lerp(fakeOldModule.transform.position, targetPosition, 8f * Time.unscaledDeltaTime);
            }
            else if (t < 2.5f)
            {
                Vector3 targetPosition = transform.TransformPoint(new Vector3(0.15f, 0.08f, 0.45f));
                Quaternion targetRotation = fakeOldModule.transform.rotation;
                
                fakeModule.transform.position = Vector3.Lerp(fakeModule.transform.position, targetPosition, 8f * Time.unscaledDeltaTime);
                fakeModule.transform.rotation = Quaternion.Slerp(fakeModule.transform.rotation, targetRotation, 8f * Time.unscaledDeltaTime);

                Vector3 targetPosition2 = transform.TransformPoint(new Vector3(0.15f, -1f, 0.45f));
                fakeOldModule.transform.position = Vector3.Lerp(fakeOldModule.transform.position, targetPosition2, 4f * Time.unscaledDeltaTime);

            }
            else if (t < 2.7f)
            {
                Vector3 targetPosition = transform.TransformPoint(new Vector3(0.3f, 0f, 0.6f));

                fakeModule.transform.position = Vector3.Lerp(fakeModule.transform.position, targetPosition, 15f * Time.unscaledDeltaTime);

                // The parent check makes the swap run only once, because after the first frame the
                // module's parent is the marble copy.
                if(fakeModule.transform.parent == transform)
                {
                    fakeModule.transform.SetParent(fakeMarble.transform);
                    fakeOldModule.transform.SetParent(transform);
                }
            }
            else if (t < 3.5f)
            {
                Vector3 offset = transform.TransformVector(new Vector3(0.15f, -0.08f, 0.15f));
                float t0 = t - 2.7f;
                // A damped sine with 3 cycles per second. At t0 = 0.1 the decay factor is e^-1,
                // about 0.37, times 0.4.
                float yOffset = Mathf.Sin(3f * (2 * Mathf.PI) * t0) * Mathf.Exp(-10f * t0) * 0.4f;
                fakeMarble.transform.position = transform.TransformPoint(new Vector3(0.3f, 0f, 0.6f)) + offset * yOffset;
            }
            else
            {
                Vector3 targetPosition = transform.TransformPoint(new Vector3(0, 0f, 0.6f));

                Quaternion targetRotation = transform.rotation * Quaternion.Euler(-30f, 0, 0) * Quaternion.Euler(0, 90f + 60f * rotIndex, 0);

                fakeMarble.transform.position = Vector3.Lerp(fakeMarble.transform.position, targetPosition, 5f * Time.unscaledDeltaTime);
                fakeMarble.transform.rotation = Quaternion.Slerp(fakeMarble.transform.rotation, targetRotation, 5f * Time.unscaledDeltaTime);

                moduleInfo.gameObject.SetActive(true);

                // fakeModule is a child of fakeMarble by now, so destroying the marble removes it
                // too.
                if (InputSystem.GetControlPressed("Pause") || InputSystem.GetControlPressed("Cross") || InputSystem.GetControlPressed("Triangle"))
                {
                    Destroy(fakeMarble);
                    Destroy(fakeOldModule);
                    moduleInfo.gameObject.SetActive(false);
                    gameObject.SetActive(false);

                    OverlayCamera.gamePauseEnabled = true;
                    OverlayCamera.gameIsPaused = false;
                }
            }
        }
    }
}
