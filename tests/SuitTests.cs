/*
 * Tests each suit through the test host. Run loads the scene and presses Play, Wear puts a pickup
 * two units ahead and gives half a second to collect it, and Hold sends OnPress to a named button
 * to hold or release an ability. Assertions then read the player's PlayerRun state, the model's
 * scale, the generator, Time.timeScale and the saved StockItems array. The last two tests use the
 * in-game shop: one from a replayed run with items in stock, one in shop mode spending
 * DiamantenAll.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The sandwich, the suits and their abilities, the in-game shop panel.
/// </summary>
public class SuitTests
{
	static PlayerRun Player
	{
		get { return TestScene.Player; }
	}

	/// <summary>
	/// Play pressed; with clear set, the sections made next carry no blocks (the generator's amount).
	/// </summary>
	static void Run(bool clear)
	{
		TestScene.Load();
		if(clear)
		{
			Camera.main.GetComponent<Generator>().Amount = 0;
		}
		Program.Press("Play");
		Host.RunFrames(2);
	}

	static void Wear(string suitItem)
	{
		TestScene.Ahead(suitItem, 0, 1, 2);
		Host.RunSeconds(0.5f);
	}

	/// <summary>
	/// Sends OnPress with the given flag straight to the named object, so a button stays held
	/// across simulated seconds until it is called again with false.
	/// </summary>
	static void Hold(string button, bool down)
	{
		GameObject.Find(button).SendMessage("OnPress", down);
	}

	static GameObject Model
	{
		get { return Player.transform.FindChild("Model").gameObject; }
	}

	static int Gems
	{
		get { return int.Parse(Program.Text("Gems")); }
	}

	[Fact]
	public void SandwichGrowsThePlayerRefusesSuitsWhileBigAndShrinksBack()
	{
		// The scene's own track: while big, the player passes blocks on the sides alive.
		Run(false);
		// Footstep messages are sent before, during and after the big state so that any error they
		// raise shows up in Host.Errors.
		for(int i = 0; i < 3; i++)
		{
			Model.SendMessage("PlayFootStep");
		}
		GameObject sandwich = TestScene.Ahead("Sandwhich", 0, 1, 3);
		Host.RunSeconds(1);
		Assert.True(sandwich == null);
		Assert.True(Player.isBig);
		Assert.Equal(new Vector3(2, 2, 2), Model.transform.localScale);
		Model.SendMessage("PlayFootStep");

		// While big, the player takes neither the suit nor a second sandwich: both are marked not
		// alive and the suit type stays Normalo.
		GameObject suit = TestScene.Ahead("AirSuitItem", 0, 1, 3);
		GameObject second = TestScene.Ahead("Sandwhich", 0, 1, 4);
		Host.RunSeconds(1.5f);
		Assert.Equal(ItemPopUp.ItemTypes.Normalo, Player.CurrentAnzugType);
		Assert.False(suit.GetComponent<ItemPopUp>().Alive);
		Assert.False(second.GetComponent<ItemPopUp>().Alive);

		// Nine seconds of play later the sandwich has worn off and the model is back to scale one.
		Program.Play(9, true);
		Assert.True(Player.GameIsRunning);
		Assert.False(Player.isBig);
		Assert.Equal(Vector3.one, Model.transform.localScale);
		Model.SendMessage("PlayFootStep");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AirSuitFliesOverAGapUntilTheFuelIsGoneAndABlueFillUpRefillsIt()
	{
		Run(true);
		Wear("AirSuitItem");
		Assert.NotNull(GameObject.Find("FlyButton"));
		Hold("FlyButton", true);
		Host.RunSeconds(1);
		// Holding fly lifts the player to y 3, and the gap placed below then does not end the run.
		Assert.Equal(3f, Player.transform.position.y, 2);
		TestScene.Ahead("GapTrigger", 0, 0, 3);
		int sections = Camera.main.GetComponent<Generator>().SpawnedTiles;
		Host.RunSeconds(1);
		Assert.True(Player.GameIsRunning);

		// Four more seconds use up the fuel: two more sections have spawned, flying has stopped
		// and the player is back at y 1.
		Host.RunSeconds(4);
		Assert.Equal(sections + 2, Camera.main.GetComponent<Generator>().SpawnedTiles);
		Assert.False(Player.isFlying);
		Assert.Equal(1f, Player.transform.position.y, 2);
		Hold("FlyButton", false);
		GameObject fillUp = TestScene.Ahead("ItemFillUp", 0, 1, 3);
		// The type is set after placing so the pickup acts as a blue fill-up; once it is taken,
		// holding fly lifts the player to y 3 again.
		fillUp.GetComponent<ItemPopUp>().ItemType = ItemPopUp.ItemTypes.FillUp_Blue;
		Host.RunSeconds(1);
		Assert.True(fillUp == null);
		Hold("FlyButton", true);
		Host.RunSeconds(1);
		Assert.Equal(3f, Player.transform.position.y, 2);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BlackMesaPullsItemsTheRocketSuitHitsItsTargetsAndTheTimeSuitSlowsTime()
	{
		Run(true);
		Wear("BlackMesaItem");
		Hold("BlackMesaButton", true);
		int gems = Gems;
		// The gem sits in the other lane, so only the held pull can bring it in; the gem count
		// must rise.
		GameObject gem = TestScene.Ahead("Gem", 1, 0, 4);
		Host.RunSeconds(1);
		Assert.True(gem == null);
		Assert.True(Gems > gems);
		Hold("BlackMesaButton", false);
		Assert.Null(GameObject.Find("SaugTrigger"));

		Wear("RocketItem");
		// Wearing the rocket suit removes the black mesa button, and a block eight ahead in the
		// other lane becomes the first rocket target within 0.3 seconds.
		Assert.Null(GameObject.Find("BlackMesaButton"));
		GameObject block = TestScene.Ahead("Cube", 1, 0, 8);
		Host.RunSeconds(0.3f);
		Assert.Equal(block.transform, Player.TargetForRocket[0]);
		Program.Press("RocketFireButton");
		Host.RunSeconds(1.5f);
		Assert.True(block == null);
		Assert.NotNull(GameObject.Find("broken_cube(Clone)"));

		Wear("TimeSuitItem");
		Hold("TimeButtonButton", true);
		Host.RunFrames(1);
		// Time.timeScale is global, so releasing the button must restore 1 before the test ends.
		Assert.Equal(0.5f, Time.timeScale);
		Hold("TimeButtonButton", false);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Player.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FireSuitShootsABlockAwayAndTheTankSuitOutlivesTheRollingBall()
	{
		Run(true);
		Wear("FireSuitItem");
		GameObject block = TestScene.Ahead("Cube", 0, 1, 5);
		Vector3 place = block.transform.position;
		// FireSync is sent to the model directly, and the broken cube must appear exactly where
		// the block stood.
		Model.SendMessage("FireSync");
		Host.RunSeconds(1.5f);
		Assert.True(block == null);
		Assert.Equal(place, GameObject.Find("broken_cube(Clone)").transform.position);
		Assert.True(Player.GameIsRunning);

		Wear("TankSuitItem");
		Transform track = GameObject.Find("MainTile").transform;
		// SpawnKugel is started by name on the last track section; the ball is looked up after 1.1
		// seconds and must be dead three seconds later.
		Player.StartCoroutine("SpawnKugel", track.GetChild(track.childCount - 1));
		Host.RunSeconds(1.1f);
		IndianaJonesKugelScript ball = TestScene.Find<IndianaJonesKugelScript>("Kugel(Clone)");
		Host.RunSeconds(3);
		Assert.True(ball.isDead);
		Assert.True(Player.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InGameShopPutsSuitsOnFromStockThenFadesAndUnlocksTheLeftHalf()
	{
		TestScene.Load();
		// Positions one and two hold 2 and 1 and position six holds 1; by the end every entry is
		// used. Amount is zeroed after Replay so the run has no blocks.
		CryptoPlayerPrefsX.SetIntArray("StockItems", new[] { 0, 2, 1, 0, 0, 0, 1 });
		Program.Press("Replay");
		Camera.main.GetComponent<Generator>().Amount = 0;
		Host.RunSeconds(1);
		Assert.True(Player.GameIsRunning);
		Assert.Equal("2", Program.Text("ItemCounterLabel"));
		Assert.NotNull(GameObject.Find("TankSuitPreview"));

		Program.Press("IngameItem");
		Assert.Equal(ItemPopUp.ItemTypes.TankSuit, Player.CurrentAnzugType);
		Assert.Equal("1", Program.Text("ItemCounterLabel"));
		// A second press while the tank suit is worn takes nothing, and stock position one stays
		// at 1.
		Program.Press("IngameItem");
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StockItems")[1]);

		Program.Press("IngameNext");
		Assert.NotNull(GameObject.Find("AirSuitPreview"));
		Program.Press("IngameItem");
		Assert.Equal(ItemPopUp.ItemTypes.AirSuit, Player.CurrentAnzugType);
		Assert.NotNull(GameObject.Find("SandwichPreview"));
		// While shop items remain, a left-half drag does not turn the track.
		Swipe(200, 50);
		Host.RunSeconds(0.5f);
		Assert.Equal(0f, GameObject.Find("MainTile").transform.eulerAngles.z, 1);

		Program.Press("IngameNext");
		Program.Press("IngameItem");
		Assert.Equal(ItemPopUp.ItemTypes.TankSuit, Player.CurrentAnzugType);
		// The last press uses the sandwich: all stock is zero, the shop fades to alpha 0 and the
		// same left-half drag now turns the track 90 degrees.
		Program.Press("IngameItem");
		Host.RunSeconds(1);
		Assert.True(Player.isBig);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, CryptoPlayerPrefsX.GetIntArray("StockItems"));
		Assert.Equal(0f, GameObject.Find("IngameShop").GetComponent<UIWidget>().color.a);
		Swipe(200, 50);
		Host.RunSeconds(0.5f);
		Assert.Equal(90f, GameObject.Find("MainTile").transform.eulerAngles.z, 1);
		Assert.True(Player.GameIsRunning);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Drags the mouse along y 300 from one x to another between press and release.
	/// </summary>
	static void Swipe(float from, float to)
	{
		Host.MoveMouse(new Vector3(from, 300, 0));
		Host.PressMouse();
		Host.MoveMouse(new Vector3(to, 300, 0));
		Host.ReleaseMouse();
	}

	[Fact]
	public void InGameShopInShopModeBuysStockForGemsOnlyWhenThereAreEnough()
	{
		TestScene.Load();
		CryptoPlayerPrefs.SetInt("DiamantenAll", 15);
		Application.LoadLevel("MainGame");
		Host.RunSeconds(1);
		// ShopModus is set directly so that IngameItem buys stock instead of putting a suit on.
		TestScene.Find<Shop_IngamGUICentral>("IngameShop").ShopModus = true;

		Program.Press("IngameItem");
		Host.RunSeconds(1.5f);
		// 15 - 10 = 5 after the first buy; the second needs 10 with only 5 left, so the total
		// stays 5 and stock entry 0 stays 1.
		Assert.Equal(5, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal("5", Program.Text("IngameTotal"));
		Assert.Equal("1", Program.Text("ItemCounterLabel"));

		Program.Press("IngameItem");
		Host.RunSeconds(1.5f);
		Assert.Equal(5, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StockItems")[0]);
		Assert.Empty(Host.Errors);
	}
}
