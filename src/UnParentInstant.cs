/*
 * Detaches Me on Start, can turn it toward the z axis, and reparents it under the MainTile-tagged
 * object, keeping its world pose.
 */
using UnityEngine;

public class UnParentInstant : MonoBehaviour {

	public Transform Me;
	public bool DontParentToMainTile;
	public bool RotateToZero;
	public bool MakeRotation = true;
	void Start()
	{
		Me.parent = null;
		if (MakeRotation) {
			Vector3 targetDir;
			// Points from Me to the z axis at its own depth, so at (1,0,3.5) the direction is
			// (-1,0,0).
			targetDir = new Vector3(0f,0f,Me.position.z) - Me.position;
			Quaternion lookRot = Quaternion.LookRotation(targetDir);
			Me.rotation = lookRot;
			Me.Rotate(Vector3.right * -90);
		}
		if(RotateToZero)
		{
			Me.transform.rotation = Quaternion.identity;
		}
		if (!DontParentToMainTile) {
			Me.parent = GameObject.FindGameObjectWithTag ("MainTile").transform;
		}
	}
}
