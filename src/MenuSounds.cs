/*
 * Publishes the most recently started instance statically, so menus can play sounds through its
 * AudioSource.
 */
using UnityEngine;

public class MenuSounds : MonoBehaviour
{
    public static MenuSounds instance;

    public void Start()
    {
        instance = this;
    }
}
