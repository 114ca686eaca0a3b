/*
 * Holds global pause state in static fields. Each frame it sets time scale, the dark background, a
 * low-pass cutoff on the mixer and controller vibration from gameIsPaused. It toggles pause on the
 * Pause control or Escape, and darkens a fade overlay once isFading is set. Pausing opens
 * PauseMenu and frees the cursor, while Unpause hides the current Menu, closes PauseMenu and locks
 * the cursor.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OverlayCamera : MonoBehaviour
{
    public static bool gameIsPaused = false;
    public static bool gamePauseEnabled = true;
    public static bool displayDarkBackground = false;
    /// <summary>
    /// Top of the menu stack kept by Menu.EnterMenu and ExitMenu.
    /// </summary>
    public static Menu currentMenu;

    public static bool isFading = false;
    float fadeAlpha = 0;

    /// <summary>
    /// Applied as Time.timeScale on every unpaused frame.
    /// </summary>
    public static float normalTimeScale = 1f;

    public Renderer background;
    public Material fadeMaterial;

    public PauseMenu pauseMenu;

    public GetModuleAnimation getModuleAnimation;

    public AudioMixer mixer;

    void Update()
    {
        // Written every frame, so any other write to Time.timeScale is overwritten here.
        if(gameIsPaused)
            Time.timeScale = 0f;
        else
            Time.timeScale = normalTimeScale;

        // show background
        background.enabled = gameIsPaused || displayDarkBackground;

        // audio cutoff effect
        mixer.SetFloat("GameLowPassFreq", gameIsPaused ? 500f : 22000f);
        // Vibration is zeroed on every paused frame.
        if (gameIsPaused)
            ControllerFXSystem.SetControllerVibration(0,0);

        // pause game
        if (InputSystem.GetControlPressed("Pause", true) || Input.GetKeyDown("escape"))
        {
            if (gamePauseEnabled)
            {
                if (gameIsPaused)
                    Unpause();
                else
                {
                    gameIsPaused = true;
                    pauseMenu.gameObject.SetActive(true);
                    pauseMenu.OpenMenu();
                    InputSystem.SetInMenu(true);
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                }
            }
        }

        // fade
        if (isFading)
            fadeAlpha = Mathf.Clamp01(fadeAlpha + Time.deltaTime / 3f);
        fadeMaterial.color = new Color(0f, 0f, 0f, fadeAlpha);
    }

    public void ActivateGMA()
    {
        getModuleAnimation.gameObject.SetActive(true);
    }

    public void Unpause()
    {
        if (currentMenu != null)
            currentMenu.gameObject.SetActive(false);
        pauseMenu.CloseMenu();
        pauseMenu.gameObject.SetActive(false);
        gameIsPaused = false;
        InputSystem.SetInMenu(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
