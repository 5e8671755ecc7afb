/*
 * Tracks the run's gem count against a stored high score and drives the gem label and trophy bar.
 * It also plays pickup and fail sounds on the camera's audio sources. Items report pickups through
 * AddGem, which branches on item type. Every change to Gamas goes through RefreshHighScoreNote,
 * which fires the new-record effect once per Menu instance when the count reaches the old record.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	
	public bool Failed;
	
	public UILabel MeterLabel;
	public UILabel GamaLabel;

	public UISprite TrophySprite;
	public UIProgressBar TrophyProgress;
	public TweenScale TrophyScale;
	public UILabel MinusTrophy;
	
	public int Meter;
	public int Gems;

	public Animator PlayerAnimator;
	public Animation HelmetAnimation;
	public int Gamas;

	public GameObject ReplayButton;
	public ParticleSystem NewRecordParticle;
	public AudioClip NewRecord;
	public AudioSource CamSource;
	public AudioClip Gem;
	public AudioClip ScaleUp;
	public AudioClip Hurt;
	public AudioClip FailClip;
	public AudioClip LooseDiamonds;
	public AudioClip FailSound;
	public PlayerRun PlayerScript;
	
	
	void Awake()
	{
		 // Read before the first refresh, so the bar and gap label start out measured against the
		 // stored record.
		 OldHighScore = CryptoPlayerPrefs.GetInt("DiamantenHighScore");
		RefreshHighScoreNote();
		
	}


	public int OldHighScore;
	
	
	public Generator GeneratorScript;

	
	public bool Colorieren;
	public AudioClip Sandwhich;

	public void PlayGemSound()
	{
		CamSource.PlayOneShot(Gem);
	}

	public bool CanPlayFailSound = true;
	public AudioSource FailSoundAudioSource;
	public IEnumerator PlayFailSoundYield()
	{
		CanPlayFailSound = false;
		// Blocks repeat fail sounds for a tenth of the clip's length: a 2-second clip allows one
		// every 0.2 seconds.
		yield return new WaitForSeconds(FailSound.length / 10);
		CanPlayFailSound = true;
	}
	public void PlayFailSound()
	{
		if(CanPlayFailSound)
		{
			FailSoundAudioSource.PlayOneShot(FailSound);
			StartCoroutine(PlayFailSoundYield());
			
		}
	}
	
	public void AddItem(int amount)
	{
		PlayerAnimator.SetTrigger("AddItem");
		LabelColorTween.PlayForward();
		PlayerScript.GemUp();
		CamSource.PlayOneShot(Gem);
		Gamas += amount;
		GamaLabel.text = Gamas.ToString();
		RefreshHighScoreNote();

	}

	public void StealGems(int amount)
	{
		CamSource.PlayOneShot(LooseDiamonds);
		Gamas -= amount;
		// Clamps at zero, so stealing 10 from 4 leaves 0.
		if(Gamas <= 0)
		{
			Gamas = 0;
		}
		GamaLabel.text = Gamas.ToString();
		RefreshHighScoreNote();
	}
	
	public void RefreshHighScoreNote()
	{
		// Float division. 30 gems against 120 gives 0.25. With no stored score the bar is empty
		// until the first gem makes the record, then full.
		TrophyProgress.value = OldHighScore != 0 ? (float)Gamas / OldHighScore : Mathf.Clamp01(Gamas);
		
		
		if(!HighScoreNoteShowed)
		{
			if(OldHighScore != 0)
			{
				// Shows the remaining gap: a record of 120 against 30 gems reads -90.
				MinusTrophy.text = "-" + (OldHighScore  - Gamas).ToString() + " ";
			}
			else
			{
				MinusTrophy.text = (OldHighScore - Gamas).ToString();
			}

			
		}
		else
		{
			MinusTrophy.text = "0";
		}
	
		
		// HighScoreNoteShowed makes this fire at most once. With no stored score, the first gem
		// counts as a record.
		if(Gamas >= OldHighScore && !HighScoreNoteShowed && Gamas != 0)
		{
			
			
			StartCoroutine("CheckIfCanPlayHighScore");
			HighScoreNoteShowed = true;
		}
	}


	bool HighScoreNoteShowed;
	
	public IEnumerator CheckIfCanPlayHighScore()
	{
		// If any Plus popup on the player is playing, the record effect is delayed 1.5 seconds,
		// with the gap label zeroed meanwhile.
		if(!PlayerScript.Plus1.isPlaying && !PlayerScript.Plus25.isPlaying && !PlayerScript.Plus5.isPlaying && !PlayerScript.Plus50.isPlaying)
		{
			PlayNewHighScore();
			TrophyScale.ResetToBeginning();
			TrophyScale.PlayForward();

		}
		else
		{
			
			MinusTrophy.text = "0";
			yield return new WaitForSeconds(1.5f);
			TrophyScale.ResetToBeginning();
			TrophyScale.PlayForward();
			PlayNewHighScore();
		}
	}
	
	public void PlayNewHighScore()
	{
		CamSource.PlayOneShot(NewRecord);
		NewRecordParticle.Play();
		MinusTrophy.text = "0";
	}

	public TweenColor LabelColorTween;
	bool highscoreshowedonce;
	/// <summary>
	/// Types with no branch below (Evil, ItemForce, Rain and Normalo) only get the animator trigger
	/// and leave the item in the scene.
	/// </summary>
	public void AddGem(ItemPopUp.ItemTypes Type, ItemPopUp ItemScript)
	{
		PlayerAnimator.SetTrigger("AddItem");
		print("ItemAdded");
		// Colorieren is used up here: the label tween plays once, and the flag is reset for the
		// next pickup.
		if(Colorieren)
		{
			LabelColorTween.enabled = true;
			LabelColorTween.PlayForward();
		}


		if(Colorieren)
		{
			Colorieren = false;
		}
		
		// Gama pickups are handled in two places: sound and destruction here, counting at the end
		// of the method.
		if(Type == ItemPopUp.ItemTypes.Gama)
		{
			CamSource.PlayOneShot(Gem);
			ItemScript.DestroyMe();
		}

		if(Type == ItemPopUp.ItemTypes.FillUp_Blue || Type == ItemPopUp.ItemTypes.FillUp_Red || Type == ItemPopUp.ItemTypes.FillUp_Gold || Type == ItemPopUp.ItemTypes.FillUp_Yellow || Type == ItemPopUp.ItemTypes.FillUp_Violett)
		{
			PlayerScript.AddFuel(Type);
			ItemScript.DestroyMe();
		}
		
		if(Type == ItemPopUp.ItemTypes.Blue)
		{
			PlayerScript.AddPlus25();
			ItemScript.DestroyMe();
		}

		if(Type == ItemPopUp.ItemTypes.Red)
		{
			PlayerScript.AddPlus50();
			ItemScript.DestroyMe();
		}
		
		
		
		// Suits and the sandwich are refused while the player isBig: the item hides and FailClip
		// plays instead.
		if(Type == ItemPopUp.ItemTypes.FireSuit || Type == ItemPopUp.ItemTypes.BlackMesa || Type == ItemPopUp.ItemTypes.AirSuit || Type == ItemPopUp.ItemTypes.TankSuit || Type == ItemPopUp.ItemTypes.Rocket || Type == ItemPopUp.ItemTypes.TimeSuit)
		{
			if(!PlayerScript.isBig)
			{
				PlayerScript.Verwandeln(Type);
				ItemScript.DestroyMe();
				
			}
			else
			{
				ItemScript.StartCoroutine("Hide");
				CamSource.PlayOneShot(FailClip);
			}
		}
		if(Type == ItemPopUp.ItemTypes.GreenItem)
		{
			PlayerScript.AddPlus5();
			ItemScript.DestroyMe();
		}
		if(Type == ItemPopUp.ItemTypes.Sandwich)
		{
			if(!PlayerScript.isBig)
			{
				CamSource.PlayOneShot(Sandwhich);
				CamSource.PlayOneShot(ScaleUp);
				// Stopping first restarts GrowUp from its beginning if it is already running.
				PlayerScript.StopCoroutine("GrowUp");
				PlayerScript.StartCoroutine("GrowUp");
				ItemScript.DestroyMe();
			}
			else
			{
				
				ItemScript.StartCoroutine("Hide");
				CamSource.PlayOneShot(FailClip);
			}
		}
		if(Type == ItemPopUp.ItemTypes.Gama)
		{
			Gamas += 1;
			GamaLabel.text = Gamas.ToString();
			RefreshHighScoreNote();

			PlayerScript.GemUp();
		}
		
	}
	public void StartCounting()
	{
		
	}
	public ParticleSystem ItemPickUpParticleEffect;
	public void CountUp()
	{
		Meter+= 1;
	}
	

	void Update () {
		
		
	}
	
	public void Verkackt()
	{
		CamSource.PlayOneShot(Hurt);
		Failed = true;
	}

}
