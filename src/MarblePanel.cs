/*
 * Animates one shell panel of the marble. JumpAnimation briefly pushes the panel inward along the
 * contact normal and lets it return. OpenGun and CloseGun drive a 0..1 gun fraction at one unit
 * per second that shrinks and tilts the panel and that MarbleGun reads.
 */
using UnityEngine;

public class MarblePanel : MonoBehaviour
{
    public int panelIndex;

    /// <summary>
    /// Starting at 1 means no jump animation runs until JumpAnimation resets it.
    /// </summary>
    private float jumpT = 1f;
    private Vector3 jumpNormal;

    private float gunPercentage = 0;
    private float gunDirection;

    public void JumpAnimation(Vector3 normal) {
        jumpT = 0;
        jumpNormal = normal;
    }

    public void OpenGun() {
        gunDirection = 1;
    }

    public void CloseGun() {
        gunDirection = -1;
    }

    public float GetGunPercentage() {
        return gunPercentage;
    }

    private void Update()
    {
        if (jumpT < 1f) {
            jumpT += Time.deltaTime;

            float offset;
            // Offset rises to 0.3 over 0.04 s, then falls linearly to 0 at 0.5 s. For example,
            // jumpT 0.27 gives 0.3/0.46·0.23 ≈ 0.15.
            if (jumpT < 0.04f) {
                offset = 7.5f * jumpT;
            } else if (jumpT < 0.5f) {
                offset = 0.3f / 0.46f * (0.5f - jumpT);
            } else {
                offset = 0;
            }

            transform.localPosition = -jumpNormal * offset;
        }

        // Gun
        gunPercentage += gunDirection * Time.deltaTime;
        // Clamps at whichever end it was moving toward and then stops; a zero direction freezes
        // the fraction.
        if (gunPercentage >= 1 && gunDirection > 0) {
            gunPercentage = 1;
            gunDirection = 0;
        } else if (gunPercentage <= 0 && gunDirection < 0) {
            gunPercentage = 0;
            gunDirection = 0;
        }
        // Scale shrinks to 0.9 by fraction 0.25 and stays there; the tilt goes from -90° to -45°
        // between fractions 0.25 and 0.5.
        transform.localScale = Vector3.one * Mathf.Max(0.9f, 1 - gunPercentage * 0.4f);

        transform.localRotation = Quaternion.Euler(-90f + 45f * Mathf.Clamp01(gunPercentage * 4f - 1), 0, 0);
    }
}
