/*
 * Switches a glow particle system between a small start size of 0.3 and a large one of 3, showing
 * or hiding its GameObject and starting or stopping playback.
 */
using UnityEngine;

public class smokeglow : MonoBehaviour
{
    public ParticleSystem glow;

    public void EnableSmokeEnd()
    {
        glow.gameObject.SetActive(true);
        glow.startSize = 3f;
        glow.Play();
    }
    public void EnableSmokeStart()
    {
        glow.gameObject.SetActive(true);
        glow.startSize = 0.3f;
        glow.Play();
    }
    public void DisableSmoke()
    {
        glow.gameObject.SetActive(false);
    }


	public void PlayEffect()
	{
		glow.Play ();
	}

	public void ResetEffect()
	{
		glow.startSize = 0.3f;
	}

	public void SetEffectHigh()
	{
		glow.startSize = 3f;
	}

	public void StopEffect()
	{
		glow.Stop ();
	}
}
