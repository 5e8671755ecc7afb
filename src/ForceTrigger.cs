/*
 * When the player enters, the clip named by Name is blended in over its own length on layer 4 and
 * then cross-faded in.
 */
using System;
using UnityEngine;
[Serializable]
public class ForceTrigger : MonoBehaviour
{
	public Animation Anis;

	public string Name = "ItemForceActive";

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			Anis.Blend(Name, 1f, Anis[Name].length);
			Anis[Name].layer = 4;
			Anis.CrossFade(Name);
		}
	}
}
