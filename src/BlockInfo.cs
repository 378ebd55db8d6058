/*
 * Turns a block's child renderers on or off by their distance from the player, checked every 2
 * seconds, and offers methods to toggle detail and light-effect renderers and to set lightmap
 * indices. Init must run before Update or the other methods, since it builds the cached renderer
 * list they iterate. Update does nothing until playerTransform is set. Renderers tagged ENV_BASIC
 * are never switched by the distance check or by EnableBlockDetails.
 */
using UnityEngine;

public class BlockInfo : MonoBehaviour {
	
	public  int blockType;
	public  int blockDir;
	
	public  bool recycle;
	
	public  float distTimer;
	
	private  Component[]		objectsRendererList;
	
	public  Transform		blockTransform;
	public  MeshRenderer	blockRenderer;
	
	public  Transform		playerTransform;
	
	/*-----------------------------------
	INIT METHOD
	-----------------------------------*/
	
	public BlockInfo () {
		
		this.blockType	= -1;
		this.blockDir	= -1;
		
		// Starting at the 2-second period means the first Update that has a player performs a
		// distance check at once.
		this.distTimer	= 2.0f;
	}
	
	public virtual  void Init () {
		
		this.blockTransform	= transform;
		
		if ( this.renderer != null )
			this.blockRenderer	= (MeshRenderer)this.renderer;
		
		// Includes inactive children and the block's own renderer, so a child activated later is
		// still covered.
		this.objectsRendererList	= this.blockTransform.GetComponentsInChildren( typeof(Renderer), true );
	}
	
	/*-----------------------------------
	RUNTIME METHOD
	-----------------------------------*/
	
	public virtual  void Update () {
		
		if ( LoopHandler.gameInPause )
			return;
		
		float deltaTime	= Time.deltaTime;
		
		if ( deltaTime > 0.0625f )
			deltaTime	= 0.0625f;
		
		this.distTimer	+= deltaTime;
		
		if ( this.distTimer >= 2.0f && this.playerTransform != null ) {
			
			this.distTimer		= 0;
			
			var distFromPlayer		= Vector3.Distance( this.playerTransform.position, this.blockTransform.position );
			
			// Within 180 units, hidden details come back, but LIGHT_FX renderers stay off during
			// the day.
			if ( distFromPlayer < 180.0f ) {
				
				foreach ( Renderer childRenderer in this.objectsRendererList ) {
					if ( ! childRenderer.enabled && ! childRenderer.CompareTag( StageHandler.ENV_BASIC ) ) {
						if ( ! childRenderer.CompareTag( StageHandler.LIGHT_FX ) || StageHandler.envTime != StageHandler.ENV_DAY )
							childRenderer.enabled	= true;
						}
					}
				
			} else 
			{
				// Beyond 180 units, for example at 200, every renderer not tagged ENV_BASIC is
				// hidden, light effects included.
				foreach ( Renderer childRenderer in this.objectsRendererList ) {
					if ( childRenderer.enabled && ! childRenderer.CompareTag( StageHandler.ENV_BASIC ) )
						childRenderer.enabled	= false;
					}
				}
		}
	}
	
	public virtual  void EnableBlockDetails ( bool b ) {
		
		foreach ( Renderer childRenderer in this.objectsRendererList ) {
			
			if ( ! childRenderer.CompareTag( StageHandler.ENV_BASIC ) )
				childRenderer.enabled	= b;
		}
	}
	
	public virtual  void EnableLightsFx ( bool b ) {
		
		foreach ( Renderer lightObjectRenderer in this.objectsRendererList ) {
			
			if ( lightObjectRenderer.CompareTag( StageHandler.LIGHT_OBJECT ) ) {
				
				// Searches the light object's own subtree, including inactive parts, for its
				// LIGHT_FX renderers.
				Component[] lightFxRendererList	= lightObjectRenderer.GetComponentsInChildren( typeof(Renderer), true );
				
				foreach ( Renderer childRenderer in lightFxRendererList ) {
					
					if ( childRenderer.CompareTag( StageHandler.LIGHT_FX ) )
						childRenderer.enabled	= b;
				}
			}
		}
	}
	
	public virtual  void SetLightmapIndex ( int index ) {
		
		foreach ( Renderer childRenderer in this.objectsRendererList )
			childRenderer.renderer.lightmapIndex	= index;
	}
	
	/// <summary>
	/// Every transform whose name matches, at any depth, has all renderers beneath it set; a match
	/// nested inside another match is set twice.
	/// </summary>
	public virtual  void SetLightmapIndexByName ( string name, int index ) {
		
		Component[] blockChildList	= this.blockTransform.GetComponentsInChildren( typeof(Transform), true );
		
		foreach ( Transform childTransform in blockChildList ) {
			
			if ( childTransform.gameObject.name == name ) {
				
				Component[] childRendererList	= childTransform.GetComponentsInChildren( typeof(Renderer), true );
				
				foreach ( Renderer childRenderer in childRendererList )
					childRenderer.renderer.lightmapIndex	= index;
			}
		}
	}
}
