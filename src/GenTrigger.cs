/*
 * The first time the player enters while CanSpawn is set, asks the Generator on the main camera
 * for the next section, then removes this component so it fires only once.
 */
using System;
using UnityEngine;
[Serializable]
public class GenTrigger : MonoBehaviour
{
	public Generator GeneratorScript;
	public bool CanSpawn = true;

	private void Awake()
	{
		GeneratorScript = Camera.main.GetComponent<Generator>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && CanSpawn)
		{
			GeneratorScript.SpawnAbschnitte();
			UnityEngine.Object.Destroy(this);
		}
	}
}
