using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The player: runs along +z, turns the track, wears suits, dies, and keeps the run's stats.
/// </summary>
public class PlayerRun : MonoBehaviour {

	public bool GameIsRunning;
	public bool isBig;
	public bool SandwhichComplete = true;
	public bool isVerwandelt;
	public ItemPopUp.ItemTypes CurrentAnzugType = ItemPopUp.ItemTypes.Normalo;
	public bool isTank;
	public bool isFlying;
	public bool isGrounded;
	public bool KickBack;
	public bool CopterAlive;
	public bool QuallenSpawned;
	public Transform[] TargetForRocket = new Transform[3];

	public Animation Plus1, Plus5, Plus25, Plus50;
	public GoogleAdmobBridge_My GoogleScript;

	public static event Action SwipeL;
	public static event Action SwipeR;

	public Menu MenuScript;
	public EndScreenServer EndScreenScript;
	public WalkSounds WalkScript;
	public Transform MainTile;
	public Rigidbody MyRig;
	public FadeInC FlashScript;
	public Transform CamTransform;
	public UILabel TotalMoneyLabel;

	public AudioSource Source;
	public AudioClip FlashSound, RocketSound, CautionSound, MiniStompSound;

	public float Speed = 6f;
	public float TurnTime = 0.15f;
	public float FlyHeight = 3f;
	public float FlySpeed = 4f;
	public float BigTime = 10f;
	public float Fuel;
	public float MaxFuel = 100f;
	public float FuelDrain = 20f;
	public float RunTime;

	// Suits, their objects and their FlyNgui buttons share one index; a suit without a button has none.
	public ItemPopUp.ItemTypes[] SuitTypes;
	public GameObject[] Suits;
	public GameObject[] SuitButtons;
	public GameObject SaugTriggerObject;

	public GameObject HomingRocket, FireBullet, Copter, EnemyRocket, Kugel, EBug;
	public Transform RocketSpawn, RocketLookAt, FireSpawn;

	float RunHeight;
	float StartTime;
	float LastMeter;
	float TrackAngle;
	bool LeftLocked;
	bool isSaugen;
	bool isTime;
	bool Falling;
	bool StatsSaved;

	/// <summary>
	/// On a first start, stores a zero stock for the seven shop items.
	/// </summary>
	void Awake()
	{
		if(CryptoPlayerPrefsX.GetIntArray("StockItems").Length == 0)
		{
			CryptoPlayerPrefsX.SetIntArray("StockItems", new int[7]);
		}
		RunHeight = transform.position.y;
	}

	/// <summary>
	/// After a Replay press the run starts at once; otherwise the menu waits for Play.
	/// </summary>
	void Start()
	{
		RefreshDiamantenTotal();
		GameObject ReplayObject = GameObject.FindGameObjectWithTag("Replay");
		if(ReplayObject != null && ReplayObject.GetComponent<ReplayOrNot>().isReplay)
		{
			ReplayObject.GetComponent<ReplayOrNot>().isReplay = false;
			EndScreenScript.StartGame();
		}
		else
		{
			StartCoroutine("PlayButton_Cycle");
		}
	}

	public IEnumerator PlayButton_Cycle()
	{
		WalkScript.CanPlayWable = true;
		while(true)
		{
			yield return new WaitForSeconds(2f);
			WalkScript.PlayButton.ResetToBeginning();
			WalkScript.PlayButtonLarge();
		}
	}

	/// <summary>
	/// After Back from the shop: the end screen that ShowShop faded out shows again.
	/// </summary>
	public IEnumerator ShowMenuItems()
	{
		EndScreenScript.EndScreen_AplhaTween.PlayForward();
		EndScreenScript.ShopButton_AplhaTween.PlayForward();
		EndScreenScript.RankButton_AplhaTween.PlayForward();
		yield break;
	}

	public void StartGame()
	{
		GameIsRunning = true;
		StartTime = Time.time;
		LastMeter = transform.position.z;
		WalkScript.CanPlayWable = false;
		MenuScript.StartCounting();
	}

	void Update()
	{
		RaycastHit hit;
		isGrounded = Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, 1f) && hit.transform.CompareTag("Boden");

