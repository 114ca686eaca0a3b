/*
 * Opens the pause menu stack and shows a copy of the marble model on the UI layer, easing toward a
 * point in front of this transform. The copy spins steadily. While isTopMode is set it instead
 * holds a pose turned 60 degrees per MoveTop step.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject marbleModel;
    GameObject fakeMarble;

    public Menu firstMenu;

    /// <summary>
    /// Walks the whole hierarchy so every child of the copy renders on the same layer.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (obj == null)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (child == null)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public void OpenMenu()
    {
        // Model creation is deferred through Invoke. Clearing currentMenu makes firstMenu the
        // first menu, so backing out of it unpauses.
        Invoke("OpenMenuAfter", 0);
        OverlayCamera.currentMenu = null;
        firstMenu.EnterMenu();
    }

    private void OpenMenuAfter() {
        fakeMarble = Instantiate(marbleModel, transform, true);
        SetLayerRecursively(fakeMarble, LayerMask.NameToLayer("UI"));
    }

    public void CloseMenu()
    {
        Destroy(fakeMarble);
        // Blocks controls for 0.3 s after closing.
        InputSystem.DisableControlsTimed(0.3f);
    }

    public bool isTopMode;
    int topIndex;

    void Update()
    {
        if (fakeMarble != null)
        {
            // The target is 0.3 right and 0.6 forward in local space.
            Vector3 targetPos = transform.TransformPoint(new Vector3(0.3f, 0, 0.6f));
            Quaternion targetRot;
            if(isTopMode)
                targetRot = transform.rotation * Quaternion.Euler(-90, 30, 0) * Quaternion.Euler(0, topIndex * 60f, 0);
            else
                targetRot = transform.rotation * Quaternion.Euler(-30, 0, 0) * Quaternion.Euler(0, Time.unscaledTime * 90f, 0);
            // Unscaled time keeps the copy moving while Time.timeScale is 0.
            fakeMarble.transform.position = Vector3.Lerp(fakeMarble.transform.position, targetPos, 5 * Time.unscaledDeltaTime);
            fakeMarble.transform.rotation = Quaternion.Slerp(fakeMarble.transform.rotation, targetRot, 5 * Time.unscaledDeltaTime);
        }
    }

    public void MoveTop(int offset)
    {
        topIndex += offset;
    }
}
