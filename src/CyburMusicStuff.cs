using UnityEngine;

public class CyburMusicStuff : MusicInterface
{
    float globalFade = 1f;
    public static CyburMusicStuff instance;

    public VerticalMixingLoopPoints mainMusic;

    public AudioSource bossMusic;

    float globalFadeSpeed;

    void Update ()
    {
        // The square root makes the fade sound more even; for example, globalFade 0.25 gives
        // volume 0.5.
        bossMusic.volume = Mathf.Sqrt(globalFade);
        // Dividing by 1 means a speed of 1 takes one second for a full fade either way.
        globalFade = Mathf.Clamp01(globalFade + Time.deltaTime*globalFadeSpeed/1f);
    }

    //mmmmm, static singletons
    void Start ()
    {
        // Set in Start, so any call through instance before the first Start throws.
        instance = this;
    }

    public void DoMusicStuff ()
    {
        mainMusic.GlobalFadeOut();
        // The three-second wait gives the main music time to fade before the boss track starts.
        Invoke("DoMusicStuff2",3f);
    }

    void DoMusicStuff2 ()
    {
        bossMusic.Play();
        // The fade is reset here, so a fade-out still running when the boss music starts is
        // cancelled.
        globalFade = 1f;
        globalFadeSpeed = 0f;
    }

    public void UndoMusicStuff ()
    {
        mainMusic.GlobalFadeIn();
        // Drops a boss track still waiting to start, and fades it out if it plays while the main
        // music comes back.
        CancelInvoke("DoMusicStuff2");
        globalFadeSpeed = -1f;
    }

    public override void GlobalFadeIn()
    {
        globalFadeSpeed = 1f;
    }

    public override void GlobalFadeOut()
    {
        globalFadeSpeed = -1f;
    }
}
