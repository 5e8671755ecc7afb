/*
 * While the player is inside this trigger, the Cross object is shown and its Show animation plays.
 * When the player leaves, the animation stops and the Cross is hidden again.
 */
using UnityEngine;

public class RedCrossTrigger : MonoBehaviour {
	
	public Animation CrossAnimation;
	public GameObject Cross;
	
	
	void OnTriggerEnter (Collider other) {
        if (other.CompareTag ("Player"))
        {
			Cross.SetActive (true);
			CrossAnimation.Play ("Show");
        }
	}
	
	void OnTriggerExit (Collider other) {
        if (other.CompareTag ("Player"))
        {
			CrossAnimation.Stop ("Show");
			Cross.SetActive (false);
		}
	}

}
