/*
 * Starts the linked PressCube's attack each time a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class PressCubeTrigger : MonoBehaviour {
	
	public PressCube PressScript;

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			PressScript.StartAttack ();
		}
	}

}
