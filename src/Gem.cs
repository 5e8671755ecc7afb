using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
[Serializable]
public class Gem : MonoBehaviour
{
	/// <summary>
	/// Textures and renderer are only held here; this class does no work with them.
	/// </summary>
	public Texture[] Textures;

	public Renderer MyMaterial;
}
