/*
 * Drives a pressing-cube hazard. StartAttack arms the gap and burst triggers, plays the spawn
 * sound, detaches the cube and turns it to face 180 degrees, then plays Idle. BuildUp, Impact,
 * HideEbugZberst and Switch are separate entry points for later stages, adding sounds, the hit
 * effect and a camera shake, or removing objects.
 */
using UnityEngine;

public class PressCube : MonoBehaviour {
	
	public GameObject Me;
	public GameObject RealCube;
	public Animation MyAni;
	public Animation CubeAni;
	
	public Transform MainTransform;
	
	public ParticleSystem MobHit;

    public GameObject BugeZerberstTrigger;
	
	public AudioSource Source;

    public AudioClip ImpactSound;
    public AudioClip SpawnSound;
    public AudioClip BuildUpSound;

	public PlayerRun PlayerScript;
	
	public GameObject MainCube;
	public GameObject GapTrigger;
	
	public TweenRotation RotateResetTween;
	
	void Start () {
	
	}
	

	public void HideEbugZberst(){
		BugeZerberstTrigger.SetActive (false);
	}
	
	public void StartAttack () {

			GapTrigger.SetActive (true);

		BugeZerberstTrigger.SetActive (true);
		
		Source.PlayOneShot (SpawnSound);
		
		// Detaching keeps the cube's current world pose, but the parent no longer moves or turns
		// it.
		MainTransform.parent = null;
		MainTransform.rotation = Quaternion.Euler (0,180,0);
		MyAni.Play ("Idle");
		CubeAni.playAutomatically = false;
		
	}
	
	public void BuildUp () {
		Source.PlayOneShot (BuildUpSound);
	}
	
	public void Impact () {
		// Needs a scene object named Player with a PlayerRun component, which is looked up on
		// every impact.
		PlayerScript = GameObject.Find ("Player").GetComponent ("PlayerRun") as PlayerRun;
		// MobHit is optional; the shake and the impact sound run either way.
		if (MobHit != null) {
			MobHit.Play ();
		}
		PlayerScript.AufFlashenUndShake (false);
		Source.PlayOneShot (ImpactSound);
	}
	
	public void Switch () {
		Destroy (RealCube);
	}
}
