/*
 * Hovering enemy that follows Target at a fixed height of 4.2 and loses one life per collision
 * with the player. Update slerps Me toward the target's x and z; once within 1 unit it sets Fixed
 * and raises force, tightening the follow. Each hit shows the smoke for the lives left, and at
 * zero lives DestroyAfterHits scores, fades the audio and destroys the object after the Die clip.
 * dead blocks further collisions and movement.
 */
using UnityEngine;
using System.Collections;

public class Copter : MonoBehaviour
{
    public Transform Target;
    public Transform Me;
    public float DistanceFromPlayer;
    public Animation MyAnimations;
    public GameObject ParticleEffect;
    public Collider MyCollider;
    public AudioSource Source;
    public PlayerRun PlayerScript;
    public ParticleSystem MobHitEffect;
    public TweenVolume VolumeTween;
    public AudioClip DieSound;
    public ParticleSystem[] Smokes;
    public GameObject FailCollider;
    public bool Fixed = false;
    public int Lifes = 4;
    public bool PlayHitParticleEffectOnDie = true;
    public float force = 0.5f;
    void Start()
    {

    }
    /// <summary>
    /// Leaves only Smokes[nummer] playing. With Lifes at 4, the first hit leaves 3 lives and shows
    /// Smokes[2].
    /// </summary>
    public void Switch(int nummer)
    {
        for(int i =0; i<Smokes.Length; i++)
        {
            if(i!=nummer)
            {
                Smokes[i].Stop();
            }
            
           
        }
        print(nummer);
        Smokes[nummer].Play();
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && !dead)
        {
            // A new contact cancels any hit sequence still running before starting a fresh one.
            StopCoroutine("CollisionWithPlayer");
            MyAnimations.Play("Idle");
            StartCoroutine("CollisionWithPlayer");

            // Contact also ends the player's flight.
            if(PlayerScript.isFlying)
            {
                PlayerScript.FlyEnd();
            }
        }
    }
    bool dead = false;
    public IEnumerator CollisionWithPlayer()
    {


        Lifes--;
        
        MobHitEffect.Play();
        PlayerScript.AufFlashen();
        if (Lifes == 0)
        {


            StartCoroutine(DestroyAfterHits());

            yield return null;

        }
        else
        {
            
           
            Switch(Lifes-1);
            MyAnimations.Play("Hit");
            yield return new WaitForSeconds(MyAnimations["Hit"].length);
            MyAnimations.CrossFade("Idle");
        }
        
      
    }
    public IEnumerator DestroyAfterHits()
    {
        // BulletScript can also start this directly, and the dead guard makes a second start do
        // nothing.
        if (!dead)
        {
            dead = true;
            PlayerScript.AddPlus25();
            if (PlayHitParticleEffectOnDie)
            {
                MobHitEffect.Play();
            }
            MyAnimations.Play("Die");
            Smokes[0].Stop();
            FailCollider.SetActive(false);
            MyCollider.enabled = false;
            ParticleEffect.SetActive(false);
            VolumeTween.duration = 1f;
            VolumeTween.ResetToBeginning();
            VolumeTween.PlayReverse();
            AudioSource.PlayClipAtPoint(DieSound, Me.position);
            yield return new WaitForSeconds(MyAnimations["Die"].length);
            // The player is told the copter is gone only after the Die clip has finished.
            PlayerScript.CopterAlive = false;
            Destroy(gameObject);
        }

       
    }
    Vector3 newpos;
    
    void Update()
    {
        if(!dead)
        {
            if (!Fixed)
            {
                // The Slerp factor is deltaTime times force. At 60 fps and force 0.5, each frame
                // covers about 0.8 percent of the remaining distance.
                Me.position = Vector3.Slerp(Me.position, new Vector3(Target.position.x,4.2f,Target.position.z), Time.deltaTime*force);
                DistanceFromPlayer = Vector3.Distance(Me.position, new Vector3(Target.position.x, 4.2f, Target.position.z));
            }
            else
            {
                newpos = new Vector3(Target.position.x, 4.2f, Target.position.z);
                Me.position = Vector3.Slerp(Me.position, newpos, Time.deltaTime * force);
                DistanceFromPlayer = Vector3.Distance(Me.position, newpos);
            }
            
            // Within 1 unit, force grows by 10 per second until it passes 10, and Fixed stays set
            // from then on.
            if(DistanceFromPlayer <=1 && force <=10)
            {
                force += Time.deltaTime * 10;
                Fixed = true;
            }
        }
    }
}
