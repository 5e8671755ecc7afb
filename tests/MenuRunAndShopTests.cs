/*
 * Exercises the main menu, the run, the track generator, scoring, the end screen and its shop
 * through the test host. Tests place objects in the player's path with TestScene.Ahead and advance
 * simulated time. They then read labels through Program.Text, saved values through
 * CryptoPlayerPrefs and CryptoPlayerPrefsX, and components found by name or tag. Die and Printed
 * are shared helpers: Die ends a run on a block three units ahead, and Printed captures what an
 * action writes to the console so billing, store and leaderboard messages can be checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuRunAndShopTests
{
	/// <summary>
	/// Starts a run with a block three units ahead; within one simulated second the player must
	/// have hit it, so callers begin from the end screen.
	/// </summary>
	static void Die()
	{
		Program.Press("Play");
		TestScene.Ahead("Cube", 0, 1, 3);
		Host.RunSeconds(1);
		Assert.False(TestScene.Player.GameIsRunning);
	}

	static string Printed(Action action)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so an action that
		// throws still leaves later output going to the real console.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static float Alpha(string widget)
	{
		return TestScene.Find<UIWidget>(widget).color.a;
	}

	[Fact]
	public void StartShowsTheStoredTotalsMakesTheAdOnceAndPulsesPlay()
	{
		TestScene.Load();
		GameObject ad = GameObject.FindWithTag("Google");
		// Totals are stored before MainGame reloads so the menu reads them at start; 75.5 s is
		// expected as 01:15:50, that is 1 minute, 15 seconds and 50 hundredths.
		CryptoPlayerPrefs.SetInt("DiamantenAll", 120);
		CryptoPlayerPrefs.SetFloat("LongestTime", 75.5f);
		Application.LoadLevel("MainGame");
		Host.RunSeconds(2.5f);
		Assert.Equal("120", Program.Text("TotalMoney"));
		Assert.Equal("01:15:50", Program.Text("LongestTime"));
		// The tagged ad object must be the same instance after the reload, so the load made no
		// second one.
		Assert.Same(ad, GameObject.FindWithTag("Google"));
		Assert.NotNull(GameObject.Find("IABAndroidManager"));
		Assert.True(GameObject.Find("PlayPulse").transform.localScale.x > 1.05f);
	}

	[Fact]
	public void PlayTakesTheMenuButtonsAwayAndTheRunCountsMetres()
	{
		TestScene.Load();
		Program.Press("Play");
		Host.RunSeconds(2);
		GameObject play = GameObject.Find("Play");
		// After Play the button loses its control and button components and is scaled to zero, so
		// it can no longer be pressed.
		Assert.Null(play.GetComponent<NGUIControlls>());
		Assert.Null(play.GetComponent<UIButton>());
		Assert.Equal(Vector3.zero, play.transform.localScale);
		Assert.True(TestScene.Player.GameIsRunning);
		Assert.InRange(Program.Menu().Meter, 11, 12);
	}

	[Fact]
	public void SectionsAreAddedFilledShownAndHiddenAsTheDifficultyRises()
	{
		TestScene.Load();
		// The generator's Amount is read as 4 after 22 simulated seconds on the menu.
		Host.RunSeconds(22);
		Generator generator = Camera.main.GetComponent<Generator>();
		Assert.Equal(4, generator.Amount);
		Program.Press("Play");
		Program.Play(12, true);
		// Tiles are the MainTile children carrying a Tile component, in child order; there is one
		// more of them than SpawnedTiles counts.
		Tile[] tiles = Enumerable.Range(0, GameObject.Find("MainTile").transform.childCount)
			.Select(i => GameObject.Find("MainTile").transform.GetChild(i).GetComponent<Tile>())
			.Where(t => t != null).ToArray();
		Assert.True(generator.SpawnedTiles >= 5);
		Assert.Equal(generator.SpawnedTiles + 1, tiles.Length);
		// The first six sections sit 13 units apart along z (0, 13, 26, 39, 52, 65), and only the
		// sixth generates events.
		Assert.Equal(Enumerable.Range(0, 6).Select(k => 13f * k), tiles.Take(6).Select(t => t.transform.localPosition.z));
		Assert.Equal(new[] { false, false, false, false, false, true }, tiles.Take(6).Select(t => t.GenerateEvents));
		Assert.Equal(4, tiles[1].Amount);
		Transform[] ahead = Enumerable.Range(0, tiles.Last().transform.childCount).Select(i => tiles.Last().transform.GetChild(i)).ToArray();
		Assert.Contains(ahead, c => c.name == "Cube(Clone)");
		Assert.Contains(ahead, c => c.CompareTag("Item"));
		// The first block of the first section is gone by now, while at least one block more than
		// three units ahead of the player still shows its model.
		Assert.True(tiles[0].MyCubes[0] == null);
		float z = TestScene.Player.transform.position.z;
		Assert.Contains(tiles.SelectMany(t => t.MyCubes), c => c != null && c.transform.position.z > z + 3 && c.GetComponent<CubeScript>().Model.activeSelf);

		// Each special item Generator rolls stands on its own section; an event section keeps its laser box.
		string[] specials = { "GreenItem(Clone)", "BlueItem(Clone)", "RedItem(Clone)" };
		Tile[] added = new Tile[9];
		bool[][] rolled = new bool[9][];
		// Seeding the host makes the nine rolls repeatable; the next assertion needs at least one
		// section that rolled more than one special item.
		Host.Seed(1);
		for(int k = 0; k < 9; k++)
		{
			generator.SpawnAbschnitte();
			added[k] = generator.LastPoint.parent.GetComponent<Tile>();
			rolled[k] = new[] { added[k].SpawnGreenItem, added[k].SpawnBlueItem, added[k].SpawnRedItem };
		}
		Host.RunFrames(1);
		Assert.Contains(rolled, r => r.Count(f => f) > 1);
		for(int k = 0; k < 9; k++)
		{
			Transform[] children = Enumerable.Range(0, added[k].transform.childCount).Select(i => added[k].transform.GetChild(i)).ToArray();
			// For each section, a special item child exists exactly once when it was rolled and is
			// absent otherwise.
			Assert.Equal(rolled[k], specials.Select(name => children.Count(c => c.name == name) == 1));
			Assert.Equal(GameObject.Find("MainTile").transform, added[k].transform.parent);
			// SingleOrDefault also requires at most one laser box per section; when present it
			// points back to its section and its index is among the taken slots.
			GameObject laser = added[k].MyCubes.SingleOrDefault(c => c != null && c.name == "LaserBox(Clone)");
			Assert.Equal(added[k].GenerateEvents, laser != null);
			if(laser != null)
			{
				Assert.Same(added[k].transform, laser.GetComponent<CubeScript>().MainObject);
				Assert.Contains(Array.IndexOf(added[k].MyCubes, laser), added[k].TakenSlotsInt);
			}
		}

		// An item goes only beside a cube that is there: not by the removed cube 5 (the next slot
		// unassigned), but by cube 4.
		Tile last = added[8];
		// Destroy takes effect at the end of the frame, so one frame runs before the child count
		// is taken.
		UnityEngine.Object.Destroy(last.MyCubes[5]);
		last.MyCubes[6] = null;
		Host.RunFrames(1);
		int before = last.transform.childCount;
		// Marks the four neighbours at each z from 0.5 to 11.5 as taken, 48 slots in all, so each
		// GenItem call below finds exactly one free slot.
		last.TakenSlots.AddRange(Enumerable.Range(0, 12).SelectMany(i => new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down }.Select(p => p + new Vector3(0, 0, i + 0.5f))));
		last.TakenSlots.RemoveAll(p => p == new Vector3(1, 0, 5.5f));
		last.GenItem();
		last.TakenSlots.RemoveAll(p => p == new Vector3(1, 0, 4.5f));
		last.GenItem();
		Host.RunFrames(1);
		// The count rising by one across both calls shows that only one of them placed an item.
		Assert.Equal(before + 1, last.transform.childCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SwipesAndKeysTurnTheTrackAndALockedLeftHalfTurnsNothing()
	{
		TestScene.Load();
		int left = 0, right = 0;
		// The counters on the static SwipeL and SwipeR events are removed in finally so they do
		// not outlive this test.
		Action countLeft = () => left++, countRight = () => right++;
		PlayerRun.SwipeL += countLeft;
		PlayerRun.SwipeR += countRight;
		try
		{
			Program.Press("Play");
			Transform track = GameObject.Find("MainTile").transform;
			Host.PressKey(KeyCode.D);
			Host.RunSeconds(0.5f);
			Assert.Equal(90, track.eulerAngles.z, 1);
			Program.Swipe(false);
			Program.Swipe(false);
			Host.PressKey(KeyCode.A);
			Host.RunSeconds(0.5f);
			// D and two Swipe(false) calls count as three right turns and A as one left: 90 + 90 +
			// 90 - 90 = 180 degrees.
			Assert.Equal(180, track.eulerAngles.z, 1);
			Assert.Equal(1, left);
			Assert.Equal(3, right);

			// MainGame reloads with isReplay set and one item in stock; a mouse drag from x 200 to
			// 50 then leaves the track at 0, while Program.Swipe(true) still turns it to 90.
			CryptoPlayerPrefsX.SetIntArray("StockItems", new[] { 1, 0, 0, 0, 0, 0, 0 });
			GameObject.FindWithTag("Replay").GetComponent<ReplayOrNot>().isReplay = true;
			Application.LoadLevel("MainGame");
			Host.RunFrames(3);
			track = GameObject.Find("MainTile").transform;
			Host.MoveMouse(new Vector3(200, 300, 0));
			Host.PressMouse();
			Host.MoveMouse(new Vector3(50, 300, 0));
			Host.ReleaseMouse();
			Host.RunSeconds(0.5f);
			Assert.Equal(0, track.eulerAngles.z, 1);
			Program.Swipe(true);
			Host.RunSeconds(0.5f);
			Assert.Equal(90, track.eulerAngles.z, 1);
		}
		finally
		{
			PlayerRun.SwipeL -= countLeft;
			PlayerRun.SwipeR -= countRight;
		}
	}

	[Fact]
	public void ItemsAddTheirGemsFillTheTrophyShowTheRecordAndFailOnAFail()
	{
		TestScene.Load();
		Program.Press("Play");
		Assert.Equal(0, Program.Menu().TrophyProgress.value);
		// A single gem moves trophy progress from 0 to 1.
		TestScene.Ahead("Gem", 0, 1, 2);
		Host.RunSeconds(0.5f);
		Assert.Equal(1, Program.Menu().TrophyProgress.value);
		// With a high score of 40, the gem, green and blue items together give 31, shown as -9 to
		// go (31 - 40) and progress 31/40.
		CryptoPlayerPrefs.SetInt("DiamantenHighScore", 40);
		Application.LoadLevel("MainGame");
		Host.RunSeconds(1);
		Program.Press("Play");
		TestScene.Ahead("Gem", 0, 1, 2);
		TestScene.Ahead("GreenItem", 0, 1, 3);
		TestScene.Ahead("BlueItem", 0, 1, 4);
		Host.RunSeconds(0.7f);
		Menu menu = Program.Menu();
		Assert.Equal("31", Program.Text("Gems"));
		Assert.Equal("-9 ", Program.Text("MinusTrophy"));
		Assert.Equal(31f / 40, menu.TrophyProgress.value);
		Assert.True(TestScene.Player.Plus25.isPlaying);
		// The red item lifts the count from 31 to 81, past the record of 40; the MinusTrophy label
		// reaches 0 and the record particle plays only after a further 1.5 seconds.
		TestScene.Ahead("RedItem", 0, 1, 1.5f);
		Host.RunSeconds(0.3f);
		Assert.Equal("81", Program.Text("Gems"));
		Assert.False(menu.NewRecordParticle.isPlaying);
		Host.RunSeconds(1.5f);
		Assert.Equal("0", Program.Text("MinusTrophy"));
		Assert.True(menu.NewRecordParticle.isPlaying);

		// A gem placed at the same spot as a block is not alive and has its model hidden after two
		// frames, and is destroyed within 2.1 seconds.
		TestScene.Ahead("Cube", 1, 0, 4);
		ItemPopUp failed = TestScene.Ahead("Gem", 1, 0, 4).GetComponent<ItemPopUp>();
		Host.RunFrames(2);
		Assert.False(failed.Alive);
		Assert.False(failed.Model.activeSelf);
		Host.RunSeconds(2.1f);
		Assert.True(failed == null);
	}

	[Fact]
	public void AFailContactEndsTheRunSavesItOnceAndShowsTheEndScreen()
	{
		TestScene.Load();
		CryptoPlayerPrefs.SetInt("DiamantenAll", 100);
		Program.Press("Play");
		TestScene.Ahead("Gem", 0, 1, 2);
		TestScene.Ahead("Cube", 0, 1, 6);
		Host.RunSeconds(1.5f);
		Assert.False(TestScene.Player.GameIsRunning);
		Assert.True(Program.Menu().Failed);
		// 100 stored plus the one gem gives 101; the high score becomes 1, and LongestTime holds
		// the run of about one second.
		Assert.Equal(101, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("DiamantenHighScore"));
		Assert.InRange(CryptoPlayerPrefs.GetFloat("LongestTime"), 0.7f, 1f);
		Host.RunSeconds(1);
		Assert.Equal(1, Alpha("Replay"));
		Assert.Equal(1, Alpha("ShowShop"));
		Assert.Equal(1, Alpha("ShowRank"));
		// Saving again and pressing Replay must not count the gem twice, so the total stays 101.
		TestScene.Player.SaveStats();
		GameObject.Find("Replay").SendMessage("OnPress", true);
		Assert.Equal(101, CryptoPlayerPrefs.GetInt("DiamantenAll"));
	}

	[Fact]
	public void AGapCatchesTheRunningPlayerWhoFalls()
	{
		TestScene.Load();
		Program.Press("Play");
		// A GapTrigger at y 0 ends the run and the player drops below y 0.5.
		TestScene.Ahead("GapTrigger", 0, 0, 3);
		Host.RunSeconds(1);
		Assert.False(TestScene.Player.GameIsRunning);
		Assert.True(TestScene.Player.transform.position.y < 0.5f);
	}

	[Fact]
	public void ReplayReloadsMainGameAndTheNextRunStartsAtOnce()
	{
		TestScene.Load();
		Die();
		PlayerRun dead = TestScene.Player;
		GameObject ad = GameObject.FindWithTag("Google");
		// Within one frame the old player is destroyed, the new run is already going, the replay
		// flag is cleared, volume is 1 and the ad object survives.
		Program.Press("Replay");
		Host.RunFrames(1);
		Assert.True(dead == null);
		Assert.True(TestScene.Player.GameIsRunning);
		Assert.False(GameObject.FindWithTag("Replay").GetComponent<ReplayOrNot>().isReplay);
		Assert.Equal(1, AudioListener.volume);
		Assert.Same(ad, GameObject.FindWithTag("Google"));
	}

	[Fact]
	public void TheEndScreenShopPagesHoversBuysLeavesCrystalsUnpaidAndGoesBack()
	{
		TestScene.Load();
		CryptoPlayerPrefs.SetInt("DiamantenAll", 12);
		Die();
		Program.Press("ShowShop");
		Host.RunSeconds(4);
		EndScreenServer shop = TestScene.Find<EndScreenServer>("EndScreen");
		Assert.Equal(1, Alpha("ShopWindow"));
		Assert.Equal("Fire Suit", Program.Text("Name0"));
		Assert.Equal("10", Program.Text("Price0"));
		GameObject.Find("Buy0").SendMessage("OnHover", true);
		// Hovering Buy0 leaves its own button white and turns the other two red.
		Assert.Equal(new[] { Color.white, Color.red, Color.red }, shop.ButtonScripts.Select(b => b.hover));
		Program.Press("Buy1");
		Assert.Equal(12, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal(new int[7], CryptoPlayerPrefsX.GetIntArray("StockItems"));

		// Key presses and swipes page between the suit page and the crystal page; each page change
		// is given two seconds.
		Host.PressKey(KeyCode.A);
		Host.RunSeconds(2);
		Assert.Equal("100000 Crystals", Program.Text("Name2"));
		Program.Swipe(true);
		Host.RunSeconds(2);
		Assert.Equal("Fire Suit", Program.Text("Name0"));
		Host.PressKey(KeyCode.D);
		Program.Swipe(true);
		Host.RunSeconds(2);
		Assert.Equal("10000 Crystals", Program.Text("Name1"));

		// Buying crystals only prints the billing message here, and the total stays 12 until
		// purchaseSucceeded is called.
		Assert.Contains("Billing: android.test.purchased is not paid for here", Printed(() =>
		{
			Program.Press("Buy1");
			Host.RunFrames(3);
		}));
		Assert.Equal(12, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Program.Press("Buy0");
		Program.Press("Refund");
		Host.RunSeconds(1);
		// Buy0 followed by Refund leaves 7 and sets the last stock slot; the later
		// purchaseSucceeded call adds 10000 to give 10007.
		Assert.Equal(7, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal("7", Program.Text("Tressor"));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1 }, CryptoPlayerPrefsX.GetIntArray("StockItems"));
		GameObject.Find("IABAndroidManager").GetComponent<IABAndroidManager>().purchaseSucceeded("android.test.purchased");
		Host.RunSeconds(1);
		Assert.Equal(10007, CryptoPlayerPrefs.GetInt("DiamantenAll"));

		// After Back and five seconds the shop is hidden, the three end screen buttons are fully
		// visible again, and Replay still starts a run.
		Program.Press("Back");
		Host.RunSeconds(5);
		Assert.False(shop.ShopIsShowing);
		Assert.Equal(0, Alpha("ShopWindow"));
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { "Replay", "ShowShop", "ShowRank" }.Select(Alpha));
		Assert.Empty(Host.Errors);
		Program.Press("Replay");
		Host.RunFrames(1);
		Assert.True(TestScene.Player.GameIsRunning);
	}

	[Fact]
	public void RankAndRatingButtonsReachNoLeaderboardAndTheStorePage()
	{
		TestScene.Load();
		Die();
		string output = Printed(() =>
		{
			// Neither button reaches a real service: the leaderboard prints a notice and rating
			// prints the store URL it opens.
			Program.Press("ShowRank");
			Program.Press("ShowRating");
		});
		Assert.Contains("No leaderboard service here", output);
		Assert.Contains("OpenURL: market://details?id=com.example.runner", output);
	}
}
