/*
 * Handles a bomb's two endings, and the dead flag shuts out whichever comes second. Explode opens
 * a 0.2 s window in which OnTriggerStay kills the player, fails items and breaks floor tiles, and
 * reset then marks the bomb dead. Zerberst scores, hides the shadow and throws the bomb with
 * physics. StartSequence shows the model, waits out the Spawn clip, and then starts the particles
 * and Idle.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour
{
    public ParticleSystem Explosion, HitEffect;
    public GameObject BrokenCube, GapTrigger, Shadow, Model;
    public Animation MyAnimation;
	public PlayerRun PlayerScript;
	public Rigidbody MyRig;
	public Transform Root;
    public ParticleSystem[] MyParticles;
    private bool started;
    public bool dead;  //damage ignorieren
    private bool DoDamage;  //wird nur kurz fuer die explosion gebraucht
	
	void Start()
	{
		PlayerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerRun>();
		// Each bomb gets its own random Idle speed between 0.45 and 2.
		MyAnimation["Idle"].speed = Random.Range(0.45f,2.0f);
	}
	
	public IEnumerator StartSequence()
	{
        // The started flag turns every call after the first into a no-op.
        if (!started)
        {
            started = true;
            Model.SetActive(true);
            MyAnimation.Play("Spawn");
            Shadow.SetActive(true);
            yield return new WaitForSeconds(MyAnimation["Spawn"].length);
            // MyParticles needs at least two entries.
            MyParticles[0].Play();
            MyParticles[1].Play();
            MyAnimation.Play("Idle");
        }
    }

    /// <summary>
    /// It is applied once with ForceMode.Force, so it pushes for a single physics step, unlike the
    /// two impulses below.
    /// </summary>
    private int sideforce = 255;
    public void Zerberst()
    {
        if (!dead)
        {
            dead = true;
            PlayerScript.AddPlus25();
            HitEffect.Play();
            Shadow.SetActive(false);
            // Unparenting lets the rigidbody move freely instead of following its parent.
            transform.parent = null;
            PlayerScript.AufFlashen();
            MyRig.isKinematic = false;
            MyRig.useGravity = true;
			// Putting Rotate on layer 2 stops Play from halting Idle, which runs on a lower layer.
			MyAnimation["Rotate"].layer = 2;
            MyAnimation.Play("Rotate");
			
            MyRig.drag = 1;
            MyRig.angularDrag = 1;
            MyRig.mass = 2;

            // Each side is chosen about half the time. The bomb turns 45 degrees and is pushed
            // along x the same way.
            if(Random.Range(-1.0f,1.0f) < 0)
            {
                transform.Rotate(Vector3.up*45.0f);
				MyRig.AddForce(Vector3.right*sideforce,ForceMode.Force);
			}
            else
            {
                transform.Rotate(Vector3.up * -45.0f);
				MyRig.AddForce(Vector3.right * -sideforce, ForceMode.Force);
			}
            
            MyRig.AddForce(Vector3.up*25.0f,ForceMode.Impulse);
            MyRig.AddForce(Vector3.forward * 25.0f, ForceMode.Impulse);
        }
    }
	
	void OnTriggerStay(Collider other)
	{
        // Damage is dealt only in the 0.2 s window opened by Explode.
        if (DoDamage && !dead)
        {
            if (other.CompareTag("Player"))
            {
                PlayerScript.Verreckt();
            }
            if (other.CompareTag("Item"))
                other.GetComponent<ItemPopUp>().Fail(false);
            if (other.CompareTag("Boden"))
            {
                // Tiles on layer 8 still break but get no GapTrigger.
                if (other.gameObject.layer != 8)
                {
                    GameObject newObj = Instantiate(this.GapTrigger) as GameObject;
                    newObj.transform.position = other.transform.position;
                    newObj.transform.parent = other.transform.parent;
                }

                // A BrokenCube takes the tile's place before the tile is destroyed.
                GameObject newObj1 = Instantiate(BrokenCube) as GameObject;
                newObj1.transform.position = other.transform.position;
                Destroy(other.gameObject);
            }
        }
	}

    private IEnumerator reset()
    {
        yield return new WaitForSeconds(0.2f);
        DoDamage = false;
        // Marking the bomb dead after the window blocks any later Zerberst or further damage.
        dead = true;
    }

    public void Explode()
    {
        // There is no dead check here, so callers such as BombTrigger must do it.
        DoDamage = true;
        Shadow.SetActive(false);
        Explosion.Play();
        PlayerScript.AufFlashenUndShake(true);
        MyParticles[0].Stop();
        MyParticles[1].Stop();
        Model.SetActive(false);
        StartCoroutine(reset());
    }
}
