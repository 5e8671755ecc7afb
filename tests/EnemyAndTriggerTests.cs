/*
 * Drives the game's enemies and track triggers frame by frame in a loaded test scene and checks
 * positions, messages, points and deaths. Each test calls TestScene.Load first, builds track with
 * Section, which chains each new tile at the previous tile's SpawnPoint, places props or triggers
 * on it, then advances time through Host and reads state through Program and the player. Take
 * renames each object it fetches to "Taken", so the next GameObject.Find of the same clone name
 * reaches another object or null; several tests count copies that way. Every test ends by
 * requiring Host.Errors to be empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Rocket cubes, parasite, E-bug, rolling ball, enemy rocket, and the track's triggers.
public class EnemyAndTriggerTests
{
	static PlayerRun Run { get { return TestScene.Player; } }

	// An empty section at the end of the track, placed as Generator places one.
	static Tile Section()
	{
		Generator generator = Camera.main.GetComponent<Generator>();
		// Assigning parent after Instantiate keeps the world place at LastPoint, and moving
		// LastPoint to the new SpawnPoint makes the next call continue from this tile's end.
		GameObject tile = (GameObject)Object.Instantiate(generator.BaseLine, generator.LastPoint.position, generator.LastPoint.rotation);
		tile.transform.parent = generator.MainTile;
		generator.LastPoint = tile.GetComponent<Tile>().SpawnPoint;
		return tile.GetComponent<Tile>();
	}

	// A trigger box across the track at the tile's local z, as a scene would hold one.
	static T Trigger<T>(Component tile, float z) where T : Component
	{
		GameObject made = new GameObject(typeof(T).Name);
		made.transform.parent = tile.transform;
		made.transform.localPosition = new Vector3(0, 1, z);
		// The box is 3 across, 8 high and 0.5 along the track before the tile's scale;
		// Physics.Step reports it only against a collider that has a rigidbody, since the trigger
		// has none.
		BoxCollider box = made.AddComponent<BoxCollider>();
		box.size = new Vector3(3, 8, 0.5f);
		box.isTrigger = true;
		return made.AddComponent<T>();
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		// Each pass adds Host.FrameTime and runs one frame until done holds or the time is used
		// up; the last done() call lets a condition met on the final frame still count, and 0
		// seconds runs no frame.
		for(float t = 0; t < seconds && !done(); t += Host.FrameTime)
		{
			Host.RunFrames(1);
		}
		return done();
	}

	static T[] Children<T>(Component tile) where T : Component
	{
		// Only direct children are looked at, in child order, and those without a T are dropped.
		return Enumerable.Range(0, tile.transform.childCount).Select(i => tile.transform.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
	}

	static T Take<T>(string name) where T : Component
	{
		GameObject found = GameObject.Find(name);
		// Renaming makes the next Find with the same name return another object, or null once none
		// is left; the name must exist, since a null from Find makes this line throw.
		found.name = "Taken";
		return found.GetComponent<T>();
	}

	// The three E-bugs PlayerRun drops above the tile, nearest first.
	static BugE[] Bugs(Tile tile)
	{
		Run.TileSpawned(tile.transform);
		// Each of the three Take calls renames its clone, so the three Finds return three
		// different bugs.
		return Enumerable.Range(0, 3).Select(i => Take<BugE>("EBug(Clone)")).OrderBy(b => b.transform.position.z).ToArray();
	}

	// A homing rocket at that place, as RocketFire sends one.
	static GameObject Rocket(Vector3 at)
	{
		GameObject rocket = (GameObject)Object.Instantiate(Scene.Prefabs["HomingRocket"], at, Quaternion.identity);
		rocket.GetComponent<Rockets>().ZerberstScript.PlayerScript = Run;
		return rocket;
	}

	// A walking player put just before that place runs into its gap and falls.
	static void WalkInto(Vector3 place)
	{
		Program.Press("Play");
		// Worked case: a place at z 20 puts the player at (0, 1, 18.5), 1.5 units short; within
		// half a second the run must stop with the player below 0.9.
		Run.transform.position = new Vector3(0, 1, place.z - 1.5f);
		Host.RunSeconds(0.5f);
		Assert.False(Run.GameIsRunning);
		Assert.True(Run.transform.position.y < 0.9f);
	}

	// An enemy rocket whose flight has brought its hitting part to the place given.
	static Rocket Fly(Func<Vector3> place)
	{
		Rocket rocket = ((GameObject)Object.Instantiate(Scene.Prefabs["EnemyRocket"], Vector3.zero, Quaternion.identity)).GetComponent<Rocket>();
		Host.RunFrames(1);
		// The place is read only after the first frame, so a delegate that follows the player
		// gives where the player is at that moment.
		rocket.HitPos.position = place();
		Host.RunFrames(1);
		return rocket;
	}

	[Fact]
	public void RocketCubesOpenInTurnLowerTheSkyLimitAndBurstOnce()
	{
		TestScene.Load();
		Tile tile = Section();
		SkyLimit sky = GameObject.FindWithTag("SkyLimit").GetComponent<SkyLimit>();
		sky.InstantOben();
		tile.GenRocketCubes();
		// Sorting by z descending makes cubes[0] the farthest along; the asserts expect it to
		// leave the tile within two frames and the others about a second apart, with the sky limit
		// above 7 meanwhile.
		RocketCube[] cubes = Children<RocketCube>(tile).OrderByDescending(c => c.transform.position.z).ToArray();
		Assert.Equal(3, cubes.Length);
		Host.RunFrames(2);
		Assert.Null(cubes[0].transform.parent);
		Assert.Equal(tile.transform, cubes[1].transform.parent);
		Host.RunSeconds(1);
		Assert.True(sky.YPos > 7);
		Assert.Null(cubes[1].transform.parent);
		Assert.Equal(tile.transform, cubes[2].transform.parent);
		Host.RunSeconds(1);
		Assert.Null(cubes[2].transform.parent);

		Rocket(cubes[2].transform.position);
		Host.RunFrames(15);
		Assert.True(cubes[2].transform.position.y < -0.1f);
		Assert.True(cubes[2].GapTrigger.activeSelf && cubes[2].GapTrigger.transform.parent == null);
		WalkInto(cubes[2].GapTrigger.transform.position);
		Host.RunSeconds(0.5f);
		// The alpha is read just before the burst message so the next check can require it to drop
		// within one frame.
		float flash = Run.FlashScript.alpha;
		cubes[2].ZerberstTrigger.SendMessage("ZerberstRocketCube");
		Host.RunFrames(1);
		Assert.True(Run.FlashScript.alpha < flash);
		Host.RunSeconds(4);
		Assert.Equal(6, sky.YPos);
		// Four seconds on, the sky limit is back at 6 and each cube compares equal to null, as a
		// destroyed Object does under the engine's == rule.
		Assert.True(cubes.All(c => c == null));

		// The hole of a cube that was not burst catches a walking player too.
		TestScene.Load();
		tile = Section();
		tile.GenRocketCubes();
		Host.RunSeconds(0.6f);
		WalkInto(tile.transform.position + new Vector3(0, 0, 12.5f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AParasiteFromAGemStealsTenGemsAndABulletBurstsItForPoints()
	{
		TestScene.Load();
		Tile tile = Section();
		Section();
		TestScene.Place("RedItem", tile, 0, 1, 0.5f);
		TestScene.Place("Gem", tile, 0, 1, 11.5f).GetComponent<ItemPopUp>().ParasiteSpawn = true;
		Program.Press("Play");
		Assert.True(RunUntil(() => GameObject.Find("Parasite(Clone)") != null, 4));
		Parasite parasite = Take<Parasite>("Parasite(Clone)");
		Assert.True(RunUntil(() => parasite.isAtacking, 4));
		// Worked numbers: 50 gems before the attack, 40 after one Attack event, then 40 + 25 = 65
		// once the bullet bursts the parasite.
		Assert.Equal("50", Program.Text("Gems"));
		parasite.transform.FindChild("ParasiteAnimationEvent").gameObject.SendMessage("Attack");
		Assert.Equal("40", Program.Text("Gems"));
		Object.Instantiate(Scene.Prefabs["FireBullet"], parasite.transform.position, Quaternion.identity);
		Host.RunFrames(2);
		Assert.Equal("65", Program.Text("Gems"));
		Host.RunSeconds(3.1f);
		Assert.True(parasite == null);
		Assert.True(Run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AParasiteHomesOnTheHeadStealsNeverBelowZeroAndDiesAfterFiftySeconds()
	{
		TestScene.Load();
		TestScene.Place("Gem", Section(), 0, 1, 3.5f).GetComponent<ItemPopUp>().ParasiteSpawn = true;
		Assert.True(RunUntil(() => GameObject.Find("Parasite(Clone)") != null, 2));
		Parasite parasite = Take<Parasite>("Parasite(Clone)");
		Transform head = GameObject.FindWithTag("HeadTarget").transform;
		Assert.True(RunUntil(() => parasite.Active, 2));
		// Measured once Active turns true; a second later the parasite must be more than 3 units
		// closer to the head target.
		float far = Vector3.Distance(parasite.transform.position, head.position);
		Host.RunSeconds(1);
		Assert.True(Vector3.Distance(parasite.transform.position, head.position) < far - 3);
		Assert.True(RunUntil(() => parasite.isAtacking, 3));
		parasite.transform.FindChild("ParasiteAnimationEvent").gameObject.SendMessage("Attack");
		Assert.Equal("0", Program.Text("Gems"));
		// 52 seconds runs two seconds past the fifty-second life in the test name.
		Host.RunSeconds(52);
		Assert.True(parasite == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EBugsLandWalkClimbAndAreThrownOffAfterALaneWalk()
	{
		TestScene.Load();
		Tile tile = Section();
		TestScene.Place("Cube", tile, 0, 1, 7.5f);
		BugE[] bugs = Bugs(tile);
		bugs[0].Rotate = 0;
		bugs[2].Rotate = 2;
		Host.RunSeconds(1.3f);
		// Heights 0.5, 1.5, 0.5: the middle bug stands a unit higher, on the Cube placed at local
		// z 7.5, which its IsOben confirms below.
		Assert.Equal(new[] { 0.5, 1.5, 0.5 }, bugs.Select(b => Math.Round(b.transform.position.y, 2)));
		Host.RunSeconds(1.2f);
		Assert.True(bugs.All(b => b.Aufgekommen && b.Started));
		Assert.True(bugs[1].IsOben && !bugs[0].IsOben && !bugs[2].IsOben);
		float z = bugs[0].transform.position.z;
		Assert.True(RunUntil(() => bugs[2].MyAnimation["MoveOver"].time > 0, 2));
		// Once the farthest bug's MoveOver clip has started, the nearest must have walked more
		// than one unit back along z at height 0.5.
		Assert.True(bugs[0].transform.position.z < z - 1);
		Assert.Equal(0.5, bugs[0].transform.position.y, 2);

		Program.Swipe(true);
		// A swipe kills only bugs[2]; D must then unparent it and 1.1 s later it is destroyed,
		// while bugs[0] stays on the tile.
		Assert.True(bugs[2].isDead);
		Assert.False(bugs[0].isDead || bugs[1].isDead);
		Assert.Equal(tile.transform, bugs[0].transform.parent);
		Host.PressKey(KeyCode.D);
		Assert.Null(bugs[2].transform.parent);
		Host.RunSeconds(1.1f);
		Assert.True(bugs[2] == null);

		Program.Press("Play");
		Assert.True(RunUntil(() => !Run.GameIsRunning, 3));
		Assert.True(Run.transform.position.z < bugs[0].transform.position.z);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFireBulletBurstsEBugsForFivePointsAndABugFallsThroughAGap()
	{
		TestScene.Load();
		Tile tile = Section();
		Section();
		TestScene.Place("MissingCube", tile, 0, 0, 3.5f);
		Object.Destroy(tile.MyCubes[3]);
		BugE[] bugs = Bugs(tile);
		Host.RunSeconds(4.5f);
		Assert.False(bugs[0].Aufgekommen);
		// The MissingCube at local z 3.5 and the destroyed MyCubes[3] leave the nearest bug
		// nothing to land on, so it drops below -10.
		Assert.True(bugs[0].transform.position.y < -10);
		Program.Press("Play");
		Run.Verwandeln(ItemPopUp.ItemTypes.FireSuit);
		Run.gameObject.SendMessage("FireSync");
		Host.RunSeconds(1);
		Assert.True(bugs[1].isDead && bugs[2].isDead);
		// Two bugs burst at five points each give the 10 asserted.
		Assert.Equal("10", Program.Text("Gems"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ARollingBallKnocksOneWorkerBackAndKillsThePlayer()
	{
		TestScene.Load();
		Section();
		Tile tile = Section();
		GameObject first = TestScene.Place("Worker", tile, 0, 1, 2.5f), second = TestScene.Place("Worker", tile, 0, 1, 1.5f);
		Program.Press("Play");
		Run.StartCoroutine("SpawnKugel", tile.transform);
		Assert.True(RunUntil(() => !Run.GameIsRunning, 5));
		Assert.True(first.transform.position.z < 28 && first.transform.position.y > 2);
		// Worked numbers: local z 1.5 is asserted as world 27.5, so this second section starts at
		// 26 and the first worker at 28; the ball must push that one back and lift it above 2
		// while the second stays put.
		Assert.Equal(new Vector3(0, 1, 27.5f), second.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ARollingBallTurnsWithTheSwipesAndTheTankBurstsItForFivePoints()
	{
		TestScene.Load();
		Tile tile = new[] { Section(), Section(), Section(), Section() }.Last();
		Program.Press("Play");
		Run.Verwandeln(ItemPopUp.ItemTypes.TankSuit);
		Run.StartCoroutine("SpawnKugel", tile.transform);
		Host.RunSeconds(2.1f);
		IndianaJonesKugelScript ball = Take<IndianaJonesKugelScript>("Kugel(Clone)");
		Host.PressKey(KeyCode.D);
		Host.RunSeconds(1);
		// D must carry the ball to x below -0.7 at height about 0, and A must bring it back to x
		// about 0 and above 0.7 in height.
		Assert.True(ball.transform.position.x < -0.7f && Mathf.Abs(ball.transform.position.y) < 0.1f);
		Host.PressKey(KeyCode.A);
		Host.RunSeconds(1);
		Assert.True(Mathf.Abs(ball.transform.position.x) < 0.1f && ball.transform.position.y > 0.7f);
		Assert.True(RunUntil(() => ball.isDead, 2));
		Assert.Equal("5", Program.Text("Gems"));
		Host.RunSeconds(5);
		Assert.True(ball == null);
		Assert.True(Run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEnemyRocketKeepsAheadAndExplodesOnceOnItsClipEvent()
	{
		TestScene.Load();
		Section();
		Section();
		Program.Press("Play");
		Run.StartCoroutine("SpawnBullet");
		Host.RunSeconds(2);
		Rocket rocket = Take<Rocket>("EnemyRocket(Clone)");
		Host.RunSeconds(1);
		Assert.True(Run.FlashScript.alpha < 0.5f);
		float ahead = rocket.transform.position.z - Run.transform.position.z;
		// One second after the rocket is fetched, the flash must be below 0.5 and the rocket 8 to
		// 14 units ahead of the player.
		Assert.True(ahead >= 8 && ahead <= 14);
		GameObject clip = rocket.transform.FindChild("PlayParticleEffect").gameObject;
		clip.SendMessage("TötlicheFracht");
		Host.RunFrames(1);
		Assert.True(Run.FlashScript.alpha > 0.9f);
		Assert.NotEqual(new Vector3(0, 2, -5), Run.CamTransform.localPosition);
		// Renaming the explosion lets the null Find below show that the second TötlicheFracht,
		// half a second later, makes no new one.
		Take<Transform>("Explosion(Clone)");
		Host.RunSeconds(0.5f);
		clip.SendMessage("TötlicheFracht");
		Host.RunFrames(1);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		Host.RunSeconds(0.6f);
		Assert.True(rocket == null);

		// A block in its flight breaks where it stands and the rocket dies; the tank bursts one for 25; the player it reaches dies.
		GameObject block = TestScene.Ahead("Cube", 0, 1, 6);
		Vector3 place = block.transform.position;
		rocket = Fly(() => place);
		Assert.True(block == null);
		Assert.Equal(place, GameObject.Find("broken_cube(Clone)").transform.position);
		Assert.True(rocket.Ani["Die"].time > 0);
		Run.Verwandeln(ItemPopUp.ItemTypes.TankSuit);
		// With the TankSuit, a rocket brought 0.9 ahead of the player bursts for 25 and the run
		// goes on; after ResetItems one on the player ends it.
		rocket = Fly(() => Run.transform.position + new Vector3(0, 0, 0.9f));
		Assert.Equal("25", Program.Text("Gems"));
		Assert.True(rocket.Ani["Die"].time > 0 && Run.GameIsRunning);
		Run.ResetItems();
		Fly(() => Run.transform.position);
		Assert.False(Run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SpikesBuildUpFoldAwayAndLeaveTheBasicCube()
	{
		TestScene.Load();
		Tile tile = Section();
		Section();
		GameObject spike = TestScene.Place("spike_cube", tile, 1, 0, 3.5f);
		AnimationEvents events = spike.transform.FindChild("Stachel").GetComponent<AnimationEvents>();
		Program.Press("Play");
		Host.RunSeconds(2);
		Assert.True(events.MyModel["BildUpStachel"].time > 0);
		Host.RunSeconds(1);
		Assert.True(events.MyModel["AbbauStachel"].time > 0);
		// BildUpStachel must have started within 2 s and AbbauStachel within one more, with the
		// EinklappTrigger child gone by then.
		Assert.Null(spike.transform.FindChild("EinklappTrigger"));
		events.gameObject.SendMessage("AbbauFertig");
		Host.RunFrames(1);
		// AbbauFertig, sent to the Stachel object, destroys it within a frame while the cube's
		// Model and basic child stay active.
		Assert.True(events == null);
		Assert.True(spike.GetComponent<CubeScript>().Model.activeSelf && spike.transform.FindChild("basic").gameObject.activeSelf);
		Assert.True(Run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFlyingPlayerPassesAGapAndAWalkingOneFallsAndDies()
	{
		TestScene.Load();
		Tile first = Section();
		Section();
		Tile last = Section();
		first.GenMissing();
		last.GenMissing();
		// fall is the AnimationTrigger of the first MissingCube child on the last section; the
		// first section gets gaps too, to be flown over.
		AnimationTrigger fall = Children<Transform>(last).First(t => t.name.StartsWith("MissingCube")).FindChild("AnimationTrigger").GetComponent<AnimationTrigger>();
		Program.Press("Play");
		Run.Verwandeln(ItemPopUp.ItemTypes.AirSuit);
		Run.FlyStart();
		Host.RunSeconds(4.5f);
		Assert.True(Run.GameIsRunning);
		Run.FlyEnd();
		Assert.True(RunUntil(() => !Run.GameIsRunning, 5));
		Assert.True(fall.Anim["Fall"].time > 0 && fall.Anim.transform.position.y < 0);
		Host.RunSeconds(0.5f);
		Assert.True(Run.transform.position.y < 0.5f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RedCrossForceAndPushDownTriggersActOnThePlayer()
	{
		TestScene.Load();
		Tile tile = Section();
		Section();
		RedCrossTrigger cross = Trigger<RedCrossTrigger>(tile, 1.5f);
		cross.Cross = new GameObject("Cross");
		cross.CrossAnimation = cross.Cross.AddComponent<Animation>();
		// Cross starts inactive so that its switching on and then off can be observed.
		cross.Cross.SetActive(false);
		ForceTrigger force = Trigger<ForceTrigger>(tile, 3.5f);
		force.Anis = new GameObject("ForceItem").AddComponent<Animation>();
		Trigger<PushDown>(tile, 9.5f);
		Program.Press("Play");
		Run.Verwandeln(ItemPopUp.ItemTypes.AirSuit);
		Run.FlyStart();
		Assert.True(RunUntil(() => cross.Cross.activeSelf, 3));
		Assert.True(RunUntil(() => !cross.Cross.activeSelf, 1));
		Assert.True(RunUntil(() => force.Anis["ItemForceActive"].time > 0, 1));
		Assert.Equal(4, force.Anis["ItemForceActive"].layer);
		// While flying, the PushDown trigger at local z 9.5 must bring the player below 2.9
		// without ending the run.
		Assert.True(RunUntil(() => Run.transform.position.y < 2.9f, 2));
		Assert.True(Run.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ARocketBreaksABlockIntoABrokenCubeAndItsTopCubeFalls()
	{
		TestScene.Load();
		Tile tile = Section();
		CubeScript block = TestScene.Place("Cube", tile, 0, 1, 5.5f).GetComponent<CubeScript>();
		GameObject top = TestScene.Place("Cube", tile, 0, 2, 5.5f);
		// The two CubeScripts are linked by hand as a stack: HasTop and TopCube on the block,
		// BottomCube and isTopCube on the top.
		block.HasTop = true;
		block.TopCube = top;
		top.GetComponent<CubeScript>().BottomCube = block.gameObject;
		top.GetComponent<CubeScript>().isTopCube = true;
		GameObject rocket = Rocket(block.transform.position);
		Host.RunFrames(10);
		Assert.True(block == null && rocket == null);
		Transform broken = GameObject.Find("broken_cube(Clone)").transform;
		// Local z 5.5 on this first section is world 18.5, so the section starts at 13, half of
		// the 26 seen for the second section above.
		Assert.Equal(new Vector3(0, 1, 18.5f), broken.position);
		Assert.False(broken.FindChild("mob_hit").gameObject.activeSelf);
		Assert.Null(top.transform.parent);
		Assert.True(top.transform.position.y < 2);

		// A shot that may break floors leaves one broken cube for a block.
		broken.name = "Taken";
		// The first broken cube was renamed, so the one Take and null Find below show that exactly
		// one came from this block.
		GameObject second = TestScene.Place("Cube", tile, 0, 1, 8.5f);
		GameObject shot = (GameObject)Object.Instantiate(Scene.Prefabs["FireBullet"], second.transform.position, Quaternion.Euler(-90, 0, 0));
		shot.GetComponent<BulletScript>().CanKillBoden = true;
		Host.RunFrames(2);
		Assert.True(second == null);
		Take<Transform>("broken_cube(Clone)");
		Assert.Null(GameObject.Find("broken_cube(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ACubeSwapsToATrapBoxAndBackToARealCube()
	{
		TestScene.Load();
		Tile tile = Section();
		GameObject real = TestScene.Place("RealCube", tile, 0, 0, 5.5f);
		real.GetComponent<CubeScript>().MainObject = tile.transform;
		Object.Destroy(tile.MyCubes[5]);
		real.SendMessage("ReplaceWithTrapBox");
		Host.RunFrames(1);
		TrapBox trap = Take<TrapBox>("TrapBox(Clone)");
		Assert.True(real == null && trap.transform.parent == null);
		// World (0, 0, 18.5) is local z 5.5 on a section starting at 13, as in the broken-cube
		// test.
		Assert.Equal(new Vector3(0, 0, 18.5f), trap.transform.position);
		trap.TrapBoxAni1.gameObject.SendMessage("ReplaceWithRealCube");
		Host.RunFrames(1);
		Transform back = GameObject.Find("RealCube").transform;
		Assert.True(trap == null);
		Assert.Equal(tile.transform, back.parent);
		// The returned RealCube must sit under the tile again at the first one's local place.
		Assert.Equal(new Vector3(0, 0, 5.5f), back.localPosition);
		Assert.Empty(Host.Errors);
	}
}
