using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

	public float LifeTime = 2f;

	/// <summary>
	/// Detaches the object so it outlives its parent, then removes it after LifeTime.
	/// </summary>
	public void DestroyVoid()
	{
		transform.parent = null;
		Destroy(gameObject, LifeTime);
	}
}
