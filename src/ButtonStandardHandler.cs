/*
 * Flashes a pressed button from its base colour to a highlight colour and plays a press sound,
 * then restores the base colour and disables itself. Init starts the flash, and Clear, also run
 * from OnDisable, resets state, timer and colour.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ButtonStandardHandler : MonoBehaviour
{
	[System.NonSerialized] public static int RELEASED = 0;
	[System.NonSerialized] public static int WAITING = -1;
	[System.NonSerialized] public static int PRESSED = 1;
	
	public int state = RELEASED;
	
	[System.NonSerialized] public static float CHANGECOLOR_TIMER_TTL = 0.2f;
	
	private float changeColorTimer;
	public Color pressedColor = Color.cyan;
	public Color baseColor = Color.white;
	
	private MeshRenderer buttonRenderer;
	
	public virtual void Awake()
	{
		buttonRenderer = (MeshRenderer)renderer;
		// The base colour is read from the material once, so whatever baseColor held before Awake
		// is replaced here.
		baseColor = buttonRenderer.material.color;
	}
	
	public virtual void Init(int sfxType)
	{
		this.enabled = true;
		state = PRESSED;
		
		changeColorTimer = 0.0f;
		buttonRenderer.material.color = baseColor;
		
		// Only sfxType 0 and 1 play a sound; any other value presses silently.
		if(sfxType == 0) AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
		else if(sfxType == 1) AudioManager.PlaySoundFX(AudioManager.UI_TOUCH_TO_START);
	}
	
	public virtual void Update()
	{
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		
		if(state == PRESSED)
		{
			// Rising four units per second, the lerp reaches the pressed colour after 0.25 s.
			// Color.Lerp clamps its factor at 1, so the equality test below then holds.
			changeColorTimer += dt * 4;
			buttonRenderer.material.color = Color.Lerp( baseColor, pressedColor, changeColorTimer );
			
			if(buttonRenderer.material.color == pressedColor)
				state = WAITING;
		}
		else if(state == WAITING)
		{
			changeColorTimer += dt;
			if(changeColorTimer >= CHANGECOLOR_TIMER_TTL*2) Clear();
		}
	}
	
	public virtual void Clear()
	{
		this.enabled = false;
		state = RELEASED;
		
		changeColorTimer = 0.0f;
		buttonRenderer.material.color = baseColor;
	}
	
	public virtual void OnDisable(){
		Clear();
	}
	
	public virtual void Main() {}
}
