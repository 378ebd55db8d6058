/*
 * Bobs an arrow along its local x around the x it had at Awake, easing out slowly and snapping
 * back fast in a repeating two-phase loop. Each phase ends at a 0.5-unit limit and flips
 * slideAnimState, and slideDir mirrors both phases. Init only re-enables updates, while Clear
 * disables them, rewinds the phase and parks the arrow a quarter unit off centre.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ArrowHandler : MonoBehaviour
{
	[System.NonSerialized] public static int SLIDE_LEFT = 0;
	[System.NonSerialized] public static int SLIDE_RIGHT = 1;
	
	public int slideDir;
	
	private float eXPos;
	private int slideAnimState;
	private Transform eTransform;
	
	public virtual void Awake()
	{
		eTransform = transform;
		eXPos = eTransform.localPosition.x;
	}
	
	public virtual void Init()
	{
		this.enabled = true;
	}
	
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		// Caps a step at 1/16 s, and the limit checks below snap any overshoot back.
		if(dt > 0.0625f) dt = 0.0625f;
		
		float tmpPos;
		
		// For slideDir 0 this phase moves left at 2 units/s and the next moves right at 6 units/s.
		// Any other slideDir swaps both directions, so the state names only fit slideDir 0. A full
		// 1-unit leg takes 0.5 s slow and about 0.17 s fast.
		if(slideAnimState == SLIDE_LEFT)
		{
			if(slideDir == 0)
			{
				tmpPos = eXPos-0.5f;
				eTransform.localPosition = new Vector3( eTransform.localPosition.x - dt*2, eTransform.localPosition.y, eTransform.localPosition.z );
				if(eTransform.localPosition.x <= tmpPos)
				{
					eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
					slideAnimState = SLIDE_RIGHT;
				}
			}
			else
			{
				tmpPos = eXPos+0.5f;
				eTransform.localPosition = new Vector3( eTransform.localPosition.x + dt*2, eTransform.localPosition.y, eTransform.localPosition.z );
				if(eTransform.localPosition.x >= tmpPos)
				{
					eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
					slideAnimState = SLIDE_RIGHT;
				}
			}
		}
		else if(slideAnimState == SLIDE_RIGHT)
		{
			if(slideDir == 0)
			{
				tmpPos = eXPos+0.5f;
				eTransform.localPosition = new Vector3( eTransform.localPosition.x + dt*6, eTransform.localPosition.y, eTransform.localPosition.z );
				if(eTransform.localPosition.x >= tmpPos)
				{
					eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
					slideAnimState = SLIDE_LEFT;
				}
			}
			else
			{
				tmpPos = eXPos-0.5f;
				eTransform.localPosition = new Vector3( eTransform.localPosition.x - dt*6, eTransform.localPosition.y, eTransform.localPosition.z );
				if(eTransform.localPosition.x <= tmpPos)
				{
					eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
					slideAnimState = SLIDE_LEFT;
				}
			}
		}
	}
	
	public virtual void Clear()
	{
		this.enabled = false;
		slideAnimState = SLIDE_LEFT;
		float tmpPos;
		if(slideDir == 0)
		{
			tmpPos = eXPos - 0.25f;
			eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
		}
		else
		{
			tmpPos = eXPos + 0.25f;
			eTransform.localPosition = new Vector3( tmpPos, eTransform.localPosition.y, eTransform.localPosition.z );
		}
	}
	
	public virtual void Main() {}
}
