/*
 * Projectile logic shared by bullets, rockets and Zerberster objects; inspector flags pick the
 * behaviour. Awake starts a five-second despawn unless isZerberster is set. OnTriggerEnter checks
 * the other collider's tag in a chain of separate ifs, scoring and breaking Qualle, Copter,
 * FlashTrap, Item, Kugel and RocketCube objects, and replacing "Boden" blocks with a BrokenCube
 * prefab. SelfDestruct plays the sound and effect, then removes the projectile.
 */
using UnityEngine;
using System.Collections;

public class BulletScript : MonoBehaviour
{
    public GameObject BrokenCube;
    public Transform Parent;
    public PlayerRun PlayerScript;
    public GameObject GapTrigger;
    public bool MakeGapTrigger;
    public AudioClip HitSound;
    public ParticleSystem OnHitEffect;
    public DestroyAfterTime DestroyScript;
    public bool LetItemInBrokenCube = false;
    public bool VerschonPlayer = false;

    public bool isBullet = false;
    public bool CanKillBoden = false;
    public bool isRocket = false;
    public Rocket RocketScript;
    public bool Zerberst = false;
    public bool ZerberstItems = false;
    public bool ZerberstOnFail = false;
    public bool isZerberster = false;

    public bool DestroyOnHit = false;

    public bool isParasite = false;
    public bool isRuecken = false;
    public bool GivePoints = false;
    CubeScript BlockScript;
    public bool VerschonCopter = false;
    void Awake()
    {
        if (!isZerberster)
        {
            // Started by name so that StopCoroutine("Destroy") inside the coroutine matches it.
            StartCoroutine("Destroy");
        }
  
        
    }

