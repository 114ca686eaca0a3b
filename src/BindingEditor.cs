/*
 * Rebinds one keyboard action: GrabKey asks the input system to wait for a key, and each frame
 * Update checks for a captured key and stores it as the binding.
 */
using UnityEngine;

public class BindingEditor : MonoBehaviour, HasMenuValue
{
    public string bindingIdentifier;
    bool waitingForKey = false;

    // Start is called before the first frame update
    void Start() {
        waitingForKey = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A captured key is only stored after GrabKey has set the flag, so other editors that
        // share the same wait-for-control state do not take this key.
        if (waitingForKey && InputSystem.GetWFCKey() != null) {
            waitingForKey = false;
            InputSystem.SetKeyboardBinding(bindingIdentifier, InputSystem.GetWFCKey());
        }
    }

    public void GrabKey()
    {
        waitingForKey = true;
        InputSystem.WaitForControl();
    }

    public string GetCurrentValue()
    {
        if (waitingForKey) {
            // Shown while a key is awaited, in place of the current binding.
            return $"<press a key>";
        } else {
            return InputSystem.GetKeyboardBinding(bindingIdentifier);
        }
    }
}
