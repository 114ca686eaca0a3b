using UnityEngine;

public class VoiceOver : MonoBehaviour
{
    /// <summary>
    /// Plays this voice line on the object's own AudioSource.
    /// </summary>
    public void StartAudioClip()
    {
        GetComponent<AudioSource>().Play();
    }
}
