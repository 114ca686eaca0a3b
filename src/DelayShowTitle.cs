/*
 * Shows the title, with no logo, through LevelTitle once delayTime seconds have passed.
 */
using UnityEngine;

public class DelayShowTitle : MonoBehaviour
{
    public float delayTime;
    public string title;

    public void ShowTitle()
    {
        // Invoke finds the method by its name string, so renaming RealShowTitle breaks this call.
        Invoke("RealShowTitle", delayTime);
    }

    void RealShowTitle()
    {
        LevelTitle.ShowLevelTitle(null, title);
    }
}
