using System;
using UnityEngine;

/// <summary>
/// The start: loads MainGame and plays one session as a user would, printing what the game shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Register();
		Host.Seed(1);
		Application.LoadLevel("MainGame");
		Host.RunSeconds(1);
		Say("Menu: total gems " + Text("TotalMoney") + ", longest time " + Text("LongestTime"));

		Press("Play");
		Say("Play pressed: the run starts");
		Play(20, true);
		Play(60, false);
		Host.RunSeconds(1);
		Say("Dead after " + Menu().Meter + " m with " + Text("Gems") + " gems; end screen alpha " + Alpha("Replay"));
		Say("Stored total gems: " + CryptoPlayerPrefs.GetInt("DiamantenAll"));

		Press("ShowShop");
		Host.RunSeconds(4);
		for(int i = 0; i < 3; i++)
		{
			Say("Shop slot " + i + ": " + Text("Name" + i) + " for " + Text("Price" + i) + ", stock " + Text("Stock" + i));
		}
		Say("Before buying: gems " + Text("Tressor") + ", stock " + Text("Stock0"));
		Press("Buy0");
		Host.RunSeconds(1);
		Say("After buying: gems " + Text("Tressor") + ", stock " + Text("Stock0"));

		Press("Back");
		Host.RunSeconds(5);
		Say("Back on the end screen: Replay alpha " + Alpha("Replay") + ", ShowShop alpha " + Alpha("ShowShop"));
		Press("Replay");
		Host.RunFrames(2);
		Say("Replay pressed: level " + Application.loadedLevelName + ", running at once: " + GameObject.Find("Player").GetComponent<PlayerRun>().GameIsRunning + ", volume " + AudioListener.volume);
		Play(3, true);
		Say("The next run is at " + Menu().Meter + " m");
	}

	public static void Say(string line)
	{
		Console.WriteLine("> " + line);
	}

	public static Menu Menu()
	{
		return Camera.main.GetComponent<Menu>();
	}

	public static string Text(string label)
	{
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	static float Alpha(string widget)
	{
		return GameObject.Find(widget).GetComponent<UIWidget>().color.a;
	}

	/// <summary>
	/// A touch on the button: pressed, then released.
	/// </summary>
	public static void Press(string button)
	{
		GameObject.Find(button).SendMessage("OnPress", true);
		GameObject.Find(button).SendMessage("OnPress", false);
		Host.RunFrames(1);
	}

	/// <summary>
	/// A mouse drag on the right half of the screen.
	/// </summary>
	public static void Swipe(bool left)
	{
		Host.MoveMouse(new Vector3(600, 300, 0));
		Host.PressMouse();
		Host.MoveMouse(new Vector3(left ? 450 : 750, 300, 0));
		Host.ReleaseMouse();
	}

	/// <summary>
	/// Runs for up to the given seconds or until the player dies. Steering, the user looks a few
	/// units ahead and turns a block away from the top, or an item to it.
	/// </summary>
	public static void Play(float seconds, bool steer)
	{
		PlayerRun player = GameObject.Find("Player").GetComponent<PlayerRun>();
		Generator generator = Camera.main.GetComponent<Generator>();
		int sections = generator.SpawnedTiles;
		string gems = Text("Gems");
		bool keys = false;
		int frame = 0;
		for(float t = 0; t < seconds && player.GameIsRunning; t += Host.FrameTime)
		{
			frame++;
			Host.RunFrames(1);
			if(generator.SpawnedTiles != sections)
			{
				sections = generator.SpawnedTiles;
				Say("Section " + sections + " added at the end of the track");
			}
			if(Text("Gems") != gems)
			{
				gems = Text("Gems");
				Say("Gems: " + gems);
			}
			int turn = steer && frame % 6 == 0 ? Look(player.transform.position.z) : 0;
			if(turn != 0)
			{
				keys = !keys;
				Say("Turn " + (turn > 0 ? "left" : "right") + (keys ? " with the " + (turn > 0 ? "D" : "A") + " key" : " with a swipe"));
				if(keys)
				{
					Host.PressKey(turn > 0 ? KeyCode.D : KeyCode.A);
				}
				else
				{
					Swipe(turn > 0);
				}
			}
		}
	}

	/// <summary>
	/// 1 to turn left (the right side comes up), -1 to turn right, 0 to go on. Sides: 0 right,
	/// 1 top, 2 left, 3 bottom.
	/// </summary>
	static int Look(float z)
	{
		bool[] blocks = new bool[4], items = new bool[4];
		Transform track = GameObject.Find("MainTile").transform;
		for(int i = 0; i < track.childCount; i++)
		{
			for(int j = 0; j < track.GetChild(i).childCount; j++)
			{
				Transform thing = track.GetChild(i).GetChild(j);
				Vector3 p = thing.position;
				if(p.z > z - 1f && p.z < z + 3f && (p.x != 0 || p.y != 0))
				{
					int side = (int)Math.Round(Math.Atan2(p.y, p.x) / (Math.PI / 2) + 4) % 4;
					blocks[side] |= thing.CompareTag("Boden") && thing.gameObject.layer == 8;
					items[side] |= thing.CompareTag("Item") && p.z > z + 0.5f;
				}
			}
		}
		if(blocks[1] || (!items[1] && (items[0] || items[2])))
		{
			if(!blocks[0] && (blocks[1] || items[0]))
			{
				return 1;
			}
			if(!blocks[2])
			{
				return -1;
			}
		}
		return 0;
	}
}