    /// <summary>
    /// Rockets skip this despawn. In this class a rocket is ended by starting RocketScript's Die
    /// coroutine when it hits.
    /// </summary>
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(5);
        StopCoroutine("Destroy");
        if(!isRocket)
        Destroy(gameObject);
    }
    /// <summary>
    /// OnHitEffect is detached before Destroy so its particles keep playing after the projectile is
    /// gone. DestroyVoid is called on DestroyScript when that is set.
    /// </summary>
    public void SelfDestruct()
    {
        if (HitSound != null)
        {
            AudioSource.PlayClipAtPoint(HitSound, transform.position);
        }
        if (OnHitEffect != null)
        {
            OnHitEffect.transform.parent = null;
            OnHitEffect.Play();
        }
            
        if (DestroyScript != null)
        {
            DestroyScript.DestroyVoid();
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// The branches are separate ifs, not else-ifs, so one collider can match several of them.
    /// Later branches still run after SelfDestruct, because Destroy takes effect only at the end of
    /// the frame.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (GivePoints && other.CompareTag("Qualle"))
        {
            // The player is found by object name "Player", not by tag.
            GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
            other.GetComponent<Parasite>().Zerberst();
            SelfDestruct();
        }
        if (!VerschonCopter && other.CompareTag("Copter"))
        {
            // Starts the copter's DestroyAfterHits directly, so one hit kills it no matter how
            // many Lifes it has left.
            other.GetComponent<Copter>().StartCoroutine("DestroyAfterHits");
         
        
            SelfDestruct();
        }
        if (other.CompareTag("FlashTrap"))
        {
            // A FlashTrap scores 50 only if it has spawned and has not died yet, so hitting a trap
            // that already died gives nothing.
            if (GivePoints && other.GetComponent<FlashTrap>().Spawned && !other.GetComponent<FlashTrap>().died)
            {
                GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus50();
            }
            other.GetComponent<FlashTrap>().Zerberst();
            SelfDestruct();
        }
        if (ZerberstItems && other.CompareTag("Item"))
        {
            other.GetComponent<ItemPopUp>().Fail(true);
        }
        if (isBullet && other.CompareTag("PlayerZerberst"))
        {
            ZerberstLaser laserscript = other.GetComponent<ZerberstLaser>();
            if (laserscript != null)
            {
                // Points depend on the laser's own GivePoints flag, not on this projectile's. The
                // rocket's Die coroutine runs either way.
                if (laserscript.GivePoints)
                {
                    GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
                }
            }
            RocketScript.StartCoroutine("Die");
        }
        
        if(isZerberster)
        {
            if (other.CompareTag("Kugel"))
            {

                if (GivePoints)
                {
                    if (PlayerScript != null)
                    {
                        PlayerScript.AddPlus5();
                    }
                    else
                    {
                        GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus5();
                    }

                }
                // Only sets the Zerberst field on the Kugel's script; nothing is destroyed here.
                other.GetComponent<IndianaJonesKugelScript>().Zerberst = true;

            }

            // RocketCube hits are ignored when isRuecken is set.
            if (!isRuecken && other.CompareTag("RocketCube"))
            {
                other.GetComponent<RocketCubeTrigger>().ZerberstRocketCube();
                print(gameObject.name);
                 SelfDestruct();
 
            }
              
            
            
           
            

        }
        if (other.CompareTag("Boden"))
        {
            // BlockScript is a field reassigned on every ground hit. It is null for blocks without
            // a CubeScript, and each later use checks for that.
            BlockScript = other.GetComponent<CubeScript>();
           
            if (BlockScript != null)
            {
                // A spike box hit by a scoring projectile gives 25 points, flashes the player and
                // breaks.
                if (GivePoints && BlockScript.isSpikeBox)
                {
                    PlayerRun PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
                    PlayerScript.AddPlus25();
                    PlayerScript.AufFlashen();
                    BlockScript.Zerberst();
                }
               
            }
           
            // Replaces the block with a BrokenCube at the same world position. The rocket's
            // collider is removed so it triggers nothing further. Layer-8 blocks take the branch
            // below.
            if(CanKillBoden && other.gameObject.layer != 8)
            {
             
                if (isRocket)
                {
                    RocketScript.StartCoroutine("Die");
                    Destroy(collider);
                }
               
                if (BlockScript != null)
                    BlockScript.CheckForGravity();
                GameObject BrokenBoden = Instantiate(BrokenCube) as GameObject;
                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // Child index 8 of the BrokenCube prefab is hidden, so this depends on the
                    // prefab's child order.
                    BrokenBoden.transform.GetChild(8).gameObject.SetActive(false);

                }
                BrokenBoden.transform.position = other.transform.position;
               if (BlockScript != null)
                   BlockScript.DestroyMe();
               Destroy(other.gameObject);
            }
            // other.transform can still be read here even when the block was destroyed above,
            // because Destroy waits until the end of the frame. The trigger shares the block's
            // parent.
            if (other.gameObject.layer != 8 && MakeGapTrigger)
            {
                GameObject Trigger = Instantiate(GapTrigger) as GameObject;
                Trigger.transform.position = other.transform.position;
                Trigger.transform.parent = other.transform.parent;
            }
            // Layer-8 blocks always break, whatever CanKillBoden is.
            if (other.gameObject.layer == 8)
            {
                if (BlockScript != null)
                {
                   
                    BlockScript.CheckForGravity();
                    
                }
                GameObject BrokenBoden = Instantiate(BrokenCube) as GameObject;
               
                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    BrokenBoden.transform.GetChild(8).gameObject.SetActive(false);

                }
                if (BlockScript != null && BlockScript.isTopCube)
                {

                    // For top cubes, child 6 of the broken piece is hidden as well.
                    BrokenBoden.transform.GetChild(6).gameObject.SetActive(false);
                }
                if (isRocket)
                {
                    RocketScript.StartCoroutine("Die");
                    Destroy(collider);
                }
                // For non-Zerberster projectiles the piece goes under Parent. Either way it takes
                // the block's world position.
                if (!isZerberster)
                {
                    BrokenBoden.transform.parent = Parent;
                    BrokenBoden.transform.position = other.transform.position;
                }
                else
                {
                    BrokenBoden.transform.position = other.transform.position;
                }
            


                // A spike box survives this branch only when GivePoints is set. Any other block,
                // or any block when GivePoints is off, is destroyed.
                if (BlockScript != null)
                {
                    BlockScript.DestroyMe();
                    if(!BlockScript.isSpikeBox)
                    Destroy(other.gameObject);
                }
                if (!GivePoints)
                {
                    Destroy(other.gameObject);
                }
                
                if (HitSound != null)
                {
                    AudioSource.PlayClipAtPoint(HitSound, transform.position);
                }

                if (OnHitEffect != null)
                {
                    OnHitEffect.transform.parent = null;
                    OnHitEffect.Play();
                }

                if (DestroyScript != null)
                {
                    DestroyScript.DestroyVoid();
                }
                // After a layer-8 hit the projectile is removed only if DestroyOnHit is set;
                // otherwise it keeps going.
                if (DestroyOnHit)
                {
                    Destroy(gameObject);
                }
            }

        }
        // Kills the player unless VerschonPlayer is set. Plain bullets vanish on this hit, while
        // Zerberster objects and rockets carry on.
        if (!VerschonPlayer && other.CompareTag("Player"))
        {
            other.GetComponent<PlayerRun>().Verreckt();
            if (!isZerberster && !isRocket)
            {     
                Destroy(gameObject);
            }
        }
    }
}
