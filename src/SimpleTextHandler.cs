using System;
using UnityEngine;

/// <summary>
/// The text counterpart of ScreenTransition: fades a TextMesh in or out through its material alpha.
/// A finished fade passes through DONE for one frame before Clear, so callers polling state can see
/// it. Unlike the effects, it keeps running while the game is paused.
/// </summary>
[System.Serializable]
public class SimpleTextHandler : MonoBehaviour
{
	[System.NonSerialized] public static int NONE = -1;
	[System.NonSerialized] public static int START_FADE_IN = 0;
	[System.NonSerialized] public static int COMPLETE_FADE_IN = 2;
	[System.NonSerialized] public static int START_FADE_OUT = 3;
	[System.NonSerialized] public static int COMPLETE_FADE_OUT = 4;
	[System.NonSerialized] public static int DONE = 5;
	
	public int state = NONE;
	
	/// <summary>
	/// In-game messages fade out by themselves once shown for holdTime seconds; titles keep
	/// autoFadeOut off and stay shown.
	/// </summary>
	public bool autoFadeOut = false;
	public float holdTime = 1.0f;
	public float fadeSpeed = 2.0f;
	
	private float holdTimer;
	private MeshRenderer textRenderer;
	
	/// <summary>
	/// Texts start invisible.
	/// </summary>
	public virtual void Awake()
	{
		textRenderer = (MeshRenderer)renderer;
		SetAlpha(0.0f);
	}
	
	/// <summary>
	/// A new Init during a fade restarts it from the current alpha.
	/// </summary>
	public virtual void Init(int fadeState)
	{
		this.enabled = true;
		
		state = fadeState;
		holdTimer = 0.0f;
	}
	
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		
		if(state == START_FADE_IN)
		{
			float alpha = textRenderer.material.color.a + dt * fadeSpeed;
			if(alpha >= 1.0f)
			{
				alpha = 1.0f;
				state = COMPLETE_FADE_IN;
			}
			SetAlpha(alpha);
		}
		else if(state == START_FADE_OUT)
		{
			float alpha = textRenderer.material.color.a - dt * fadeSpeed;
			if(alpha <= 0.0f)
			{
				alpha = 0.0f;
				state = COMPLETE_FADE_OUT;
			}
			SetAlpha(alpha);
		}
		else if(state == COMPLETE_FADE_IN && autoFadeOut)
		{
			holdTimer += dt;
			if(holdTimer >= holdTime) state = START_FADE_OUT;
		}
		else if(state == COMPLETE_FADE_IN || state == COMPLETE_FADE_OUT)
			state = DONE;
		else if(state == DONE)
			Clear();
	}
	
	/// <summary>
	/// A text whose fade is DONE keeps its alpha; one cleared at any other point is hidden.
	/// </summary>
	public virtual void Clear()
	{
		if(state != DONE) SetAlpha(0.0f);
		this.enabled = false;
		state = NONE;
	}
	
	public virtual void OnDisable()
	{
		Clear();
	}
	
	private void SetAlpha(float alpha)
	{
		Color textColor = textRenderer.material.color;
		textColor.a = alpha;
		textRenderer.material.color = textColor;
	}
	
	public virtual void Main() {}
}
