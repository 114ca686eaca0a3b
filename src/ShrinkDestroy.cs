using UnityEngine;

public class ShrinkDestroy : MonoBehaviour
{
    float scaleTime;
    float timeLeft;
    bool shrinking;
    Vector3 startScale;

    /// <summary>
    /// From this call the object shrinks from its current scale to nothing over the given seconds
    /// of game time, then is destroyed.
    /// </summary>
    public void SetScaleTimer(float seconds)
    {
        scaleTime = seconds;
        timeLeft = seconds;
        startScale = transform.localScale;
        shrinking = true;
    }

    void Update()
    {
        if (!shrinking) {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0) {
            shrinking = false;
            Destroy(gameObject);
            return;
        }
        transform.localScale = startScale * (timeLeft / scaleTime);
    }
}
