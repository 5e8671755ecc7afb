/*
 * Runs the in-game item panel and the shop. The item stock is saved in CryptoPlayerPrefsX under
 * StockItems and the money under DiamantenAll, and most methods reload the stock before reading
 * it. SelectedItem indexes ItemStock, the previews, prices and titles together, so these arrays
 * must line up. CheckAll and CheckIfAvailable fade the panel in or out depending on whether any
 * stock remains, and lock or unlock the player's left input to match. Choosen either spends one
 * item to transform the player or, in ShopModus, buys one for its price.
 */
using UnityEngine;
using System.Collections;

public class Shop_IngamGUICentral : MonoBehaviour {
	
	public UISprite ItemPreview;
	public GameObject NextButton;
	
	public int SelectedItem;
	
	public int[] ItemStock;
	public Texture2D[] AvailibleItems;
	
	public ItemPopUp.ItemTypes[] AvailableItemTypes;
	public PlayerRun PlayerScript;
	public UILabel ItemCounterLabel;
	public TweenAlpha PanelAplhaTween;
	public TweenScale SwitchTween;
	
	public UILabel Title1Label;
	public UILabel Title2Label;
	public UILabel PriceLabel;
	
	int run;
	public AudioClip FailBuy;
	
	public AudioSource CamSource;
	
	public GameObject[] ItemsPreviews;

	public Transform ItemPivot;

	public GameObject Plus1;

	public UILabel TotalMoneyLabel;
	public TweenColor TotalMoneyLabelColorTween;
	public TweenColor KontoSproteColorTween;
	public TweenColor AbziehColorTween;
	public Color GreenColor;
	
	public bool ShopModus;
	
	public Transform Minus1Parent;
	
	public GameObject Minus1;


	
	// Use this for initialization
	void Start () {
	
		CheckAll ();
	}
	
	/// <summary>
	/// These default to six entries; RefreshPrice indexes all of them with SelectedItem.
	/// </summary>
	public int[] Prices = new int[6];
	
	public string[] Titel1 = new string[6];
	public string[] Titel2 = new string[6];

	public Color[] TitelColors = new Color[6];
	
	/// <summary>
	/// Waits until the end of the current frame before locking the player's left input.
	/// </summary>
	public IEnumerator Lock_Touch () {
		yield return new WaitForEndOfFrame ();
		PlayerScript.LockLeft();
	}
	
	public void CheckAll () {
		run = 0;
		CheckIfAvailable ();
		
		SwitchTween.method = UITweener.Method.BounceIn;
		
		// isAvailabe has just been set by CheckIfAvailable.
		if (isAvailabe == true) {
			RefreshItemCounter();
			
			
			if (PlayerScript.GameIsRunning) {
				StartCoroutine (Lock_Touch ());
			}

		}
		
		// Skips the block when SelectedItem is past the loaded stock; for example, 4 stored counts
		// and SelectedItem 5 leave the previews unchanged.
		if (SelectedItem <= ItemStock.Length - 1) {
		
			// If the selected slot is empty, the selection moves on to the next item that has
			// stock.
			if (ItemStock[SelectedItem] == 0 && isAvailabe == true) {
				print ("-------------------------------------------------------------------------------------------");
				
			MoveToNextAvailableItem ();
			}

			
			// Shows only the preview at SelectedItem and hides all the others.
			if (isAvailabe == true && ItemStock[SelectedItem] != 0) {
				for (int a = 0; a < ItemsPreviews.Length; a++) {
					if (a == SelectedItem) {
						ItemsPreviews[a].gameObject.SetActive (true);
					} else {
						ItemsPreviews[a].gameObject.SetActive (false);
					}
				}
			}
			
			SwitchTween.PlayForward ();
		}

	}
	
	public void RefreshPrice () {
		PriceLabel.text = Prices[SelectedItem].ToString ();
		
		Title1Label.text = Titel1[SelectedItem];
		Title2Label.text = Titel2[SelectedItem];
		
		Title1Label.color = TitelColors[SelectedItem];
	}

	/// <summary>
	/// Fades the panel alpha from 1 to 0 and plays the switch tween backward.
	/// </summary>
	public void FadeOutButtons () {


			PanelAplhaTween.from = 1;
			PanelAplhaTween.to = 0;
			PanelAplhaTween.ResetToBeginning ();
			PanelAplhaTween.PlayForward ();
			SwitchTween.PlayReverse ();
	}
	
