/*
 * Forwards an Attack animation event to the parasite's AttackPlayer.
 */
using UnityEngine;

public class ParasiteAnimationEvent : MonoBehaviour {

	public Parasite ParasiteScript;

	public void Attack()
	{
		ParasiteScript.AttackPlayer();
	}
}
