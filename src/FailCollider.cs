/*
 * Stores a reference to an object set in the inspector and adds no behaviour.
 */
using UnityEngine;

public class FailCollider : MonoBehaviour {

    public GameObject MyCube;

	
}
