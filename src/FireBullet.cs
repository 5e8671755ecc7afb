/*
 * Each frame, moves along its own down axis at Speed units per second. It hits objects tagged
 * Kugel: flashes the player, sets Zerberst, calls Hide and self-destructs.
 */
using UnityEngine;

public class FireBullet : MonoBehaviour {

    public Transform trans;
    public PlayerRun PlayerScript;

    
    public BulletScript MyBulletScript;

    public int Speed = 30;

	void Update () {

        trans.Translate(-Vector3.up * Time.deltaTime * Speed);
	
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Kugel"))
        {
            PlayerScript.AufFlashen();
            other.GetComponent<IndianaJonesKugelScript>().Zerberst = true;
            other.GetComponent<IndianaJonesKugelScript>().Hide();
            MyBulletScript.SelfDestruct();
        }
    }
}
