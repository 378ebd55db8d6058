/*
 * Plays a looping swipe demonstration: a finger slides a short way in one direction, the matching
 * arrow and text appear, and after a pause it moves on to the next direction. Update cycles
 * through four states on a shared timer. Awake and OnBecomeActive hide everything and reset the
 * timer, and Init and Clear turn updates on and off.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FingerHandler : MonoBehaviour
{
	[System.NonSerialized] public static int SLIDE_LEFT = 0;
	[System.NonSerialized] public static int SLIDE_RIGHT = 1;
	[System.NonSerialized] public static int SLIDE_UP = 2;
	[System.NonSerialized] public static int SLIDE_DOWN = 3;
	
	private Vector3 defaultPos;
	private int slideAnimState;
	/// <summary>
	/// A gesture only moves once this reaches 1 s, and it is reset to 0 after each gesture, giving
	/// a 1 s pause between them. Awake and OnBecomeActive start it at 0.5, so the first gesture
	/// waits half a second.
	/// </summary>
	private float timer;
	
	private Transform eTransform;
	private MeshRenderer eRenderer;
	
	public MeshRenderer leftArrowRenderer;
	public MeshRenderer rightArrowRenderer;
	public MeshRenderer upArrowRenderer;
	public MeshRenderer downArrowRenderer;
	
	public MeshRenderer leftTextRenderer;
	public MeshRenderer rightTextRenderer;
	public MeshRenderer upTextRenderer;
	public MeshRenderer downTextRenderer;
	
	public virtual void Awake()
	{
		eTransform = transform;
		eRenderer = (MeshRenderer)renderer;
		
		defaultPos = eTransform.position;
		timer = 0.5f;
		
		eRenderer.enabled = false;
		
		leftArrowRenderer.enabled = false;
		rightArrowRenderer.enabled = false;
		upArrowRenderer.enabled = false;
		downArrowRenderer.enabled = false;
		
		leftTextRenderer.enabled = false;
		rightTextRenderer.enabled = false;
		upTextRenderer.enabled = false;
		downTextRenderer.enabled = false;
	}
	
	public virtual void OnBecomeActive()
	{
		timer = 0.5f;
		
		eRenderer.enabled = false;
		
		leftArrowRenderer.enabled = false;
		rightArrowRenderer.enabled = false;
		upArrowRenderer.enabled = false;
		downArrowRenderer.enabled = false;
		
		leftTextRenderer.enabled = false;
		rightTextRenderer.enabled = false;
		upTextRenderer.enabled = false;
		downTextRenderer.enabled = false;
	}
	
	public virtual void Init()
	{
		this.enabled = true;
	}
	
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		
		timer += dt;
		float tmpPos;
		
		// Each branch slides the finger 0.15 units from defaultPos at 0.3 units/s, about 0.5 s. It
		// then hides the finger, snaps that axis back and advances to the next state, wrapping
		// from SLIDE_DOWN to SLIDE_LEFT.
		if(slideAnimState == SLIDE_LEFT && timer >= 1.0f)
		{
			// The finger renderer marks a gesture in progress, so this step's arrow and text are
			// switched on once. They are never switched off here, so after one cycle all four stay
			// visible until OnBecomeActive.
			if(!eRenderer.enabled)
			{
				eRenderer.enabled = true;
				leftArrowRenderer.enabled = true;
				leftTextRenderer.enabled = true;
			}
			tmpPos = defaultPos.x + 0.15f;
			eTransform.position = new Vector3( eTransform.position.x + dt*0.3f, eTransform.position.y, eTransform.position.z );
			if(eTransform.position.x >= tmpPos)
			{
				eRenderer.enabled = false;
				eTransform.position = new Vector3( defaultPos.x, eTransform.position.y, eTransform.position.z );
				slideAnimState = SLIDE_RIGHT;
				timer = 0.0f;
			}
		}
		else if(slideAnimState == SLIDE_RIGHT && timer >= 1.0f)
		{
			if(!eRenderer.enabled)
			{
				eRenderer.enabled = true;
				rightArrowRenderer.enabled = true;
				rightTextRenderer.enabled = true;
			}
			tmpPos = defaultPos.x - 0.15f;
			eTransform.position = new Vector3( eTransform.position.x - dt*0.3f, eTransform.position.y, eTransform.position.z );
			if(eTransform.position.x <= tmpPos)
			{
				eRenderer.enabled = false;
				eTransform.position = new Vector3( defaultPos.x, eTransform.position.y, eTransform.position.z );
				slideAnimState = SLIDE_UP;
				timer = 0.0f;
			}
		}
		else if(slideAnimState == SLIDE_UP && timer >= 1.0f)
		{
			if(!eRenderer.enabled)
			{
				eRenderer.enabled = true;
				upArrowRenderer.enabled = true;
				upTextRenderer.enabled = true;
			}
			tmpPos = defaultPos.y + 0.15f;
			eTransform.position = new Vector3( eTransform.position.x, eTransform.position.y + dt*0.3f,eTransform.position.z );
			if(eTransform.position.y >= tmpPos)
			{
				eRenderer.enabled = false;
				eTransform.position = new Vector3( eTransform.position.x, defaultPos.y, eTransform.position.z );
				slideAnimState = SLIDE_DOWN;
				timer = 0.0f;
			}
		}
		else if(slideAnimState == SLIDE_DOWN && timer >= 1.0f)
		{
			if(!eRenderer.enabled)
			{
				eRenderer.enabled = true;
				downArrowRenderer.enabled = true;
				downTextRenderer.enabled = true;
			}
			tmpPos = defaultPos.y - 0.15f;
			eTransform.position = new Vector3( eTransform.position.x, eTransform.position.y - dt*0.3f, eTransform.position.z );
			if(eTransform.position.y <= tmpPos)
			{
				eRenderer.enabled = false;
				eTransform.position = new Vector3( eTransform.position.x, defaultPos.y, eTransform.position.z );
				slideAnimState = SLIDE_LEFT;
				timer = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Disables updates and rewinds to the first gesture, leaving position, timer and renderers as
	/// they are.
	/// </summary>
	public virtual void Clear()
	{
		this.enabled = false;
		slideAnimState = SLIDE_LEFT;
	}
	
	public virtual void Main() {}
}
