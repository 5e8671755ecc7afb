/*
 * Acts on objects entering this trigger according to their tag. With Show true, it aligns ground
 * and cube objects to TemplateCube's rotation and shows cubes, flash traps, bombs and items. With
 * Show false, it hides those objects and Kugel objects, and destroys Gap objects.
 */
using UnityEngine;

public class ShowTrigger : MonoBehaviour {
	
	public Transform TemplateCube;
	
	public bool Show = true;
	
	void OnTriggerEnter (Collider other) {
		if (Show) {
			
			if (other.CompareTag ("Boden") || other.CompareTag ("Cube") || other.CompareTag ("Trapbox")) {
				// The rotation is copied for every Boden, Cube or Trapbox object, even those
				// without a CubeScript.
				other.transform.rotation = TemplateCube.rotation;
				
				if (other.GetComponent<CubeScript> () != null) {
					other.GetComponent<CubeScript> ().Show ();
				}
			}
			
			if (other.CompareTag ("FlashTrap")) {
				other.GetComponent<FlashTrap> ().Spawn ();
			}
			
			if (other.CompareTag ("Bomb")) {
				// The coroutine is started by name on the bomb's own component, so it runs and
				// stops with the bomb.
				other.GetComponent<Bomb> ().StartCoroutine ("StartSequence");
			}
			
			if (other.CompareTag ("Item")) {
				other.GetComponent<ItemPopUp> ().Show ();
			}
			
		} else {
			
			// In hide mode, only Boden and Cube objects are hidden this way, not Trapbox ones.
			if (other.GetComponent<CubeScript> () != null && (other.CompareTag ("Boden") || other.CompareTag ("Cube"))) {
				other.GetComponent<CubeScript> ().Hide ();
			}
			
			if (other.CompareTag ("Gap")) {
				Destroy (other.gameObject);
			}
			
			if (other.CompareTag ("FlashTrap")) {
				other.GetComponent<FlashTrap> ().StartCoroutine ("Hide");
			}
			
			if (other.CompareTag ("Kugel")) {
				other.GetComponent<IndianaJonesKugelScript> ().Hide ();
			}
			
			if (other.CompareTag ("Item")) {
				other.GetComponent<ItemPopUp> ().StartCoroutine ("Hide");
			}
			
		}
	}
}
