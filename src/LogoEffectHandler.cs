/*
 * Plays a one-second decaying bounce on an object's x and y scale, then restores its scale and
 * disables itself. Init must run first to arm state 0, and Update freezes while
 * LoopHandler.gameInPause is set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LogoEffectHandler : MonoBehaviour
{
	[System.NonSerialized] public static int BOUNCE = 2;
	[System.NonSerialized] public static float MAX_SCALE = 10.5f;
	[System.NonSerialized] public static float P1_BOUNCE = Mathf.PI*BOUNCE;
	[System.NonSerialized] public static float P2_BOUNCE = Mathf.PI*1.5f;
	
	private int state = -1;
	
	private float t;
	
	private Vector3 tmpVec = new Vector3(0,0,0);
	private Vector3 defaultScale = new Vector3(0,0,0);
	
	private Transform objectTransform;
	
	public virtual void Awake()
	{
		objectTransform = transform;
		defaultScale = objectTransform.localScale;
	}
	
	public virtual void Init()
	{
		this.enabled = true;
		state = 0;
		t = 0.0f;
		objectTransform.localScale = defaultScale;
	}
	
	public virtual void Update()
	{
		if(LoopHandler.gameInPause) return;
		
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		
		if(state == 0)
		{
			if(Bounce(dt)) state = 1;
		}
		else if(state == 1)
			Clear();
	}
	
	private bool Bounce(float dt)
	{
		t += dt;
		if(t>=1)
		{
			t = 0.0f;
			tmpVec.x = defaultScale.x;
			tmpVec.y = defaultScale.y;
			tmpVec.z = defaultScale.z;
			objectTransform.localScale = tmpVec;
			
			return true;
		}
		else
		{
			float p1 = P1_BOUNCE*t;
			// cos(x + 1.5π) equals sin x, so the added scale is |sin 2πt| times 10.5(1−t). That
			// gives two humps: 7.875 at t = 0.25, 0 at 0.5 and 2.625 at 0.75.
			float cosVal = Mathf.Cos(p1+P2_BOUNCE) * (MAX_SCALE * (1-t));
			if(cosVal < 0) cosVal = -cosVal;
			
			tmpVec.x = cosVal + defaultScale.x;
			tmpVec.y = cosVal + defaultScale.y;
			tmpVec.z = defaultScale.z;
			objectTransform.localScale = tmpVec;
		}
		return false;
	}
	
	public virtual void Clear()
	{
		this.enabled = false;
		state = 2;
	}
	
	public virtual void OnDisable()
	{
		Clear();
	}
	
	public virtual void Main() {}
}
