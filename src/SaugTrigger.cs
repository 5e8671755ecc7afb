/*
 * Items entering this trigger, except those of the Sandwich type, get a Hinzieh component whose
 * Player is set to this trigger's Player.
 */
using UnityEngine;

public class SaugTrigger : MonoBehaviour {
	
	public Transform Player;
	public PlayerRun PlayerScript;
	
	
	void OnTriggerEnter (Collider other) {
		
		if (other.CompareTag ("Item") && other.GetComponent<ItemPopUp>().ItemType != ItemPopUp.ItemTypes.Sandwich) {
			other.gameObject.AddComponent<Hinzieh> ();
			
			other.GetComponent<Hinzieh> ().Player = Player;
		}

	}
}
