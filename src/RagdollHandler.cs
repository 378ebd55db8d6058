/*
 * Gives a ragdoll a short scripted push once it appears. Start picks a random spin direction and,
 * based on type and PlayerHandler.causeOfDeath, sets the torque and speed cap and may add an
 * upward impulse. FixedUpdate then applies that torque each physics step and slides the transform
 * backward along its forward axis. Player ragdolls stop after RAGDOLL_TTL seconds of accumulated
 * step time, zombie ragdolls once their speed decays to zero. Setting toDestroy destroys the
 * object on the next step.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RagdollHandler : MonoBehaviour
{
	[NonSerialized]
	public static int TYPE_PLAYER = 1;
	[NonSerialized]
	public static int TYPE_ZOMBIE = 2;
	[NonSerialized]
	public static float RAGDOLL_TTL = 1.5f;
	public bool isVisible;
	public int type;
	public bool toDestroy;
	float speed;
	float acc = 1f;
	float ragdollTimer;
	Vector3 currentTorque;
	float maxSpeed = 30;
	Transform objectTransform;
	public Rigidbody ragdollRootRigidbody;

	public virtual void Start()
	{
		objectTransform = transform;
		float dirVal = UnityEngine.Random.Range(-1f, 1f);
		if (type == TYPE_ZOMBIE)
		{
			currentTorque = Vector3.up * 2000 * dirVal;
			ragdollRootRigidbody.AddForce(objectTransform.up * 170, ForceMode.Impulse);
		}
		else if (PlayerHandler.causeOfDeath == PlayerHandler.ZOMBIE)
		{
			maxSpeed = 10;
			currentTorque = Vector3.up * 100 * dirVal;
		}
		else if (PlayerHandler.causeOfDeath == PlayerHandler.VEHICLE)
		{
			currentTorque = Vector3.up * 200 * dirVal;
			ragdollRootRigidbody.AddForce(objectTransform.up * 200, ForceMode.Impulse);
		}
	}

	public virtual void FixedUpdate()
	{
		if (toDestroy)
		{
			Destroy(gameObject);
		}
		float deltaTimeVal = Time.deltaTime;
		// Caps the step at 0.0625 s so one long frame cannot throw the ragdoll far in a single
		// jump.
		if (!(deltaTimeVal <= 0.0625f))
		{
			deltaTimeVal = 0.0625f;
		}
		if (type == TYPE_PLAYER)
		{
			if (PlayerHandler.causeOfDeath == PlayerHandler.ZOMBIE)
			{
				if (!(ragdollTimer >= RAGDOLL_TTL))
				{
					// Speed drops 40 units per second, so a cap of 10 reaches zero after 0.25 s;
					// torque still applies until the 1.5 s TTL.
					maxSpeed = Mathf.Clamp(maxSpeed - (deltaTimeVal * 40), 0, maxSpeed);
					ragdollRootRigidbody.AddTorque(currentTorque);
					objectTransform.position = (objectTransform.position - (objectTransform.forward * maxSpeed * deltaTimeVal));
					ragdollTimer += deltaTimeVal;
				}
			}
			else if (PlayerHandler.causeOfDeath == PlayerHandler.VEHICLE)
			{
				if (!(ragdollTimer >= RAGDOLL_TTL))
				{
					ragdollRootRigidbody.AddTorque(currentTorque);
					objectTransform.position = (objectTransform.position - (objectTransform.forward * 10 * deltaTimeVal));
					ragdollTimer += deltaTimeVal;
				}
			}
		}
		else if (type == TYPE_ZOMBIE)
		{
			if (maxSpeed <= 0)
			{
				return;
			}
			// From the default cap of 30 the slide ends after 0.75 s, and the early return then
			// stops all further torque.
			maxSpeed = Mathf.Clamp(maxSpeed - (deltaTimeVal * 40), 0, maxSpeed);
			ragdollRootRigidbody.AddTorque(currentTorque);
			objectTransform.position = (objectTransform.position - (objectTransform.forward * maxSpeed * deltaTimeVal));
		}
	}
}
