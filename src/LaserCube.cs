/*
 * A laser trap cube that swings its Root on the A and D keys or on EasyTouch swipes, and switches
 * its laser objects on and off. Start detaches MainObj and retags it Trapbox on layer 0. Normal
 * reparents it, restores the Boden tag and layer 8, then deactivates this object, and OnDisable
 * drops the swipe subscription.
 */
using UnityEngine;
using System.Collections;

public class LaserCube : MonoBehaviour {

	public float RotationX;
	public Animation MyAnimation;
	private float anispeed = 1.5f;
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			SwipeRight();
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			SwipeLeft();
		}
	}

	public GameObject MainObj;
	public GameObject NormalCube;
	public Transform MyParent;
	public CubeScript MyCubeScript;

	public Animation Ani1;
	public Animation Ani2;

	public GameObject BrokenCube;


	public AudioSource MyAudio;

	public Transform Root;



	private float pendelspeed = 0.3f;


	private bool fadeout;
	/// <summary>
	/// Lerps the y angle while i rises by deltaTime/length each frame: at 60 fps with length 0.3
	/// that is about 0.056 per frame, roughly 18 frames. The final assignment snaps to end, since
	/// the loop exits with i just short of reaching end exactly.
	/// </summary>
	IEnumerator FadeRotation(float start, float end,float length)
	{
		CanRotate = false;
		float i = 0;
		while(i <= 1)
		{
			Root.localEulerAngles = new Vector3(0, Mathf.Lerp(start,end, i),0);
			yield return new WaitForEndOfFrame();
			i += Time.deltaTime * (1/length);
		}
		Root.localEulerAngles = new Vector3(0, end,0);
		CanRotate = true;
		RotationEuler = 0;
	}

	
	IEnumerator FadeVolumeOut(float start, float end,float length)
	{
		float i = 0;
		while(i <= 1)
		{
			MyAudio.volume = Mathf.Lerp(start,end, i);
			yield return new WaitForEndOfFrame();
			i += Time.deltaTime * (1/length);
		}
		MyAudio.volume = end;
	}

	public bool CanRotate = true;
	public float RotationEuler;
	public float ShouldRotationEuler;
	public IEnumerator RotateSwipe()
	{
		// Swings to RotationEuler, then back by last. A right swipe from 0 goes to 90 and returns
		// to 0. A left swipe reaches -90, which reads back as 270, then returns to 270 + 90 = 360.
		StartCoroutine(FadeRotation(Root.localEulerAngles.y, RotationEuler, pendelspeed));

		yield return new WaitForSeconds(pendelspeed);
		
		StartCoroutine(FadeRotation(Root.localEulerAngles.y, Root.localEulerAngles.y - last, pendelspeed));
	}
	private float last;
	
	public void SwipeRight()
	{
		// Cancels any swing in progress, and also any running volume fade.
		StopAllCoroutines();
		last = 0;
		RotationEuler = 0;
		RotationEuler += 90;
		
		last = RotationEuler;
		
		StartCoroutine("RotateSwipe");
	}


	public void SwipeLeft()
	{
		StopAllCoroutines();
		last = 0;
		RotationEuler = 0;
		RotationEuler -= 90;

		last = RotationEuler;
		

		


		StartCoroutine("RotateSwipe");
	}


	private void On_SwipeEnd(Gesture gesture)
	{	
		if(gesture.swipe == EasyTouch.SwipeType.Right)
		{			
			SwipeRight();
		}


		if(gesture.swipe == EasyTouch.SwipeType.Left)
		{			
			SwipeLeft();
		}
	}


	void Start()
	{         
		GameObject.FindGameObjectWithTag("Caution").GetComponent<ParticleSystem>().Play();
		Camera.main.audio.PlayOneShot(Alert);
		MyParent = MyCubeScript.MainObject;
		MainObj.transform.parent = null;
		MainObj.transform.rotation = Quaternion.Euler(0, -180, 0);
		MainObj.tag = "Trapbox";
		MainObj.layer = 0;
		// All three clips run at 1.5 times normal speed.
		MyAnimation["Enabled"].speed = anispeed;
		Ani1["Laser"].speed = anispeed;
		Ani2["Laser"].speed = anispeed;
	}


	public AudioClip Alert;

	public void StartLaser()
	{
		MyAudio.enabled = true;
		Ani1.gameObject.SetActive(true);
		Ani2.gameObject.SetActive(true);
		Ani1["Laser"].speed = anispeed;
		Ani2["Laser"].speed = anispeed;
	}
	
	public void StopLaser()
	{
		// Fades the volume from 1 to 0 over 0.2 seconds while both laser objects switch off at
		// once.
		StartCoroutine(FadeVolumeOut(1,0,0.2f));
		Ani1.gameObject.SetActive(false);
		Ani2.gameObject.SetActive(false);
	}
	
	
	public void Normal()
	{
		MainObj.transform.parent = MyParent;
		NormalCube.animation.playAutomatically = false;
		NormalCube.SetActive(true);
		MainObj.tag = "Boden";
		MainObj.layer = 8;
		gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
}
