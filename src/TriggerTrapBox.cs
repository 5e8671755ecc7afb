/*
 * Starts the linked trap when the player enters, then deactivates this trigger so it fires once.
 */
using UnityEngine;

public class TriggerTrapBox : MonoBehaviour {

	public TrapBox TrapBoxScript;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			TrapBoxScript.StartTrap();
			gameObject.SetActive(false);
		}
	}
}
