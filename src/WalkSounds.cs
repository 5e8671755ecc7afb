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
	/// footnumber is shared by both clip sets. After switching size, it can be at or past the
	/// length of the other set, and the index throws.
	/// </summary>
	public void PlayFootStep()
	{
		if(PlayerScript.isGrounded)
		{
			if(isBig)
			{
				Speaker.PlayOneShot(BigSounds[footnumber]);
				footnumber ++;
				if(footnumber == BigSounds.Length)
				{
					footnumber = 0;
				}
			}
			else
			{
				Speaker.PlayOneShot(NormalSounds[footnumber]);
				footnumber ++;
				if(footnumber == NormalSounds.Length)
				{
					footnumber = 0;
				}
			}
		}
	}
}
