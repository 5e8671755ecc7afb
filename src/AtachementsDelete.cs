/*
 * Destroys its own game object once the named clip's length has passed, but only after a caller
 * starts this coroutine.
 */
using UnityEngine;
using System.Collections;

public class AtachementsDelete : MonoBehaviour
{
	public string AnimationName = "Take 001";
	
	public IEnumerator Delete()
	{
		yield return new WaitForSeconds(animation[AnimationName].length);
		Destroy(this.gameObject);
	}
}
