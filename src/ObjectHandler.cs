/*
 * Animates small props according to objectType: traffic lights blink every half second, and
 * flashing lights flicker at random intervals at night. Both animations advance only while the
 * parent renderer is visible. Start caches the renderers and switches basic lights and low-quality
 * smoke off for good.
 */
using UnityEngine;
using System;

public class ObjectHandler : MonoBehaviour {
	
	public static  int NONE				= -1;
	
	public static  int BASIC_LIGHT		= 1;
	public static  int FLASHING_LIGHT	= 2;
	public static  int PARTICLE_SMOKE	= 3;
	
	public static  int TRAFFIC_LIGHT	= 0;

	public  int objectType;
	
	public  float animTimer;
	public  float animTTL;
	
	public  Transform		objectTransform;
	public  MeshRenderer	objectRenderer;
	private  MeshRenderer	parentRenderer;
	
	public ObjectHandler () {
		
		this.objectType	= NONE;
	}
	
	/*-----------------------------------
	RUNTIME METHOD
	-----------------------------------*/
	
	public virtual  void Start () {
		
		this.objectTransform	= transform;
		
		if ( this.objectType != PARTICLE_SMOKE ) {
			
			this.objectRenderer	= (MeshRenderer) this.renderer;
			
			// A parent with a renderer is required here, since its visibility gates both
			// animations in Update.
			this.parentRenderer	= (MeshRenderer) this.objectTransform.parent.renderer;
		}
		
		// Basic lights have no animation, so disabling the component stops their Update calls;
		// smoke is deactivated when gameBestQuality is below 2.
		if ( this.objectType == BASIC_LIGHT )
			enabled	= false;
		else if ( this.objectType == PARTICLE_SMOKE && LoopHandler.gameBestQuality < 2 )
			gameObject.SetActive(false);
	}
	
	public virtual  void Update () {
		
		if ( LoopHandler.gameInPause )
			return;
		
		float deltaTime	= Time.deltaTime;
		
		if ( deltaTime > 0.0625f )
			deltaTime	= 0.0625f;
		
		if ( this.objectType == TRAFFIC_LIGHT ) {
			
			// The timer runs only while the parent is seen, so no backlog builds up off screen.
			if ( this.parentRenderer.isVisible )
				this.animTimer	+= deltaTime;
			
			if ( this.animTimer >= 0.5f && this.parentRenderer.isVisible ) {
				
				// Subtracting keeps the overshoot: a timer at 0.52 becomes 0.02, so blinks stay on
				// a 0.5 s rhythm.
				this.animTimer	-= 0.5f;
				
				if ( this.objectRenderer.enabled )
					this.objectRenderer.enabled	= false;
				else
					this.objectRenderer.enabled	= true;
			}
		} else if ( this.objectType == FLASHING_LIGHT ) {
			
			if ( this.parentRenderer.isVisible )
				this.animTimer	+= deltaTime;
			
			if ( this.animTimer >= this.animTTL && this.parentRenderer.isVisible ) {
				
				this.animTimer	-= this.animTTL;
				
				// In daytime the light is switched off once and then stays off.
				if ( StageHandler.envTime == StageHandler.ENV_DAY && this.objectRenderer.enabled )
					this.objectRenderer.enabled	= false;
				else if ( StageHandler.envTime != StageHandler.ENV_DAY ) {
					
					if ( this.objectRenderer.enabled ) {
						
						this.objectRenderer.enabled	= false;
						
						// The new TTL sets how long the light keeps its new state: off for 0 to
						// 0.25 s, then on for 0.25 to 2 s.
						this.animTTL	= UnityEngine.Random.Range( 0, 0.25f );
						
					} else {
						
						this.objectRenderer.enabled	= true;
						
						this.animTTL	= UnityEngine.Random.Range( 0.25f, 2.0f );
					}
				}
			}
		}
	}
}
