/*
 * Runs this object's MenuOption callback once, timer seconds of unscaled time after each enable.
 */
using UnityEngine;

public class TimedMenuOption : MonoBehaviour
{
    public float timer = 5f;
    /// <summary>
    /// -1 means idle. The callback fires once as the count crosses below zero.
    /// </summary>
    float timeLeft = -1f;

    void OnEnable()
    {
        timeLeft = timer;
    }

    void Update()
    {
        if (timeLeft >= 0f)
        {
            timeLeft -= Time.unscaledDeltaTime;
            if (timeLeft < 0)
                GetComponent<MenuOption>().callback.Invoke();
        }
    }
}
