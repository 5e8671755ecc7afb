/*
 * On start, plays the ParticleSystem on the object tagged "Caution"; it throws if there is no such
 * object or component.
 */
using System;
using UnityEngine;
[Serializable]
public class InstantCaution : MonoBehaviour
{
	private void Start()
	{
		GameObject.FindGameObjectWithTag("Caution").GetComponent<ParticleSystem>().Play();
	}
}
