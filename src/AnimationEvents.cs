/*
 * Holds parameterless public callbacks that each do one thing: play a named clip on MyModel, play
 * a sound, enable, disable or destroy objects, or replace the current object with an instance of a
 * prefab. ReplaceWithTrapBox passes position and rotation on to the new object's CubeScript
 * through SavedPos and SavedRot. ReplaceWithRealCube reads MyCubeScript.SavedPos for its position.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
	public Animation MyModel;
	public CubeScript MyCubeScript;
	public GameObject MainObject;
	public GameObject TrapBox;
	public GameObject RealCube;
	public TrapBox TrapBoxScript;
	public string StachelIdleAnim;
	public AudioClip StachelSound;
	public AudioSource MyAudioSource;
	public GameObject BasicCube;
	public BugE BugeScript;
	public GameObject ToDeleteObject;
	public AudioClip[] EffectSounds;
	public int EffectSoundNumber;
	public Vector3 SavedPos;
	public bool CanReplaceWithRealCube = true;
	
	public void CanSwitch()
	{
		BugeScript.CanAbschüttel = true;
	}
	
	public void EffectSound()
	{
		// The index cycles 0, 1, 2, 3 and then back to 0, because reaching 4 resets it. So
		// EffectSounds needs at least four clips.
		MyAudioSource.PlayOneShot(EffectSounds[EffectSoundNumber]);
		EffectSoundNumber++;
		if(EffectSoundNumber == 4)
			EffectSoundNumber = 0;
	}
	
	public void EndAnim()
	{
		MyModel.Play("Idle");
	}
	
	public void ResetRotation()
	{
		MainObject.transform.rotation = Quaternion.Euler(0, -180, 0);
	}
	
	public void EndAnimItemForce()
	{
		MyModel.Play("Idle1");
	}
	
	public void PlayStachelSound()
	{
		MyAudioSource.PlayOneShot(StachelSound);
	}
	
	public void PlayIdleStachel()
	{
		MyModel.Play(StachelIdleAnim);
	}
	
	public void AbbauFertig()
	{
		// The cube is configured before this object is destroyed, and Unity defers Destroy until
		// the end of the frame.
		BasicCube.animation.playAutomatically = false;
		BasicCube.SetActive(true);
		BasicCube.transform.localEulerAngles = new Vector3(-90,0,0);
		Destroy(this.gameObject);
	}
	
	public void DeleteObject()
	{
		Destroy(ToDeleteObject);
	}
	
	public void EndSpawnAnim()
	{
		MyCubeScript.SetNormal();
	}
	
	public void ActiveForceEnd()
	{
		MyModel.Play("Idle2");
	}
	
	public void Shoot()
	{
		TrapBoxScript.Shoot();
	}
	
	public void DeleteThis()
	{
		Destroy(this.gameObject);
	}
	
	public void ReplaceWithStachel()
	{
		// Here TrapBox is an object already in the scene that is switched on, while
		// ReplaceWithTrapBox uses the same field as a prefab to clone.
		this.gameObject.SetActive(false);
		this.TrapBox.SetActive(true);
	}
	
	public void ReplaceWithTrapBox()
	{
        GameObject newObj = Instantiate(TrapBox, Vector3.zero, Quaternion.identity) as GameObject;
        // The clone is parented under MyCubeScript.MainObject so that the copied local position
        // and rotation mean the same thing there. Unparenting afterwards keeps the resulting world
        // pose.
        newObj.transform.parent = MyCubeScript.MainObject;
		newObj.transform.localPosition = MainObject.transform.localPosition;
		newObj.transform.localRotation = MainObject.transform.localRotation;
        newObj.GetComponent<CubeScript>().MainObject = MyCubeScript.MainObject;
        newObj.GetComponent<CubeScript>().SavedPos = MainObject.transform.localPosition;
        newObj.GetComponent<CubeScript>().SavedRot = MainObject.transform.localEulerAngles;
        newObj.transform.parent = null;
        Destroy(MainObject);
	}
	
	public void ReplaceWithRealCube()
	{
		if(CanReplaceWithRealCube)
		{
			GameObject newObj = Instantiate(RealCube, Vector3.zero, Quaternion.identity) as GameObject;
			newObj.transform.parent = MyCubeScript.MainObject;
			newObj.transform.localPosition = MyCubeScript.SavedPos;
			// The rotation is copied in world space from an active object named "TestCube". If
			// none exists, Find returns null and this line throws.
			newObj.transform.rotation = GameObject.Find("TestCube").transform.rotation;
			newObj.name = "RealCube";
			print("RealCube");
			Destroy(MainObject);
		}
	}
}
