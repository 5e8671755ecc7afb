/*
 * Spawns a hit effect under HitEffectParent, plays MobHit once through CamSource, then destroys
 * this component, leaving its GameObject in place.
 */
using UnityEngine;

public class worker : MonoBehaviour
{
	public Transform HitEffect;
	public Transform HitEffectParent;
	public AudioClip MobHit;
	public AudioSource CamSource;

	public void PlayParticle()
	{
		Transform HitEffectClone = Instantiate (HitEffect, HitEffectParent.position, Quaternion.identity) as Transform;
		HitEffectClone.parent = HitEffectParent;
 
		CamSource.PlayOneShot(MobHit);

		Destroy (this);
	}

}
