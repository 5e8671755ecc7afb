/*
 * Handles objects tagged PlayerZerberst entering this trigger and always ends by calling Zerberst
 * on FlashScript.
 */
using UnityEngine;

public class FlashPlayerZerberst : MonoBehaviour {

    public FlashTrap FlashScript;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerZerberst"))
        {
            ZerberstLaser Laser = other.GetComponent<ZerberstLaser>();
            // AddPlus50 is called only when the laser's GivePoints is set.
            if (Laser.GivePoints == true)
            {
                GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus50();
            }
            // Objects named with Rocket also turn off FlashScript's particle effect and
            // self-destruct.
            if (other.name.Contains("Rocket"))
            {
                FlashScript.PlayParticleEffect = false;
                Laser.SelfDestruct();
            }

            FlashScript.Zerberst();


        }

    }
}
