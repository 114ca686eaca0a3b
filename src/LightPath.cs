/*
 * Tracks progress along an ordered list of path elements: touching the next element advances,
 * touching the one two back steps back, touching any other except the last lit one resets, and
 * completion fires once, then locks progress.
 */
using UnityEngine;
using UnityEngine.Events;

public class LightPath : MonoBehaviour
{
	public UnityEventFloat partialCallback;
	public UnityEvent completeCallback;

    public LightPathElement[] pathElements;
    int currentlyCompleted;

	bool fullyCompleted;

	void UpdateCompletion ()
	{
		for (int i = 0;i < pathElements.Length;i++)
			pathElements[i].SetLit(i < currentlyCompleted);

		// Reports progress as a fraction, e.g. 3 of 4 lit gives 0.75.
		partialCallback.Invoke((float)currentlyCompleted / pathElements.Length);

		if(currentlyCompleted == pathElements.Length)
		{
			completeCallback.Invoke();
			fullyCompleted = true;
		}
	}
    
    public void CollidedWith (LightPathElement element)
    {
		if (fullyCompleted)
			return;
		
		int pos = -1;
		for (int i = 0;i < pathElements.Length;i++)
			if(pathElements[i] == element)
			{
				pos = i;
				break;
			}

		// Elements not in this path are ignored.
		if (pos < 0)
			return;

		if (pos == currentlyCompleted)
		{
			currentlyCompleted++;
			UpdateCompletion();
		}
		else if (pos == currentlyCompleted - 2)
		{
			currentlyCompleted--;
			UpdateCompletion();
		}
		else if (pos != currentlyCompleted - 1)
		{
			currentlyCompleted = 0;
			UpdateCompletion();
		}
    }

    public void OffPath ()
    {
		if (fullyCompleted)
			return;

		currentlyCompleted = 0;
		UpdateCompletion();
    }
}
