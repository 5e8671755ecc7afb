/*
 * When an object tagged Player enters, plays AnimationString at animationspeed and starts the
 * optional particles. If DeleteCollider is set, it also removes Collider1 and detaches the
 * animated object, and with MissingCube it turns MainObject and lets physics move it.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
	public Animation Anim;
	public string AnimationString;
	public BoxCollider Collider1;
	public bool DeleteCollider;
	public Transform MainObject;
    public bool MissingCube;
    public ParticleSystem ParticleEffect;
    public float animationspeed = 1f;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			// Indexing the Animation by name throws if no clip has that name.
			Anim[AnimationString].speed = animationspeed;
			Anim.Play(AnimationString);
            if (ParticleEffect != null)
            {
                ParticleEffect.Play();
            }
            if (DeleteCollider)
			{
				Destroy(Collider1);
				Anim.gameObject.transform.parent = null;
				if(MissingCube)
				{
					MainObject.rotation = Quaternion.Euler(0,-180,0);
					// A Rigidbody is added only when none exists, so there is always exactly one
					// to set drag on.
					if(MainObject.rigidbody == null)
					MainObject.gameObject.AddComponent<Rigidbody>();
					MainObject.rigidbody.drag = 10;
				}
			}
		}
	}
}
