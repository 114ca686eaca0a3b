/*
 * When something tagged MainCamera enters, switches the music source and the ambience mix to the
 * configured indices.
 */
using UnityEngine;

public class MusicAndAmbienceTrigger : MonoBehaviour
{
    public VerticalMixingLoopPoints music;
    public VerticalMixingMultiple ambience;

    public int musicIndex;
    public int ambienceIndex;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "MainCamera")
        {
            music.SetSource(musicIndex);
            ambience.SetMix(ambienceIndex);
        }
    }
}
