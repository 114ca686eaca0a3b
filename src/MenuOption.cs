/*
 * Animates one menu entry. Menu sets selected and yOffset each frame, and this class eases toward
 * them in unscaled time. A selected entry slides 50 units right and brightens, and entries fade
 * out away from the visible band.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOption : MonoBehaviour
{
    Text text;
    [TextAreaAttribute]
    public string description;

    public UnityEngine.Events.UnityEvent callback;

    [HideInInspector]
    public bool selected;
    /// <summary>
    /// Selection blend from 0 to 1. Alpha runs from half the initial alpha at 0 to the full initial
    /// alpha at 1.
    /// </summary>
    float t;
    float initialX;
    float initialTransp;
    float initialY;

    [HideInInspector]
    public float yOffset;

    float yOffsetCurrent;

    [HideInInspector]
    public Menu parentMenu;

    void Start()
    {
        text = GetComponent<Text>();
        initialX = transform.localPosition.x;
        initialY = transform.localPosition.y;
        initialTransp = text.color.a;
        // Starts invisible so that Update fades the entry in.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
    }

    void Update()
    {
        // move
        if (selected)
        {
            t = Mathf.Lerp(t, 1f, 20f * Time.unscaledDeltaTime);
        }
        else
        {
            t = Mathf.Lerp(t, 0f, 20f * Time.unscaledDeltaTime);
        }

        yOffsetCurrent = Mathf.Lerp(yOffsetCurrent, yOffset, 20f * Time.unscaledDeltaTime);

        // Each yOffset step is 250 units, matching Menu's row spacing.
        float y = initialY + 250 * yOffsetCurrent;

        visibleT = Mathf.Clamp01(3 - Mathf.Abs((y + 900) / 250));

        transform.localPosition = new Vector3(initialX + 50 * t, y, transform.localPosition.z);
        text.color = new Color(text.color.r, text.color.g, text.color.b, (initialTransp / 2) * (1 + t) * visibleT);

        foreach(Image image in GetComponentsInChildren<Image>())
            image.color = text.color;
    }

    /// <summary>
    /// Snaps to the current targets. Update only runs once Start has found the Text.
    /// </summary>
    public void SkipAnimation()
    {
        t = selected ? 1f : 0f;
        yOffsetCurrent = yOffset;
        if (text != null)
            Update();
    }

    float visibleT = 1f;
}
