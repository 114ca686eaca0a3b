using UnityEngine;

/// <summary>
/// This adds a public method QuitGame which can call Application.Quit().
/// Having it in a component allows us to configure a button OnClick to it easily.
/// </summary>
public class QuitTheGame : MonoBehaviour
{
    public void QuitGame()
    {
        // Application.Quit does nothing when running inside the editor.
        Application.Quit();
    }
}
