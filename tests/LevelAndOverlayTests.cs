/*
 * Drives the game through the test host to check scene switching and overlays. Losing the network
 * sends MainGame to a NoInternet level, and regaining it while the app resumes brings MainGame
 * back. The tutorial's escape fades a black widget in before MainGame loads, and the start flash,
 * viewport camera and Replay button are checked against expected values. Each test loads the test
 * scene first and moves time on only through Host.RunFrames or Host.RunSeconds, so every assertion
 * reads the state after a known amount of simulated time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelAndOverlayTests
{
	/// <summary>
	/// True only when a player exists and its PlayerRun reports a running game; Unity's overloaded
	/// == makes a destroyed player count as null here.
	/// </summary>
	static bool Running(GameObject player)
	{
		return player != null && player.GetComponent<PlayerRun>().GameIsRunning;
	}

	[Fact]
	public void WithoutAConnectionMainGameSwitchesToNoInternetAndBackOnceConnected()
	{
		TestScene.Load();
		GameObject music = GameObject.Find("BackgroundMusic");
		Host.SetReachability(NetworkReachability.NotReachable);
		Application.LoadLevel("MainGame");
		Host.RunFrames(1);
		Assert.Equal("NoInternet", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("NoInternetNote"));
		Assert.Null(GameObject.Find("Player"));
		Assert.Null(GameObject.FindWithTag("Replay"));

		// Pausing while still unreachable must keep the NoInternet level; only the resume after
		// reachability returns switches back, within one simulated second.
		Host.ApplicationPause(true);
		Host.RunFrames(1);
		Assert.Equal("NoInternet", Application.loadedLevelName);
		Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		Host.ApplicationPause(false);
		Host.RunSeconds(1);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Null(GameObject.Find("NoInternetNote"));
		Assert.NotNull(GameObject.FindWithTag("Replay"));
		// The same BackgroundMusic instance must survive both level loads; a frame after
		// destroying it none remains, so the loads made no second copy.
		Assert.True(music == GameObject.Find("BackgroundMusic"));
		Object.Destroy(music);
		Host.RunFrames(1);
		Assert.Null(GameObject.Find("BackgroundMusic"));

		Program.Press("Replay");
		Host.RunFrames(1);
		Assert.True(Running(GameObject.Find("Player")));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TutorialEscapeFadesToBlackThenLoadsMainGame()
	{
		TestScene.Load();
		GameObject player = GameObject.Find("Player");
		Program.Press("TutorialEscape");
		// At 0.9 s the black widget is nearly opaque but the old player still exists; by 1.1 s
		// MainGame has loaded and the old reference reads as null.
		Host.RunSeconds(0.9f);
		Assert.True(TestScene.Find<UIWidget>("BlackOut").color.a > 0.8f);
		Assert.True(player == GameObject.Find("Player"));
		Host.RunSeconds(0.2f);
		Assert.True(player == null);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Player"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OverlayFadesInViewportFollowsCornersAndReplayKeepsMusicAndVolume()
	{
		TestScene.Load();
		FadeInC flash = TestScene.Find<FadeInC>("Flash");
		Assert.InRange(flash.ColorNew.a, 0.65f, 0.75f);
		Host.RunSeconds(3);
		Assert.Equal(0, flash.ColorNew.a);

		Camera view = TestScene.Find<Camera>("ViewportCamera");
		// The expected rect is centred, since 0.35 + 0.3 + 0.35 = 1 on each axis; values are
		// rounded to three places to absorb float error.
		Assert.Equal(new[] { 0.35, 0.35, 0.3, 0.3, 0.3 }, new[] { view.rect.x, view.rect.y, view.rect.width, view.rect.height, view.orthographicSize }.Select(v => Math.Round(v, 3)));

		GameObject replay = GameObject.FindWithTag("Replay");
		GameObject music = GameObject.Find("BackgroundMusic");
		Program.Press("Replay");
		// Replay acts without stepping a frame: volume is 1, the old flash is gone and a new one
		// starts almost opaque, while Replay and music stay the same instances.
		Assert.Equal(1, AudioListener.volume);
		Assert.True(flash == null);
		Assert.True(TestScene.Find<FadeInC>("Flash").alpha > 0.9f);
		Assert.True(replay == GameObject.FindWithTag("Replay"));
		Assert.True(music == GameObject.Find("BackgroundMusic"));
		Assert.True(Running(GameObject.Find("Player")));
		Assert.Empty(Host.Errors);
	}
}
