/*
 * Logs once, on Awake, the summed value of ion cells placed in the scene. It also logs the value
 * givers can still spawn from their prefabs, and the total.
 */
using UnityEngine;

public class CountAllIons : MonoBehaviour
{
    void Awake()
    {
        int total = 0;
        int rawIons = 0;
        foreach (IonCell ioncell in FindObjectsOfType<IonCell>()) {
            total += ioncell.value;
        }
        Debug.Log("Raw Ion Cells: " + total);
        rawIons = total;

        foreach (GivesIon givesIon in FindObjectsOfType<GivesIon>()) {
            total += givesIon.ionPrefab.GetComponent<IonCell>().value;
        }
        // Subtracting the raw count leaves the givers' share: a total of 12 after 5 raw logs 7.
        Debug.Log("Ion Cells from Givers: " + (total - rawIons));
        Debug.Log("Total Ion Cells: " + total);
    }
}
