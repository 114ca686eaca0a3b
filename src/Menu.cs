/*
 * Drives one vertical list of MenuOption entries from mouse hover, vertical controls and the
 * scroll wheel. It keeps the selected row and a scroll offset, and pushes both into every option
 * each frame. Options carrying an Adjustment take left/right input and turn PauseMenu's marble.
 * EnterMenu and ExitMenu form a stack through previousMenu and the static
 * OverlayCamera.currentMenu, and exiting the first menu unpauses the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public AudioClip selectSound;
    public AudioClip pressSound;

    public PauseMenu pauseMenu;

    public MenuOption[] options;

    public Text descriptionText;
    public Text valueText;

    public int firstSelectedIndex;
    [HideInInspector]
    public int selectedIndex;

    /// <summary>
    /// Scroll position in rows. The clamp in Update keeps it between 0 and options.Length - 5.
    /// </summary>
    int offsetIndex;
    /// <summary>
    /// Row last hit by the mouse, so a cursor resting on one row doesn't reselect it every frame.
    /// </summary>
    int lastMouseSelectedIndex;
    /// <summary>
    /// Counts down after the list scrolls, and mouse selection waits for it. Rows sliding under a
    /// still cursor therefore don't take the selection.
    /// </summary>
    float offsetTimer;

    Vector3 lastMousePosition;

    [HideInInspector]
    public Menu previousMenu;
    public bool isFirstMenu;

    public OverlayCamera overlayCamera;

    public Transform leftRightArrows;

    /// <summary>
    /// Static, so the 0.1 s press cooldown is shared by every menu, including one opened by that
    /// same press.
    /// </summary>
    public static float clickDelay;

    /// <summary>
    /// Links each option back to this menu and snaps every option to its selected state without
    /// animating.
    /// </summary>
    void Start()
    {
        foreach (MenuOption option in options)
            option.parentMenu = this;
        selectedIndex = firstSelectedIndex;
        offsetIndex = 0;
        foreach (MenuOption option in options)
        {
            option.selected = (option == options[selectedIndex]);
            option.SkipAnimation();
        }
    }

    void Update()
    {
        bool movedSelection = false;

        // Uses unscaled time because OverlayCamera sets Time.timeScale to 0 while paused.
        offsetTimer -= Time.unscaledDeltaTime;
        clickDelay -= Time.unscaledDeltaTime;
        // mouse input
        Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        // The menu lies in its local XY plane. The mouse ray is intersected with that plane to get
        // a position in menu-local units.
        Plane zeroPlane = new Plane(transform.TransformDirection(Vector3.back), transform.position);
        float enter;
        Vector3 localPos = Vector3.zero;
        int mouseSelectedIndex = -1;
        if (zeroPlane.Raycast(ray, out enter) && !InputSystem.ShouldSuppress())
        {
            localPos = transform.InverseTransformPoint(ray.GetPoint(enter));
            // Rows are 250 units apart, starting at y -400 when unscrolled. For example,
            // offsetIndex 0 and local y -700 give floor(-300 / -250) = 1. Each scroll step moves
            // topY up by 250.
            float topY = -400f + 250 * offsetIndex;
            mouseSelectedIndex = Mathf.FloorToInt((localPos.y - topY) / -250f);
            // Hover only selects when the mouse has moved, or when the row it hits lies outside
            // rows offsetIndex+1 to offsetIndex+3.
            if (Input.mousePosition != lastMousePosition || mouseSelectedIndex < offsetIndex + 1 || mouseSelectedIndex > offsetIndex + 3)
            {
                if (mouseSelectedIndex != lastMouseSelectedIndex && offsetTimer <= 0)
                {
                    lastMouseSelectedIndex = mouseSelectedIndex;
                    // Hits above or below the list still update lastMouseSelectedIndex but select
                    // nothing.
                    if (mouseSelectedIndex >= 0 && mouseSelectedIndex < options.Length)
                    {
                        selectedIndex = mouseSelectedIndex;
                        MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(selectSound);
                        movedSelection = true;
                    }
                }
            }
            lastMousePosition = Input.mousePosition;
        }
        // select input
        if (InputSystem.GetControlPressed("Vertical", true) || InputSystem.GetControlPressed("Pitch", true))
        {
            MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(selectSound);
            movedSelection = true;
            selectedIndex--;
            if (selectedIndex < 0)
                selectedIndex = options.Length - 1;
        }
        if (InputSystem.GetControlPressedNeg("Vertical", true) || InputSystem.GetControlPressedNeg("Pitch", true))
        {
            MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(selectSound);
            movedSelection = true;
            selectedIndex++;
            if (selectedIndex >= options.Length)
                selectedIndex = 0;
        }

        // adjustments
        Adjustment adjustment = options[selectedIndex].GetComponent<Adjustment>();
        HasMenuValue getValue = options[selectedIndex].GetComponent<HasMenuValue>();
        if (adjustment != null)
        {
            pauseMenu.isTopMode = true;
            valueText.text = adjustment.GetCurrentValue();
            // The arrows sit at x 1600, 100 units below the selected row's text.
            leftRightArrows.localPosition = new Vector3(1600, options[selectedIndex].transform.localPosition.y - 100f, 0);
            if (InputSystem.GetControlPressed("Horizontal", true) || InputSystem.GetControlPressed("Yaw", true))
            {
                MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(pressSound);
                pauseMenu.MoveTop(1);
                adjustment.AdjustRight();
                options[selectedIndex].callback.Invoke();
            }
            if (InputSystem.GetControlPressedNeg("Horizontal", true) || InputSystem.GetControlPressedNeg("Yaw", true))
            {
                MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(pressSound);
                pauseMenu.MoveTop(-1);
                adjustment.AdjustLeft();
                options[selectedIndex].callback.Invoke();
            }
            // mouse input
            if(InputSystem.GetControlPressed("Cross", true) || InputSystem.GetControlPressed("Triangle", true) || (Input.GetKeyDown("mouse 0") && !InputSystem.ShouldSuppress()))
            {
                // A click on the selected row hits the left arrow between local x 1400 and 1600,
                // or the right arrow between 1600 and 1800. Setting clickDelay also makes the
                // general press handler below skip this frame, so the callback runs only once.
                if (mouseSelectedIndex == selectedIndex && localPos.x > 1400 && localPos.x < 1600 && clickDelay <= 0f)
                {
                    clickDelay = 0.1f;
                    pauseMenu.MoveTop(-1);
                    adjustment.AdjustLeft();
                    options[selectedIndex].callback.Invoke();
                }
                if (mouseSelectedIndex == selectedIndex && localPos.x > 1600 && localPos.x < 1800 && clickDelay <= 0f)
                {
                    clickDelay = 0.1f;
                    pauseMenu.MoveTop(1);
                    adjustment.AdjustRight();
                    options[selectedIndex].callback.Invoke();
                }
            }
        }
        else if (getValue != null)
        {
            pauseMenu.isTopMode = false;
            if (valueText != null)
                valueText.text = getValue.GetCurrentValue();
            if (leftRightArrows != null)
                leftRightArrows.localPosition = new Vector3(10000, 10000, 0);
        }
        else
        {
            pauseMenu.isTopMode = false;
            if (valueText != null)
                valueText.text = "";
            if (leftRightArrows != null)
                leftRightArrows.localPosition = new Vector3(10000, 10000, 0);
        }

        // adjust buttons
        if (InputSystem.GetControlPressed("Cross", true) || InputSystem.GetControlPressed("Triangle", true) || (Input.GetKeyDown("mouse 0") && !InputSystem.ShouldSuppress()))
        {
            if(clickDelay <= 0f)
            {
                clickDelay = 0.1f;
                MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(pressSound);
                options[selectedIndex].callback.Invoke();
            }
        }

        // go previous
        if (InputSystem.GetControlPressed("Circle", true) || InputSystem.GetControlPressed("Square", true))
        {
            MenuSounds.instance.GetComponent<AudioSource>().PlayOneShot(pressSound);
            ExitMenu();
        }

        // update the selection
        for (int i = 0; i < options.Length; i++)
        {
            MenuOption option = options[i];
            option.selected = (i == selectedIndex);
            option.yOffset = offsetIndex;
        }

        // move the offset index
        int oldOffsetIndex = offsetIndex;
        if (selectedIndex < offsetIndex + 1 && movedSelection)
            offsetIndex = selectedIndex - 1;
        if (selectedIndex > offsetIndex + 3 && movedSelection)
            offsetIndex = selectedIndex - 3;

        if (Input.mouseScrollDelta.y < 0)
            offsetIndex++;
        if (Input.mouseScrollDelta.y > 0)
            offsetIndex--;

        // The upper bound is applied first, so lists of five or fewer options go negative here and
        // then clamp to 0, never scrolling.
        if (offsetIndex > options.Length - 5)
            offsetIndex = options.Length - 5;
        if (offsetIndex < 0)
            offsetIndex = 0;

        if(oldOffsetIndex != offsetIndex)
        {
            // Starts the mouse cooldown checked above.
            offsetTimer = 0.2f;
        }

        // update the description text
        descriptionText.text = options[selectedIndex].description;

        // fade in and out the left right arrows
        if (leftRightArrows != null)
            foreach (Image image in leftRightArrows.GetComponentsInChildren<Image>())
            {
                // Alpha is full within 500 units of local y -900 and zero from 750 away, the same
                // band MenuOption uses.
                float t = Mathf.Clamp01(3 - Mathf.Abs((leftRightArrows.localPosition.y + 900) / 250));
                image.color = new Color(1, 1, 1, t);
            }
    }

    /// <summary>
    /// Pushes this menu. The current menu is remembered and hidden, and this one is shown and reset
    /// to firstSelectedIndex with no scroll. With no current menu it becomes the first menu.
    /// </summary>
    public void EnterMenu()
    {
        previousMenu = OverlayCamera.currentMenu;
        isFirstMenu = (previousMenu == null);
        if (!isFirstMenu)
            previousMenu.gameObject.SetActive(false);
        gameObject.SetActive(true);
        selectedIndex = firstSelectedIndex;
        offsetIndex = 0;
        foreach (MenuOption option in options)
        {
            option.selected = (option == options[selectedIndex]);
            option.SkipAnimation();
        }

        OverlayCamera.currentMenu = this;
    }

    /// <summary>
    /// Pops the stack. The first menu unpauses through OverlayCamera, and any other menu re-shows
    /// and reinstates its previous menu.
    /// </summary>
    public void ExitMenu()
    {
        if (isFirstMenu)
            overlayCamera.Unpause();
        else
        {
            previousMenu.gameObject.SetActive(true);
            OverlayCamera.currentMenu = previousMenu;
            gameObject.SetActive(false);
        }
    }
}
