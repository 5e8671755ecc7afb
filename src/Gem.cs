/*
 * Holds a texture array and a renderer for other scripts; it has no behaviour of its own.
 */
using System;
using UnityEngine;
[Serializable]
public class Gem : MonoBehaviour
{
	public Texture[] Textures;

	public Renderer MyMaterial;
}
