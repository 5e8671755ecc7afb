/*
 * When the pointer enters, the shop script is asked to CheckColor. Leaving does nothing.
 */
using UnityEngine;

public class NguiShopOnHover : MonoBehaviour {

	public EndScreenServer ShopScript;

	void OnHover(bool isOver)
	{
		if(isOver)
		{
			ShopScript.CheckColor();
		}
	}
}
