using UnityEngine;

/// <summary>
/// Loads the example's MainGame scene on a clean engine, as the program does.
/// </summary>
public static class TestScene
{
	public static void Load()
	{
		Host.Reset();
		Scene.Register();
		Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		Host.Seed(1);
		Application.LoadLevel("MainGame");
		Host.RunSeconds(1);
	}

	public static PlayerRun Player
	{
		get { return GameObject.Find("Player").GetComponent<PlayerRun>(); }
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
