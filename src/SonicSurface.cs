/*
 * Surface data: rolling, bounce and jump sounds, plus a force-field flag.
 */
using UnityEngine;

[CreateAssetMenu]
public class SonicMaterial : ScriptableObject
{
    public AudioClip rollingSound;
    public AudioClip bounceSound;
    public AudioClip jumpSound;
}

public class SonicSurface : MonoBehaviour
{
    public SonicMaterial material;

    public bool isForceField;
}
