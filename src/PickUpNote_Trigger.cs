/*
 * Calls PlayPickUpNote on each Item-tagged collider that enters.
 */
using UnityEngine;

public class PickUpNote_Trigger : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Item"))
		{
			other.GetComponent<ItemPopUp>().PlayPickUpNote();
		}
	}
}
