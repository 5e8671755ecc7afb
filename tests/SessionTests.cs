/*
 * Plays one whole session: a run that collects more than ten gems, a run to the end that saves the
 * menu's gem count as DiamantenAll, a purchase of the first shop item for 10, then Back and Replay
 * into a new running game.
 */
using UnityEngine;
using Xunit;

public class SessionTests
{
	[Fact]
	public void ASessionCollectsGemsSavesThemOnceAndBuysAnItem()
	{
		TestScene.Load();
		Program.Press("Play");
		Program.Play(20, true);
		int gems = int.Parse(Program.Text("Gems"));
		Assert.True(gems > 10);
		Program.Play(60, false);
		Assert.False(TestScene.Player.GameIsRunning);
		int total = CryptoPlayerPrefs.GetInt("DiamantenAll");
		Assert.Equal(Program.Menu().Gamas, total);

		Program.Press("ShowShop");
		Host.RunSeconds(4);
		// Opening the shop must not change the saved total.
		Assert.Equal(total, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal(total.ToString(), Program.Text("Tressor"));
		Program.Press("Buy0");
		Host.RunSeconds(1);
		Assert.Equal(total - 10, CryptoPlayerPrefs.GetInt("DiamantenAll"));
		Assert.Equal((total - 10).ToString(), Program.Text("Tressor"));
		Assert.Equal("1", Program.Text("Stock0"));
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StockItems")[0]);

		Program.Press("Back");
		Host.RunSeconds(3);
		Program.Press("Replay");
		Host.RunFrames(2);
		Assert.True(TestScene.Player.GameIsRunning);
		Assert.Empty(Host.Errors);
	}
}
