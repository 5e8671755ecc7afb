/*
 * Sets the global audio listener volume to full when the object wakes.
 */
using UnityEngine;

public class VolumeAuf1 : MonoBehaviour {


	void Awake () {
		AudioListener.volume = 1;
	}
	

}
