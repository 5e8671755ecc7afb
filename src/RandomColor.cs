/*
 * On start, tints the renderer's material with a random red, green and blue, keeping the alpha set
 * on NewColor.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour {

	public Renderer MyRenderer;
	public Color NewColor;

	void Start () {
		NewColor.r = Random.Range (0f,1f);
		NewColor.g = Random.Range (0f,1f);
		NewColor.b = Random.Range (0f,1f);
		MyRenderer.material.color = NewColor;
	}
	

}
