/*
 * Relays camera visibility events to whichever of zh, eh or rh is set, checked in that order:
 * becoming visible marks it visible, and leaving view after being seen frees zh or eh or flags rh
 * for destruction.
 */
using UnityEngine;

[System.Serializable]
public class VisibilityHandler : MonoBehaviour {
	public ZombieHandler zh;
	public ElementHandler eh;
	public RagdollHandler rh;
	
	public void OnBecameVisible () {
		if (zh != null) {
			if (!zh.isVisible) {
				zh.isVisible = true;
			}
		} else if (eh != null) {
			if (!eh.isVisible) {
				eh.isVisible = true;
			}
		} else if (rh != null) {
			if (!rh.isVisible) {
				rh.isVisible = true;
			}
		}
	}
	
	public void OnBecameInvisible () {
		if (zh != null) {
			if (zh.isVisible) {
				zh.FreeElement();
			}
		} else if (eh != null) {
			if (eh.isVisible) {
				eh.FreeElement();
			}
		} else if (rh != null) {
			if (rh.isVisible) {
				rh.toDestroy = true;
			}
		}
	}
}
