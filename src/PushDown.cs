/*
 * Pushes a player that enters this trigger downward with a force of 500, but only when it is at
 * height 2.3 or above.
 */
using UnityEngine;

public class PushDown : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
        if (other.CompareTag ("Player"))
        {
			if (other.transform.position.y >= 2.3f) {
				other.rigidbody.AddForce (Vector3.down * 500);
            }
        }
	}
}
