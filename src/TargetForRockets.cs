/*
 * Collects rocket targets for the player. An object that enters with one of the listed tags, and
 * whose name contains none of the excluded substrings, fills the first empty slot of
 * PlayerScript.TargetForRocket. Boden objects on layer 8, and Fail or Kugel objects, clear their
 * slot when they leave.
 */
using UnityEngine;

public class TargetForRockets : MonoBehaviour {
	
	public PlayerRun PlayerScript;

	void OnTriggerEnter (Collider other) {
        // Boden objects count only when they are on layer 8.
        if (other.CompareTag("Bomb") || (other.CompareTag("Boden") && other.gameObject.layer == 8) || other.CompareTag("Fail") || other.CompareTag("Kugel") || other.CompareTag ("FlashTrap") || other.CompareTag ("Copter") || other.CompareTag ("RocketCube") || other.CompareTag ("Qualle") || other.CompareTag ("TrapBoxHit"))
        {
			if (!other.name.Contains("RocketCube") && !other.name.Contains ("Trigger") && !other.name.Contains ("broken_cube") && !other.name.Contains ("basic") && !other.name.Contains ("Missing") && !other.name.Contains ("FailTrigger") && !other.name.Contains ("spike") && !other.name.Contains ("flashfield") && !other.name.Contains ("BoundyBox")) {
				for (int a = 0; a < PlayerScript.TargetForRocket.Length; a++) {
					if (PlayerScript.TargetForRocket[a] == null) {
						PlayerScript.TargetForRocket[a] = other.transform;
						// Returning after a store skips CheckRocketSuitTargets, which runs only
						// for excluded names or when every slot is full.
						return;
					}
				}
			}

            PlayerScript.CheckRocketSuitTargets();

        }
	}
	
	void OnTriggerExit (Collider other) {
        // Exits are handled only for these three tags; other stored targets stay in their slots
        // after they leave.
        if ((other.CompareTag("Boden") && other.gameObject.layer == 8) || other.CompareTag("Fail") || other.CompareTag("Kugel"))
        {
            for (int a = 0; a < PlayerScript.TargetForRocket.Length; a++) {
				if (PlayerScript.TargetForRocket[a] == other.transform) {
					PlayerScript.TargetForRocket[a] = null;
				// Clears only the first slot holding this transform.
				return;
				}
			}
        }
	} 
}
