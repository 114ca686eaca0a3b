/*
 * Lets the player pick an exit portal while the marble is hidden, then ejects the marble there.
 * StartPortaling turns on the camera overlay, and Update then polls input each frame to cycle the
 * selection or confirm it. EndPortaling places the marble at the chosen portal and launches it,
 * then schedules FinishEndPortaling to restore the camera. SetMarble and a valid selection must
 * come before these calls.
 */
using System;
using UnityEngine;

public class PortalNetwork : MonoBehaviour
{
	public void SetMarble(GameObject marbleObject)
	{
		this.marble = marbleObject;
	}

	public void SetSelectedPortal(int selected)
	{
		this.selectedPortal = selected;
	}

	public void SetSelectedPortal(PortalTrigger portal)
	{
		this.selectedPortal = Array.IndexOf(this.portals, portal);
	}

	public void StartPortaling()
	{
		this.isPortaling = true;
		this.marble.GetComponent<MarbleControl>().camera.SetPortalOverlay(true);
		this.marble.GetComponent<MarbleControl>().camera.SetPortalName(this.portals[this.selectedPortal].portalName);
	}

	public void NextPortal()
	{
		int startPortal = this.selectedPortal;
		do
		{
			this.selectedPortal++;
			if (this.selectedPortal == this.portals.Length)
			{
				this.selectedPortal = 0;
			}
		}
		while (this.selectedPortal != startPortal && !this.portals[this.selectedPortal].isActiveAndEnabled);
		this.UpdateNewPortal();
	}

	public void PrevPortal()
	{
		int startPortal = this.selectedPortal;
		do
		{
			this.selectedPortal--;
			if (this.selectedPortal == -1)
			{
				this.selectedPortal = this.portals.Length - 1;
			}
		}
		while (this.selectedPortal != startPortal && !this.portals[this.selectedPortal].isActiveAndEnabled);
		this.UpdateNewPortal();
	}

	public void UpdateNewPortal()
	{
		this.marble.GetComponent<MarbleControl>().camera.EnableOverride(this.portals[this.selectedPortal].cameraFocus);
		this.marble.GetComponent<MarbleControl>().camera.JumpCut();
		this.marble.GetComponent<MarbleControl>().camera.SetPortalName(this.portals[this.selectedPortal].portalName);
	}

	public void EndPortaling()
	{
		this.isPortaling = false;
		PortalTrigger portalTrigger = this.portals[this.selectedPortal];
		portalTrigger.SetEjecting(true);
		// TransformPoint(Vector3.back) is one unit behind the portal in its local space, and the
		// marble then moves at 5 units per second along the portal's forward axis.
		this.marble.transform.position = portalTrigger.transform.TransformPoint(Vector3.back);
		this.marble.GetComponent<Rigidbody>().velocity = portalTrigger.transform.forward * 5f;
		this.marble.SetActive(true);
		this.marble.GetComponent<MarbleControl>().camera.SetPortalOverlay(false);
		// The portal keeps ejecting for one second until this delayed call clears it.
		Invoke("FinishEndPortaling", 1f);
	}

	public void FinishEndPortaling()
	{
		this.marble.GetComponent<MarbleControl>().camera.DisableOverride();
		this.portals[this.selectedPortal].SetEjecting(false);
		// Only the first exit shows the level title.
		if (this.firstTime)
		{
			Invoke("DisplayLevelLogo", 0.5f);
			this.firstTime = false;
		}
	}

	private void Update()
	{
		if (this.isPortaling)
		{
			// Confirm is checked first, and each branch returns, so at most one action runs per
			// frame.
			if (InputSystem.GetControlPressed("Cross", false) || InputSystem.GetControlPressed("Triangle", false))
			{
				this.EndPortaling();
				return;
			}
			if (InputSystem.GetControlPressed("Horizontal", false))
			{
				this.NextPortal();
				return;
			}
			if (InputSystem.GetControlPressedNeg("Horizontal", false))
			{
				this.PrevPortal();
			}
		}
	}

	private void DisplayLevelLogo()
	{
		LevelTitle.ShowLevelTitle(this.levelLogo, this.levelTitle);
	}

	public PortalTrigger[] portals;

	public Sprite levelLogo;

	public string levelTitle;

	private bool isPortaling;

	private int selectedPortal;

	private GameObject marble;

	private bool firstTime = true;
}
