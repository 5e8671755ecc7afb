using UnityEngine;
using System.Collections;

/// <summary>
/// A track cube: a floor cube of a tile, a block on it (tag Boden, layer 8) or a trap cube. It stays
/// hidden until ShowTrigger shows it, and may carry a top cube stacked on it.
/// </summary>
public class CubeScript : MonoBehaviour {

	public Transform MainObject;
	public Vector3 SavedPos;
	public Vector3 SavedRot;

	public bool HasTop;
	public bool isTopCube;
	public GameObject TopCube;
	public GameObject BottomCube;

	public bool isSpikeBox;
	public bool ShouldBlitzen;
	public RocketCube RocketScript;

	public GameObject Model;
	public Animation MyAnimation;
	public ParticleSystem ZerberstEffect;
	public GameObject HelpArrow;
	public GameObject[] HelpArrowsOben;

	bool Shown;
	GameObject Field;

	public void Show()
	{
		if(!Shown)
		{
			Shown = true;
			Model.SetActive(true);
			MyAnimation.Play("Spawn");
		}
	}

	/// <summary>
	/// Called at the end of the Spawn clip.
	/// </summary>
	public void SetNormal()
	{
		MyAnimation.Play("Idle");
	}

	public void Hide()
	{
		StartCoroutine("HideCycle");
	}

	IEnumerator HideCycle()
	{
		MyAnimation.Play("Hide");
		yield return new WaitForSeconds(MyAnimation["Hide"].length);
		Destroy(gameObject);
	}

	public void Zerberst()
	{
		ZerberstEffect.Play();
		collider.enabled = false;
		Model.SetActive(false);
		Destroy(gameObject);
	}

	/// <summary>
	/// The cube standing on this one loses its footing and falls.
	/// </summary>
	public void CheckForGravity()
	{
		if(HasTop && TopCube != null && TopCube.rigidbody == null)
		{
			TopCube.transform.parent = null;
			TopCube.AddComponent<Rigidbody>();
		}
	}

	/// <summary>
	/// Clears the links between this cube and its stacked partner.
	/// </summary>
	public void DestroyMe()
	{
		if(TopCube != null)
		{
			TopCube.GetComponent<CubeScript>().BottomCube = null;
		}
		if(BottomCube != null)
		{
			CubeScript Bottom = BottomCube.GetComponent<CubeScript>();
			Bottom.TopCube = null;
			Bottom.HasTop = false;
		}
		TopCube = null;
		BottomCube = null;
		HasTop = false;
	}

	public void DisableHelp()
	{
		HelpArrow.SetActive(false);
	}

	public void SetAllHelpOben()
	{
		for(int i = 0; i < HelpArrowsOben.Length; i++)
		{
			HelpArrowsOben[i].SetActive(true);
		}
	}

	/// <summary>
	/// A copy of the flash-field template on this cube; its FlashFailTrigger kills on contact.
	/// </summary>
	public void ShowField(Transform Vorlage)
	{
		if(Field == null)
		{
			Transform NewField = Instantiate(Vorlage, transform.position, transform.rotation) as Transform;
			NewField.parent = transform;
			Field = NewField.gameObject;
		}
	}
}
