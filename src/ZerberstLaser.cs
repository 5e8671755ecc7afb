/*
 * Applies the effects of a hazard that touches other objects, choosing each reaction by the other
 * object's tag and by the inspector flags on this component. OnCollisionEnter and OnTriggerEnter
 * each run a series of independent checks, so one contact can trigger several reactions. Floor
 * cubes tagged "Boden" on layer 8 are replaced by a BrokenCube instance at their position, their
 * CubeScript gets CheckForGravity and then DestroyMe, and the cube object is destroyed. Rockets
 * end most hits with SelfDestruct, either at once or after a 0.05 second delay. MyCubeScript is
 * shared: the floor branch of OnTriggerEnter overwrites it, and the "PlayerZerberst" branch later
 * calls Zerberst on it.
 */
using UnityEngine;
using System.Collections;

public class ZerberstLaser : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned in place of each destroyed floor cube; its children at index 6 and 8 and its
    /// child named "mob_hit" are switched off in some cases.
    /// </summary>
    public GameObject BrokenCube;
    /// <summary>
    /// Receives AufFlashRocket from SelfDestruct, and AufFlashen, AddPlus5 and Verreckt from the
    /// hit branches.
    /// </summary>
    public PlayerRun PlayerScript;

    /// <summary>
    /// HitMob instances are spawned at HitMobSpawnPos and parented to it when a non-rocket hits a
    /// "PlayerZerberst" object.
    /// </summary>
    public GameObject HitMob;
    public Transform HitMobSpawnPos;
    public bool VerschonItems;
    public bool VerrecktPlayer;

    public bool isRocket;
    public bool VerschonCopter;

    public bool VerschonPlayer;
    public GameObject Explosion, MainObject;
    public AudioClip ExplosionSound;

    public bool isTankSuite, VerschonPressCubes, LetItemInBrokenCube,
        isKugel, VerschonRocketCube, CanZerberst;

    /// <summary>
    /// Set in the inspector or overwritten by the floor branch of OnTriggerEnter; the
    /// "PlayerZerberst" branch calls Zerberst on whatever value it holds at that moment.
    /// </summary>
    public CubeScript MyCubeScript;
    public bool isZerberster, isFlash, isSpike, isRocketCubeTrigger;
    public bool GivePoints;

    /// <summary>
    /// Spawns Explosion at this object's position and rotation, notifies the player, then destroys
    /// MainObject, which need not be this GameObject.
    /// </summary>
    public void SelfDestruct()
    {
        Instantiate(Explosion, transform.position, transform.rotation);
        PlayerScript.AufFlashRocket();
        Destroy(MainObject);
    }

    void OnCollisionEnter(Collision collision)
    {
if(collision.gameObject.CompareTag("Player") && !VerschonPlayer)
{
collision.gameObject.GetComponent<PlayerRun>().Verreckt();
}
if(!VerschonItems)
{
if(collision.gameObject.CompareTag("Item"))
{
collision.gameObject.GetComponent<ItemPopUp>().Fail(true);
}
}
        if (!isKugel)
        {
            if (collision.gameObject.CompareTag("Boden") && collision.gameObject.layer == 8)
            {
                print("LaserHit");
                // The broken cube is created at the prefab's default pose and only moved
                // afterwards; this path copies the position but not the rotation.
                GameObject brokencube1 = Instantiate(BrokenCube) as GameObject;
                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // 8 = ItemSlotOpen
                    brokencube1.transform.GetChild(8).gameObject.SetActive(false);
                }
                brokencube1.transform.position = collision.transform.position;

                // CheckForGravity runs before DestroyMe and before Destroy, while the cube still
                // exists; Unity's Destroy takes effect only after the current update loop.
                collision.gameObject.GetComponent<CubeScript>().CheckForGravity();
                collision.gameObject.GetComponent<CubeScript>().DestroyMe();

                // A rocket is used up by the first floor cube it breaks.
                if (isRocket)
                {
                 SelfDestruct();
                }

                Destroy(collision.gameObject);
            }
        }
        else
        {
            // Balls (isKugel) follow the same steps but leave objects whose name contains
            // "MissingCube" untouched.
            if (collision.gameObject.CompareTag("Boden") && !collision.transform.name.Contains("MissingCube") && collision.gameObject.layer == 8)
            {
                print("LaserHit");
                GameObject brokencube1 = Instantiate(BrokenCube) as GameObject;
                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // 8 = ItemSlotOpen
                    brokencube1.transform.GetChild(8).gameObject.SetActive(false);
                }
                brokencube1.transform.position = collision.transform.position;
                
                collision.gameObject.GetComponent<CubeScript>().CheckForGravity();
                collision.gameObject.GetComponent<CubeScript>().DestroyMe();

                if (isRocket)
                {
                    SelfDestruct();
                }

                Destroy(collision.gameObject);
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order: rocket cubes, balls, copters, "PlayerZerberst", rocket hazards,
    /// the player, items, then floor cubes.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
       
        if(!isTankSuite)
        { 
        // Rocket cubes are left alone by tank suits, by rocket cube triggers themselves and when
        // VerschonRocketCube is set.
        if (!isRocketCubeTrigger && !VerschonRocketCube)
        {
            if (other.CompareTag("RocketCube"))
            {
                other.GetComponent<RocketCubeTrigger>().ZerberstRocketCube();
            }
        }
        }

        //Kugel
       if(other.CompareTag("Kugel") && isZerberster)
       {
           // If PlayerScript is unassigned, the points and the flash go to a scene object found by
           // the name "Player".
           if(GivePoints)
           {
               if(PlayerScript != null)
               {
                   PlayerScript.AddPlus5();
               }
               else
               {
                   GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus5();
               }
           }

           // Only objects that are not flashes call AufFlashen here.
           if(!isFlash)
           {
               //flash weg
               if(PlayerScript != null)
               {
                   PlayerScript.AufFlashen();
               }
               else
               {
                   GameObject.Find("Player").GetComponent<PlayerRun>().AufFlashen();
               }
           }

           // PlayHitEffect and Zerberst are set before Hide so their values are already in place
           // when Hide runs.
           IndianaJonesKugelScript kugel1 = other.GetComponent<IndianaJonesKugelScript>();

           if (isRocket)
           {
               kugel1.PlayHitEffect = false;
           }
           
           kugel1.Zerberst = true;
           kugel1.Hide();

           // Only plain hazards pass the hit on; SubmitVerreckt itself still requires
           // VerrecktPlayer.
           if(!isFlash && !isRocket)
           {
               SubmitVerreckt();
           }

       }


        //Copter
        if (!isTankSuite)
        {
            if(other.CompareTag("Copter"))
            {
                if(!VerschonCopter)
                {

            // For rockets, the copter's particle effect on death is cleared before
            // DestroyAfterHits starts, and the rocket then destroys itself.
            Copter cop1 = other.GetComponent<Copter>();

                        if (isRocket)
                {
                    cop1.PlayHitParticleEffectOnDie = false;
                }
                    
                    // Started by name, so the coroutine must be a method called DestroyAfterHits
                    // on Copter.
                    cop1.StartCoroutine("DestroyAfterHits");
                     
                     if (isRocket)
                {
                SelfDestruct();
                }
                }
            }
        }
        
//Mob Hit !
if(CanZerberst && other.CompareTag("PlayerZerberst"))
{
if(!isRocket)
{
            // Objects whose name contains "Rocket" give neither the mob-hit effect nor the flash.
            if (!other.name.Contains("Rocket"))
            {
                GameObject MobHitClone = Instantiate(HitMob, HitMobSpawnPos.position, Quaternion.identity) as GameObject;
                MobHitClone.transform.parent = HitMobSpawnPos;
            }

if(!other.name.Contains("Rocket"))
{
GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerRun>().AufFlashen();
}

            // Points depend on the other object's ZerberstLaser, not on this component's
            // GivePoints flag.
            if(other.GetComponent<ZerberstLaser>().GivePoints)
            {
                GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
            }
            
            MyCubeScript.Zerberst();
            // Turning this collider into a trigger means later contacts arrive in OnTriggerEnter
            // instead of OnCollisionEnter.
            collider.isTrigger = true;

            if (isSpike)
            {
                gameObject.SetActive(false);
            }

            print("1 ZerberstLaser");
            
}
}
        
// Rockets hitting a fail zone, ball, rocket cube or bomb destroy themselves after a short delay;
// bombs also give AddPlus25.
if(isRocket)
{
if(other.CompareTag("Fail") || other.CompareTag("Kugel") || other.CompareTag("RocketCube") || other.CompareTag("Bomb"))
{

    if (other.CompareTag("Bomb"))
    {
        GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
    }

    // Started as a coroutine, so the rest of this method still runs on the live rocket before it
    // is destroyed.
    StartCoroutine(DelaySelfDestruct());
}
}

if(other.CompareTag("Player") && !VerschonPlayer)
{
other.GetComponent<PlayerRun>().Verreckt();
}

if(!VerschonItems)
{
if(other.gameObject.CompareTag("Item"))
{
other.GetComponent<ItemPopUp>().Fail(true);
}
}
        // Tank suits never break floor cubes; spikes take the second branch, which skips spike
        // cubes.
        if (other.gameObject.CompareTag("Boden") && !isTankSuite && other.gameObject.layer == 8)
        {
            if (!isSpike)
            {
                GameObject brokencube1 = Instantiate(BrokenCube) as GameObject;

                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // 8 = ItemSlotOpen
                    brokencube1.transform.GetChild(8).gameObject.SetActive(false);
                }

                // A rocket that breaks a cube whose name contains "PressCube" gives AddPlus25, and
                // its broken cube hides the "mob_hit" child.
                if (isRocket)
                {
                    if (other.name.Contains("PressCube"))
                    {
                        GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
                    }

                    // hide mob hit !
                    brokencube1.transform.FindChild("mob_hit").gameObject.SetActive(false);
                }

                // Overwrites the shared field, with null when the cube has no CubeScript; the null
                // checks below then skip the cube calls.
                MyCubeScript = other.GetComponent<CubeScript>();
                brokencube1.transform.position = other.transform.position;
                // Unlike OnCollisionEnter, the broken cube here also takes the hit cube's
                // rotation.
                brokencube1.transform.rotation = other.transform.rotation;
                
                if(MyCubeScript != null)
                {
                    if (MyCubeScript.isTopCube)
                    {
                        // 6 = NextLvlArrowCube
                        brokencube1.transform.GetChild(6).gameObject.SetActive(false);
                    }

                    MyCubeScript.CheckForGravity();
                    MyCubeScript.DestroyMe();
                }

                if(MyCubeScript != null && MyCubeScript.ShouldBlitzen)
                {
                    //flash weg !
                    PlayerScript.AufFlashen();
                }
                
                if (VerrecktPlayer && !isTankSuite)
                {
                    PlayerScript.Verreckt();
                }
                if (isRocket)
                {
                    SelfDestruct();
                }

                // The hit cube is destroyed last, after all calls on its CubeScript.
                Destroy(other.gameObject);
            }
            else
            {
                //spike Cube!
                print("Other = "+other.name);

// Spikes pass through other spike cubes, matched by name.
if(!other.name.Contains("CubeStachel") && !other.name.Contains("spike_cube"))
{
                GameObject brokencube1 = Instantiate(BrokenCube) as GameObject;

                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // 8 = ItemSlotOpen
                    brokencube1.transform.GetChild(8).gameObject.SetActive(false);
                }

                if (isRocket)
                {
                    // hide mob hit !
                    brokencube1.transform.FindChild("mob_hit").gameObject.SetActive(false);
                }

                // Here the shared field is replaced only when a CubeScript exists, so otherwise
                // the previous value stays and is used below.
                if (other.GetComponent<CubeScript>() != null)
                {
                    MyCubeScript = other.GetComponent<CubeScript>();
                }

                brokencube1.transform.position = other.transform.position;
                brokencube1.transform.rotation = other.transform.rotation;

                if (MyCubeScript != null)
                {
                    if (MyCubeScript.isTopCube)
                    {
                        // 6 = NextLvlArrowCube
                        brokencube1.transform.GetChild(6).gameObject.SetActive(false);
                    }

                    MyCubeScript.CheckForGravity();
                    MyCubeScript.DestroyMe();
                }

                if (MyCubeScript != null && MyCubeScript.ShouldBlitzen)
                {
                    //flash weg !
                    PlayerScript.AufFlashen();
                }

                if (VerrecktPlayer && !isTankSuite)
                {
                    PlayerScript.Verreckt();
                }
                if (isRocket)
                {
                    SelfDestruct();
                }

                Destroy(other.gameObject);
                }
            }
        }
    }

    public IEnumerator DelaySelfDestruct()
    {
        // WaitForSeconds counts scaled game time, so the 0.05 second delay stretches when
        // Time.timeScale is lowered.
        yield return new WaitForSeconds((0.05f));
        SelfDestruct();
    }

    public void SubmitVerreckt()
    {
// Does nothing unless VerrecktPlayer is set.
if(VerrecktPlayer)
{
    PlayerScript.Verreckt();
}
    }

}
