/*
 * One script serves two trigger roles, chosen by isEinKlapp. With it false, the player entering
 * marks the linked StachelTriggerScript as extended and plays AniName. With it true, the player
 * entering plays AniName2 and destroys this object if the spikes are extended; otherwise it tells
 * EventScript that teardown is finished.
 */
using UnityEngine;

public class StachelEinklapp : MonoBehaviour {
	
	public Animation Ani;
	
	public bool Ausgeklappt;
	
	public StachelEinklapp StachelTriggerScript;
	
	public bool isEinKlapp = true;
	
	public AnimationEvents EventScript;

	public string AniName = "BildUpStachel";
	public string AniName2 = "AbbauStachel";

	void OnTriggerEnter (Collider other) {
        if (other.CompareTag ("Player"))
        {
			if (isEinKlapp) {
				if (Ausgeklappt) {
					Ani.Play (AniName2);
					// This object is destroyed right after the animation is started on Ani.
					Destroy (gameObject);
				} else {
					
					EventScript.AbbauFertig ();
				}
			} else {
				StachelTriggerScript.Ausgeklappt = true;
				Ani.Play (AniName);
			}
		}
	}

}