		if(KickBack)
		{
			transform.position -= Vector3.forward;
			KickBack = false;
		}
		if(!GameIsRunning)
		{
			return;
		}
		RunTime = Time.time - StartTime;
		transform.Translate(Vector3.forward * Time.deltaTime * Speed);
		while(transform.position.z - LastMeter >= 1f)
		{
			LastMeter += 1f;
			MenuScript.CountUp();
		}
		if(!Falling)
		{
			Vector3 Pos = transform.position;
			Pos.y = Vector3.MoveTowards(new Vector3(0, Pos.y, 0), new Vector3(0, isFlying ? FlyHeight : RunHeight, 0), Time.deltaTime * FlySpeed).y;
			transform.position = Pos;
		}

		// D turns left and A turns right, as LaserCube pairs them.
		if(Input.GetKeyDown(KeyCode.D))
		{
			TurnLeft();
		}
		if(Input.GetKeyDown(KeyCode.A))
		{
			TurnRight();
		}

		if(isFlying || isSaugen || isTime)
		{
			Fuel -= FuelDrain * Time.deltaTime;
			if(Fuel <= 0)
			{
				Fuel = 0;
				EndAbilities();
			}
		}
	}

	void TurnLeft()
	{
		TrackAngle += 90f;
		StopCoroutine("TurnTrack");
		StartCoroutine("TurnTrack");
		if(SwipeL != null)
		{
			SwipeL();
		}
	}

	void TurnRight()
	{
		TrackAngle -= 90f;
		StopCoroutine("TurnTrack");
		StartCoroutine("TurnTrack");
		if(SwipeR != null)
		{
			SwipeR();
		}
	}

	IEnumerator TurnTrack()
	{
		Quaternion From = MainTile.rotation;
		Quaternion To = Quaternion.Euler(0, 0, TrackAngle);
		for(float i = 0; i < 1f; i += Time.deltaTime / TurnTime)
		{
			MainTile.rotation = Quaternion.Slerp(From, To, i);
			yield return null;
		}
		MainTile.rotation = To;
	}

	/// <summary>
	/// While LockLeft is in force, a swipe that starts on the left half belongs to the shop panel.
	/// </summary>
	void On_SwipeEnd(Gesture gesture)
	{
		if(!GameIsRunning || (LeftLocked && gesture.startPosition.x < Screen.width / 2))
		{
			return;
		}
		if(gesture.swipe == EasyTouch.SwipeType.Left)
		{
			TurnLeft();
		}
		if(gesture.swipe == EasyTouch.SwipeType.Right)
		{
			TurnRight();
		}
	}

	void OnEnable()
	{
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}

	void OnDisable()
	{
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	public void LockLeft()
	{
		LeftLocked = true;
	}

	public void UnlockLeft()
	{
		LeftLocked = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Fail"))
		{
			Verreckt();
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag("Fail"))
		{
			Verreckt();
		}
	}

	/// <summary>
	/// Ends the run once: the stats are saved and the end screen shows.
	/// </summary>
	public void Verreckt()
	{
		if(!GameIsRunning)
		{
			return;
		}
		GameIsRunning = false;
		EndAbilities();
		MenuScript.Verkackt();
		SaveStats();
		EndScreenScript.EndScreen_AplhaTween.PlayForward();
		EndScreenScript.ShopButton_AplhaTween.PlayForward();
		EndScreenScript.RankButton_AplhaTween.PlayForward();
	}

	/// <summary>
	/// A gap catches the player unless flying: the player falls and dies.
	/// </summary>
	public void Gap()
	{
		if(!isFlying && GameIsRunning)
		{
			Falling = true;
			MyRig.useGravity = true;
			Verreckt();
		}
	}

	/// <summary>
	/// Saves a run once, however many callers ask.
	/// </summary>
	public void SaveStats()
	{
		if(StatsSaved)
		{
			return;
		}
		StatsSaved = true;
		CryptoPlayerPrefs.SetInt("DiamantenAll", CryptoPlayerPrefs.GetInt("DiamantenAll") + MenuScript.Gamas);
		if(MenuScript.Gamas > CryptoPlayerPrefs.GetInt("DiamantenHighScore"))
		{
			CryptoPlayerPrefs.SetInt("DiamantenHighScore", MenuScript.Gamas);
		}
		if(RunTime > CryptoPlayerPrefs.GetFloat("LongestTime"))
		{
			CryptoPlayerPrefs.SetFloat("LongestTime", RunTime);
		}
	}

	public void RefreshDiamantenTotal()
	{
		TotalMoneyLabel.text = CryptoPlayerPrefs.GetInt("DiamantenAll").ToString();
	}

	public void AddPlus5()
	{
		MenuScript.AddItem(5);
		Plus5.Play("PopUp");
	}

	public void AddPlus25()
	{
		MenuScript.AddItem(25);
		Plus25.Play("PopUp");
	}

	public void AddPlus50()
	{
		MenuScript.AddItem(50);
		Plus50.Play("PopUp");
	}

	public void GemUp()
	{
		Plus1.Play("PopUp");
	}

	public void QuallenAttack()
	{
		MenuScript.StealGems(10);
		AufFlashen();
	}

	public void PlayCaution()
	{
		GameObject.FindGameObjectWithTag("Caution").GetComponent<ParticleSystem>().Play();
		Source.PlayOneShot(CautionSound);
	}

	public void PlayMiniStompSound()
	{
		Source.PlayOneShot(MiniStompSound);
	}

	public void AufFlashen()
	{
		FlashScript.fadeIn();
		Source.PlayOneShot(FlashSound);
	}

	public void AufFlashenOhneSound()
	{
		FlashScript.fadeIn();
	}

	public void AufFlashRocket()
	{
		FlashScript.fadeIn();
		Source.PlayOneShot(RocketSound);
	}

	public void AufFlashenUndShake(bool Strong)
	{
		AufFlashen();
		StopCoroutine("Shake");
		StartCoroutine("Shake", Strong ? 0.5f : 0.2f);
	}

	IEnumerator Shake(float Strength)
	{
		Vector3 Start = CamTransform.localPosition;
		for(float i = 0; i < 0.3f; i += Time.deltaTime)
		{
			CamTransform.localPosition = Start + new Vector3(UnityEngine.Random.Range(-Strength, Strength), UnityEngine.Random.Range(-Strength, Strength), 0);
			yield return null;
		}
		CamTransform.localPosition = Start;
	}

	/// <summary>
	/// Sandwich: the model (WalkSounds' object) is big for BigTime seconds, then back to normal;
	/// the player's box keeps its size.
	/// </summary>
	public IEnumerator GrowUp()
	{
		SandwhichComplete = false;
		isBig = true;
		WalkScript.isBig = true;
		WalkScript.transform.localScale = new Vector3(2, 2, 2);
		yield return new WaitForSeconds(BigTime);
		WalkScript.transform.localScale = Vector3.one;
		isBig = false;
		WalkScript.isBig = false;
		SandwhichComplete = true;
	}

	/// <summary>
	/// Wears the suit: its object and its button show, the others hide, and the fuel is full. The
	/// in-game shop's sandwich is no suit: it makes the player big.
	/// </summary>
	public void Verwandeln(ItemPopUp.ItemTypes Type)
	{
		if(Type == ItemPopUp.ItemTypes.Sandwich)
		{
			StartCoroutine("GrowUp");
			return;
		}
		EndAbilities();
		isVerwandelt = true;
		CurrentAnzugType = Type;
		isTank = Type == ItemPopUp.ItemTypes.TankSuit;
		Fuel = MaxFuel;
		ShowSuit(Type);
	}

	void ShowSuit(ItemPopUp.ItemTypes Type)
	{
		for(int i = 0; i < SuitTypes.Length; i++)
		{
			Suits[i].SetActive(SuitTypes[i] == Type);
			if(SuitButtons[i] != null)
			{
				SuitButtons[i].SetActive(SuitTypes[i] == Type);
			}
		}
	}

	/// <summary>
	/// No suit and not big.
	/// </summary>
	public void ResetItems()
	{
		StopCoroutine("GrowUp");
		WalkScript.transform.localScale = Vector3.one;
		isBig = false;
		WalkScript.isBig = false;
		SandwhichComplete = true;
		EndAbilities();
		isVerwandelt = false;
		CurrentAnzugType = ItemPopUp.ItemTypes.Normalo;
		isTank = false;
		ShowSuit(ItemPopUp.ItemTypes.Normalo);
	}

	/// <summary>
	/// Refills the worn suit from a fill-up of its colour.
	/// </summary>
	public void AddFuel(ItemPopUp.ItemTypes FillUpType)
	{
		if((FillUpType == ItemPopUp.ItemTypes.FillUp_Red && CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit)
			|| (FillUpType == ItemPopUp.ItemTypes.FillUp_Blue && CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit)
			|| (FillUpType == ItemPopUp.ItemTypes.FillUp_Yellow && CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa)
			|| (FillUpType == ItemPopUp.ItemTypes.FillUp_Gold && CurrentAnzugType == ItemPopUp.ItemTypes.Rocket)
			|| (FillUpType == ItemPopUp.ItemTypes.FillUp_Violett && CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit))
		{
			Fuel = MaxFuel;
		}
	}

	void EndAbilities()
	{
		FlyEnd();
		SaugenEnde();
		TimeEnd();
	}

	public void FlyStart()
	{
		if(CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit && Fuel > 0)
		{
			isFlying = true;
		}
	}

	public void FlyEnd()
	{
		isFlying = false;
	}

	public void SaugenStart()
	{
		if(CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa && Fuel > 0)
		{
			isSaugen = true;
			SaugTriggerObject.SetActive(true);
		}
	}

	public void SaugenEnde()
	{
		isSaugen = false;
		SaugTriggerObject.SetActive(false);
	}

	public void TimeStart()
	{
		if(CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit && Fuel > 0)
		{
			isTime = true;
			Time.timeScale = 0.5f;
		}
	}

	public void TimeEnd()
	{
		if(isTime)
		{
			isTime = false;
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// One homing rocket at each filled target slot.
	/// </summary>
	public void RocketFire()
	{
		if(CurrentAnzugType != ItemPopUp.ItemTypes.Rocket)
		{
			return;
		}
		CheckRocketSuitTargets();
		for(int a = 0; a < TargetForRocket.Length; a++)
		{
			if(TargetForRocket[a] != null)
			{
				GameObject NewRocket = Instantiate(HomingRocket, RocketSpawn.position, RocketSpawn.rotation) as GameObject;
				Rockets RocketScript = NewRocket.GetComponent<Rockets>();
				RocketScript.Target = TargetForRocket[a];
				RocketScript.StartLookAt = RocketLookAt;
				RocketScript.Player = transform;
				RocketScript.ZerberstScript.PlayerScript = this;
				TargetForRocket[a] = null;
			}
		}
	}

	/// <summary>
	/// Frees the slots whose object is gone.
	/// </summary>
	public void CheckRocketSuitTargets()
	{
		for(int a = 0; a < TargetForRocket.Length; a++)
		{
			if(TargetForRocket[a] == null)
			{
				TargetForRocket[a] = null;
			}
		}
	}

	/// <summary>
	/// An event of the run clip: wearing the FireSuit, one fire bullet ahead.
	/// </summary>
	public void FireSync()
	{
		if(GameIsRunning && CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit)
		{
			GameObject Bullet = Instantiate(FireBullet, FireSpawn.position, FireBullet.transform.rotation) as GameObject;
			Bullet.GetComponent<FireBullet>().PlayerScript = this;
		}
	}

	public void SpawnCopter()
	{
		GameObject NewCopter = Instantiate(Copter, new Vector3(transform.position.x, 4.2f, transform.position.z), Quaternion.identity) as GameObject;
		Copter CopterScript = NewCopter.GetComponent<Copter>();
		CopterScript.Target = transform;
		CopterScript.PlayerScript = this;
		CopterAlive = true;
	}

	/// <summary>
	/// The caution, then an enemy rocket ahead.
	/// </summary>
	public IEnumerator SpawnBullet()
	{
		PlayCaution();
		yield return new WaitForSeconds(1f);
		Instantiate(EnemyRocket, transform.position + Vector3.forward * 10f, EnemyRocket.transform.rotation);
	}

	/// <summary>
	/// A rolling ball on the tile, ahead of the player.
	/// </summary>
	public IEnumerator SpawnKugel(Transform MyTile)
	{
		PlayCaution();
		yield return new WaitForSeconds(1f);
		GameObject NewKugel = Instantiate(Kugel, new Vector3(0, RunHeight, MyTile.position.z + 6.5f), Kugel.transform.rotation) as GameObject;
		NewKugel.GetComponent<IndianaJonesKugelScript>().PlayerScript = this;
	}

	/// <summary>
	/// Drops E-bugs above the tile; each walks a lane left, right or none.
	/// </summary>
	public void TileSpawned(Transform MyTile)
	{
		for(int i = 0; i < 3; i++)
		{
			GameObject Bug = Instantiate(EBug, MyTile.position + new Vector3(0, 6f, 3.5f + i * 4f), Quaternion.identity) as GameObject;
			BugE BugScript = Bug.GetComponent<BugE>();
			BugScript.Rotate = UnityEngine.Random.Range(0, 3);
			BugScript.Parent = MyTile;
		}
	}
}
