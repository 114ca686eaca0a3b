/*
 * Holds the collected score and, in place mode, spawns ion prefabs on keyboard or joystick
 * presses, placing them at the CheckCollision contact or at this object's position under one
 * parent group; it also hands IonCell a pitch step that cycles through 0 to 11.
 */
using UnityEngine;

public class IonInventory : MonoBehaviour
{
	private int score;

	private int pitch;

	public bool placeMode;

	private GameObject placeGroup;

	public GameObject ion1Prefab;

	public GameObject ion2Prefab;

	public GameObject ion5Prefab;

	public GameObject ion10Prefab;

	public GameObject ion25Prefab;

	public void AddScore(int value, Color textColor, Vector3 position)
	{
		score += value;
		// Looks up the CellCounter-tagged object on every call.
		GameObject.FindGameObjectWithTag("CellCounter").GetComponent<CellCounter>().SpawnCells(value, textColor, position);
	}

	private void Start()
	{
		placeGroup = new GameObject("Ions Placed");
	}

	private void Update()
	{
		if (!placeMode)
		{
			return;
		}
		// Keys are checked separately, so several prefabs can spawn in one frame.
		if (Input.GetKeyDown("1") || Input.GetKeyDown("joystick 1 button 2"))
		{
			PositionObject(Instantiate(ion1Prefab));
		}
		if (Input.GetKeyDown("2") || Input.GetKeyDown("joystick 1 button 3"))
		{
			PositionObject(Instantiate(ion2Prefab));
		}
		if (Input.GetKeyDown("3") || Input.GetKeyDown("joystick 1 button 1"))
		{
			PositionObject(Instantiate(ion5Prefab));
		}
		if (Input.GetKeyDown("4") || Input.GetKeyDown("joystick 1 button 6"))
		{
			PositionObject(Instantiate(ion10Prefab));
		}
		if (Input.GetKeyDown("5") || Input.GetKeyDown("joystick 1 button 9"))
		{
			PositionObject(Instantiate(ion25Prefab));
		}
	}

	private void PositionObject(GameObject obj)
	{
		CheckCollision collision = GetComponent<CheckCollision>();
		if (collision.isColliding)
		{
			obj.transform.position = collision.point;
			obj.transform.rotation = Quaternion.FromToRotation(Vector3.up, collision.normal);
			obj.transform.SetParent(placeGroup.transform);
		}
		else
		{
			// Subtracting the collider center puts the sphere's center, not the pivot, at this
			// object's position.
			obj.transform.position = transform.position - obj.GetComponent<SphereCollider>().center;
			obj.transform.SetParent(placeGroup.transform);
		}
	}

	public int GetCellPitch()
	{
		// Increments before wrapping, so the first call returns 1 and the sequence is 1 to 11,
		// then 0.
		pitch++;
		if (pitch >= 12)
		{
			pitch -= 12;
		}
		return pitch;
	}
}
