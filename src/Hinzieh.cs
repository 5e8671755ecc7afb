/*
 * Moves the object toward Player at 10 units per second while facing it, until the pop-up reports
 * Failed or DestroyHinzieh removes this component. Awake registers this component with the
 * ItemPopUp and hides its shadow, so the ItemPopUp must sit on the same object.
 */
using System;
using UnityEngine;
[Serializable]
public class Hinzieh : MonoBehaviour
{
	public Transform Player;

	private Transform me;

	private ItemPopUp PopScript;

	private void Awake()
	{
		me = base.transform;
		PopScript = base.gameObject.GetComponent<ItemPopUp>();
		PopScript.HinziehScript = this;
		PopScript.isHinzieh = true;
		PopScript.Shadow.SetActive(false);
	}

	public void DestroyHinzieh()
	{
		UnityEngine.Object.Destroy(this);
	}

	private void Update()
	{
		if (PopScript.Failed)
		{
			UnityEngine.Object.Destroy(this);
		}
		if (me != null && Player != null)
		{
			me.position = Vector3.MoveTowards(me.position, Player.position, Time.deltaTime * 10f);
			me.LookAt(Player);
		}
	}
}
