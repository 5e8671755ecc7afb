/*
 * Drives a spawned enemy that plays a spawn animation, then turns toward and flies at the object
 * tagged HeadTarget until it is within one unit. Start hooks up scene references and launches the
 * spawn sequence and a 50 second timer that ends in Die. Attack runs the attack animation and then
 * holds movement briefly through Stop. Zerberst and the timer both end in Die, which hands the
 * body to physics and destroys it after three seconds.
 */
using UnityEngine;
using System.Collections;

public class Parasite : MonoBehaviour 
{



    public Animation MyAnimation;
    public Transform MyTrans;
    public Transform Target;
    public TweenVolume VolumeTween;

    public Transform ModelTrans;
    /// <summary>
    /// Scales how fast the heading turns toward the target each frame.
    /// </summary>
    public float Accurate = .5f;

    public Vector3 RotateAfter;
    public bool Active;
    public Vector3 StartPos;
    public GameObject ParasiteTrigger;
    public bool Stop;
   
    public PlayerRun PlayerScript;
    public float Distance;
    public  bool isAtacking;

    public bool isDead;
    public ParticleSystem MobHit;

    public ParticleSystem Wave;

    bool IstAmZerberst = false;
	// Use this for initialization
	void Start () 
    {

        Target = GameObject.FindGameObjectWithTag("HeadTarget").transform;
        
        MyTrans.parent = GameObject.Find("MainTile").transform;
        PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
        // Started by name so that Zerberst can stop it by the same string.
        StartCoroutine("StartSequence");
        MyTrans.Rotate(new Vector3(0,180,0));


        StartPos = MyTrans.TransformDirection(Vector3.up);
        StartPos.z = 0;


        StartCoroutine("SelfDestruct");

	}

    public IEnumerator StartSequence()
    {

       MyAnimation.Play("Spawn");
       yield return new WaitForSeconds(MyAnimation["Spawn"].length);
       MyAnimation.Play("Idle");
      
       Active = true;
      
        

    }
    public void Attack()
    {
        // Prevents overlapping attack cycles while one is still running.
        if(!isAtacking)
        StartCoroutine("AttackCycle");
    }
    public void AttackPlayer()
    {
        PlayerScript.QuallenAttack();
    }

   
    public IEnumerator AttackCycle()
    {
        isAtacking = true;
        MyAnimation.Play("Attack");
        yield return new WaitForSeconds(MyAnimation["Attack"].length);
        // Freezes all movement in Update for half a second after the attack animation.
        Stop = true;
        yield return new WaitForSeconds(0.5f);
        MyAnimation.Play("Idle");
        Stop = false;
        isAtacking = false;

    }
    public void Zerberst() 
    {
        StopCoroutine("StartSequence");
        StopCoroutine("AttackCycle");
        MobHit.Play();
        PlayerScript.AufFlashen();
        // Tells Die to apply the knockback impulses.
        IstAmZerberst = true;
        StartCoroutine("Die");
    }
    public IEnumerator Die() 
    {
        VolumeTween.delay = 0;
        VolumeTween.PlayReverse();
        Wave.gameObject.SetActive(false);
        PlayerScript.QuallenSpawned = false;
        ParasiteTrigger.SetActive(false);
        MyAnimation.Play("Die");
        // Physics takes over the falling body. Unparenting stops it from following MainTile.
        gameObject.AddComponent<Rigidbody>();
        rigidbody.drag = 8;
        MyTrans.parent = null;
       
        // Launches the body up and toward the main camera, with a small forward push.
        if (IstAmZerberst)
        {
            Vector3 dir = Camera.main.transform.position - MyTrans.position;
            rigidbody.AddForce(Vector3.up * 5, ForceMode.Impulse);
            rigidbody.AddForce(dir.normalized * 50, ForceMode.Impulse);
            rigidbody.AddForce(Vector3.forward * 2, ForceMode.Impulse);


        }


        // Stops all steering and movement in Update.
        isDead = true;
       
        yield return new WaitForSeconds(3);
        
        Destroy(gameObject);
    }
    public IEnumerator SelfDestruct() 
    {
        yield return new WaitForSeconds(50);
        StartCoroutine("Die");
    }
    public IEnumerator Wait()
    {

        yield return new WaitForSeconds(1);


    }


	// Update is called once per frame
	void Update () 
    {
        if (!isDead)
        {
            if (!Stop)
            {


                if (Active)
                {

                    Quaternion rotation = Quaternion.LookRotation(Target.position-MyTrans.position);
                    // At 60 frames per second with Accurate 0.5, each frame turns about 0.8% of
                    // the remaining angle.
                    MyTrans.rotation= Quaternion.Slerp(MyTrans.rotation, rotation, Time.deltaTime * Accurate);
                 
                    Distance = Vector3.Distance(MyTrans.position,Target.position);
                    // Holds position once within one unit while still turning to face the target.
                    if (Distance >= 1)
                    {
                        MyTrans.Translate(Vector3.forward * Time.deltaTime * 5);
                    }
                }
                else
                {
                    // Until the spawn animation finishes, the enemy rises at one unit per second.
                    MyTrans.Translate(Vector3.up * Time.deltaTime * 1);
                }
       

            }
        }


	}
}
