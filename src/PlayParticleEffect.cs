/*
 * PlayParticle plays the particle system with a one-shot clip. TötlicheFracht starts the Die
 * coroutine on the assigned Rocket.
 */
using UnityEngine;

public class PlayParticleEffect : MonoBehaviour {

	public ParticleSystem ParticleMe;
	public AudioClip PiepPiep;
	public AudioSource AudioSource1;
	public Rocket RocketScript;

	public void PlayParticle()
	{
		ParticleMe.Play();
		AudioSource1.PlayOneShot(PiepPiep);
	}

	public void TötlicheFracht()
	{
		RocketScript.StartCoroutine("Die");
	}
}
