/*
 * Eases the marble's color toward targetColor each frame and applies it to the material emission,
 * the light and ControllerFXSystem.
 */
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
		currentColor = targetColor;
	}

	private void Update()
	{
		// Each channel is stepped in squared space and converted back with a square root, moving
		// by at most deltaTime × colorSpeed per frame.
		float currentR = Mathf.Pow(currentColor.r, 2f);
		float currentG = Mathf.Pow(currentColor.g, 2f);
		float currentB = Mathf.Pow(currentColor.b, 2f);
		float targetR = Mathf.Pow(targetColor.r, 2f);
		float targetG = Mathf.Pow(targetColor.g, 2f);
		float targetB = Mathf.Pow(targetColor.b, 2f);
		// Example: red going from 0 toward 1 with colorSpeed 2 and deltaTime 0.1 gives a squared
		// value of 0.2, shown as about 0.447, and reaches 1 after 0.5 seconds.
		float maxStep = Time.deltaTime * colorSpeed;
		float newR = targetR;
		if (targetR > currentR + maxStep)
		{
			newR = currentR + maxStep;
		}
		else if (targetR < currentR - maxStep)
		{
			newR = currentR - maxStep;
		}
		float newG = targetG;
		if (targetG > currentG + maxStep)
		{
			newG = currentG + maxStep;
		}
		else if (targetG < currentG - maxStep)
		{
			newG = currentG - maxStep;
		}
		float newB = targetB;
		if (targetB > currentB + maxStep)
		{
			newB = currentB + maxStep;
		}
		else if (targetB < currentB - maxStep)
		{
			newB = currentB - maxStep;
		}
		currentColor = new Color(Mathf.Pow(newR, 0.5f), Mathf.Pow(newG, 0.5f), Mathf.Pow(newB, 0.5f));
		material.SetColor("_EmissionColor", currentColor);
		light.color = currentColor;
		ControllerFXSystem.SetControllerColor(currentColor);
	}
}
