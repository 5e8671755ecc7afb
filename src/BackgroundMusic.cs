/*
 * Keeps its game object alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
