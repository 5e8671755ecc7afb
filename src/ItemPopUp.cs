/*
 * A collectable or hazard item that reacts to trigger contacts and hands pickups to the Menu on
 * the main camera, whose AddGem decides the outcome. It is removed through one of two coroutines.
 * Hide plays an exit animation, while FailHide bursts particles and plays the fail sound. Both end
 * in Destroy and clear Alive, which stops further contacts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemPopUp : MonoBehaviour {

	public GameObject Model;
	public Menu MenuScript;
	public GameObject Parasite;
	public bool ParasiteSpawn;
	public ParticleSystem ZerberstParticle;
	public GameObject Shadow;
	public Transform MyCube;
	

	public Animation MyAnimationModel;
	public GameObject ForceTrigger;
	


	public Transform RootBone;
	public bool isBrokenCube;
	public GameObject PickUpNote_ParticleObject;
	public Hinzieh HinziehScript;
	public enum ItemTypes{Gama, Evil, ItemForce,Sandwich, Rain,GreenItem,FireSuit,Normalo,TankSuit,AirSuit,BlackMesa, Blue, Red, Rocket, TimeSuit,
		FillUp_Red,FillUp_Blue,FillUp_Gold,FillUp_Yellow,FillUp_Violett
	}
	public ItemTypes ItemType;
	public bool Colorieren;

	public ParticleSystem Effect1;
	public ParticleSystem Effect2;
	public ParticleSystem Effect3;
	public ParticleSystem ParticleStopOnHide;
	

	public string HideAnimation = "Inplosion";
	public bool isFillUp;
	public bool isHinzieh;
	/// <summary>
	/// Cleared by Hide and FailHide. While false, trigger contacts are ignored and Show leaves the
	/// model hidden.
	/// </summary>
	public bool Alive = true;
	bool FailSoundPlayed;

	public bool Failed;

	public bool nichtnormalitem;
	
	void OnTriggerEnter(Collider other)
	{
		if(Alive)
		{
			// Broken cubes fail on a Boden-tagged collider on layer 8, the tag and layer that
			// LaserCube.Normal gives its object.
			if(isBrokenCube)
			{
				if(other.CompareTag("Boden"))
				{
					if(other.gameObject.layer == 8)
					{
						print("Kaputt ");
						Fail(true);
					}
				}
			}
			
			if(!isHinzieh)
			{
				if(other.CompareTag("Fail"))
				{
					Fail(true);
				}
			}
			if(other.CompareTag("Player"))
			{
				
				// Overwrites MenuScript with the main camera's Menu. Colorieren must be handed
				// over before AddGem, which reads and then clears it.
				MenuScript = Camera.main.GetComponent<Menu>();
				if(Colorieren)
				{
					MenuScript.Colorieren = true;
				}
				
				MenuScript.AddGem(ItemType, this);
				
			}
		}
	}

	public void PlayPickUpNote()
	{
		if(PickUpNote_ParticleObject != null && RootBone != null)
		{
			
		}
	}
	public void DestroyMe()
	{
		Destroy(gameObject);
	}

	public IEnumerator FailHide()
	{
		// Detaching means that destroying the former parent does not also remove the item during
		// the two-second burst.
		transform.parent = null;
		Alive = false;
		if(ZerberstParticle != null)
		{
			ZerberstParticle.Play();
		}
		// Each item asks for the fail sound at most once, and Menu.PlayFailSound also throttles
		// repeats across items.
		if(!FailSoundPlayed)
		{
			MenuScript = Camera.main.GetComponent<Menu>();
			MenuScript.PlayFailSound();
			FailSoundPlayed = true;
		}
		
		
		Shadow.SetActive(false);
		Model.SetActive(false);
		yield return new WaitForSeconds (2);
		Destroy(gameObject);
	}
	public void Fail(bool playgemsound)
	{
		Failed = true;
		// Items with isHinzieh set are only marked Failed here.
		if(!isHinzieh)
		{
			Destroy(HinziehScript);
			// These five types burst through FailHide. nichtnormalitem then stays set, so later
			// calls never take the Hide path.
			if(ItemType == ItemTypes.Blue || ItemType == ItemTypes.Red || ItemType == ItemTypes.GreenItem || ItemType == ItemTypes.ItemForce || ItemType == ItemTypes.Gama)
			{
			StartCoroutine("FailHide");
				nichtnormalitem = true;
			}
			if(!nichtnormalitem)
			{
				StartCoroutine("Hide");
				if(playgemsound)
				{
					MenuScript = Camera.main.GetComponent<Menu>();
					MenuScript.PlayGemSound();
				}	
			}
			
		}
	}
	public void CheckForContainer()
	{
		if(isFillUp)
		{
			StartCoroutine(Hide());
		}
	}
	
	public IEnumerator Hide()
	{
		if(Alive)
		{
			// Teardown starts only after this half-second delay. The object is destroyed once the
			// HideAnimation clip has run its full length.
			yield return new WaitForSeconds (0.5f);
			if(ParticleStopOnHide != null)
			{
				ParticleStopOnHide.gameObject.SetActive(false);
			}
			Destroy(Effect1);
			Destroy(Effect2);
			if(Effect3 != null)
			{
				Destroy(Effect3);
			}
			ForceTrigger.SetActive(false);
			Alive = false;
			Shadow.SetActive(false);
			MyAnimationModel.CrossFade(HideAnimation);
			yield return new WaitForSeconds (MyAnimationModel[HideAnimation].length);
			
			

			Destroy(gameObject);
		}
	}


	public void Show()
	{																																																	
		// Fill-up items are deactivated while the player's PlayerRun reports isVerwandelt as
		// false.
		if(isFillUp && !GameObject.Find("Player").GetComponent<PlayerRun>().isVerwandelt)
		{
			gameObject.SetActive(false);
		}
		// The mesh index runs Red 0, Blue 1, Yellow 2, Gold 3, Violett 4, unlike the enum, where
		// Gold comes before Yellow.
		if(ItemType == ItemTypes.FillUp_Red)
		{
			FillUpMeshRenderer.sharedMesh = FillUpModels[0];
		}
		if(ItemType == ItemTypes.FillUp_Blue)
		{
			FillUpMeshRenderer.sharedMesh = FillUpModels[1];
		}
		if(ItemType == ItemTypes.FillUp_Yellow)
		{
			FillUpMeshRenderer.sharedMesh = FillUpModels[2];
		}
		if(ItemType == ItemTypes.FillUp_Gold)
		{
			FillUpMeshRenderer.sharedMesh = FillUpModels[3];
		}
		if(ItemType == ItemTypes.FillUp_Violett)
		{
			FillUpMeshRenderer.sharedMesh = FillUpModels[4];
		}
		if(Alive)
		{
		if(Effect3 != null)
		{
			Effect3.Play();
		}
		Shadow.SetActive(true);
		Model.SetActive(true);
		if(ParasiteSpawn)
		{
			StartCoroutine("WaitForParasiteSpawn");
		}
	
		}
	}

	public IEnumerator WaitForParasiteSpawn()
	{
		// Waits the length of the Spawn clip, places the parasite at the model's pose, then fails
		// the item without the gem sound.
		yield return new WaitForSeconds (MyAnimationModel["Spawn"].length);
		Instantiate(Parasite, Model.transform.position, Model.transform.rotation);
		Fail(false);
	}

	public Mesh[] FillUpModels;
	public SkinnedMeshRenderer FillUpMeshRenderer;
}
