/*
 * Scales this object's local z to the gun panel's open fraction.
 */
using UnityEngine;

public class MarbleGun : MonoBehaviour
{
    public MarblePanel gunPanel;

    private void Update()
    {
        transform.localScale = new Vector3(1, 1, gunPanel.GetGunPercentage());
    }
}
