/*
 * Keeps this object alive across scene loads, so its isReplay flag carries into the next scene.
 */
using UnityEngine;

public class ReplayOrNot : MonoBehaviour {

	public bool isReplay;
	
	void Awake () {
		DontDestroyOnLoad (gameObject);
	}
	

}
