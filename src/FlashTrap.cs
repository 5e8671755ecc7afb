/*
 * A hazard that reacts to the player touching it and, once shot, awards points and is thrown off
 * as a physics body before destroying itself. Spawn plays the appear animation and sets Spawned,
 * StartIdle then starts the looping sound, particles and both field triggers, and Zerberst needs
 * Spawned before it hands off to the Hide coroutine. The died flag is shared by all of these and,
 * once Hide sets it, turns every later call into a no-op.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class FlashTrap : MonoBehaviour
{
	public Animation MyAnimation;

	public ParticleSystem FlashFieldParticleEffect;

	public bool PlayParticleEffect = true;

	public ParticleSystem FlashTrapParticle;

	public Animation ItemShadow;

	public GameObject ItemObject;

	public Animation Trigger1;

	public Animation Trigger2;

	public FlashFieldTrigger FlashFieldTriggerScript1;

	public FlashFieldTrigger FlashFieldTriggerScript2;

	public GameObject Flashes;

	public AudioClip ActiveSound;

	public AudioClip DieSound;

	public AudioSource LoopSource;

	public ParticleSystem MobHit;

	public ZerberstLaser ZerberstLaser1;

	public ZerberstLaser ZerberstLaser2;

	public PlayerRun PlayerScript;

	public Rotator RotateScript;

	public Rigidbody MyRig;

	public Collider MyCollider;

	/// <summary>
	/// Size of the sideways push in Zerberst; its sign is picked at random there.
	/// </summary>
	private int sideforce = 255;

	public bool Spawned;

	public bool died;
	private void Start()
	{
		// Needs a scene object named "Player" that carries PlayerRun, otherwise the next line
		// throws.
		PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
		PlayerScript.PlayCaution();
	}

	public void Spawn()
	{
		if (!died)
		{
			LoopSource.PlayOneShot(ActiveSound);
			MyAnimation.Play("Spawn");
			ItemShadow.Play("Spawn");
			Spawned = true;
		}
	}

	public void StartIdle()
	{
		if (!died)
		{
			LoopSource.Play();
			MyAnimation.Play("Idle");
			FlashFieldParticleEffect.Play();
			FlashTrapParticle.Play();
			FlashFieldTriggerScript1.CanShow = true;
			FlashFieldTriggerScript2.CanShow = true;
			Trigger1.Play("FlashFieldTrigger1");
			Trigger2.Play("FlashFieldTrigger2");
		}
	}

	/// <summary>
	/// Does nothing until Spawn has run, or once the trap has died, so a trap hit before it appears
	/// or while it falls gives no points.
	/// </summary>
	public void Zerberst()
	{
		if (Spawned && !died)
		{
			PlayerScript.AufFlashen();
			PlayerScript.AddPlus5();
			if (PlayParticleEffect)
			{
				MobHit.Play();
			}
			// StartCoroutine runs Hide up to its first yield at once, so died is already true and
			// the sound and visuals are off before the physics changes below.
			StartCoroutine("Hide");
			MyRig.freezeRotation = false;
			// Clearing every constraint and detaching from the parent lets the body fall freely in
			// world space instead of moving with its parent.
			MyRig.constraints = RigidbodyConstraints.None;
			base.transform.parent = null;
			MyRig.isKinematic = false;
			MyRig.useGravity = true;
			MyRig.drag = 1f;
			MyRig.angularDrag = 1f;
			MyRig.mass = 2f;
			// Range(-1f, 1f) < 0 is an even coin flip for the side the trap is thrown to, and the
			// ±80 degree yaw matches the side of the push.
			if (UnityEngine.Random.Range(-1f, 1f) < 0f)
			{
				base.transform.Rotate(Vector3.up * 80f);
				MyRig.AddForce(Vector3.right * sideforce, ForceMode.Force);
			}
			else
			{
				base.transform.Rotate(Vector3.up * -80f);
				MyRig.AddForce(Vector3.right * -sideforce, ForceMode.Force);
			}
			// The side push uses ForceMode.Force, so it acts over a single physics step and is
			// much weaker than these two 25-unit impulses.
			MyRig.AddForce(Vector3.up * 25f, ForceMode.Impulse);
			MyRig.AddForce(Vector3.forward * 25f, ForceMode.Impulse);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			other.GetComponent<PlayerRun>().Verreckt();
		}
	}

	public IEnumerator Hide()
	{
		// The died guard makes a second start of this coroutine do nothing.
		if (!died)
		{
			died = true;
			LoopSource.Stop();
			LoopSource.PlayOneShot(DieSound);
			UnityEngine.Object.Destroy(ZerberstLaser1);
			UnityEngine.Object.Destroy(ZerberstLaser2);
			Flashes.SetActive(false);
			FlashTrapParticle.Stop();
			ItemObject.SetActive(false);
			MyAnimation.Play("Die");
			// The object is destroyed only after the full length of the Die clip.
			yield return new WaitForSeconds(MyAnimation["Die"].length);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
