/*
 * At startup, sets the cursor texture with its hotspot at the top-left, then locks and hides the
 * cursor.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour {

	public Texture2D cursor;

    void Start() {
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
