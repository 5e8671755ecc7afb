/*
 * Plays the Die animation on both trap parts when the player enters the trigger.
 */
using UnityEngine;

public class TrapBoxHide : MonoBehaviour {
	public Animation TrapBoxAniHide1, TrapBoxAniHide2;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			TrapBoxAniHide1.Play("Die");
			TrapBoxAniHide2.Play("Die");
		}
	}
}
