/*
 * Keeps a running cell total that is shown as four-digit text and pulses on each addition.
 * SpawnCells creates "+N" texts that fly back and call AddCells.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellCounter : MonoBehaviour
{
    public int total;
    float scl = 1;
    public GameObject cellTextPrefab;

    // Update is called once per frame
    void Update()
    {
        // After AddCells sets scl to 1.2, it eases back toward 1 at a rate of 5 per unscaled
        // second.
        scl = Mathf.Lerp(scl, 1, Time.unscaledDeltaTime * 5);
        transform.localScale = Vector3.one * scl;
    }

    public void SpawnCells(int value, Color color, Vector3 position) {
        GameObject t = Instantiate(cellTextPrefab);
        t.transform.SetParent(transform.parent, false);
        // The text is parented with worldPositionStays set to false, so the world position must
        // first be converted into the parent's local space.
        t.transform.localPosition = transform.parent.InverseTransformPoint(position);
        t.GetComponent<Text>().color = color;
        t.GetComponent<Text>().text = "+" + value;
        t.GetComponent<AddCellsToCounter>().value = value;
    }

    public void AddCells(int value) {
        total += value;
        // The "0000" format pads the total, so 42 shows as "0042".
        GetComponent<Text>().text = total.ToString("0000");
        scl = 1.2f;
    }
}
