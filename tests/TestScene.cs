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
	/// A copy of the scene's prefab at a local place under parent, as Tile places one.
	/// </summary>
	public static GameObject Place(string prefab, Component parent, float x, float y, float z)
	{
		GameObject placed = (GameObject)Object.Instantiate(Scene.Prefabs[prefab], Vector3.zero, Quaternion.identity);
		placed.transform.parent = parent.transform;
		placed.transform.localPosition = new Vector3(x, y, z);
		return placed;
	}

	/// <summary>
	/// A copy of the scene's prefab on the track, dz ahead of the player.
	/// </summary>
	public static GameObject Ahead(string prefab, float x, float y, float dz)
	{
		return Place(prefab, GameObject.Find("MainTile").transform, x, y, Player.transform.position.z + dz);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
