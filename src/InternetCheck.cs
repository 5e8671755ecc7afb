/*
 * Keeps the player in "MainGame" only while the internet is reachable. From MainGame it loads
 * "NoInternet" when there is no connection, and from any other scene it loads MainGame once there
 * is one. The check runs on Awake and on every pause or resume. In the NoInternet scene, Awake
 * first destroys the object tagged "Replay".
 */
using System;
using UnityEngine;
[Serializable]
public class InternetCheck : MonoBehaviour
{

	private void Awake()
	{
		if (Application.loadedLevelName == "NoInternet")
		{
			UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("Replay"));
		}
		CheckInternetConnection();
	}

	public void CheckInternetConnection()
	{
		print("------------------------ Interneto Check ------------------------");
		if (Application.loadedLevelName == "MainGame")
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Application.LoadLevel("NoInternet");
			}
		}
		else if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.LoadLevel("MainGame");
		}
	}

	public void OnApplicationPause(bool pause)
	{
		CheckInternetConnection();
	}
}
