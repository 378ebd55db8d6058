// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
// Destroyed objects compare equal to null; components are made through their constructors.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>
		/// Gives the bare name, while Unity's ToString adds the object's type in parentheses after
		/// the name.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Clones the whole hierarchy of original; references inside it point at the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		/// <summary>Destroys obj at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !Engine.destroyQueue.Contains(obj)) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// Marks the root of the object's hierarchy as kept, so a child brings its whole tree
			// along; Unity's DontDestroyOnLoad works only on root objects or components on them,
			// and warns for others.
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefabRoot;
		internal bool kept;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>Part of an asset that the host marked as a prefab: it gets no messages and is only cloned.</summary>
		internal bool prefab { get { return prefabRoot || (!(transform.parentTransform is null) && transform.parentTransform.gameObject.prefab); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Finds an active object of the scene by name.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only, while Unity also reads a name that holds slashes as a
			// path down the hierarchy.
			foreach (GameObject go in Engine.objects)
				if (!go.prefab && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;

		public override string name { get { return owner.name; } set { owner.name = value; } }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return (Renderer)owner.GetComponent(typeof(Renderer)); } }
		public Collider collider { get { return (Collider)owner.GetComponent(typeof(Collider)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)owner.GetComponent(typeof(Rigidbody)); } }
		public Animation animation { get { return (Animation)owner.GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)owner.GetComponent(typeof(AudioSource)); } }

		public bool CompareTag(string tag) { return owner.tag == tag; }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		/// <summary>The first component of that type on an active object, depth first from this one.</summary>
		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in GetComponentsInChildren(type, false)) return c;
			return null;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(transform, type, includeInactive, found);
			return found.ToArray();
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in t.children) Collect(child, type, includeInactive, found);
		}

		/// <summary>Fixes up engine state after Instantiate copied the fields.</summary>
		internal virtual void OnCloned() {}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		/// <summary>OnEnable and OnDisable are sent on real changes only.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		/// <summary>Runs the routine at once up to its first yield, then on later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal double resumeTime;
		internal Coroutine waitFor;
		internal int frame;
		internal bool done;
	}
}
