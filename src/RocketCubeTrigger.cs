/*
 * Forwards to the linked RocketCube's Zerberst, which acts at most once.
 */
using UnityEngine;

public class RocketCubeTrigger : MonoBehaviour {
	
	public RocketCube RocketScript;

	public void ZerberstRocketCube () {
		RocketScript.Zerberst ();

	}
}
