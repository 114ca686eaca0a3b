/*
 * Records four button presses as separate flags; trying lowers the platform and starts the water
 * wheel only when all four are set, in any order, while resetting clears the flags, raises the
 * platform and unpresses every button.
 */
using UnityEngine;

public class FourButtonWheelHandler : MonoBehaviour
{
	public ForestButton[] buttons;
	public RisingPlatform platform;
	public WaterWheel wheel;

	bool pressedOne;
	bool pressedTwo;
	bool pressedThree;
	bool pressedFour;

	public void PressOne ()
    {
        pressedOne = true;
    }

    public void PressTwo()
    {
        pressedTwo = true;
    }

    public void PressThree()
    {
        pressedThree = true;
    }

    public void PressFour()
    {
        pressedFour = true;
    }

    public void TryPressing ()
    {
		// The platform falls on every try, whether or not the presses are complete.
		platform.StartFalling();

		//they might be in the wrong order, but whatever
        if(pressedOne && pressedTwo && pressedThree && pressedFour)
        {
			wheel.DoWaterStuff();
        }
    }

    public void ResetPresses ()
    {
        pressedOne = false;
        pressedTwo = false;
        pressedThree = false;
        pressedFour = false;
		platform.StartRising();

		foreach (ForestButton button in buttons)
			button.Unpress();
    }
}
