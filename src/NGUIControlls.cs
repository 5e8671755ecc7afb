/*
 * Turns NGUI presses into actions chosen by ButtonType, most of them forwarded to EndScreenServer.
 * BuyButton passes its ButtonNumber to Buy.
 */
using UnityEngine;
using System.Collections;

public class NGUIControlls : MonoBehaviour
{

	public enum ButtonTypes
	{
		Replay,
		ShowShop,
		ShowRating,
		ShowRank,
		BuyButton,
		Play,
		Back,
		Refund,
		TutorialEscape
	}
	
	public ButtonTypes ButtonType;

	public EndScreenServer EndScreenScript;
	
	public int ButtonNumber;

	public PlayerRun PlayerScript;
	public TweenAlpha BlackBlackOut_Tween;

	/// <summary>
	/// Plays the fade tween, then loads MainGame after one second.
	/// </summary>
	public IEnumerator BlackOut ()
	{
		BlackBlackOut_Tween.PlayForward();
		yield return new WaitForSeconds(1);
		Application.LoadLevel("MainGame");
	}

	void OnPress(bool _pressed)
	{
			// Actions run on release. The press half only prepares Replay by saving player stats
			// and muting audio.
			if(!_pressed)
		{
			if(ButtonType == ButtonTypes.TutorialEscape)
			{
				StartCoroutine(BlackOut());
			}
			if(ButtonType == ButtonTypes.BuyButton)
			{
				EndScreenScript.Buy(ButtonNumber);
			}
			if(ButtonType == ButtonTypes.Replay)
			{
				AudioListener.volume = 0;
				EndScreenScript.Replay();
				
			}	
			if(ButtonType == ButtonTypes.ShowRank)
			{
				EndScreenScript.ShowRank();
			}
			if(ButtonType == ButtonTypes.ShowShop)
			{
				EndScreenScript.ShowShop();
			}
			if(ButtonType == ButtonTypes.ShowRating)
			{
				EndScreenScript.ShowRatings();
			}
			if(ButtonType == ButtonTypes.Play)
			{
				EndScreenScript.StartGame();
				// Removing this component keeps a second Play release from starting the game
				// again.
				Destroy(this);
			}
			if(ButtonType == ButtonTypes.Back)
			{
				EndScreenScript.Back();
			}
			if(ButtonType == ButtonTypes.Refund)
			{
				EndScreenScript.Refund();
			}
		}
		else
		{
			if(ButtonType == ButtonTypes.Replay)
			{
				if(PlayerScript != null)
				{
					PlayerScript.SaveStats();
				}
				// AudioListener.volume is global, so this silences all sound until something
				// raises it.
				AudioListener.volume = 0;
			}	
		}

	}
}
