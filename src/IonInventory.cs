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

	/// <summary>
	/// Needs one object tagged CellCounter that has a CellCounter component, or this throws.
	/// </summary>
	public void AddScore(int value, Color textColor, Vector3 position)
	{
		score += value;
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
		// Each key is checked on its own, so several keys pressed in one frame spawn several ions.
		if (Input.GetKeyDown("1") || Input.GetKeyDown("joystick 1 button 2"))
		{
			GameObject obj = UnityEngine.Object.Instantiate(ion1Prefab);
			PositionObject(obj);
		}
		if (Input.GetKeyDown("2") || Input.GetKeyDown("joystick 1 button 3"))
		{
			GameObject obj2 = UnityEngine.Object.Instantiate(ion2Prefab);
			PositionObject(obj2);
		}
		if (Input.GetKeyDown("3") || Input.GetKeyDown("joystick 1 button 1"))
		{
			GameObject obj3 = UnityEngine.Object.Instantiate(ion5Prefab);
			PositionObject(obj3);
		}
		if (Input.GetKeyDown("4") || Input.GetKeyDown("joystick 1 button 6"))
		{
			GameObject obj4 = UnityEngine.Object.Instantiate(ion10Prefab);
			PositionObject(obj4);
		}
		if (Input.GetKeyDown("5") || Input.GetKeyDown("joystick 1 button 9"))
		{
			GameObject obj5 = UnityEngine.Object.Instantiate(ion25Prefab);
			PositionObject(obj5);
		}
	}

	/// <summary>
	/// Requires a CheckCollision on this object. On contact, the ion sits at the hit point with its
	/// up axis along the normal. Otherwise its collider centre lands on this object's position.
	/// </summary>
	private void PositionObject(GameObject obj)
	{
		CheckCollision component = GetComponent<CheckCollision>();
		if (component.isColliding)
		{
			obj.transform.position = component.point;
			obj.transform.rotation = Quaternion.FromToRotation(Vector3.up, component.normal);
			obj.transform.SetParent(placeGroup.transform);
		}
		else
		{
			obj.transform.position = base.transform.position - obj.GetComponent<SphereCollider>().center;
			obj.transform.SetParent(placeGroup.transform);
		}
	}

	/// <summary>
	/// Increments before returning, so calls yield 1, 2, …, 11, 0, 1 …, always within 0–11.
	/// </summary>
	public int GetCellPitch()
	{
		pitch++;
		if (pitch >= 12)
		{
			pitch -= 12;
		}
		return pitch;
	}
}
