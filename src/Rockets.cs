/*
 * Steers a homing rocket. For 0.3 s after Start it flies along -StartLookAt.up in world space. Aim
 * then ramps the turning rate Accurate from 0 to 7 over 0.2 s. From then on, Update turns the
 * heading toward the target's last known position and moves forward at 10 units per second. Within
 * 1 unit of that point, it self-destructs if the target is gone or tagged Untagged.
 */
using UnityEngine;
using System.Collections;

public class Rockets : MonoBehaviour {

	public bool StartPhaseEnd;
	public Transform Target;
	
	public Rigidbody MyRig;
	
	public Transform MyTrans;
	
	public Transform StartLookAt;
	
	public float Speed;
	
	public ZerberstLaser ZerberstScript;
	public Transform Player;
	
	public float Accurate;
	
	Quaternion MyRotate;
	public Vector3 LastPosition;

	public float Distance;
	
	void Start () {
		
		StartCoroutine (StartPhaseQuit ());
		
		// Sets only the initial facing; the start phase moves in world space.
		MyTrans.LookAt (StartLookAt);
	}

	public IEnumerator StartPhaseQuit () {
		yield return new WaitForSeconds (0.3f);
		StartCoroutine (Aim (0,7,0.2f));
		StartPhaseEnd = true;
	}
	
	IEnumerator Aim (float start, float end, float length) {
		float i = 0.0f;
		// i climbs from 0 to 1 over length seconds; with length 0.2 at 60 fps it adds about 0.083
		// per frame, so it finishes in about 12 frames.
		while (i <= 1.0f) {
			Accurate = Mathf.Lerp (start,end,i);
			yield return new WaitForEndOfFrame ();
			i += Time.deltaTime * (1.0f / length);
		} 
		
		// The loop can stop with the last lerp just short of end, so the exact value is set here.
		Accurate = end;
	}
	
	public float zpos;

	void Update () {
		if (StartPhaseEnd == true) {

			// If the target is destroyed, the last stored position remains, and the rocket still
			// flies there.
			if (Target != null) {
				LastPosition = Target.position;
			}

			Quaternion TargetRotation = Quaternion.LookRotation (LastPosition - MyTrans.position);
			// Time.deltaTime * Accurate is the share of the remaining turn taken each frame; at 7
			// and 60 fps that is about 0.12.
			MyTrans.rotation = Quaternion.Slerp (MyTrans.rotation, TargetRotation, Time.deltaTime * Accurate);		
					
			MyTrans.Translate (Vector3.forward * Time.deltaTime * 10);
			
			Distance = Vector3.Distance (LastPosition, MyTrans.position);
			
			// A live target that is not tagged Untagged causes no self-destruct, so the rocket
			// keeps homing on it.
			if (Distance < 1) {
				
				if (this.Target == null) {
					ZerberstScript.SelfDestruct ();							
				} else {
					if (this.Target.tag == "Untagged") {
						ZerberstScript.SelfDestruct ();							
					}
				}
				
			}
			
		} else {
			MyTrans.Translate (-StartLookAt.up * Time.deltaTime * 10, Space.World);
		}
	}
}
