/*
 * A rolling ball hazard that spawns, bounces, then rides a base line the player rotates. Start
 * detaches Boden2 into world space at the ball's depth, parents the ball to it and sets layers
 * from BodenNumber, while KugelStart plays the spawn and then the walk animation. The first
 * collision starts StopBounce, which after one second drops gravity and the physic material and
 * sets Push, and soon after enables swipes. From then on each player swipe turns the base line by
 * 90 degrees through the tween. Hide lets it fall as a physics body and destroys it five seconds
 * later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class IndianaJonesKugelScript : MonoBehaviour
{
	public float Ablink;

	public Animation KugelAnim;

	public Rigidbody MyRig;

	public Collider MyCollider;

	public float PushSpeed = 10f;

	public float Speed;

	public Transform Parent;

	public GameObject Shadow;

	public PlayerRun PlayerScript;

	public TweenRotation BaseLineRotation;

	public int BodenNumber;

	public Transform Me;

	public Transform Boden2;

	public Transform GroundCube;

	public Quaternion GroundCube_Rotation;

	public bool PlayHitEffect = true;

	public Transform HitMobSpawnPos;

	public GameObject HitMob;

	public float OldRotation;

	public float RotationEuler = 0f;

	public bool CanSwipe;

	private int sideforce = 200;

	public bool Zerberst;

	public bool isDead;

	private bool hitedworker;

	private bool hasbounced;

	public bool Push;

	private bool ShadowShowed;

	private float DistanceToGround;

	public bool Check;

	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in both OnDisable and OnDestroy keeps the static
	/// PlayerRun events from calling a disabled or destroyed ball.
	/// </summary>
	private void OnEnable()
	{
		PlayerRun.SwipeL += SwipeLeft;
		PlayerRun.SwipeR += SwipeRight;
	}

	private void OnDisable()
	{
		PlayerRun.SwipeL -= SwipeLeft;
		PlayerRun.SwipeR -= SwipeRight;
	}

	private void OnDestroy()
	{
		PlayerRun.SwipeL -= SwipeLeft;
		PlayerRun.SwipeR -= SwipeRight;
	}

	/// <summary>
	/// CanSwipe stays false until StopBounce sets it, so swipes during the bounce are ignored.
	/// </summary>
	public void SwipeRight()
	{
		if (CanSwipe)
		{
			OldRotation = RotationEuler;
			RotationEuler -= 90f;
			RotateBaseline();
		}
	}

	public void SwipeLeft()
	{
		if (CanSwipe)
		{
			OldRotation = RotationEuler;
			RotationEuler += 90f;
			RotateBaseline();
		}
	}

	public void RotateBaseline()
	{
		// The tween runs on z from the previous angle to the new one. Example: at 270 a left swipe
		// tweens 270 to 360, then RotationEuler wraps to 0, so the next left swipe tweens 0 to 90,
		// which looks the same.
		BaseLineRotation.from.z = OldRotation;
		BaseLineRotation.to.z = RotationEuler;
		BaseLineRotation.ResetToBeginning();
		BaseLineRotation.PlayForward();
		if (RotationEuler == 360f || RotationEuler == -360f)
		{
			RotationEuler = 0f;
		}
	}

	private void Start()
	{
		StartCoroutine(KugelStart());
		Boden2.parent = null;
		// Boden2 is placed on the axis x = y = 0 at the ball's depth, the same point Update
		// measures the ball's distance from.
		Boden2.position = new Vector3(0f, 0f, base.transform.position.z);
		base.transform.parent = Boden2;
		// Each of BodenNumber 0, 1 and 2 sets its own pair of layers; any other value leaves the
		// layers unchanged.
		if (BodenNumber == 0)
		{
			base.gameObject.layer = 17;
			Boden2.gameObject.layer = 21;
		}
		if (BodenNumber == 1)
		{
			base.gameObject.layer = 19;
			Boden2.gameObject.layer = 16;
		}
		if (BodenNumber == 2)
		{
			base.gameObject.layer = 20;
			Boden2.gameObject.layer = 22;
		}
	}

	public void CorrectAfterSpin()
	{
		base.transform.localPosition = new Vector3(0f, base.transform.localPosition.y, base.transform.localPosition.z);
	}

	/// <summary>
	/// Push carries on for two seconds after Hide, and the object is destroyed three seconds after
	/// that.
	/// </summary>
	private IEnumerator DelayPush()
	{
		yield return new WaitForSeconds(2f);
		Push = false;
		yield return new WaitForSeconds(3f);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Hide()
	{
		// isDead stops the distance correction in Update, but Push keeps moving the ball up until
		// DelayPush clears it.
		isDead = true;
		StartCoroutine(DelayPush());
		MyCollider.enabled = false;
		base.transform.parent = null;
		KugelAnim["Die"].speed = 0.5f;
		KugelAnim.Play("Die");
		MyRig.constraints = RigidbodyConstraints.None;
		MyRig.useGravity = true;
		// Only a ball marked Zerberst that has not hit a worker is thrown. A coin flip picks a
		// side, yawing ±45 degrees and pushing toward that side, before the up and forward
		// impulses.
		if (Zerberst && !hitedworker)
		{
			if (PlayHitEffect)
			{
				GameObject HitMobClone = (GameObject)UnityEngine.Object.Instantiate(HitMob, HitMobSpawnPos.position, Quaternion.identity);
				HitMobClone.transform.parent = base.transform;
			}
			MyRig.mass = 1.5f;
			if (UnityEngine.Random.Range(-1f, 1f) < 0f)
			{
				base.transform.Rotate(Vector3.up * 45f);
				MyRig.AddForce(Vector3.right * sideforce, ForceMode.Force);
			}
			else
			{
				base.transform.Rotate(Vector3.up * -45f);
				MyRig.AddForce(Vector3.right * -sideforce, ForceMode.Force);
			}
			MyRig.AddForce(Vector3.up * 10f, ForceMode.Impulse);
			MyRig.AddForce(Vector3.forward * 30f, ForceMode.Impulse);
		}
	}

	private IEnumerator KugelStart()
	{
		KugelAnim.Play("SpawnKugel");
		yield return new WaitForSeconds(KugelAnim["SpawnKugel"].length);
		KugelAnim.Play("Walk");
	}

	private void OnCollisionEnter(Collision collision)
	{
		// The first object hit is kept as GroundCube; later collisions do not replace it.
		if (GroundCube == null)
		{
			GroundCube = collision.transform;
		}
		if (!hasbounced)
		{
			StartCoroutine(StopBounce());
			hasbounced = true;
		}
		// Only the first worker hit is knocked back. hitedworker also keeps Hide from throwing the
		// ball.
		if (collision.transform.CompareTag("Worker") && !hitedworker)
		{
			collision.gameObject.GetComponent<worker>().PlayParticle();
			collision.rigidbody.AddForce(Vector3.back * 8f, ForceMode.Impulse);
			collision.rigidbody.AddForce(Vector3.up * 5f, ForceMode.Impulse);
			hitedworker = true;
		}
		if (collision.transform.CompareTag("Player"))
		{
			// KickBack is set on any player hit, but Verreckt is called only if the player is not
			// isTank.
			PlayerRun HitPlayer = collision.gameObject.GetComponent<PlayerRun>();
			HitPlayer.KickBack = true;
			if (!HitPlayer.isTank)
			{
				HitPlayer.Verreckt();
			}
		}
	}

	public void SetParent()
	{
	}

	private IEnumerator StopBounce()
	{
		yield return new WaitForSeconds(1f);
		MyCollider.material = null;
		Push = true;
		MyRig.useGravity = false;
		yield return new WaitForSeconds(0.05f);
		CanSwipe = true;
	}

	private void Update()
	{
		Speed = MyRig.velocity.magnitude;
		if (Push)
		{
			if (!isDead)
			{
				// Distance from the ball to the axis point at its own depth. At 1.65 or more the
				// ball is moved along its world backward direction, converted to local space for
				// Translate, at 10 units per second.
				DistanceToGround = Vector3.Distance(base.transform.position, new Vector3(0f, 0f, base.transform.position.z));
				if (DistanceToGround >= 1.65f)
				{
					base.transform.Translate(base.transform.InverseTransformDirection(-base.transform.forward) * Time.deltaTime * 10f);
				}
			}
			// Moves the ball along its own up axis at PushSpeed units per second.
			base.transform.Translate(Vector3.up * Time.deltaTime * PushSpeed);
		}
		else
		{
			// Until Push is set, a small backward force scaled by frame time is added each frame.
			MyRig.AddForce(Vector3.back * Time.deltaTime * 10f);
		}
	}
}
