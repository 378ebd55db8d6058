/*
 * Runs a one-shot explosion on this object. It grows by 16 units of scale per second until its x
 * scale reaches 10, pulsing the material's _TintColor alpha and scrolling the main texture upward
 * as it goes. It then shrinks at the same rate while fading, and destroys its GameObject once the
 * scale reaches 0.
 */
using UnityEngine;

[System.Serializable()]
public class ExplosionFXHandler : MonoBehaviour
{
	public static int LIVE = 1;
	public static int DEAD = 2;
	private int state = LIVE;
	private Transform objectTransform;
	private Renderer objectRenderer;
	private Color colorExplosion;
	private float timeCounter;

	public virtual void Start ()
	{
		objectTransform = transform;
		objectRenderer = renderer;
		colorExplosion = objectRenderer.material.GetColor("_TintColor");
	}

	public virtual void Update ()
	{
		if ( LoopHandler.gameInPause ) {
			return;
		}
		float dt = Time.deltaTime;
		if ( dt > 0.0625f ) {
			dt = 0.0625f;
		}
		float scale;
		if ( state == LIVE ) {
			if ( objectTransform.localScale.x < 10f ) {
				timeCounter += dt;
				scale = objectTransform.localScale.x + dt*16f;
				objectTransform.localScale = new Vector3(scale,scale,scale);
				// PingPong makes alpha rise from 0.1 to 1.1 over about 0.67 s and then fall back,
				// repeating.
				colorExplosion.a = 0.1f + Mathf.PingPong(timeCounter*1.5f,1f);
				objectRenderer.material.SetColor("_TintColor",colorExplosion);
				Vector2 offset = objectRenderer.material.mainTextureOffset;
				offset.y += dt*3f;
				if ( offset.y > 1f ) {
					offset.y -= 1f;
				}
				objectRenderer.material.mainTextureOffset = offset;
			} else {
				state = DEAD;
			}
		} else if ( state == DEAD ) {
			if ( objectTransform.localScale.x <= 0f ) {
				Destroy(gameObject);
			} else {
				// Clamping at 0 lets the next frame's <= 0 check destroy the object; shrinking
				// from 10 takes about 0.63 s.
				scale = Mathf.Clamp(objectTransform.localScale.x-dt*16f,0f,10f);
				objectTransform.localScale = new Vector3(scale,scale,scale);
				colorExplosion.a -= dt*2.5f;
				objectRenderer.material.SetColor("_TintColor",colorExplosion);
				Vector2 offset = objectRenderer.material.mainTextureOffset;
				offset.y += dt*3f;
				if ( offset.y > 1f ) {
					offset.y -= 1f;
				}
				objectRenderer.material.mainTextureOffset = offset;
			}
		}
	}

	public virtual void Main ()
	{
	}

}
