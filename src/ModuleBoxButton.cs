/*
 * Activates the linked box when a collider tagged Player hits this object.
 */
using UnityEngine;

public class ModuleBoxButton : MonoBehaviour
{
    public ModuleBox box;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag != "Player")
            return;

        box.ActivateBox();
    }
}
