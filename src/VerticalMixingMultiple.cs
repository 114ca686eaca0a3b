/*
 * Crossfades ambience sources between preset mixes. Each mix holds one volume per source, in the
 * same order as sources.
 */
using UnityEngine;

public class VerticalMixingMultiple : MonoBehaviour
{
    public float fadeTime;

    public AudioSource[] sources;

    [System.Serializable]
    public class VMMMix{
        public float[] volumes;
    }

    public VMMMix[] mixes;

    private float fade = 1;
    private int previousMix;
    private int targetMix;
    
    void Update()
    {
        for(int i = 0; i < sources.Length; i++)
        {
            float volume1 = mixes[previousMix].volumes[i];
            float volume2 = mixes[targetMix].volumes[i];
            // Blends the squared volumes so loudness moves evenly; halfway from 0 to 1 gives
            // sqrt(0.5), about 0.71.
            sources[i].volume = Mathf.Sqrt((1.0f - fade)*volume1*volume1 + (fade)*volume2*volume2);
        }

        fade = Mathf.Min(1, fade + Time.deltaTime / fadeTime);
    }

    public void SetMix(int mixIndex)
    {
        if(mixIndex == targetMix)
        {
            return;
        }

        if(mixIndex == previousMix)
        {
            // Switching back mid-fade mirrors the progress so the volumes do not jump.
            fade = 1 - fade;
        }
        else
        {
            fade = 0;
        }

        previousMix = targetMix;
        targetMix = mixIndex;
    }
}
