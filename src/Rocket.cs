/*
 * Holds a rocket a random distance ahead of the Player object on z at height 0, and on Die runs a
 * one-time coroutine that stops its effects, spawns an explosion and destroys the rocket after the
 * "Die" animation.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour {
    public float Speed = 1.0f;
    private int zpos; 
    public Transform HitPos;
    public GameObject Explosion;
    public PlayerRun PlayerScript;
    public ParticleSystem Trail;
    public Animation BulletFlyAni;
    public Animation Ani;
    public Transform Player;
    bool died = false;
    
    private void Start() {
        BulletFlyAni["BulletFly"].speed = Speed;
        Player = GameObject.Find("Player").transform;
        PlayerScript = Player.gameObject.GetComponent<PlayerRun>();
        // The integer overload excludes the upper bound, so the offset is 8 to 14.
        zpos = Random.Range(8, 15);
    }
    private void Update() {
        if (Player != null) {
	        transform.position = new Vector3(transform.position.x, 0, Player.position.z + zpos);
        }
    }
    public IEnumerator Die() {
        // The died flag makes every call after the first do nothing.
        if (!died) {
            died = true;
            Trail.Stop();
            BulletFlyAni.Stop();

            if (PlayerScript != null) {
                PlayerScript.AufFlashenUndShake(true);
            }

            Instantiate(Explosion, HitPos.position, Quaternion.identity);

            Ani.Play("Die");
            // Destruction waits for the clip's full length so "Die" can finish playing.
            yield return new WaitForSeconds(Ani["Die"].length);

            Destroy(gameObject);
        }
    }    
}
