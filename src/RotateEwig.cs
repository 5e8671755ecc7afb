using UnityEngine;

public class RotateEwig : MonoBehaviour {
	
	public int speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Spins around the local left axis at speed degrees per second.
		transform.Rotate (Vector3.left * Time.deltaTime * speed);
	}
}
