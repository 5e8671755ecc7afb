/*
 * Drives a dropped bug enemy from its fall through landing, lane walking and death. While MakeRay
 * is set, Update casts a ray down from RayCastPos and starts Aufklapp once ground tagged "Boden"
 * is under half a unit away and savetime has passed 1. Aufklapp cancels the ten-second
 * self-destruct and starts walking along Dir. Switch, GoLeft and GoRight play layered lane clips
 * and call Reset to move the root onto the animated model. The A or D key, or a left or right
 * EasyTouch swipe, calls Abschüttel. BugeZerberst, Hide and Plums end the bug through physics and
 * a death clip, and isDead gates most paths.
 */
using UnityEngine;
using System.Collections;

public class BugE : MonoBehaviour {
    public Animation MyAnimation;
    public bool Started = false;
    public bool PlayHitEffect = true;
    public Rigidbody MyRig;
    /// <summary>
    /// Size of the sideways push in BugeZerberst; the direction of the push is picked at random
    /// there.
    /// </summary>
    int sideforce = 255;
    public int Speed;
    public bool HitedByPlayer = true;
    public bool MakeRay = true;
    public ParticleSystem Stream;
    public ParticleSystem Eye1;
    public ParticleSystem Eye2;
    public Transform Parent;
    public GameObject Shadow;
    public Transform RayCastPos;
    public AudioClip[] FootSounds;
    /// <summary>
    /// Index into FootSounds that WalkSound cycles through 0 to 3, so FootSounds needs at least
    /// four clips.
    /// </summary>
    public int FootSoundNumber = 0;
    public AudioSource MyAudioSource;
    public BoxCollider MyCollider;
    public int Rotate;
    public EBugTrigger MyTrigger;
    public ParticleSystem HitEffect;
    public Transform Reference;
    public GameObject Zerbersttrigger;
    public Transform UnterCUbe;
    public PlayerRun PlayerScript;
    public Transform HitMobSpawnPos;
    public GameObject HitMob;
    /// <summary>
    /// Set at the end of Aufklapp, so any later start of that coroutine skips the whole landing.
    /// </summary>
    bool Aufgeklappt;
    public bool CanWalk;
    public bool Aufgekommen;
    public int SwitchNumber = 0;
    public bool Right = false;
    public bool Left = false;
    public bool CanAbschüttel = false;
    public bool CanSwitch = false;
    public Transform EbugModel;
    public bool IsOben = false;
    public bool HasTop = false;
    /// <summary>
    /// Heading captured at landing. While Started is set, Update translates the bug by Dir times
    /// -Speed each frame.
    /// </summary>
    public Vector3 Dir;

