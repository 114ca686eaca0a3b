/*
 * Crossfades between parallel music sources that share one loop section, with a separate fade for
 * the whole mix. Only the target source loops by samples, and every silent source is kept at the
 * target's sample position so it comes in on the beat.
 */
using UnityEngine;

public class VerticalMixingLoopPoints : MusicInterface
{
    public int startSample;
    public int endSample;

    public float fadeTime;

    public AudioSource[] sources;

    private float fade = 1;
    private int previousSource;
    private int targetSource;
    private float globalFade = 1;
    private float globalFadeSpeed;

    void Update()
    {
        if(sources[targetSource].timeSamples >= endSample)
        {
            sources[targetSource].timeSamples += startSample - endSample;
        }

        foreach(AudioSource source in sources)
        {
            if(source == sources[targetSource])
            {
                // Square roots give an equal-power crossfade: halfway through, both sources play
                // at about 0.71.
                source.volume = Mathf.Sqrt(fade) * Mathf.Sqrt(globalFade);
            }
            else if(source == sources[previousSource])
            {
                source.volume = Mathf.Sqrt(1f - fade) * Mathf.Sqrt(globalFade);
            }
            else
            {
                source.volume = 0;
            }
        }
        foreach(AudioSource source in sources)
        {
            if(source.volume == 0)
            {
                source.timeSamples = sources[targetSource].timeSamples;
            }
        }

        fade = Mathf.Min(1, fade + Time.deltaTime / fadeTime);
        // globalFadeSpeed stays 0 until a global fade is requested. A value of ±1 moves the whole
        // mix across its full range in fadeTime seconds.
        globalFade = Mathf.Clamp01(globalFade + Time.deltaTime * globalFadeSpeed/fadeTime);
    }

    public void SetSource(int sourceIndex)
    {
        if(sourceIndex == targetSource)
        {
            return;
        }

        if(sourceIndex == previousSource)
        {
            // Switching back to the source that is fading out mirrors the progress, so 0.3 becomes
            // 0.7 and the volumes carry on without a jump.
            fade = 1 - fade;
        }
        else
        {
            fade = 0;
        }

        previousSource = targetSource;
        targetSource = sourceIndex;
    }

    public override void GlobalFadeIn()
    {
        globalFadeSpeed = 1;
    }

    public override void GlobalFadeOut()
    {
        globalFadeSpeed = -1;
    }
}
