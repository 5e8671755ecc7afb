/*
 * Drives the MainGame scene through trap scenarios. Each test loads a fresh scene, presses Play,
 * and places or spawns a trap relative to a track section. It then advances simulated time with
 * Host.RunFrames and Host.RunSeconds and asserts on the player's running state, the Gems text, the
 * floor cubes and the objects in the scene. Clip events that an animation would raise are sent
 * with SendMessage, and dives or field sweeps are moved by hand. Every test ends by requiring
 * Host.Errors to be empty, so any logged error fails it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Bomb, copter, flash trap, laser cube, trap box and press cube, each placed on the
/// track as Tile places it (or spawned by the PlayerRun/Tile call), in the example's MainGame.
/// Clip events are sent as the clip would send them.
/// </summary>
public class TrapTests
{
	static PlayerRun Run()
	{
		// Loads with seed 1. The player is read only after Play. A test that needs another seed
		// repeats these steps itself and reseeds between Load and Press.
		TestScene.Load();
		Program.Press("Play");
		return TestScene.Player;
	}

	static Tile Tile(int index)
	{
		// The child index is shifted by one, so Tile(0) reads MainTile's second child and Tile(1)
		// its third. It needs a loaded scene.
		return GameObject.Find("MainTile").transform.GetChild(index + 1).GetComponent<Tile>();
	}

	/// <summary>
	/// A cube in place of the tile's floor cube r, as Tile.GenTrapboxes and GenAlternativeBoxes do.
	/// </summary>
	static GameObject Slot(string prefab, int r, int index = 0)
	{
		Tile tile = Tile(index);
		// The copy takes the old cube's rotation here and its local position after parenting, so
		// it sits exactly in the slot.
		GameObject made = (GameObject)Object.Instantiate(Scene.Prefabs[prefab], Vector3.zero, tile.MyCubes[r].transform.rotation);
		made.transform.parent = tile.transform;
		made.transform.localPosition = tile.MyCubes[r].transform.localPosition;
		made.GetComponent<CubeScript>().MainObject = tile.transform;
		// Destroy is deferred to the end of the frame, so the old cube lingers until Host runs a
		// frame. The array already points at the replacement, so later reads of MyCubes[r] see the
		// new cube.
		Object.Destroy(tile.MyCubes[r]);
		tile.MyCubes[r] = made;
		return made;
	}

	[Fact]
	public void BombShownByShowTriggerExplodesOnThePlayerAndBreaksTheFloor()
	{
		PlayerRun run = Run();
		// Local z 8.5 lies over floor slot 8, the cube the test later expects to be gone.
		GameObject bomb = TestScene.Place("Bomb", Tile(0), 0, 0.5f, 8.5f);
		Host.RunFrames(1);
		// One frame is enough for the show trigger to activate the model.
		Assert.True(bomb.GetComponent<Bomb>().Model.activeSelf);
		// In 1.5 s the player reaches the bomb, so the run ends, slot 8 is cleared, and a broken
		// cube and a gap trigger are spawned.
		Host.RunSeconds(1.5f);
		Assert.False(run.GameIsRunning);
		Assert.True(Tile(0).MyCubes[8] == null);
		Assert.NotNull(GameObject.Find("broken_cube(Clone)"));
		Assert.NotNull(GameObject.Find("GapTrigger(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BombBurstByTwoFireBulletsAtOnceGivesItsPointsOnce()
	{
		PlayerRun run = Run();
		TestScene.Place("Bomb", Tile(0), 0, 0.5f, 10.5f);
		run.Verwandeln(ItemPopUp.ItemTypes.FireSuit);
		Host.RunFrames(1);
		// Two shots that reach it in the same frame.
		run.FireSync();
		// Both bullets reach the bomb in the same frame. Gems reading 25 rather than 50 shows the
		// points are counted once.
		run.FireSync();
		Host.RunSeconds(0.5f);
		Assert.Equal("25", Program.Text("Gems"));
		Assert.True(run.GameIsRunning);

		// The tank's trigger bursts a bomb in its way.
		run.Verwandeln(ItemPopUp.ItemTypes.TankSuit);
		// Ahead uses the player's current world z, so the bomb lands 4 units in front wherever the
		// run has got to. Gems rising from 25 to 50 shows this burst paid once as well.
		Bomb bomb = TestScene.Ahead("Bomb", 0, 0.5f, 4).GetComponent<Bomb>();
		Host.RunSeconds(1);
		Assert.True(bomb.dead);
		Assert.Equal("50", Program.Text("Gems"));
		Assert.True(run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CopterFollowsLosesALifePerContactAndDiesOnTheLast()
	{
		PlayerRun run = Run();
		run.SpawnCopter();
		Host.RunSeconds(1);
		Copter copter = TestScene.Find<Copter>("Copter(Clone)");
		Assert.True(run.CopterAlive);
		// The copter trails the player by between 0 and 3 units along z.
		Assert.InRange(run.transform.position.z - copter.transform.position.z, 0, 3);
		for(int contact = 1; contact <= 4; contact++)
		{
			// Its dive comes from a clip (blank here): the test brings it onto the player and back up.
			copter.transform.position = run.transform.position;
			Host.RunFrames(1);
			// Moving it back up and behind ends the contact, so the next loop counts as a new one.
			copter.transform.position = run.transform.position + new Vector3(0, 3.2f, -3);
			Host.RunFrames(1);
			if(contact < 4)
			{
				// Smokes are lit from the end: contact 1 checks Smokes[2], contact 2 checks
				// Smokes[1] and contact 3 checks Smokes[0]. The fourth contact is the last life,
				// so no smoke is checked.
				Assert.True(copter.Smokes[3 - contact].isPlaying);
			}
		}
		Assert.Equal("25", Program.Text("Gems"));
		// The 1.1 s wait lets the death finish. The copter object is then destroyed while the run
		// goes on.
		Host.RunSeconds(1.1f);
		Assert.False(run.CopterAlive);
		Assert.True(copter == null);
		Assert.True(run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CopterKilledByAFlyingPlayersJumpTriggerGivesNoSecondPointsToALaterBullet()
	{
		PlayerRun run = Run();
		run.SpawnCopter();
		run.Verwandeln(ItemPopUp.ItemTypes.AirSuit);
		// Pressing the fly button, then waiting 0.6 s, puts the flying player in reach of a copter
		// placed 2 units above.
		GameObject.Find("FlyButton").SendMessage("OnPress", true);
		Host.RunSeconds(0.6f);
		Transform copter = GameObject.Find("Copter(Clone)").transform;
		copter.position = run.transform.position + new Vector3(0, 2, 0);
		Host.RunFrames(1);
		Assert.Equal("25", Program.Text("Gems"));
		// A bullet reaching it during its Die clip.
		Object.Instantiate(Scene.Prefabs["FireBullet"], copter.position, Scene.Prefabs["FireBullet"].transform.rotation);
		// The Gems text stays at 25 after the bullet, so the dying copter pays no second time.
		Host.RunFrames(2);
		Assert.Equal("25", Program.Text("Gems"));
		Host.RunSeconds(1.1f);
		Assert.False(run.CopterAlive);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlashTrapFieldOnACubeKillsThePlayer()
	{
		PlayerRun run = Run();
		GameObject trap = TestScene.Place("FlashTrap", Tile(0), 0, -0.5f, 9.5f);
		// The trap is placed at local y -0.5 and turned half round about z. After one frame it
		// reports Spawned.
		trap.transform.localEulerAngles = new Vector3(0, 0, -180);
		Host.RunFrames(1);
		Assert.True(trap.GetComponent<FlashTrap>().Spawned);
		trap.SendMessage("StartIdle");
		// The field triggers move by blank clips: the test sweeps one over a floor cube ahead and back.
		Transform field = trap.transform.FindChild("FlashFieldTrigger1");
		field.position = new Vector3(0, 0, 11.5f);
		Host.RunFrames(1);
		// The field is swept from over slot 11 back to over slot 9, so both cubes receive a
		// flashfield child.
		field.localPosition = Vector3.zero;
		Host.RunFrames(1);
		Assert.NotNull(Tile(0).MyCubes[11].transform.FindChild("flashfield(Clone)"));
		Assert.NotNull(Tile(0).MyCubes[9].transform.FindChild("flashfield(Clone)"));
		Host.RunSeconds(2);
		Assert.False(run.GameIsRunning);
		// The player dies between z 8 and 9, before reaching the marked cube at slot 9.
		Assert.InRange(run.transform.position.z, 8, 9);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlashTrapHitBeforeItSpawnedGivesNothingThenBurstsForPointsAndGoes()
	{
		TestScene.Load();
		// Reseeding after Load but before Play changes the generated track. The placement below
		// relies on seed 8 leaving the lane clear.
		Host.Seed(8);
		Program.Press("Play");
		PlayerRun run = TestScene.Player;
		run.Verwandeln(ItemPopUp.ItemTypes.FireSuit);
		Host.RunSeconds(0.25f);
		// Beyond ShowTrigger's reach, on the next section (this seed leaves its top lane clear).
		GameObject trap = TestScene.Place("FlashTrap", Tile(1), 0, 0.5f, 10.5f);
		FlashTrap script = trap.GetComponent<FlashTrap>();
		run.FireSync();
		Host.RunSeconds(0.7f);
		// Before the trap has spawned, the bullet is used up without any effect, and Gems stays at
		// 0.
		Assert.Null(GameObject.Find("FireBullet(Clone)"));
		Assert.False(script.Spawned);
		Assert.Equal("0", Program.Text("Gems"));
		Host.RunSeconds(0.2f);
		// A further 0.2 s brings the player near enough for the trap to spawn. Only then does a
		// second shot pay, raising Gems to 55.
		Assert.True(script.Spawned);
		run.FireSync();
		Host.RunSeconds(0.6f);
		Assert.Equal("55", Program.Text("Gems"));
		Host.RunSeconds(1);
		Assert.True(trap == null);
		Assert.True(run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LaserSwingsWithTheKeyAndBackThenAFireBulletDropsItAndOpensTheGap()
	{
		PlayerRun run = Run();
		Host.RunSeconds(0.3f);
		// Floor slot 5 of section 1 becomes a laser box, which the later assertion finds at world
		// z 18.5.
		GameObject box = Slot("LaserBox", 5, 1);
		LaserCube laser = box.transform.FindChild("Laser").GetComponent<LaserCube>();
		Transform body = box.transform.FindChild("Body");
		Transform gap = box.transform.FindChild("GapTrigger");
		Host.RunFrames(1);
		Host.PressKey(KeyCode.A);
		Host.RunSeconds(0.25f);
		// The turn key swings the laser's yaw to between 60 and 90 degrees within 0.25 s. After
		// another 0.5 s the yaw is back to 0, checked to one decimal place.
		Assert.InRange(laser.Root.localEulerAngles.y, 60, 90);
		Host.RunSeconds(0.5f);
		Assert.Equal(0, laser.Root.localEulerAngles.y, 1);
		run.Verwandeln(ItemPopUp.ItemTypes.FireSuit);
		run.FireSync();
		Host.RunSeconds(0.5f);
		Assert.Equal("50", Program.Text("Gems"));
		Assert.False(laser.Ani1.gameObject.activeSelf);
		Assert.True(gap.gameObject.activeSelf);
		// Shot from afar: the body drops, the gap stays at the slot and catches the player running on.
		Host.RunSeconds(1);
		Assert.True(body.position.y < -1);
		// The gap stays at the slot while the body falls, so the player still runs into it. The
		// stop is expected between z 17 and 19.
		Assert.Equal(new Vector3(0, 0, 18.5f), gap.position);
		Assert.True(run.GameIsRunning);
		Host.RunSeconds(1.5f);
		Assert.False(run.GameIsRunning);
		Assert.InRange(run.transform.position.z, 17, 19);

		Tile(1).GenAlternativeBoxes();
		GameObject shown = System.Array.Find(Tile(1).MyCubes, c => c.name == "LaserBox(Clone)");
		Host.RunFrames(1);
		// After one frame a generated laser box is detached from its section. A Normal event on
		// its Laser child puts it back under section 1.
		Assert.Null(shown.transform.parent);
		shown.transform.FindChild("Laser").gameObject.SendMessage("Normal");
		Assert.Same(Tile(1).transform, shown.transform.parent);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrapBoxPopsUpOnceAndItsShotKillsThePlayer()
	{
		PlayerRun run = Run();
		// A trap box at slot 10 of section 0 pops up within 0.6 s. Its entry trigger is then
		// switched off, so the pop-up cannot fire again.
		TrapBox trap = Slot("TrapBox", 10).GetComponent<TrapBox>();
		Host.RunSeconds(0.6f);
		Assert.True(trap.TrapBoxAni1["PopUp"].time > 0);
		Assert.False(trap.transform.FindChild("TriggerTrapBox").gameObject.activeSelf);
		trap.TrapBoxAni1.gameObject.SendMessage("Shoot");
		Host.RunSeconds(1);
		Assert.False(run.GameIsRunning);
		Assert.True(run.transform.position.z < 9);

		// A shot from the next section breaks a block on this one where it stands; a fire bullet breaks the box.
		TestScene.Place("Cube", Tile(0), 0, 1, 12.5f);
		trap = Slot("TrapBox", 0, 1).GetComponent<TrapBox>();
		trap.StartTrap();
		trap.TrapBoxAni1.gameObject.SendMessage("Shoot");
		Host.RunFrames(3);
		Assert.Equal(new Vector3(0, 1, 12.5f), GameObject.Find("broken_cube(Clone)").transform.position);
		// The count is read rather than assumed, since the earlier part of the test may already
		// have changed it.
		int gems = int.Parse(Program.Text("Gems"));
		Object.Instantiate(Scene.Prefabs["FireBullet"], trap.transform.position + Vector3.up, Scene.Prefabs["FireBullet"].transform.rotation);
		Host.RunSeconds(1);
		Assert.Equal((gems + 50).ToString(), Program.Text("Gems"));
		Assert.True(trap.TrapBoxAni1.transform.position.y < -1);
		Assert.True(trap.transform.FindChild("GapTrigger").gameObject.activeSelf);
		// Slot 0 of section 1 sits at world z 13.5, one unit per slot before slot 5 at 18.5. The
		// box itself stays put while its animated part drops below y -1.
		Assert.Equal(new Vector3(0, 0, 13.5f), trap.transform.position);
		trap.TrapBoxAni1.gameObject.SendMessage("ReplaceWithRealCube");
		Host.RunFrames(1);
		// After the burst, the ReplaceWithRealCube clip event creates no RealCube.
		Assert.Null(GameObject.Find("RealCube"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrapBoxMissesAPlayerWhoTurnedAndHidesBeforeIt()
	{
		PlayerRun run = Run();
		TrapBox trap = Slot("TrapBox", 10).GetComponent<TrapBox>();
		Host.RunSeconds(0.6f);
		// Turning 0.2 s before the shot takes the player out of the line of fire. Both Die clips
		// start and the run continues.
		Host.PressKey(KeyCode.A);
		Host.RunSeconds(0.2f);
		trap.TrapBoxAni1.gameObject.SendMessage("Shoot");
		Host.RunSeconds(0.8f);
		Assert.True(trap.TrapBoxAni1["Die"].time > 0);
		Assert.True(trap.TrapBoxAni2["Die"].time > 0);
		Assert.True(run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PressCubeAttacksAndItsClipEventsFlashShakeAndTakeTheCube()
	{
		PlayerRun run = Run();
		Tile(0).GenPressCubes();
		Transform tile = Tile(0).transform;
		// The newly made press cube is expected as the section's last child.
		PressCube press = tile.GetChild(tile.childCount - 1).GetComponent<PressCube>();
		Host.RunSeconds(0.1f);
		// Within 0.1 s the press cube is unparented and its gap trigger is active.
		Assert.Null(press.transform.parent);
		Assert.True(press.GapTrigger.activeSelf);
		GameObject realCube = press.RealCube;
		Vector3 camera = run.CamTransform.localPosition;
		press.gameObject.SendMessage("BuildUp");
		// BuildUp and Impact are sent as clip events. Impact is expected to raise the flash above
		// 0.95 alpha and move the camera.
		press.gameObject.SendMessage("Impact");
		Host.RunFrames(1);
		Assert.True(run.FlashScript.alpha > 0.95f);
		Assert.NotEqual(camera, run.CamTransform.localPosition);
		// Switch destroys the real cube it held. The player then falls within a second.
		press.gameObject.SendMessage("Switch");
		Host.RunFrames(1);
		Assert.True(realCube == null);
		Host.RunSeconds(1);
		Assert.False(run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}
}
