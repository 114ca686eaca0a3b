/*
 * Base for music components that fade the whole mix in or out.
 */
using UnityEngine;

public abstract class MusicInterface : MonoBehaviour
{
    public abstract void GlobalFadeIn();
    public abstract void GlobalFadeOut();
}