    public bool RotateOverTime = false;
    public bool isDead = false;
    public bool MoveLeft = false;
    public bool NormalizeRight = false;
    public bool NormalizeLeft = false;
    public bool MoveRight = false;
    public Transform ShouldPos;
    float height;
     float tParam = 0;
    public bool TrackReference = false;
    /// <summary>
    /// Starts the ten-second self-destruct, which Aufklapp cancels on landing. When no object has
    /// the "Player" tag, the lookup is skipped and PlayerScript keeps its inspector value.
    /// </summary>
    void Start()
    {
        StartCoroutine("SelfDestructAfterTime");
      
        transform.rotation = Quaternion.Euler(0, -180, 0);

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            PlayerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerRun>();
        }
    }

    /// <summary>
    /// Removes a bug that never lands within ten seconds. It is started by name so that
    /// StopCoroutine with the same name in Aufklapp can cancel it.
    /// </summary>
    public IEnumerator SelfDestructAfterTime()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

    /// <summary>
    /// Falling death: hides the shadow, hands the body back to physics with gravity and no drag,
    /// plays EbugDie and destroys the object five seconds later. Setting isDead makes Update keep
    /// forcing the die clip.
    /// </summary>
    public IEnumerator Plums()
    {
        Shadow.SetActive(false);
        MyRig.isKinematic = false;
        MyRig.useGravity = true;
        MyRig.drag = 0;
        isDead = true;
        MyAnimation.Play("EbugDie");
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
    /// <summary>
    /// One-shot flags for Update. The shadow turns on once the ground is within 1 unit, and the
    /// stream stops once it is within 1.5 units.
    /// </summary>
    bool readyaufklapp = false;
    bool readyaufklapp2 = false;
    public AudioSource Source;
    public AudioClip MobHit;
    /// <summary>
    /// Landing sequence, run once per bug because Aufgeklappt guards it. Dir is read before the
    /// rotation is reset, so the bug keeps walking along the heading it had on touchdown. Rotate 0,
    /// or landing on a layer-8 block, allows switching at once. Rotate 1 or 2 first walks a lane
    /// left or right and allows switching after that clip.
    /// </summary>
    public IEnumerator Aufklapp()
    {
        if (!Aufgeklappt)
        {
        
            // Gravity goes off before the Drop clip, and the body becomes kinematic only after the
            // clip has played.
            StopCoroutine("SelfDestructAfterTime");
            MyRig.useGravity = false;
            Dir = transform.forward.normalized;
            transform.rotation = Quaternion.Euler(0, -180, 0);
            if (Rotate == 0 || IsOben)
            {
                CanSwitch = true;
            }
            Aufgekommen = true;
            MyAnimation.CrossFade("Drop");
            // Waits for the whole Drop clip, so walking, eye effects and any lane move start only
            // after it ends.
            yield return new WaitForSeconds(MyAnimation["Drop"].length);
            MyRig.isKinematic = true;
            Eye1.Play();
            Eye2.Play();
            Started = true;
            CanWalk = true;
            Zerbersttrigger.SetActive(false);
            Aufgeklappt = true;
            if (!IsOben)
            {
                if (Rotate == 1)
                {
                    CanAbschüttel = true;
                    StartCoroutine("GoLeft");
                }
                if (Rotate == 2)
                {
                    CanAbschüttel = true;
                    StartCoroutine("GoRight");
                }
            }
        }
        StopCoroutine("Aufklapp");
    }
    public float savetime = 0;

    /// <summary>
    /// Called by the A and D keys and by swipes. After landing it parents the bug to Parent. It
    /// knocks the bug off through Hide only when CanAbschüttel is set, which this class does for
    /// landings with Rotate 1 or 2.
    /// </summary>
    public void Abschüttel()
    {
        if (!isDead)
        {
            if (Aufgekommen)
            {
                transform.parent = Parent;
            }
            if (Aufgekommen && CanAbschüttel == true)
            {
                Hide();
             
            }
        }
    }
    /// <summary>
    /// Plays the next footstep clip and wraps the index after the fourth, for example 3, then 4,
    /// then back to 0.
    /// </summary>
    public void WalkSound()
    {
        MyAudioSource.PlayOneShot(FootSounds[FootSoundNumber]);
        FootSoundNumber++;
        if (FootSoundNumber == 4)
        {
            FootSoundNumber = 0;
        }

    }
   

    /// <summary>
    /// Started without a name, so the StopCoroutine("Switch") at the end of Switch leaves it
    /// running.
    /// </summary>
    IEnumerator WaitForSwitch()
    {
        yield return new WaitForSeconds(1);
        CanSwitch = true;
    }
    /// <summary>
    /// Lane switch. CanSwitch and the trigger's CanInteract stay off until the clip ends and Reset
    /// runs. WaitForSwitch allows switching again one second later. The clips run on layer 2, which
    /// overrides the walk on layer 1. The HalfDown clips also clear IsOben.
    /// </summary>
    public IEnumerator Switch()
    {
        if(CanSwitch && !isDead)
        {
            // Clearing CanSwitch first makes any further Switch call during the clip fall straight
            // through.
            CanSwitch = false;
            MyTrigger.CanInteract = false;
            // Clearing Started halts Update's forward translate while the clip moves the model.
            Started = false;
            if (!HasTop)
            {
                if (!IsOben)
                {
                    MyAnimation["MoveOver"].layer = 2;
                    MyAnimation.CrossFade("MoveOver");
                    yield return new WaitForSeconds(MyAnimation["MoveOver"].length);
                    // Every branch clears HasTop, so the next switch takes the MoveOver or
                    // HalfDown path unless something sets HasTop again.
                    HasTop = false;
                    Started = true;
                    Reset();


                    StartCoroutine(WaitForSwitch());

                }
                else
                {
                    MyAnimation["HalfDown"].layer = 2;
                    MyAnimation.CrossFade("HalfDown");
                    yield return new WaitForSeconds(MyAnimation["HalfDown"].length);
                    HasTop = false;
                    Started = true;
                    IsOben = false;
                    Reset();
                    StartCoroutine(WaitForSwitch());
                }
            }
            else
            {
                if (!IsOben)
                {
                    MyAnimation["MoveOver2"].layer = 2;
                    MyAnimation.CrossFade("MoveOver2");
                    yield return new WaitForSeconds(MyAnimation["MoveOver2"].length);
                    HasTop = false;
                    Started = true;
                    Reset();

                    StartCoroutine(WaitForSwitch());
                }
                else
                {
                    MyAnimation["HalfDown2"].layer = 2;
                    MyAnimation.CrossFade("HalfDown2");
                    yield return new WaitForSeconds(MyAnimation["HalfDown2"].length);
                    HasTop = false;
                    Started = true;
                    IsOben = false;
                    Reset();

                    StartCoroutine(WaitForSwitch());
                }
            }
           
            StopCoroutine("Switch");
          
        }
        

    }
    /// <summary>
    /// Death by smashing; a second call does nothing because of isDead. It stops every coroutine,
    /// including a running Aufklapp or Switch, removes the trigger component and credits AddPlus5
    /// when HitedByPlayer is set. It then detaches the bug and hands it to physics as a trigger
    /// collider. The bug is tipped 45 degrees to a random side, pushed sideways with sideforce in
    /// the matching direction, and given upward and forward impulses of 25 each before destruction
    /// is scheduled.
    /// </summary>
    public void BugeZerberst()
    {
        if (!isDead)
        {
            StopAllCoroutines();
            isDead = true;
            Destroy(MyTrigger);
            Stream.gameObject.SetActive(false);
            if (HitedByPlayer)
            {
                PlayerScript.AddPlus5();
            }
            if (PlayHitEffect)
            {
                GameObject HitMobGameobject = Instantiate(HitMob, HitMobSpawnPos.position, Quaternion.identity) as GameObject;
                // The HitMob instance is parented to the bug, so it follows the tumbling body and
                // is destroyed along with it.
                HitMobGameobject.transform.parent = transform;
            }
            PlayerScript.AufFlashen();
            MyAnimation.Stop("EbugWalk");
            MyAnimation["RotateOfDeath"].layer = 6;
            MyAnimation["EbugDie"].layer = 0;
            MyAnimation.Play("EbugDie");
          
            CanSwitch = false;
            Started = false;
            Shadow.SetActive(false);
            MyRig.freezeRotation = false;
            MyRig.constraints = RigidbodyConstraints.None;
            transform.parent = null;
            CanWalk = false;
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            rigidbody.drag = 1f;
            rigidbody.angularDrag = 1;
            rigidbody.mass = 2;
            MyCollider.isTrigger = true;
            RotateOverTime = true;
            // Random.Range(-1f, 1f) below zero gives about even odds. That case uses a positive
            // yaw and a push along +x; otherwise the yaw is negative and the push is along -x.
            if (Random.Range(-1f, 1f) < 0f)
            {
                transform.Rotate(Vector3.up * 45);
                MyRig.AddForce(Vector3.right * sideforce, ForceMode.Force);
            }
            else
            {
                transform.Rotate(Vector3.up * -45);
                MyRig.AddForce(Vector3.right * (-sideforce), ForceMode.Force);
            }

            MyRig.AddForce(Vector3.up * 25, ForceMode.Impulse);
            MyRig.AddForce(Vector3.forward * 25, ForceMode.Impulse);
            // Stops every clip, restarts EbugDie on layer 0 and crossfades RotateOfDeath, which
            // sits on the higher layer 6 and so overrides it.
            MyAnimation.Stop();
            MyAnimation["EbugDie"].layer = 0;
            MyAnimation.Play("EbugDie");
            MyAnimation.CrossFade("RotateOfDeath");
            StartCoroutine(DeleteAfterTime(3));
            gameObject.layer = 0;

        }
    }
    /// <summary>
    /// Knock-off death used by Abschüttel. It does the same physics handover as BugeZerberst but
    /// gives no points, no hit effect and no random spin. The bug is pushed with force 300 along
    /// its own up and 200 along its forward, then destroyed after the die clip.
    /// </summary>
    public void Hide()
    {
        if (!isDead )
        {
            isDead = true;
            StopAllCoroutines();
            Shadow.SetActive(false);
            CanSwitch = false;
            Started = false;
            MyRig.freezeRotation = false;
            MyRig.constraints = RigidbodyConstraints.None;
            transform.parent = null;
            CanWalk = false;
            MyAnimation["EbugDie"].layer = 0;
            MyAnimation.Play("EbugDie");
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            rigidbody.drag = 0;
            rigidbody.mass = 1;
            MyCollider.isTrigger = true;
            MyRig.AddForce(transform.up * 300);
            MyRig.AddForce(transform.forward * 200);
            StartCoroutine(DeleteAfterTime(3));
            Destroy(MyTrigger);
        }
    }

    /// <summary>
    /// Returns the body to physics with no drag. Gravity is left as it is, and after Aufklapp that
    /// means off.
    /// </summary>
    public void Gap()
    {
        MyRig.isKinematic = false;
        MyRig.drag = 0;
    }
    /// <summary>
    /// The wait lasts the length of the EbugDie clip and is followed by destruction.
    /// </summary>
    IEnumerator DeleteAfterTime(int time)
    {
        yield return new WaitForSeconds(MyAnimation["EbugDie"].length);
       
        Destroy(gameObject);
    }

  
    /// <summary>
    /// Lane clips move the child EbugModel, not the root. Reset copies the model's world pose to
    /// the root and zeroes the model's local pose, so the bug stays where the clip left it while
    /// the root takes over the offset. Update's translate then continues from the new lane, and
    /// re-enabling CanInteract ends the move.
    /// </summary>
    public void Reset()
    {
      
        transform.position = EbugModel.position;
        transform.rotation = EbugModel.rotation;
        EbugModel.localPosition = Vector3.zero;
        EbugModel.localEulerAngles = Vector3.zero;
        MyAnimation["Reset"].layer = 1;
        MyAnimation.Play("Reset");
        MyTrigger.CanInteract = true;
        
    }
    /// <summary>
    /// First lane move after a landing with Rotate 2. MoveRight plays on layer 2 over the walk on
    /// layer 1, then switching is allowed and Reset rebases the root.
    /// </summary>
    IEnumerator GoRight()
    {
        CanAbschüttel = true;
        Aufgekommen = true;
        Right = true;
        MyAnimation["EbugWalk"].layer = 1;
        MyAnimation["MoveRight"].layer = 2;
        MyAnimation.Play("MoveRight");
        yield return new WaitForSeconds(MyAnimation["MoveRight"].length);
        CanSwitch = true;
        Reset();
    }
    /// <summary>
    /// Mirror of GoRight, used after a landing with Rotate 1.
    /// </summary>
    IEnumerator GoLeft()
    {
        Left = true;
        Aufgekommen = true;
        CanAbschüttel = true;
        MyAnimation["EbugWalk"].layer = 1;
        MyAnimation["MoveLeft"].layer = 2;
        MyAnimation.Play("MoveLeft");
        yield return new WaitForSeconds(MyAnimation["MoveLeft"].length);
        CanSwitch = true;
        Aufgekommen = true;
       Reset();

       

    }
    public float Distance;
    // Update is called once per frame
    void Update()
    {

    
        // Replays EbugDie every frame once the bug is dead.
        if (isDead == true)
        {
            MyAnimation.Stop("EbugWalk");
            MyAnimation.Play("EbugDie");
        }
        if (RotateOverTime)
        {
            // Small extra downward push, scaled by frame time, while the bug tumbles after
            // BugeZerberst.
            MyRig.AddForce(Vector3.down * Time.deltaTime *10);
        }
        if (!isDead)
        {
            if(Input.GetKeyDown(KeyCode.A))
            {
                Abschüttel();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                Abschüttel();
            }
            if (MakeRay)
            {
          
                // savetime grows by 0.1 each frame that the previous frame's Distance was under
                // 0.5, and it resets to zero when the ray hits anything not tagged "Boden".
                // Distance starts at zero, so counting begins on the first frame, and roughly ten
                // near-ground frames let the landing fire.
                if (Distance < 0.5f)
                {
                    savetime += 0.1f;
                }
                RaycastHit hit;

                Ray ray = new Ray(RayCastPos.position, -RayCastPos.up);
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.transform.CompareTag("Boden"))
                    {
                   
                        Debug.DrawLine(ray.origin, hit.point);

                        if ((!readyaufklapp) && Vector3.Distance(ray.origin, hit.point) <= 1  )
                        {

                            Shadow.SetActive(true);
        
                            readyaufklapp = true;
                        }
                        if ((!readyaufklapp2) && Vector3.Distance(ray.origin, hit.point) <= 1.5f)
                        {
                            
                            Stream.Stop(true);
                       
                            readyaufklapp2 = true;
                        }
                       
                        Distance = Vector3.Distance(ray.origin, hit.point);
                        if (Distance < 0.5f && savetime>1f)
                        {
                            // A landing on a layer-8 block sets IsOben, so Aufklapp allows
                            // switching at once and skips the GoLeft and GoRight move. The block
                            // is kept in UnterCUbe.
                            if (hit.transform.gameObject.layer == 8)
                            {
                          
                                UnterCUbe = hit.transform;
                                IsOben = true;
                                StartCoroutine("Aufklapp");
                           
                                // Clearing MakeRay ends the descent checks, so Aufklapp is started
                                // only once.
                                MakeRay = false;
                            }
                            else
                            {
                              
                                UnterCUbe = hit.transform;

                                StartCoroutine("Aufklapp");
                  
                                MakeRay = false;

                            }
                        }
                    }
                    else
                    {
                        savetime = 0;
                    }

                }
            }
            else
            {
                // After landing, a ray of up to 500 units keeps the bug settled. Whenever "Boden"
                // ground is 0.26 units or more below, the bug is nudged toward it at 2 units per
                // second.
                RaycastHit hit;
                Ray ray = new Ray(RayCastPos.position, -RayCastPos.up);
                if (Physics.Raycast(ray, out hit, 500))
                {
                    if ((Vector3.Distance(ray.origin, hit.point) >= 0.26f) && hit.transform.CompareTag("Boden") == true)
                    {
                        Debug.DrawLine(ray.origin, hit.point,Color.cyan);
                        transform.Translate(transform.TransformDirection(transform.position-hit.point).normalized * Time.deltaTime * -2f);
                    }
                }
            }

        }
            // As long as CanWalk is set, EbugWalk is replayed every frame.
            if(CanWalk == true)
        {
            
            MyAnimation.Play("EbugWalk");
        }
        if (Started)
        {
          
            // Moves Speed units per second against Dir, in the bug's local space.
            transform.Translate(Dir* Time.deltaTime *-Speed);
        }
    }



    /// <summary>
    /// A left or right swipe has the same effect as the A and D keys.
    /// </summary>
    void On_SwipeEnd(Gesture gesture)
    {
        if (gesture.swipe == EasyTouch.SwipeType.Right || gesture.swipe == EasyTouch.SwipeType.Left)
        {
            Abschüttel();
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable and OnDestroy means a disabled or destroyed
    /// bug stops receiving swipes.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }
    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
     
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

}
