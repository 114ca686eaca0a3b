using UnityEngine;

/// <summary>
/// Hands the force-field material the marble's position each frame, and the ripple that jumps
/// and impacts start there.
/// </summary>
public class UpdateGlassPos : MonoBehaviour
{
    public Material glassMaterial;
    /// <summary>
    /// Seconds a ripple takes to fade out.
    /// </summary>
    public float rippleTime = 1f;

    float rippleStrength;
    float rippleAge;

    void Update()
    {
        rippleAge += Time.deltaTime;
        glassMaterial.SetVector("_MarblePosition", transform.position);
        glassMaterial.SetFloat("_RippleStrength", rippleStrength * Mathf.Clamp01(1f - rippleAge / rippleTime));
    }

    public void AddRipple(float strength)
    {
        rippleStrength = strength;
        rippleAge = 0f;
        glassMaterial.SetVector("_RipplePosition", transform.position);
        glassMaterial.SetFloat("_RippleStrength", strength);
    }
}
