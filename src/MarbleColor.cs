using UnityEngine;

public class MarbleColor : MonoBehaviour
{
	public Material material;

	public Color targetColor = new Color(0f, 0.6f, 1f);

	public Color currentColor;

	public float colorSpeed = 2f;

	public Light light;

	private void Start()
	{
		// Starting at the target means there is no fade when the object loads.
		currentColor = targetColor;
	}

	/// <summary>
	/// Each channel steps toward the target by at most colorSpeed × deltaTime in squared space and
	/// is then square-rooted. From r 0 toward 1 with speed 2 and deltaTime 0.1, r becomes √0.2 ≈
	/// 0.45. Alpha is always reset to 1.
	/// </summary>
	private void Update()
	{
		float num = Mathf.Pow(currentColor.r, 2f);
		float num2 = Mathf.Pow(currentColor.g, 2f);
		float num3 = Mathf.Pow(currentColor.b, 2f);
		float num4 = Mathf.Pow(targetColor.r, 2f);
		float num5 = Mathf.Pow(targetColor.g, 2f);
		float num6 = Mathf.Pow(targetColor.b, 2f);
		float num7 = Time.deltaTime * colorSpeed;
		float value = num4;
		if (num4 > num + num7)
		{
			value = num + num7;
		}
		else if (num4 < num - num7)
		{
			value = num - num7;
		}
		float value2 = num5;
		if (num5 > num2 + num7)
		{
			value2 = num2 + num7;
		}
		else if (num5 < num2 - num7)
		{
			value2 = num2 - num7;
		}
		float value3 = num6;
		if (num6 > num3 + num7)
		{
			value3 = num3 + num7;
		}
		else if (num6 < num3 - num7)
		{
			value3 = num3 - num7;
		}
		currentColor = new Color(Mathf.Pow(value, 0.5f), Mathf.Pow(value2, 0.5f), Mathf.Pow(value3, 0.5f));
		material.SetColor("_EmissionColor", currentColor);
		light.color = currentColor;
		ControllerFXSystem.SetControllerColor(currentColor);
	}
}
