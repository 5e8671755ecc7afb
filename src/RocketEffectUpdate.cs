/*
 * Every frame, pins this transform to x 0 and the target's z, keeping its own height.
 */
using UnityEngine;

public class RocketEffectUpdate : MonoBehaviour {
	
	public Transform Me;
	public Transform Target;
	
	void Update () {
		Me.position = new Vector3 (0,Me.position.y,Target.position.z);
	}
}
