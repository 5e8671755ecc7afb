/*
 * Builds the track one section at a time and changes difficulty over time. CountUp runs once a
 * second from two seconds after Start. It raises Amount every 20 ticks and lowers TopRaraty by 5
 * every 15 ticks. Each SpawnAbschnitte call places a copy of BaseLine at LastPoint, moves
 * LastPoint to that tile's SpawnPoint, and sets spawn flags on the new Tile from several counters
 * and random rolls. The first tile gets none of those flags, only the tuning values.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
[Serializable]
public class Generator : MonoBehaviour
{
	public int SpawnedTiles;

	public int Amount;

	public int Count;

	public int StartAmount;

	public GameObject BaseLine;

	public Transform LastPoint;

	public Transform MainTile;

	public int TopRaraty = 100;

	public int EventRaraty = 20;

	public int ItemAmount = 5;

	public int SpawnedJet;

	public GameObject Empty;

	public PlayerRun PlayerScript;

	private int everyseconds;

	private int every15;

	private int turrethaufigkeit;

	private int FillUpCount;

	private int StachelHäufigkeitSync;

	private int every5;

	private int everysuit;

	private int sandwichcount;

	public bool Rain;

	public int GenerateEvents;

	private bool FillUpSpawned;

	private void Start()
	{
		InvokeRepeating("CountUp", 2f, 1f);
	}

	public void CountUp()
	{
		// Amount stops at 6. Once it does, everyseconds is no longer reset and climbs past 20, so
		// this test never matches again.
		if (everyseconds == 20 && Amount <= 5)
		{
			Amount++;
			everyseconds = 0;
		}
		// Example: after 15 ticks TopRaraty goes from 100 to 95. At 3, the test still passes, 3 -
		// 5 = -2 is clamped back to 3, and the value stays at 3.
		if (every15 == 15 && TopRaraty >= 3)
		{
			TopRaraty -= 5;
			TopRaraty = Mathf.Clamp(TopRaraty, 3, 100);
			every15 = 0;
		}
		SpawnedJet++;
		everyseconds++;
		every15++;
		every5++;
		Count++;
	}

	public void SpawnAbschnitte()
	{
		FillUpSpawned = false;
		GameObject NewTile = (GameObject)UnityEngine.Object.Instantiate(BaseLine, LastPoint.position, LastPoint.rotation);
		NewTile.transform.parent = MainTile;
		Tile TileScript = NewTile.GetComponent<Tile>();
		// Each new tile starts where the previous one ended, so the sections chain end to end.
		LastPoint = TileScript.SpawnPoint;
		if (SpawnedTiles > 0)
		{
			sandwichcount++;
			// Every 30th tile after the first is offered a sandwich, but only if the player is
			// neither transformed nor big; the counter resets either way.
			if (sandwichcount == 30)
			{
				if (!PlayerScript.isVerwandelt && !PlayerScript.isBig)
				{
					TileScript.SpawnSandwhich = true;
				}
				sandwichcount = 0;
			}
			// everysuit is raised after this check, so the first suit flag lands on the 50th tile
			// after the opening one and then on every 49th.
			if (everysuit == 49)
			{
				if (!PlayerScript.isBig)
				{
					TileScript.GenSuit = true;
				}
				everysuit = 0;
			}
			// A transformed player without the TankSuit gets a fill-up in the colour of the
			// current suit. Because the counter is reset and then raised, the first comes on the
			// 5th such tile and then on every 4th.
			if (PlayerScript.isVerwandelt && PlayerScript.CurrentAnzugType != ItemPopUp.ItemTypes.TankSuit)
			{
				if (FillUpCount == 4)
				{
					FillUpSpawned = true;
					TileScript.SpawnFillUp = true;
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit)
					{
						TileScript.FillUpType = ItemPopUp.ItemTypes.FillUp_Red;
					}
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit)
					{
						TileScript.FillUpType = ItemPopUp.ItemTypes.FillUp_Blue;
					}
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa)
					{
						TileScript.FillUpType = ItemPopUp.ItemTypes.FillUp_Yellow;
					}
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.Rocket)
					{
						TileScript.FillUpType = ItemPopUp.ItemTypes.FillUp_Gold;
					}
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit)
					{
						TileScript.FillUpType = ItemPopUp.ItemTypes.FillUp_Violett;
					}
					FillUpCount = 0;
				}
				FillUpCount++;
			}
			// The same reset-then-raise pattern puts events on the 4th tile after the opening one
			// and then on every 3rd.
			if (GenerateEvents == 3)
			{
				TileScript.GenerateEvents = true;
				GenerateEvents = 0;
			}

			GenerateEvents++;
			everysuit++;
			// A tile that got a fill-up gets no random items. Otherwise each colour is rolled
			// separately with an exclusive int range: green 1 in 2, blue 1 in 6, red 1 in 8.
			if (!FillUpSpawned)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					TileScript.SpawnGreenItem = true;
				}
				if (UnityEngine.Random.Range(0, 6) == 0)
				{
					TileScript.SpawnBlueItem = true;
				}
				if (UnityEngine.Random.Range(0, 8) == 0)
				{
					TileScript.SpawnRedItem = true;
				}
			}
		}
		// These tuning values are copied onto every tile, the first one included.
		TileScript.EventRaraty = EventRaraty;
		TileScript.ItemsToSpawn = ItemAmount;
		TileScript.Amount = Amount;
		TileScript.Raraty = TopRaraty;
		SpawnedTiles++;
	}
}
