using UnityEngine;

/// <summary>
/// The trigger ahead of an E-bug. A player weapon or a fire bullet bursts the bug; a block ahead
/// makes it climb over, when it may.
/// </summary>
public class EBugTrigger : MonoBehaviour {

	public BugE BugScript;
	public bool CanInteract = true;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("PlayerZerberst") || other.CompareTag("Fire"))
		{
			BugScript.BugeZerberst();
			return;
		}
		if(CanInteract && other.CompareTag("Boden") && other.gameObject.layer == 8)
		{
			CubeScript Block = other.GetComponent<CubeScript>();
			BugScript.HasTop = Block != null && Block.HasTop;
			BugScript.StartCoroutine("Switch");
		}
	}
}