	public int check;
	
	public bool isAvailabe;
	
	public void CheckIfAvailable () {

		// Replaces the in-memory stock with the saved array.
		ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");
		
		if (run == 0) {
			run++;
		}

			RefreshItemCounter();
			

			// Sums all counts, and any nonzero total makes the panel available; for example,
			// {0,2,0} gives 2.
			check = 0;
			for (int a = 0; a < ItemStock.Length; a++) {
				check += ItemStock[a];
			}
			
			if (check != 0) {
					// Only the change from unavailable to available fades the panel in, so
					// repeated calls don't restart the tween.
					if (isAvailabe == false) {
						isAvailabe = true;
						PanelAplhaTween.from = 0;
						PanelAplhaTween.to = 1;
						PanelAplhaTween.ResetToBeginning ();
						PanelAplhaTween.PlayForward ();
						SwitchTween.PlayForward ();
						
						if (PlayerScript.GameIsRunning) {
							StartCoroutine (Lock_Touch ());
						}
					}
			} else {
				// No stock is left: the left-input lock is released and the fade-out runs on every
				// such call.
				PlayerScript.UnlockLeft ();
				
				isAvailabe = false;
				
				FadeOutButtons ();
			}

		
		
		
	}
	
	int ItemsCount;
	
	public void RefreshItemCounter () {
		
		// Reads the stock fresh, then shows the count for SelectedItem, which must be a valid
		// index.
		ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");

		ItemCounterLabel.text = ItemStock[SelectedItem].ToString ();
	}
	
