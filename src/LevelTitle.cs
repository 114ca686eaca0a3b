/*
 * Plays a five-second level title. ShowLevelTitle sets the text and optional logo on the one
 * registered instance and resets t to 0. Update then stretches the logo open horizontally and then
 * vertically over 0.3 s, holds it, and collapses it in reverse from 4.7 s. The name fades in over
 * the first second and out over the last second. A t of -1 means idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTitle : MonoBehaviour
{
    public Image levelLogo;
    public Text levelName;
    float t = -1;
    /// <summary>
    /// Set in Start, so ShowLevelTitle needs a LevelTitle whose Start has already run.
    /// </summary>
    static LevelTitle instance;
    bool useLogo;

    // Start is called before the first frame update
    void Start()
    {
        levelLogo.enabled = false;
        levelName.enabled = false;
        instance = this;
    }

    /// <summary>
    /// Cubic ease-out: Shwoop(0.5) = 1 − 0.5³ = 0.875.
    /// </summary>
    float Shwoop(float t) {
        return 1 - Mathf.Pow(1 - t, 3);
    }

    // Update is called once per frame
    void Update()
    {
        // Idle is tested as below -0.5 rather than equal to -1.
        if (t < -0.5f) {
            return;
        }

        t += Time.unscaledDeltaTime;
        if (t >= 5) {
            levelLogo.enabled = false;
            levelName.enabled = false;
            t = -1;
            return;
        } else {
            // The logo only shows when a sprite was passed in.
            levelLogo.enabled = useLogo;
            levelName.enabled = true;
        }

        float scaleX = 1;
        float scaleY = 1;
        float alpha = 1;
        if (t < 0.15f) {
            // At t = 0.075, Shwoop(0.5) is 0.875, so scaleX = 0.1 + 0.9·0.875 ≈ 0.89, while the
            // height stays at a thin 0.1.
            scaleX = 0.1f + 0.9f * Shwoop(t / 0.15f);
            scaleY = 0.1f;
        } else if (t < 0.30f) {
            scaleY = 0.1f + 0.9f * Shwoop((t - 0.15f) / 0.15f);
        } else if (4.7f <= t && t < 4.85f) {
            scaleY = 1 - 0.9f * Shwoop((t - 4.7f) / 0.15f);
        } else if (4.85f <= t) {
            scaleX = 1 - 0.9f * Shwoop((t - 4.85f) / 0.15f);
            scaleY = 0.1f;
        }

        if (t < 1) {
            // Alpha rises linearly with t, so at 0.5 s the name is half opaque.
            alpha = t;
        } else if (t >= 4) {
            alpha = 5 - t;
        }

        levelLogo.rectTransform.localScale = new Vector3(scaleX, scaleY, 1);
        levelName.color = new Color(1, 1, 1, alpha);
    }

    public static void ShowLevelTitle(Sprite logo, string title) {
        if (logo != null) {
            instance.levelLogo.sprite = logo;
            instance.useLogo = true;
        } else {
            instance.useLogo = false;
        }
        instance.levelName.text = title;
        instance.t = 0;
    }
}
