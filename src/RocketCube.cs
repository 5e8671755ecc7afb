/*
 * Runs one rocket cube. Start tilts Root, and after OpenDelayFloat seconds OpenDelay calls Attack
 * and then starts the thrusters one second later. Attack detaches and retags the cube, plays Idle,
 * arms the burst trigger, and schedules the gap trigger and SelfDestroy, which deletes the cube
 * when Idle ends. Zerberst runs only once: it disables the colliders, flashes the player and drops
 * the cube on a rigidbody. The cube marked IsFirst also plays the rocket sound and tells SkyLimit
 * to move back down.
 */
using UnityEngine;
using System.Collections;

public class RocketCube : MonoBehaviour {
	
	public Animation MyAnimations;
	public Transform MainTransform;
	public RocketCube[] RocketCubes = new RocketCube[13];
	public bool MasterCube;
	
	public GameObject ShowTrigger;
	
	public Transform Root;
	
	public GameObject GapTrigger;
	
	public TweenVolume VolumeTween;

	public Collider MainCollider;
	public Collider[] Colliders;
	
	void Start () {

		Root.localEulerAngles = new Vector3 (-90,0,0);

		StartCoroutine ("OpenDelay");

	}
	
	public void MasterAction () {
	}
	
	public ParticleSystem MobHit;
	public ParticleSystem[] Thrusters;

	public TweenRotation RotateTween;
	
	public void GapTriggerShow () {
		GapTrigger.SetActive (true);
		GapTrigger.transform.parent = null;
		GapTrigger.transform.rotation =Quaternion.Euler (90, -180,0);
	}
	
public GameObject ZerberstTrigger;
	/// <summary>
	/// Guards Zerberst so that any later call does nothing.
	/// </summary>
	bool dead;
	
	public void Zerberst () {

		if (!dead) {

			dead = true;

			GapTriggerShow ();

			// Disables every collider in Colliders, so the falling cube no longer registers
			// contacts through them.
			for (int a = 0; a < Colliders.Length; a++) {
				Colliders[a].enabled = false;
			}
			
			GameObject.Find ("Player").GetComponent<PlayerRun> ().AufFlashen ();
			
			print ("Zerberst");

			// stop the cube animation and let it fall down

			MyAnimations.Stop ("Idle");
			
			MainTransform.gameObject.AddComponent("Rigidbody");
			NewRig = MainTransform.rigidbody;
			// Only movement along Y stays free, so the cube drops straight down under gravity
			// without tipping.
			NewRig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
			MobHit.Play ();
			
		}
		
	}
	
	public bool IsFirst;
	
	public Rigidbody NewRig;
	
	public IEnumerator OpenDelay () {
		
		// OpenDelayFloat is set per cube; for example, 0.5 makes Attack run half a second after
		// Start.
		yield return new WaitForSeconds (OpenDelayFloat);
		
		Attack ();

		
		// The thrusters start one second after the attack begins.
		yield return new WaitForSeconds (1F);
		
		
		for (int a = 0; a < Thrusters.Length; a++) {
			Thrusters[a].Play ();
		}

	}
	
	public float OpenDelayFloat;
	
	public IEnumerator Delay () {
		yield return new WaitForSeconds (0.5F);
		GapTrigger.SetActive (true);
	}
	
	
	public AudioSource Source;

	public AudioClip RocketCubeSound1;
	public AudioClip RocketCubeSound2;

	public IEnumerator RocketCubeSound () {
		// The volume fade is given the Idle clip's length, the same time SelfDestroy waits before
		// it destroys the cube.
		VolumeTween.duration = MyAnimations["Idle"].length;
		VolumeTween.PlayForward ();
				
			Source.PlayOneShot (RocketCubeSound1);
		
		// The second clip starts as soon as the first one has finished.
		yield return new WaitForSeconds (RocketCubeSound1.length);
		
		Source.PlayOneShot (RocketCubeSound2);
		
	}
	
	public void Attack () {

		// With MainCollider off and the tag cleared below, the cube stops counting as a target:
		// Rockets self-destructs near a target tagged Untagged.
		MainCollider.enabled = false;
		
		if (IsFirst) {
			StartCoroutine ("RocketCubeSound");
		}

		MainTransform.tag = "Untagged";
		
		// Delay turns the gap trigger on half a second after the attack starts.
		StartCoroutine ("Delay");
		
		// Root takes the Boden tag, which ShowTrigger and TargetForRockets react to.
		Root.tag = "Boden";

		MainTransform.parent = null;
		Root.localEulerAngles = new Vector3 (-90,0,0);
		MyAnimations.Play ("Idle");
		// The world rotation is set after detaching, so no parent can change it any more.
		MainTransform.rotation = Quaternion.Euler (0,180,0);
		ZerberstTrigger.SetActive (true);
		StartCoroutine ("SelfDestroy");
	}
	
	public IEnumerator SelfDestroy () {
		// Waits one full Idle clip; the cube is destroyed on this timer even if Zerberst has
		// already dropped it.
		yield return new WaitForSeconds (MyAnimations["Idle"].length);
		
		// The null check means scenes without an object tagged SkyLimit skip the tween.
		if (IsFirst && GameObject.FindGameObjectWithTag ("SkyLimit") != null) {
			GameObject.FindGameObjectWithTag ("SkyLimit").GetComponent<SkyLimit>().TweenNachUnten ();
		}

		Destroy (MainTransform.gameObject);
	}
}