	/// <summary>
	/// Flashes the money label and the account sprite red. Then, over length seconds, the label
	/// counts from its shown number to the saved total.
	/// </summary>
	IEnumerator UserTotalCount (float length) {
		TotalMoneyLabelColorTween.from = Color.white;
		TotalMoneyLabelColorTween.to = Color.red;
		TotalMoneyLabelColorTween.duration = 0.3f;
		TotalMoneyLabelColorTween.ResetToBeginning ();
		TotalMoneyLabelColorTween.PlayForward ();

		KontoSproteColorTween.from = Color.white;
		KontoSproteColorTween.to = Color.red;
		KontoSproteColorTween.duration = 0.3f;
		KontoSproteColorTween.ResetToBeginning ();
		KontoSproteColorTween.PlayForward ();
		
		// The label must hold a plain integer, because int.Parse throws on anything else.
		float start = int.Parse (TotalMoneyLabel.text);
		float end  = CryptoPlayerPrefs.GetInt ("DiamantenAll");
		
		float i = 0.0f;
		while (i <= 1.0f) {
			TotalMoneyLabel.text = Mathf.RoundToInt (Mathf.Lerp (start,end,i)).ToString ();
			yield return new WaitForEndOfFrame ();
			i += Time.deltaTime * (1.0f / length);
		}
		
		// Shows the exact total, because the last lerp may stop just short of it.
		TotalMoneyLabel.text = end.ToString ();
		
		SwitchTween.PlayReverse ();
		TotalMoneyLabelColorTween.PlayReverse ();
		KontoSproteColorTween.PlayReverse ();
	}
	
	
	public void Choosen () {
		
		if (ShopModus == false) {
			
			// Using an item needs the player not big, the sandwich complete and a suit other than
			// the selected one; otherwise the fail sound plays. Zero stock does nothing.
			if (!PlayerScript.isBig && PlayerScript.SandwhichComplete && PlayerScript.CurrentAnzugType != AvailableItemTypes[SelectedItem]) {
				
				if (ItemStock[SelectedItem] > 0) {
					
					// Reloads the stock and availability, so the decrement below works on the
					// saved counts.
					CheckIfAvailable ();
					
					if (isAvailabe) {
						
						PlayerScript.Verwandeln (AvailableItemTypes[SelectedItem]);// 1 abziehen
						// For example, a stock of 1 becomes 0 and is saved, and then the selection
						// moves on.
						ItemStock[SelectedItem]--;
						// Spawns a copy of Minus1 under Minus1Parent, at its origin with unit
						// scale.
						Transform Drohne = Instantiate (Minus1.transform) as Transform;
						Drohne.parent = Minus1Parent;
						Drohne.localPosition = Vector3.zero;
						Drohne.localScale = Vector3.one;
						
						AbziehColorTween.to = Color.red;
						AbziehColorTween.ResetToBeginning ();
						AbziehColorTween.PlayForward ();
						
						CryptoPlayerPrefsX.SetIntArray ("StockItems",ItemStock);
						
						if (ItemStock[SelectedItem] == 0) {
							MoveToNextAvailableItem ();
						}
						
						RefreshItemCounter ();
						
					} else {
						// Nothing was spent, so this saves the reloaded stock unchanged.
						CryptoPlayerPrefsX.SetIntArray ("StockItems",ItemStock);
					}
				
			}
			
		} else {
			CamSource.PlayOneShot (FailBuy);
		}
		} else {
			// Shop Modus
			
			int Money = CryptoPlayerPrefs.GetInt ("DiamantenAll");
			
			// With 120 money and a price of 100, 20 is saved as the new total and the stock rises
			// by one; with too little money nothing happens.
			if (Money >= Prices[SelectedItem]) {
				
				// Drohne spawnen
				Transform Drohne = Instantiate (Plus1.transform) as Transform;
				Drohne.parent = Minus1Parent;
				Drohne.localPosition = Vector3.zero;
				Drohne.localScale = Vector3.one;
				
				AbziehColorTween.to = GreenColor;
				AbziehColorTween.ResetToBeginning ();
				AbziehColorTween.PlayForward ();
				
				Money -= Prices[SelectedItem];
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Money);
				ItemStock[SelectedItem]++;
				CryptoPlayerPrefsX.SetIntArray ("StockItems",ItemStock);
				
				// Counts the shown total down to the newly saved amount over one second.
				StartCoroutine (UserTotalCount (1));
				RefreshItemCounter ();
				
			}

		}
		
		
	}
	
	public void MoveToNextAvailableItem () {
		
		// Steps forward one slot, wrapping from the last index back to 0, before stock is checked.
		SelectedItem++;
		if (SelectedItem > ItemStock.Length-1) {
			SelectedItem = 0;
		}
		
		// Counts the slots with nonzero stock; with none, the panel fades out and the method
		// returns before any preview changes.
		ItemsCount = 0;
		for (int a = 0; a < ItemStock.Length; a++) {
			if (ItemStock[a] != 0) {
				ItemsCount++;
			}
		}
		
		if (ItemsCount == 0) {

			PlayerScript.UnlockLeft ();
			
			FadeOutButtons ();
			return;
			
		}
		
		if (ItemsCount > 0) {
		// Keeps stepping with wrap-around until it reaches a stocked slot, which ItemsCount
		// guarantees exists. For example, with stock {0,3,0,0} and SelectedItem 1, the first step
		// gives 2, and the loop then visits 3 and 0 and stops at 1.
		if (ItemStock[SelectedItem] == 0) {
			
		do {
				print ("Angekommen");
				SelectedItem++;
				if (SelectedItem >= ItemStock.Length) {
					SelectedItem = 0;
				}
	
			} while (ItemStock[SelectedItem] == 0);
		}
		}
		for (int a = 0; a < ItemsPreviews.Length; a++) {
			if (a == SelectedItem) {
				ItemsPreviews[a].gameObject.SetActive (true);
			} else {
				ItemsPreviews[a].gameObject.SetActive (false);
			}
		}
		
		// Restarts the switch tween from the beginning for the newly shown preview.
		SwitchTween.ResetToBeginning ();
		SwitchTween.PlayForward ();
		
		RefreshItemCounter();
		
	}
	
	public void Next () {
		
		print ("next item");
		// AvailibleItems.Length is one past the last index, so every valid selection takes this
		// branch; the reset to item 0 below needs that item to have stock.
		if (SelectedItem != AvailibleItems.Length) {
			
			MoveToNextAvailableItem ();
			
		} else {
			
			if (ItemStock[0] > 0 ) {
				SelectedItem = 0;
				
				RefreshItemCounter ();
				
				for (int a = 0; a < ItemsPreviews.Length; a++) {
					if (a == SelectedItem) {
						ItemsPreviews[a].gameObject.SetActive (true);
					} else {
						ItemsPreviews[a].gameObject.SetActive (false);
					}
				}
				
				
				SwitchTween.ResetToBeginning ();
				SwitchTween.PlayForward ();
			}
			
		}
		
	}
}
