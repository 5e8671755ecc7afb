// Plain stand-in for the AdMob and Google Play Games bridge (ad and sign-in services that are not
// rebuilt). It lives on the AdmobInstant prefab, tagged Google. ShowAd shows no ad and does what a
// closed interstitial leads to; ShowRanks says that no leaderboard service is here.
using UnityEngine;

public class GoogleAdmobBridge_My : MonoBehaviour
{
	public TweenAlpha BackgroundAplha_Tween;
	public EndScreenServer EndScript;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ShowAd()
	{
		BackgroundAplha_Tween.PlayForward();
		Application.LoadLevel("MainGame");
	}

	public void ShowRanks()
	{
		print("No leaderboard service here");
	}
}
