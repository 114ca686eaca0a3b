/*
 * Loops an AudioSource by jumping back by the loop length whenever playback reaches endSample,
 * which keeps any overshoot.
 */
using UnityEngine;

public class LoopPoints : MonoBehaviour
{
    public int startSample;
    public int endSample;

    void Update()
    {
        AudioSource source = GetComponent<AudioSource>();
        if(source.timeSamples >= endSample)
        {
            source.timeSamples += startSample - endSample;
        }
    }
}
