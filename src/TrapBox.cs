/*
 * Pops a trap open and fires projectiles. StartTrap plays both PopUp animations, the
 * Caution-tagged particles and a sound, and Shoot launches one projectile.
 */
using UnityEngine;

public class TrapBox : MonoBehaviour {

	public Animation TrapBoxAni1, TrapBoxAni2;

	public AudioSource MySource;
	public AudioClip ShootSound, PopUpSound;
	public CubeScript MyCubeScript;

	//FireShoot!
	public Transform SpawnPoint;
	public GameObject Projectile;

	public void StartTrap()
	{
		TrapBoxAni1.Play ("PopUp");
		TrapBoxAni2.Play ("PopUp");
		GameObject.FindGameObjectWithTag ("Caution").GetComponent<ParticleSystem> ().Play ();
		MySource.PlayOneShot (PopUpSound);
	}

	public void Shoot()
	{
		GameObject newBullet = Instantiate (Projectile, SpawnPoint.position, SpawnPoint.rotation) as GameObject;
		// The bullet receives the tile transform that Tile assigned as MainObject, and it moves at
		// 5 units per second along SpawnPoint's forward.
		newBullet.GetComponent<BulletScript> ().Parent = MyCubeScript.MainObject;
		newBullet.rigidbody.velocity = SpawnPoint.forward * 5;
		MySource.PlayOneShot (ShootSound);
	}


}
