/*
 * When the marble respawns while the current boss still has health, replaces its whole package
 * with a fresh copy under room404 and brings the main music back.
 */
using UnityEngine;

public class CyburRespawner : MonoBehaviour, HasOnRespawn
{
	public MarbleControl marble;

    public Transform room404;

    public GameObject prefab;

	public GameObject currentPackage;
	public Cybur currentCybur;

    void Start ()
    {
		marble.RegisterRespawn(this);
    }

    public void OnRespawn()
    {
        // Unity's == null is true for a destroyed component, so a respawn callback reaching a
        // destroyed respawner stops here.
        if (this == null)
            return;

        if (currentCybur.health > 0)
		{
			Destroy(currentPackage);

			currentPackage = Instantiate(prefab, Vector3.zero, Quaternion.identity, room404);
			currentCybur = currentPackage.GetComponentInChildren<Cybur>();

			CyburMusicStuff.instance.UndoMusicStuff();
		}
    }
}
