/*
 * When a button is released (OnPress with false), a Next button moves the central script to the
 * next item and an Item button calls Choosen on the selection.
 */
using UnityEngine;

public class Shop_InGameGUI_Buttons : MonoBehaviour {
	
	public Shop_IngamGUICentral CentralScript;
	
	public enum ButtonTypes {Next,Item}
	public ButtonTypes ButtonType;

	void OnPress (bool pressed) {
		if (pressed == false) {
			
			if (ButtonType == ButtonTypes.Next) {
				CentralScript.Next ();
			}
			
			if (ButtonType == ButtonTypes.Item) {
				CentralScript.Choosen ();
			}		
		}
		}
}
