/*
 * When anything tagged Player enters, calls Verreckt on the PlayerRun of the object named Player.
 */
using UnityEngine;

public class FlashFailTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject.Find("Player").GetComponent<PlayerRun>().Verreckt();
        }
    }
}
