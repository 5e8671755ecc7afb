/*
 * Fills a tile with cubes and pickups along numbered slots on its z axis, each placed on one of
 * four sides at x or y of plus or minus 1. On Start it rolls one of 13 events, which either swaps
 * cubes in the prebuilt MyCubes array for special ones or calls into the player. TakenSlots holds
 * used local positions and TakenSlotsInt holds used slot indices. GenCube and GenItem redraw until
 * they find a free position, while the replacement methods check indices. Flags set during the
 * roll are read by the GenItem calls that follow it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class Tile : MonoBehaviour
{

	public bool Instantiated;
	public GameObject MissingCube;
	public Transform SpawnPoint;
	public GenTrigger MyGenTrigger;
	public GameObject Cube;
	public Transform MyTransform;
	private Vector3 GenPos;
	private Vector3 GenPos2;
	private Vector3 TopGenPos;

	public bool isFirst;


	/// <summary>
	/// MyCubes holds the tile's prebuilt cubes, indexed by slot; the replacement methods destroy an
	/// entry and put a new object at its local position and rotation.
	/// </summary>
	public GameObject[] MyCubes, Items;

	/// <summary>
	/// Local positions already used by a generated cube or item. Items at distance 1 use the same
	/// positions as cubes, so each blocks the other.
	/// </summary>
	public List<Vector3> TakenSlots = new List<Vector3>();
	/// <summary>
	/// Slot indices already used; duplicates can occur because GenCube and GenItem add without
	/// checking.
	/// </summary>
	public List<int> TakenSlotsInt = new List<int>();
	public PlayerRun PlayerScript;
	public GameObject TrapCube, FlashTrap;

	public GameObject[] Suits;
	public int[] PossibleSpawns;
	public GameObject ItemFillUp;
	public GameObject RocketCube;
	public GameObject Bomb;
	public GameObject PressCube;

	public bool SpawnSandwhich;
	public GameObject Sandwhich;
	public bool Rain;
	public GameObject LaserCube;
	public GameObject[] BadCubes;
	public int[] LockedSlots;
	public Transform TestCube;
	/// <summary>
	/// Number of GenCube calls made by each InstanceCubes.
	/// </summary>
	public int Amount;
	private int ZAngle;

	public int LockedSlotsCount;

	public bool SpawnBlueItem;
	public bool SpawnRedItem;
	public bool SpawnBomb;
	public bool SpawnFlashTrap;
	public bool GenSuit;
	public bool GenerateEvents;
	public bool SpawnPressCubes;
	public bool SpawnParasite;
	public bool SpawnFillUp;
	public ItemPopUp.ItemTypes FillUpType;
	public int ItemsToSpawn;
	public GameObject[] AlternativeBoxes;
	/// <summary>
	/// GenCube adds a top cube with a chance of 1 in Raraty; the default of 100 gives 1 percent.
	/// </summary>
	public int Raraty = 100;
	public int EventRaraty = 21;
	public GameObject[] Trapboxes;

	public GameObject GreenItem, BlueItem, RedItem;
	private RocketCube MasterRocketCube;
	private int RocketCubeCount;
	public bool SpawnGreenItem;
	private bool AlternativeQualleSpawned;
	private int takencount;
	private GameObject NewItem;
	public bool SpawnStachel;
	public GameObject NextCube;
	/// <summary>
	/// z of the last cube that got a top cube; a cube later generated one slot further calls
	/// DisableHelp.
	/// </summary>
	public float lastz;

	void Awake()
	{
		// Start and the Gen methods read PlayerScript, and Unity runs Awake before Start. The
		// lookup needs an object named Player with a PlayerRun.
		PlayerScript = GameObject.Find ("Player").GetComponent<PlayerRun> ();
	}

	void Start()
	{
		// A first tile keeps what is placed in the scene and generates nothing.
		if (!isFirst) {
			
			if (GenerateEvents) {
				// This replacement runs before the roll, so its slot is already in TakenSlotsInt
				// when the later replacements draw.
				GenAlternativeBoxes ();
			}
			if (GenerateEvents) {
				// The int overload excludes 13, so r is 0 to 12 and each event has a 1 in 13
				// chance.
				int r = UnityEngine.Random.Range (0, 13);

				// InstanceCubes runs once for every roll; for 2 and 10 it runs after their own
				// setup instead.
				if (r != 2 && r != 10) {
					InstanceCubes ();
				}

				if (r == 2) {
					// GenCube clears this after its first instantiation, so only one cube of the
					// batch comes from BadCubes.
					SpawnStachel = true;
					InstanceCubes ();
				}
				if (r == 11) {
					SpawnParasite = true;
				}
				if (r == 10) {
					if (GameObject.FindGameObjectWithTag ("SkyLimit") != null) {
						GameObject.FindGameObjectWithTag ("SkyLimit").GetComponent<SkyLimit> ().InstantOben ();
					}
					PlayerScript.PlayCaution ();
					// GenCube checks only TakenSlots, so it can still place cubes at these slot
					// indices. The trap, press and missing replacements run after InstanceCubes
					// and avoid the slots it records.
					GenRocketCubes ();
					InstanceCubes ();
				}
				if (r == 7) {
					SpawnFlashTrap = true;
				}
				if (r == 8 && !PlayerScript.CopterAlive) {
					PlayerScript.PlayCaution ();
					PlayerScript.SpawnCopter ();
				}
				if (r == 0) {
					GenTrapboxes (0);
				}
				if (r == 12) {
					
					GenTrapboxes (1);
				}
				if (r == 5) {
					// Both coroutines are started on the player by name, so they run on the
					// player's object.
					PlayerScript.StartCoroutine ("SpawnBullet");

				}
				if (r == 4) {
					PlayerScript.StartCoroutine ("SpawnKugel", MyTransform);
				}
				if (r == 6) {
					
					SpawnBomb = true;
					print ("Bomb Spawned!");
				}
				if (r == 3) {
				
					PlayerScript.TileSpawned (transform);
				}

				if (r == 9) {
					PlayerScript.PlayCaution ();
					GenPressCubes ();
				}
				if (r == 1) {
					GenMissing ();
				}

				// Items come after the roll so that the SpawnFlashTrap, SpawnBomb and
				// SpawnParasite flags set above apply to this tile's items.
				InstanceItems ();
			} else {
				// Without events, items are placed first, so GenCube must then avoid the item
				// positions in TakenSlots.
				InstanceItems ();
				InstanceCubes ();
			}

			if (!Instantiated) {
				InstanceCubes ();
			}
		} else {
			
		}
	}

	public void InstanceCubes()
	{
		for(int i = 0; i < Amount; i++)
		{
			GenCube ();
		}
		Instantiated = true;
	}

	public void InstanceItems()
	{
		for(int i = 0; i < ItemsToSpawn; i++)
		{
			GenItem ();
		}
	}

	public void GenAlternativeBoxes()
	{
		
		// Retries by recursion until it draws a free index. If every index is taken, this never
		// ends and the stack overflows.
		int r = UnityEngine.Random.Range (0, MyCubes.Length);
		if (!TakenSlotsInt.Contains (r)) {
			Transform TrapCube;
			TrapCube = Instantiate (AlternativeBoxes [0].transform, Vector3.zero, MyCubes [r].transform.rotation) as Transform;

			TrapCube.parent = transform;

			TrapCube.localPosition = MyCubes [r].transform.localPosition;
			TrapCube.GetComponent<CubeScript> ().MainObject = transform;
			Destroy (MyCubes [r]);
			// Only this replacement writes the new object back into MyCubes, so later lookups of
			// slot r find the box.
			MyCubes [r] = TrapCube.gameObject;
			TakenSlotsInt.Add (r);
		
		} else {
			GenAlternativeBoxes ();
		}

	}
	public void GenMissing()
	{
		int r = UnityEngine.Random.Range (0, MyCubes.Length);
		if (!TakenSlotsInt.Contains (r)) {

			GameObject Missing;
			// MissingCube takes the place of the destroyed cube; the MyCubes entry is not
			// replaced.
			Missing = Instantiate (MissingCube, Vector3.zero, MyCubes [r].transform.rotation) as GameObject;
			Missing.transform.parent = transform;
			Missing.transform.localPosition = MyCubes [r].transform.localPosition;
			Destroy (MyCubes [r]);
			TakenSlotsInt.Add (r);

		} else {
			GenMissing ();
		}

	}

	public void GenRocketCubes()
	{
		
		// Visits slots 12, 10 and 8. A taken slot is skipped without counting, so delays follow
		// placement order: if 12 is taken, 10 gets delay 0 and IsFirst, and 8 gets delay 1.
		for (int i = 12; i > 7; i -= 2) {
			if (!TakenSlotsInt.Contains (i)) {

				GameObject RCube;
				RCube = Instantiate (RocketCube, Vector3.zero, MyCubes [i].transform.rotation) as GameObject;
				RCube.transform.parent = transform;
				RCube.transform.localPosition = MyCubes [i].transform.localPosition;
				RCube.GetComponent<CubeScript> ().MainObject = transform;
				RocketCube RocketScript = RCube.GetComponent<CubeScript> ().RocketScript;


				if (RocketCubeCount == 0) {
					RocketScript.OpenDelayFloat = 0;
					RocketScript.IsFirst = true;
				}

				if(RocketCubeCount == 1)
				{
					RocketScript.OpenDelayFloat = 1;
				}
				if(RocketCubeCount == 2)
				{
					RocketScript.OpenDelayFloat = 2;
				}

				RocketCubeCount++;

				Destroy (MyCubes [i]);
				TakenSlotsInt.Add (i);
			} else {
				print ("Cant spawn");
			}

		}
	}
	public void GenPressCubes()
	{
		// Visits slots 0, 3 and 6; a taken slot is skipped with a message and not redrawn.
		for (int i = 0; i < 9; i += 3) {
			if (!TakenSlotsInt.Contains (i)) {

				GameObject PressCube;

				PressCube = Instantiate (this.PressCube, Vector3.zero, MyCubes [i].transform.rotation) as GameObject;

				PressCube.transform.parent = transform;

				PressCube.transform.localPosition = MyCubes [i].transform.localPosition;
				PressCube.GetComponent<CubeScript> ().MainObject = transform;
				Destroy (MyCubes [i]);
				TakenSlotsInt.Add (i);
			} else {
				print ("Cant spawn");
			}
		}

	}

	public void GenTrapboxes(int number)
	{
		// number picks the prefab from Trapboxes, and Start passes 0 or 1. A taken slot leads to a
		// new draw by recursion.
		int r = UnityEngine.Random.Range (0, MyCubes.Length);
		if (!TakenSlotsInt.Contains (r)) {

			GameObject TrapCube;
			TrapCube = Instantiate (Trapboxes[number], Vector3.zero, MyCubes [r].transform.rotation) as GameObject;

			TrapCube.transform.parent = transform;

			TrapCube.transform.localPosition = MyCubes [r].transform.localPosition;
			TrapCube.gameObject.GetComponent<CubeScript> ().MainObject = transform;
			Destroy (MyCubes [r]);
			TakenSlotsInt.Add (r);
		} else {
			print ("Cant spawn");
			GenTrapboxes (number);
		}
	}

	public void GenItem()
	{
		GenPos2 = Vector3.zero;
		// 1 is +x at angle -90, 2 is -x at 90, 3 is +y at 0 and 4 is -y at -180. ZAngle later
		// turns the item about z to match its side.
		int r = UnityEngine.Random.Range (1, 5);


		float Shift = 1;

		if (r == 1) {
			GenPos2.x = Shift;
			ZAngle = -90;
		}
		if (r == 2) {
			GenPos2.x = -Shift;
			ZAngle = 90;
		}
		if (r == 3) {
			GenPos2.y = Shift;
			ZAngle = 0;
		}
		if (r == 4) {
			GenPos2.y = -Shift;
			ZAngle = -180;
		}

		// z runs from 0.5 to 11.5, so items use slots 0 to 11 while cubes can reach slot 12.
		GenPos2.z = .5f + UnityEngine.Random.Range (0, 12);

		if (!TakenSlots.Contains (GenPos2)) {
			// Normal items spawn only when no special flag is set. A call makes one special item
			// and clears its flag; the other flags wait for the following calls.
			if (!SpawnSandwhich && !SpawnBomb && !SpawnGreenItem && !GenSuit && !SpawnRedItem && !SpawnBlueItem && !SpawnFlashTrap && !SpawnFillUp) {

				NewItem = Instantiate (Items [UnityEngine.Random.Range(0,Items.Length)], GenPos2, Quaternion.identity) as GameObject; // Normal Items
				if (SpawnParasite) {
					// The parasite goes on one item only while the player has none spawned;
					// otherwise SpawnParasite stays set for later calls.
					if (!PlayerScript.QuallenSpawned) {
						NewItem.GetComponent<ItemPopUp> ().ParasiteSpawn = true;
						PlayerScript.QuallenSpawned = true;
						SpawnParasite = false;
					} else {
						if(!AlternativeQualleSpawned)
						{
							
							AlternativeQualleSpawned = true;
						}

					}
				}


			}


			else if (GenSuit) {
				// Flags are served in this order: suit, fill-up, green, blue, red, flash trap,
				// bomb, sandwich.
				NewItem = Instantiate (Suits [UnityEngine.Random.Range(0,Suits.Length)], GenPos2, Quaternion.identity) as GameObject;
				GenSuit = false;
			}
			else if (SpawnFillUp) {
				NewItem = Instantiate (ItemFillUp, GenPos2, Quaternion.identity) as GameObject; // FillUP
				ItemPopUp Script = NewItem.GetComponent<ItemPopUp>();
				Script.ItemType = FillUpType;
				Script.isFillUp = true;
				print ("SpawnedFillUp");
				SpawnFillUp = false;
			}

			else if (SpawnGreenItem) {
				
				NewItem = Instantiate (GreenItem, GenPos2, Quaternion.identity) as GameObject;

				SpawnGreenItem = false;
			}
			else if (SpawnBlueItem) {
				NewItem = Instantiate (BlueItem, GenPos2, Quaternion.identity) as GameObject;

				SpawnBlueItem = false;
			}
			else if (SpawnRedItem) {
				NewItem = Instantiate (RedItem, GenPos2, Quaternion.identity) as GameObject;

				SpawnRedItem = false;
			}
			else if (SpawnFlashTrap) {
				print ("BombSpawnComfirmed");

				if (SpawnFlashTrap) {
					// Flash traps sit at half the distance. The drawn position is reserved at
					// distance 1, then recomputed with Shift 0.5, so r 1 moves from x 1 to x 0.5.
					Shift -= 0.5f;
				}

				TakenSlots.Add (GenPos2);

				if (r == 1) {
					GenPos2.x = Shift;
					ZAngle = -90;
				}
				if (r == 2) {
					GenPos2.x = -Shift;
					ZAngle = 90;
				}
				if (r == 3) {
					GenPos2.y = Shift;
					ZAngle = 0;
				}
				if (r == 4) {
					GenPos2.y = -Shift;
					ZAngle = -180;
				}
			
				NewItem = Instantiate (FlashTrap, GenPos2, Quaternion.identity) as GameObject; 
				SpawnFlashTrap = false;
			}
		

			else if (SpawnBomb) {
				print ("BombSpawnComfirmed");

				if (SpawnBomb) {
					// Same halving as the flash trap; both the distance-1 and the distance-0.5
					// positions end up in TakenSlots.
					Shift -= 0.5f;
				}

				TakenSlots.Add (GenPos2);

				if (r == 1) {
					GenPos2.x = Shift;
					ZAngle = -90;
				}
				if (r == 2) {
					GenPos2.x = -Shift;
					ZAngle = 90;
				}
				if (r == 3) {
					GenPos2.y = Shift;
					ZAngle = 0;
				}
				if (r == 4) {
					GenPos2.y = -Shift;
					ZAngle = -180;
				}

				NewItem = Instantiate (Bomb, GenPos2, Quaternion.identity) as GameObject;
				SpawnBomb = false;
			}

			else if (SpawnSandwhich) {

				NewItem = Instantiate (Sandwhich, GenPos2, Quaternion.identity) as GameObject;

				SpawnSandwhich = false;
			}

		

			// Maps the slot centre to an index one higher. For example, z 3.5 gives 4, and 11.5
			// gives 12. SlotNumber - 1 is the item's own slot; an item whose cube is gone is
			// destroyed.
			int SlotNumber = (int)(GenPos2.z - .5f + 1);
			if (MyCubes [SlotNumber - 1] == null) {
				Destroy (NewItem);
			} else {
				NewItem.transform.parent = MyCubes [SlotNumber - 1].transform;
			}
			// The slot index is recorded even when the item was destroyed above.
			TakenSlotsInt.Add (SlotNumber - 1);
			NewItem.transform.parent = MyTransform;




			NewItem.transform.localPosition = GenPos2;
			NewItem.transform.localEulerAngles = new Vector3 (0, 0, ZAngle);
		
			TakenSlots.Add (GenPos2);



		} else {
			// Redraws side and slot by recursion; a special flag is cleared only once its item is
			// actually placed.
			GenItem ();
		}

	}

	public void GenCube()
	{
		GenPos = Vector3.zero;
		int r = UnityEngine.Random.Range(1,5);

		if(r == 1) {
			GenPos.x = 1;
			ZAngle = -90;
		}

		if(r == 2) {
			GenPos.x = -1;
			ZAngle = 90;
		}

		if(r == 3) {
			GenPos.y = 1;
			ZAngle = 0;
		}

		if(r == 4) {
			GenPos.y = -1;
			ZAngle = -180;
		}
	
		// Slot 0 to 12 gives z 0.5 to 12.5, and Slot itself is recorded in TakenSlotsInt.
		int Slot = UnityEngine.Random.Range(0,13);
		GenPos.z = .5f + Slot;

		// A repeated side-and-slot pair leads to a new draw by recursion; there are 52 pairs in
		// all.
		if(!TakenSlots.Contains(GenPos)) //Needed
		{
			if (SpawnStachel) {
				NextCube = BadCubes [UnityEngine.Random.Range(0, 2)];
			} else {
				NextCube = Cube;
			}

			GameObject newCube = Instantiate(NextCube,GenPos,Quaternion.identity) as GameObject;
			// Cleared after the first cube whatever its prefab, so each SpawnStachel yields one
			// BadCubes pick.
			SpawnStachel = false;
			newCube.transform.parent = MyTransform;

			// Once a top cube sets lastz to 4.5, a later cube at z 5.5 calls DisableHelp. While
			// lastz is still 0, no z of the form n + 0.5 matches.
			if (GenPos.z == lastz + 1) {
				newCube.GetComponent<CubeScript>().DisableHelp();
			}

			newCube.transform.localPosition = GenPos;
			TakenSlots.Add(GenPos);
			TakenSlotsInt.Add (Slot);
			// Range excludes Raraty, so the chance is 1 in Raraty; a Raraty of 1 or less never
			// adds a top.
			if(UnityEngine.Random.Range(0,Raraty) == 1)
			{
				TopGenPos = GenPos;
				// Moves the top one unit further out on the same side, so x 1 becomes 2 and y -1
				// becomes -2. Only one axis is non-zero, so only one branch applies.
				if (TopGenPos.x == 1) {
					TopGenPos.x += 1;
				}
				if (TopGenPos.x == -1) {
					TopGenPos.x -= 1;
				}
				if (TopGenPos.y == 1) {
					TopGenPos.y += 1;
				}
				if (TopGenPos.y == -1) {
					TopGenPos.y -= 1;
				}
			
				newCube.GetComponent<CubeScript>().HasTop = true;
				// The top always uses the plain Cube prefab, and BottomCube and TopCube link the
				// two cubes both ways.
				GameObject newCube2 = Instantiate(Cube,TopGenPos,Quaternion.identity)as GameObject;
				newCube2.transform.parent = MyTransform;
				newCube2.transform.localPosition = TopGenPos;
				newCube2.GetComponent<CubeScript>().SetAllHelpOben();
				newCube2.GetComponent<CubeScript>().BottomCube = newCube;
				newCube2.GetComponent<CubeScript>().isTopCube = true;
				newCube.GetComponent<CubeScript>().TopCube = newCube2;
				takencount++;



				lastz = GenPos.z;


			}

		}
		else
		{
			GenCube();
		}



	}

	IEnumerator SpawnAnimation()
	{


		// Waits 0.2 seconds and then ends without further work.
		yield return new WaitForSeconds(.2f);


	}
}
