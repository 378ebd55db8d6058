/*
 * When a collider on the player layer enters this trigger and boundingType equals TYPE_UP, the
 * linked ZombieHandler's subState becomes ZombieHandler.RUN; Start caches this transform and its
 * parent.
 */
using UnityEngine;

[System.Serializable]
public class BoundingHandler : MonoBehaviour {
	[System.NonSerialized]
	public static int TYPE_UP;
	public int boundingType;
	public Transform objectTransform;
	public Transform parentTransform;
	public ZombieHandler zh;

	public void InitElement () {
	}
	
	// Use this for initialization
	public void Start () {
		objectTransform = transform;
		parentTransform = transform.parent;
	}
	
	public void OnTriggerEnter(Collider other) {
		int otherLayer = other.gameObject.layer;
		if (otherLayer == StageHandler.PLAYER) {
			if (boundingType == TYPE_UP) {
				zh.subState = ZombieHandler.RUN;
			}
		}
	}
}
