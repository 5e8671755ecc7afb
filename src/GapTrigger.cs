/*
 * Calls Gap on the player or on a BugE tagged "Fail" that enters; the player's PlayerRun is looked
 * up by tag, not taken from the collider.
 */
using System;
using UnityEngine;
[Serializable]
public class GapTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerRun>().Gap();
		}
		if (other.CompareTag("Fail") && other.GetComponent<BugE>() != null)
		{
			other.GetComponent<BugE>().Gap();
		}
	}
}
