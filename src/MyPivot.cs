/*
 * Only stores a Pivot transform set in the Inspector and runs no code.
 */
using UnityEngine;

public class MyPivot : MonoBehaviour {

	public Transform Pivot;



}
