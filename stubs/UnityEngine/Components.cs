// Stand-in for Unity: colliders, rigidbodies, animation, audio, particles and meshes, kept as plain state
// with the few rules the game relies on (box geometry, impulses, animation time, printed audio).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab; } }

		/// <summary>Whether the ray meets this collider's box within maxDistance.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			// Only a box collider can be hit here, and only the distance is filled, unlike Unity,
			// which casts against every collider shape and also fills the hit point, normal and
			// collider.
			BoxCollider box = this as BoxCollider;
			if (box == null || !Live) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
			float near = 0, far = maxDistance;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < mins[i] || os[i] > maxs[i]) return false; continue; }
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			hitInfo.distance = near;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>The world box, as centre and half extents along the world axes.</summary>
		internal void WorldBox(out Vector3 mid, out Vector3 half)
		{
			mid = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Vector3 ax = transform.right * s.x, ay = transform.up * s.y, az = transform.forward * s.z;
			half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
		}
	}

	public enum ForceMode { Force, Impulse }

	/// <summary>Moves its object by its velocity and gravity unless kinematic; nothing collides with it.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		[NonSerialized] internal Vector3 velocity;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (mode == ForceMode.Impulse ? 1 : Time.deltaTime); }
		/// <summary>
		/// AddTorque does nothing here, unlike Unity, which gives the body an angular velocity.
		/// </summary>
		public void AddTorque(Vector3 torque) {}

		internal void Step(float dt)
		{
			if (isKinematic) { velocity = Vector3.zero; return; }
			if (useGravity) velocity.y -= 9.81f * dt;
			transform.position = transform.position + velocity * dt;
		}
	}

	public enum WrapMode { Once, Loop }

	public class AnimationState
	{
		public float speed = 1;
		public float normalizedTime;
		public WrapMode wrapMode;
		internal bool playing;
	}

	/// <summary>Named states; every clip lasts one second. A state that is not looped stops at its end.</summary>
	public class Animation : Behaviour
	{
		[NonSerialized] private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name creates a new state here, unlike Unity, which gives null for a
				// clip the component does not have.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool IsPlaying(string name) { return this[name].playing; }

		/// <summary>
		/// fadeLength is ignored: every other state stops at once and this one starts, where Unity
		/// blends the two over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength)
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			this[name].playing = true;
		}

		public void Rewind(string name) { this[name].normalizedTime = 0; }

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
				{
					s.normalizedTime += s.speed * dt;
					if (s.normalizedTime >= 1 && s.wrapMode == WrapMode.Once) { s.playing = false; s.normalizedTime = 0; }
				}
		}

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in states)
				copy[pair.Key] = new AnimationState { speed = pair.Value.speed, wrapMode = pair.Value.wrapMode };
			states = copy;
		}
	}

	/// <summary>A clip is named by its Resources path.</summary>
	public class AudioClip : Object {}

	/// <summary>Keeps its state and prints what it plays.</summary>
	public class AudioSource : Behaviour
	{
		private AudioClip current;
		public bool mute;
		public bool loop;
		public float volume = 1;
		[NonSerialized] private bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>A new clip stops the one playing.</summary>
		public AudioClip clip
		{
			get { return current; }
			set
			{
				if (value != current) playing = false;
				current = value;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			Console.WriteLine("[audio] " + name + " plays " + clip.name);
		}

		public void Pause()
		{
			if (playing) Console.WriteLine("[audio] " + name + " pauses");
			playing = false;
		}

		public void Stop()
		{
			if (playing) Console.WriteLine("[audio] " + name + " stops");
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null && !mute) Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Mesh : Object
	{
		private Vector3[] points = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh = new Mesh();
		[NonSerialized] private bool instanced;

		/// <summary>This filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced) { Mesh copy = new Mesh(); copy.vertices = sharedMesh.vertices; sharedMesh = copy; instanced = true; }
				return sharedMesh;
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		/// <summary>
		/// direction is kept as given, unlike Unity, which normalizes it.
		/// </summary>
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts of both objects of every pair
		/// of boxes that overlap where at least one is a trigger.
		/// </summary>
		internal static void Step()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (Component c in Engine.Live<BoxCollider>()) if (((BoxCollider)c).enabled) boxes.Add((BoxCollider)c);
			Vector3[] mids = new Vector3[boxes.Count], halves = new Vector3[boxes.Count];
			for (int i = 0; i < boxes.Count; i++) boxes[i].WorldBox(out mids[i], out halves[i]);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Vector3 d = mids[i] - mids[j], h = halves[i] + halves[j];
					// A trigger pair needs no Rigidbody here, unlike Unity, which sends trigger
					// messages only when one of the two objects has one.
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z)
						now.Add((boxes[i], boxes[j]));
				}
			foreach ((Collider, Collider) pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Tell(pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell((Collider, Collider) pair, string message)
		{
			foreach (Component c in pair.Item1.gameObject.components.ToArray()) if (pair.Item1.Live && pair.Item2.Live) Engine.Send(c, message, pair.Item2);
			foreach (Component c in pair.Item2.gameObject.components.ToArray()) if (pair.Item1.Live && pair.Item2.Live) Engine.Send(c, message, pair.Item1);
		}

		/// <summary>Whether a collider on a layer of the mask lies within radius of the segment.</summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			foreach (GameObject go in Engine.objects)
			{
				if ((layerMask & (1 << (go.layer & 31))) == 0) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.Live) continue;
					Vector3 mid, half;
					box.WorldBox(out mid, out half);
					// Only nine points, at eighths of the segment, are tested, and against boxes
					// alone, unlike Unity, which tests the whole capsule against every collider
					// shape.
					for (int i = 0; i <= 8; i++)
					{
						Vector3 p = start + (end - start) * (i / 8f), q = p - mid;
						float dx = Math.Max(Math.Abs(q.x) - half.x, 0), dy = Math.Max(Math.Abs(q.y) - half.y, 0), dz = Math.Max(Math.Abs(q.z) - half.z, 0);
						if (dx * dx + dy * dy + dz * dz <= radius * radius) return true;
					}
				}
			}
			return false;
		}
	}
}
