using UnityEngine;

public class FlashPlayerZerberst : MonoBehaviour {

    public FlashTrap FlashScript;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerZerberst"))
        {
            ZerberstLaser Para = other.GetComponent<ZerberstLaser>();
            if (Para.GivePoints == true)
            {
                GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus50();
            }
            if (other.name.Contains("Rocket"))
            {
                FlashScript.PlayParticleEffect = false;
                Para.SelfDestruct();
            }

            FlashScript.Zerberst();


        }

    }
}
