/*
 * Passes the first qualifying contact to the bomb. Player contact calls Explode, while a Fire
 * bullet, which is also self-destructed, or a PlayerZerberst contact calls Zerberst.
 */
using UnityEngine;

public class BombTrigger : MonoBehaviour
{
	public Bomb BombScript;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("PlayerZerberst") || other.CompareTag("Player") || other.CompareTag("Fire"))
		{
			if(!BombScript.dead)
			{
				if(other.CompareTag("Player"))
				{
					BombScript.Explode();
				}
				if (other.CompareTag("Fire"))
				{
					other.GetComponent<BulletScript>().SelfDestruct();
					BombScript.Zerberst();
				}
				if (other.CompareTag("PlayerZerberst"))
				{
					BombScript.Zerberst();
				}

				// Only this component is removed, so the trigger fires once. If the bomb is
				// already dead, the component stays.
				Destroy(this);
			}
		}
	}
}
