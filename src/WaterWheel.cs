using UnityEngine;

/// <summary>
/// Once the water is let in, the wheel turns about its local x axis at speed degrees a second.
/// </summary>
public class WaterWheel : MonoBehaviour
{
    public GameObject water;
    public float speed = 30f;

    bool turning;

    public void DoWaterStuff()
    {
        water.SetActive(true);
        turning = true;
    }

    void Update()
    {
        if (turning) {
            transform.Rotate(speed * Time.deltaTime, 0f, 0f);
        }
    }
}
