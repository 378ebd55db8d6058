/*
 * Slides a screen cover along world x between 0 and 1 at constant speed, then steps through
 * completion states and disables itself. Callers choose the direction and speed with Init, and any
 * disable resets state to NONE.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScreenTransition : MonoBehaviour
{
	[System.NonSerialized] public static int NONE = -1;
	[System.NonSerialized] public static int START_FADE_IN = 0;
	[System.NonSerialized] public static int START_FADE_IN_TYPE_2 = 1;
	[System.NonSerialized] public static int COMPLETE_FADE_IN = 2;
	[System.NonSerialized] public static int START_FADE_OUT = 3;
	[System.NonSerialized] public static int COMPLETE_FADE_OUT = 4;
	[System.NonSerialized] public static int DONE = 5;
	
	public int state = NONE;
	
	/// <summary>
	/// This holds the current x of the slide, moving by accelFactor units per second.
	/// </summary>
	private float acceleration;
	private float accelFactor;
	
	public Transform screenTransform;
	
	public virtual void Awake()
	{
	}
	
	public virtual void Init(int fadeState, float startAcc, float accFact, float startXPos)
	{
		this.enabled = true;
		
		state = fadeState;
		acceleration = startAcc;
		accelFactor = accFact;
		// In the two slide states Update overwrites x with acceleration on its first frame, so
		// startAcc sets the real starting point.
		screenTransform.position = new Vector3(startXPos, screenTransform.position.y, screenTransform.position.z);
	}
	
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		
		if(state == START_FADE_IN)
		{
			// For example, startAcc 1 and accFact 4 reach x 0 after 0.25 s, where x is snapped to
			// exactly 0.
			acceleration -= dt * accelFactor;
			
			screenTransform.position = new Vector3(acceleration, screenTransform.position.y, screenTransform.position.z);
			if(screenTransform.position.x <= 0)
			{
				state = COMPLETE_FADE_IN;
				screenTransform.position = new Vector3( 0.0f, screenTransform.position.y, screenTransform.position.z);
			}
		}
		else if(state == START_FADE_OUT)
		{
			acceleration += dt * accelFactor;
			
			screenTransform.position = new Vector3(acceleration, screenTransform.position.y, screenTransform.position.z);
			if(screenTransform.position.x >= 1.0f)
			{
				// Both directions pass through DONE for one frame before Clear, so callers
				// polling state can see completion.
				state = COMPLETE_FADE_OUT;
				screenTransform.position = new Vector3( 1.0f, screenTransform.position.y, screenTransform.position.z);
			}
		}
		else if(state == COMPLETE_FADE_IN || state == COMPLETE_FADE_OUT)
			state = DONE;
		else if(state == DONE)
			Clear();
	}
	
	public virtual void Clear()
	{
		this.enabled = false;
		state = NONE;
	}
	
	public virtual void OnDisable()
	{
		Clear();
	}
	
	public virtual void Main() {}
}
