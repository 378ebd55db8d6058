/*
 * Holds one direction value for a scene object, which is -1 until assigned.
 */
using UnityEngine;

public class BlockedEnv : MonoBehaviour {
	
	public  int objectDir;
	
	public BlockedEnv () {
		
		this.objectDir	= -1;
	}
}
