/*
 * Maps an NGUI button's press and release to PlayerRun calls chosen by ButtonType: Time, Fly and
 * BlackMesa start on press and end on release, while RocketFire acts only on release.
 */
using System;
using UnityEngine;
[Serializable]
public class FlyNgui : MonoBehaviour
{
	public enum ButtonTypes
	{
		Fly,
		BlackMesa,
		RocketFire,
		TimeButton
	}

	public PlayerRun PlayerScript;

	public ButtonTypes ButtonType;

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (ButtonType == ButtonTypes.TimeButton)
			{
				PlayerScript.TimeStart();
			}
			if (ButtonType == ButtonTypes.Fly)
			{
				PlayerScript.FlyStart();
			}
			if (ButtonType == ButtonTypes.BlackMesa)
			{
				PlayerScript.SaugenStart();
			}
		}
		else
		{
			if (ButtonType == ButtonTypes.TimeButton)
			{
				PlayerScript.TimeEnd();
			}
			if (ButtonType == ButtonTypes.Fly)
			{
				PlayerScript.FlyEnd();
			}
			if (ButtonType == ButtonTypes.RocketFire)
			{
				PlayerScript.RocketFire();
			}
			if (ButtonType == ButtonTypes.BlackMesa)
			{
				PlayerScript.SaugenEnde();
			}
		}
	}
}
