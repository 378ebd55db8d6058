/*
 * Animates this object's x and y scale as a decaying bounce that lasts one second, then restores
 * the scale captured in Awake and disables the component. Init, called from Start when useStart is
 * set or by other code, re-enables and restarts the bounce. Update runs Bounce until it reports
 * completion, and the frame after that calls Clear.
 */
using UnityEngine;

[System.Serializable()]
public class BounceEffect : MonoBehaviour
{
	public int BOUNCE = 2;
	public float MAX_SCALE = 4f;
	public bool useStart;
	private int state = -1;
	private float t = 0;
	private Vector3 tmpVec = Vector3.zero;
	private Vector3 defaultScale = Vector3.zero;
	private float P1_BOUNCE = Mathf.PI*2;
	private float P2_BOUNCE = Mathf.PI*0.5f*3f;
	private Transform objectTransform;

	public virtual void Awake ()
	{
		objectTransform = transform;
		defaultScale = objectTransform.localScale;
	}

	public virtual void Start ()
	{
		if ( useStart ) {
			Init (BOUNCE, MAX_SCALE);
		}
	}

	/// <summary>
	/// Relies on Awake having cached the transform and default scale; P1_BOUNCE is recomputed so
	/// the number of humps follows the bounce argument.
	/// </summary>
	public virtual void Init ( int bounce , float maxScale )
	{
		enabled = true;
		state = 0;
		t = 0;
		tmpVec = Vector3.zero;
		BOUNCE = bounce;
		MAX_SCALE = maxScale;
		P1_BOUNCE = Mathf.PI*BOUNCE;
		objectTransform.localScale = defaultScale;
	}

	public virtual void Init ( int bounce , float maxScale , Vector3 pos )
	{
		// Only the x coordinate is taken from pos.
		Vector3 pPos = objectTransform.position;
		pPos.x = pos.x;
		objectTransform.position = pPos;
		Init (bounce, maxScale);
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
		if ( state == 0 ) {
			if ( Bounce(dt) ) {
				state = 1;
			}
		} else if ( state == 1 ) {
			Clear ();
		}
	}

	bool Bounce ( float dt  )
	{
		bool finished;
		float p1;
		float cosVal;
		t += dt;
		if ( t < 1 ) {
			p1 = P1_BOUNCE*t;
			// cos(p + 1.5π) equals sin(p), so the offset is |sin(π·BOUNCE·t)|·MAX_SCALE·(1−t),
			// giving BOUNCE humps that shrink to zero; for example, BOUNCE 2, MAX_SCALE 4 and t
			// 0.25 give an offset of 3.
			cosVal = Mathf.Cos(p1+P2_BOUNCE)*(MAX_SCALE*(1-t));
			if ( cosVal < 0 ) {
				cosVal = -cosVal;
			}
			tmpVec.x = cosVal + defaultScale.x;
			tmpVec.y = cosVal + defaultScale.y;
			tmpVec.z = defaultScale.z;
			objectTransform.localScale = tmpVec;
			finished = false;
		} else {
			t = 0;
			tmpVec.x = defaultScale.x;
			tmpVec.y = defaultScale.y;
			tmpVec.z = defaultScale.z;
			objectTransform.localScale = tmpVec;
			finished = true;
		}
		return finished;
	}

	public virtual void Clear ()
	{
		enabled = false;
		state = 2;
	}

	public virtual void OnDisable ()
	{
		Clear ();
	}

	public virtual void Main ()
	{
	}

}
