/*
 * Two seconds after start, spawns one quadcopter here, sets it to orbit the given Cybur's
 * position, parents it beside the Cybur, and launches it along this object's up direction at speed
 * 10.
 */
using UnityEngine;

public class CyburSpawnCube : MonoBehaviour
{
    public Cybur cybur;
    public GameObject prefab;

    void Start()
    {
        Invoke("SpawnQC", 2f);
    }

    void SpawnQC ()
    {
        QuadCopter qc = Instantiate(prefab, transform.position, transform.rotation).GetComponent<QuadCopter>();
        qc.orbit = true;
        qc.orbitPosition = cybur.transform.position;
        qc.orbiter = cybur;

        qc.transform.parent = cybur.transform.parent;

        qc.GetComponent<Rigidbody>().velocity = transform.up * 10f;
    }
}
