// Plain stand-in for the Prime31 Google Play billing plug-in (a billing service that is not
// rebuilt). Billing is supported, every purchase comes back failed (unpaid) and a restore finds
// nothing; the answers arrive on the next frame, as the native side's would. Only a test's own
// call may raise purchaseSucceededEvent, through IABAndroidManager.purchaseSucceeded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	static IABAndroidManager manager;

	public static void init(string publicKey)
	{
		if (!manager)
		{
			GameObject managerObject = new GameObject("IABAndroidManager");
			manager = managerObject.AddComponent<IABAndroidManager>();
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
		}
	}

	public static void startCheckBillingAvailableRequest()
	{
		manager.Answer(() => manager.billingSupported("true"));
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("Billing: " + productId + " is not paid for here");
		manager.Answer(() => manager.purchaseFailed(productId));
	}

	public static void restoreTransactions()
	{
		manager.Answer(() => manager.transactionsRestored(""));
	}
}

/// <summary>
/// Receives the native side's answers and raises them as events.
/// </summary>
public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	List<Action> answers = new List<Action>();

	internal void Answer(Action answer)
	{
		answers.Add(answer);
	}

	void Update()
	{
		Action[] due = answers.ToArray();
		answers.Clear();
		foreach (Action answer in due)
			answer();
	}

	public void billingSupported(string supported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(supported == "true");
	}

	public void purchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	public void purchaseFailed(string productId)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(productId);
	}

	public void transactionsRestored(string empty)
	{
		if (transactionsRestoredEvent != null)
			transactionsRestoredEvent();
	}
}
