/*
 * Moves a floating text object from where it spawned to the tagged cell counter, shrinking it on
 * the way, then adds its value to the counter and destroys itself.
 */
using UnityEngine;

public class AddCellsToCounter : MonoBehaviour
{
    public int value = 1;
    CellCounter counter;

    float t;
    Vector3 startPosition;

    // Start is called before the first frame update
    void Start()
    {
        counter = GameObject.FindGameObjectWithTag("CellCounter").GetComponent<CellCounter>();
        startPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // t rises by 2 per unscaled second, so the trip takes about half a second even while the
        // game is paused; f = (t + t²)/2 eases in: at t = 0.5, f = 0.375, and at t = 1, f = 1.
        t += 2 * Time.unscaledDeltaTime;
        float f = (t + t * t) / 2;

        transform.localPosition = startPosition * (1 - f) + counter.transform.localPosition * (f);
        float s = 1 - 0.5f * t * t;
        transform.localScale = Vector3.one * s;

        // Once t passes 1 the object has reached the counter and shrunk to about half its scale.
        if (t > 1) {
            counter.AddCells(value);
            Destroy(this.gameObject);
        }
    }
}
