using UnityEngine;

public class PivotAround : MonoBehaviour {

	public Transform Pivot;
	public Transform PivotDir;
	// Update is called once per frame
	void Update () {
		// Orbits the pivot around world Z at 50 degrees per second.
		transform.RotateAround(Pivot.position, Vector3.forward, Time.deltaTime * 50);
	}
}
