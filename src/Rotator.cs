using UnityEngine;

public class Rotator : MonoBehaviour {

	/// <summary>
	/// Degrees per second about each local axis.
	/// </summary>
	public Vector3 Speed = new Vector3(0, 90, 0);

	void Update()
	{
		transform.Rotate(Speed * Time.deltaTime);
	}
}
