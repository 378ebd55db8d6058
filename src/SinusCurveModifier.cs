/*
 * Each unpaused Update rebuilds the vertices from the copy of the mesh's vertices taken in Start.
 * It offsets the chosen axis by sin(Time.time·speed + x + y + z)·scale and writes the array back
 * to the mesh. Because the phase uses each vertex's own coordinates, neighbouring vertices ripple
 * out of step.
 */
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Simple script which creates a sinus wave on the chosen axis of a mesh.
/// </summary>
[System.Serializable()]
public class SinusCurveModifier : MonoBehaviour
{
	public static int AXIS_X;
	public static int AXIS_Y = 1;
	public static int AXIS_Z = 2;
	public float scale = 1f;
	public float speed = 1f;
	public int axis = AXIS_Z;
	private float timer = 0f;
	private int index = 0;
	private Vector3[] baseHeight;
	private Vector3[] currentVertices;
	public MeshFilter meshFilter;
	private Mesh mesh;

	public virtual void Start ()
	{
		mesh = meshFilter.mesh;
		if ( baseHeight == null ) {
			// Captured once, so every later frame offsets from these original positions and the
			// wave never accumulates.
			baseHeight = mesh.vertices;
		}
		currentVertices = new Vector3[baseHeight.Length];
	}

	public virtual void Update ()
	{
		if ( LoopHandler.gameInPause ) {
			return;
		}
		int i;
		float dt;
		Vector3 v;
		dt = Time.deltaTime;
		if ( dt > 0.0625f ) {
			dt = 0.0625f;
		}
		timer += dt;
		// Only entries from index onward are rewritten; earlier entries keep the values from the
		// frame in which they were last written.
		i = index;
		while ( i < currentVertices.Length ) {
			v = baseHeight[i];
			// Once at least 0.06 s has built up, the current vertex gets twice the amplitude,
			// index moves to it and the timer restarts; with scale 1 that vertex swings by up to 2
			// instead of 1.
			if ( timer >= 0.06f ) {
				index = i;
				timer = 0;
				if ( axis == AXIS_X ) {
					v.x += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * (scale*2);
				} else if ( axis == AXIS_Y ) {
					v.y += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * (scale*2);
				} else if ( axis == AXIS_Z ) {
					v.z += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * (scale*2);
				}
			} else {
				if ( axis == AXIS_X ) {
					v.x += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
				} else if ( axis == AXIS_Y ) {
					v.y += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
				} else if ( axis == AXIS_Z ) {
					v.z += Mathf.Sin (Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
				}
			}
			currentVertices[i] = v;
			i++;
		}
		if ( index >= currentVertices.Length ) {
			index = 0;
		}
		mesh.vertices = currentVertices;
	}

	public virtual void Main ()
	{
	}

}
