/*
 * While the player is flying, touching a Copter flashes the player and starts that copter's
 * DestroyAfterHits coroutine.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour {

	public PlayerRun PlayerScript;

	
	
	void OnTriggerEnter(Collider other)
	{
		if(PlayerScript.isFlying)
		{
			if(other.CompareTag("Copter"))
			{
				PlayerScript.AufFlashen();
				other.GetComponent<Copter>().StartCoroutine("DestroyAfterHits");
			}
		}
	}
}
