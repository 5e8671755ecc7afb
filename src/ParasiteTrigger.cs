/*
 * Routes contacts to the Parasite. The player starts an attack. PlayerZerberst colliders call
 * Zerberst unless named with TankTrigger or ParasiteTrigger. They award 25 through the Player's
 * PlayerRun when their ZerberstLaser has GivePoints, and rockets self-destruct.
 */
using UnityEngine;

public class ParasiteTrigger : MonoBehaviour {

	public Parasite ParasiteScript;



	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			ParasiteScript.Attack();
		}
		if(other.CompareTag("PlayerZerberst"))
		{ 
			if(!other.name.Contains("TankTrigger"))
			{
				if(!other.name.Contains("ParasiteTrigger"))
				{
					ParasiteScript.Zerberst();
					var Laser = other.GetComponent<ZerberstLaser>();
					if(Laser != null)
					{
						if(Laser.GivePoints)
						{
							GameObject.Find("Player").GetComponent<PlayerRun>().AddPlus25();
						}
					}
					
					if(other.name.Contains("Rocket"))
					{
						Laser.SelfDestruct();
					}
				}
			}
			
		}
		
	}
}
