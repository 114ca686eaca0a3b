/*
 * Relays both music calls to the static CyburMusicStuff instance, which must already be set.
 */
using UnityEngine;

public class CyburMusicStuff2 : MonoBehaviour
{
	public void DoMusicStuff ()
    {
        CyburMusicStuff.instance.DoMusicStuff();
    }

    public void UndoMusicStuff()
    {
        CyburMusicStuff.instance.UndoMusicStuff();
    }
}
