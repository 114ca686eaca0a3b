/*
 * Shows frames per second from a ring buffer of the last 40 unscaled frame times. Each slot starts
 * at 1/100 s, so the display reads 100 fps before real samples replace them. Each frame overwrites
 * the oldest slot and recomputes the average.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour
{
    int numTimes = 40;
    float[] frameTimes;
    int frameIndex;

    // Start is called before the first frame update
    void Start() {
        frameIndex = 0;
        frameTimes = new float[numTimes];
        for (int i = 0; i < numTimes; i++) {
            frameTimes[i] = 1.0f / 100;
        }
    }

    // Update is called once per frame
    void Update()
    {
        frameTimes[frameIndex] = Time.unscaledDeltaTime;
        frameIndex++;
        if (frameIndex >= numTimes) {
            frameIndex = 0;
        }

        float ts = 0;
        for (int i = 0; i < numTimes; i++) {
            ts += frameTimes[i];
        }

        float avgTime = 0;
        for (int i = 0; i < numTimes; i++) {
            // Each frame is weighted by its share of the total time, so slow frames count more.
            // For frames of 0.01 and 0.03 s, the total is 0.04, and the average is 0.01·0.25 +
            // 0.03·0.75 = 0.025, giving 40 fps where a plain mean would give 50.
            avgTime += frameTimes[i] * (frameTimes[i] / ts);
        }

        int fps = Mathf.RoundToInt(1.0f / avgTime);
        GetComponent<Text>().text = $"{fps} fps";
    }
}
