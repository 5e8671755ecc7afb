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

	/// <summary>
	/// A copy of the scene's prefab on the track, dz ahead of the player.
	/// </summary>
	public static GameObject Place(string prefab, float x, float y, float dz)
	{
		GameObject placed = (GameObject)Object.Instantiate(Scene.Prefabs[prefab], Vector3.zero, Quaternion.identity);
		placed.transform.parent = GameObject.Find("MainTile").transform;
		placed.transform.localPosition = new Vector3(x, y, Player.transform.position.z + dz);
		return placed;
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
