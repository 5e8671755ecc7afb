/*
 * Lets a laser or bob obstacle be shot down by an object tagged "PlayerZerberst" or "Fire", with
 * each branch gated by IsLaser or IsRodelBob. A branch shows a hit effect, gives MainObj a
 * rigidbody that can only move vertically, plays DieAni, flashes the player and awards points. It
 * then activates GapTrigger and removes this component so it reacts only once. The laser branch
 * also mutes the audio and stops the laser. The bob branch blocks AnimationEvents from swapping in
 * the real cube and plays DieAni at triple speed.
 */
using System;
using UnityEngine;
[Serializable]
public class ItemGravityZerberst : MonoBehaviour
{
	public bool IsLaser;

	public bool IsRodelBob;

	public bool PlayParticleEffect = true;

	public Animation MyAnis;

	public GameObject MainObj;

	public string DieAni;

	public LaserCube LaserScript;

	public TrapBox RodelBobScript;

	public AnimationEvents AnimationEventsMe;

	public GameObject HitMob;

	public Transform HitMobSpawnPos;

	public GameObject GapTrigger;

	public AudioSource MyAudioSource;

	private void OnTriggerEnter(Collider other)
	{
		if ((other.CompareTag("PlayerZerberst") && IsLaser) || (other.CompareTag("Fire") && IsLaser))
		{
			// A hit whose name contains "Rocket" must carry ZerberstLaser; it is destroyed here
			// and the hit effect is skipped.
			if (other.name.Contains("Rocket"))
			{
				other.GetComponent<ZerberstLaser>().SelfDestruct();
				PlayParticleEffect = false;
			}
			if (PlayParticleEffect)
			{
				GameObject HitMobClone = (GameObject)UnityEngine.Object.Instantiate(HitMob, HitMobSpawnPos.position, Quaternion.identity);
				HitMobClone.transform.parent = base.transform;
			}
			MyAudioSource.mute = true;
			MainObj.AddComponent<Rigidbody>();
			// With only Y position left free, the object drops straight down without turning.
			MainObj.rigidbody.constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
			MyAnis.Play(DieAni);
			LaserScript.StopLaser();
			PlayerRun PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
			PlayerScript.AufFlashen();
			MainObj.transform.parent = null;
			// A "Fire" hit must carry BulletScript, otherwise this line throws.
			if (other.CompareTag("Fire"))
			{
				other.GetComponent<BulletScript>().SelfDestruct();
			}
			// The laser branch pays 50 both for a point-giving ZerberstLaser and for a
			// point-giving BulletScript, so a hit with both gives 100.
			if (other.GetComponent<ZerberstLaser>() != null)
			{
				if (other.GetComponent<ZerberstLaser>().GivePoints)
				{
					PlayerScript.AddPlus50();
				}
				other.GetComponent<ZerberstLaser>().SubmitVerreckt();
			}
			BulletScript Bullet = other.GetComponent<BulletScript>();
			if (Bullet != null && Bullet.GivePoints)
			{
				PlayerScript.AddPlus50();
			}
			GapTrigger.SetActive(value: true);
			// Destroy takes effect at the end of the frame, so if both IsLaser and IsRodelBob are
			// set, both branches run for the same hit.
			UnityEngine.Object.Destroy(this);
		}
		if ((other.CompareTag("PlayerZerberst") && IsRodelBob) || (other.CompareTag("Fire") && IsRodelBob))
		{
			AnimationEventsMe.CanReplaceWithRealCube = false;
			if (other.name.Contains("Rocket"))
			{
				other.GetComponent<ZerberstLaser>().SelfDestruct();
				PlayParticleEffect = false;
			}
			if (PlayParticleEffect)
			{
				GameObject HitMobClone = (GameObject)UnityEngine.Object.Instantiate(HitMob, HitMobSpawnPos.position, Quaternion.identity);
				HitMobClone.transform.parent = base.transform;
			}
			MainObj.transform.parent = null;
			MainObj.AddComponent<Rigidbody>();
			MainObj.rigidbody.constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
			MyAnis[DieAni].speed = 3f;
			MyAnis.Play(DieAni);
			PlayerRun PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
			PlayerScript.AufFlashen();
			if (other.CompareTag("Fire"))
			{
				other.GetComponent<BulletScript>().SelfDestruct();
			}
			ZerberstLaser Laser = other.GetComponent<ZerberstLaser>();
			if (Laser != null)
			{
				if (Laser.GivePoints)
				{
					// The bob pays 25 for a point-giving laser hit but 50 for a point-giving
					// bullet.
					PlayerScript.AddPlus25();
				}
				Laser.SubmitVerreckt();
			}
			BulletScript Bullet = other.GetComponent<BulletScript>();
			if (Bullet != null && Bullet.GivePoints)
			{
				PlayerScript.AddPlus50();
			}
			GapTrigger.SetActive(value: true);
			UnityEngine.Object.Destroy(this);
		}
	}
}
