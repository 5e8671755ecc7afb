/*
 * When an object tagged Boden enters while CanShow is set, passes Vorlage to that object's
 * CubeScript.ShowField.
 */
using UnityEngine;

public class FlashFieldTrigger : MonoBehaviour {

    public Transform Vorlage;

    public bool CanShow;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Boden") && CanShow == true)
        {
            other.GetComponent<CubeScript>().ShowField(Vorlage);
        }
    }


}
