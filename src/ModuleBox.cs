/*
 * The box glows at half its colour until it is first activated. Then it glows at full colour,
 * plays its opening animation and its sound, and later calls do nothing.
 */
using UnityEngine;

public class ModuleBox : MonoBehaviour
{
    public Material material1;
    public Material material2;
    public Color color;

    private bool activated = false;

    void Start()
    {
        material1.SetColor("_EmissionColor", color / 2);
        material2.SetColor("_EmissionColor", color / 2);
    }

    public void ActivateBox()
    {
        if(activated)
        {
            return;
        }

        activated = true;
        material1.SetColor("_EmissionColor", color);
        material2.SetColor("_EmissionColor", color);
        GetComponent<Animator>().Play("OpenBox");
        GetComponent<AudioSource>().Play();
    }
}
