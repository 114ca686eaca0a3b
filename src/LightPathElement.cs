/*
 * A path tile that reports marble contact to its LightPath and swaps its shared materials between
 * lit, unlit and wrong; an unlit tile under the marble shows wrong until the marble leaves.
 */
using UnityEngine;

public class LightPathElement : MonoBehaviour
{
    public LightPath lightPath;

	public Material unlitMaterial;
    public Material litMaterial;
	public Material wrongMaterial;

	bool isLit;
	bool isColliding;

	public void SetLit (bool lit)
	{
		isLit = lit;

		Renderer rend = GetComponent<Renderer>();

		// Only slots holding one of the three state materials are replaced; other slots keep their
		// material.
		Material[] mats = rend.sharedMaterials;

		for (int i = 0;i < mats.Length;i++)
		{
			if(lit)
			{
				if (mats[i] == unlitMaterial || mats[i] == wrongMaterial)
					mats[i] = litMaterial;
			}
			else if(isColliding)
			{
				if (mats[i] == litMaterial || mats[i] == unlitMaterial)
					mats[i] = wrongMaterial;
			}
			else
			{
				if (mats[i] == litMaterial || mats[i] == wrongMaterial)
					mats[i] = unlitMaterial;
			}
		}

		// The sharedMaterials getter returns a copy, so the edited array must be assigned back for
		// the change to show.
		rend.sharedMaterials = mats;
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.GetComponent<MarbleControl>() != null)
        {
			// Set before reporting so the SetLit call coming back from LightPath sees the contact
			// and can mark the tile wrong.
			isColliding = true;
            lightPath.CollidedWith(this);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if(collision.collider.GetComponent<MarbleControl>() != null)
        {
            //So as to remove the wrong coloration
            isColliding = false;
            // Reapplies the current lit state with contact cleared, turning a wrong tile back to
            // unlit.
            SetLit(isLit);
        }
    }
}
