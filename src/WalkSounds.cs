using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class WalkSounds : MonoBehaviour {

	public AudioClip[] NormalSounds, BigSounds, FootstepImpact;
	public AudioSource Speaker;
	public bool isBig;
	public PlayerRun PlayerScript;
	public GameObject StombParticle;
	public Transform StombParticleSpawn;
	public int footnumber, FootstepImpactnumber;

	public bool CanPlayWable;

	public AudioClip PlayButtonSound;
	public TweenScale PlayButton;


	/// <summary>
	/// Cycles through the impact clips in order, wrapping to 0. The array must not be empty.
	/// </summary>
	public void PlayFootStepImpact()
	{
		if(isBig)
		{
			Speaker.PlayOneShot(FootstepImpact[FootstepImpactnumber]);
			FootstepImpactnumber ++;
			if(FootstepImpactnumber == FootstepImpact.Length)
			{
				FootstepImpactnumber = 0;
			}
		}
	}

	public void PlayStombParticle()
	{

	}

	public void PlayButtonLarge()
	{
		if (CanPlayWable) {
			Speaker.PlayOneShot (PlayButtonSound);
			PlayButton.PlayForward ();
		}
	}
	public void PlayStombJumpSound()
	{
		if(!isBig)
		{
			PlayerScript.PlayMiniStompSound();
		}

	}

	public void FireSync()
	{
		PlayerScript.FireSync();
	}

	/// <summary>
	/// footnumber is shared by both clip sets, so it wraps before each step: after a change of size
	/// it may be past the end of the other set.
	/// </summary>
	public void PlayFootStep()
	{
		if(PlayerScript.isGrounded)
		{
			if(isBig)
			{
				if(footnumber >= BigSounds.Length)
				{
					footnumber = 0;
				}
				Speaker.PlayOneShot(BigSounds[footnumber]);
				footnumber ++;
			}
			else
			{
				if(footnumber >= NormalSounds.Length)
				{
					footnumber = 0;
				}
				Speaker.PlayOneShot(NormalSounds[footnumber]);
				footnumber ++;
			}
		}
	}
}
