// Stand-in for Unity: the player loop (messages, coroutines, Destroy, scene loading), Time and Application.
// Engine is the host's side: the example registers its scene builders and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene builders by index, called by Application.LoadLevel.</summary>
		public static readonly List<Action> scenes = new List<Action>();
		public static bool quit;
		public static int frameCount;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static int levelToLoad = -1;
		/// <summary>Answers of the plug-ins, delivered at the start of the next frame.</summary>
		internal static readonly List<Action> later = new List<Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> pending = new List<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int loading;
		static double fixedTime;
		const float FixedStep = 0.02f;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Marks a scene object as an asset: it gets no messages and is only cloned.</summary>
		public static void Prefab(GameObject go) { go.prefabRoot = true; }

		public static void LoadScene(int level)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform is null && !go.kept) DestroyNow(go);
			loading++;
			scenes[level]();
			EndLoading();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb)) Send(mb, "OnLevelWasLoaded", level);
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, then the deferred destroys and level load.</summary>
		public static void Frame(float dt)
		{
			frameCount++;
			Time.now += dt;
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action answer in answers) answer();
			RunStarts();
			Time.deltaTime = FixedStep;
			// A long frame runs every fixed step it covers, where Unity stops at its maximum delta
			// time, one third of a second by default.
			for (; fixedTime + FixedStep <= Time.now; fixedTime += FixedStep)
			{
				Call("FixedUpdate");
				foreach (Component c in Live<Rigidbody>()) ((Rigidbody)c).Step(FixedStep);
			}
			Time.deltaTime = dt;
			// Trigger messages come once a frame here, however many fixed steps ran, where Unity
			// sends them with each physics step.
			Physics.Step();
			RunStarts();
			Call("Update");
			foreach (Component c in Live<Animation>()) if (((Animation)c).enabled) ((Animation)c).Step(dt);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.frame >= frameCount || (co.waitFor != null && !co.waitFor.done) || Time.now < co.resumeTime) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			UpdateVisibility();
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (levelToLoad >= 0)
			{
				int level = levelToLoad;
				levelToLoad = -1;
				LoadScene(level);
			}
		}

		/// <summary>The components of type T on active scene objects.</summary>
		internal static List<Component> Live<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in objects)
				if (!go.prefab && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed) found.Add(c);
			return found;
		}

		/// <summary>Sends OnBecameVisible and OnBecameInvisible to the scripts of renderers whose visibility changed.</summary>
		static void UpdateVisibility()
		{
			Camera camera = Camera.main;
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null || r.destroyed || go.prefab) continue;
					bool active = go.activeInHierarchy;
					// Visibility here is judged from the main camera and the renderer's position
					// alone, where Unity uses the renderer's bounds and every camera.
					bool seen = active && r.enabled && camera != null && camera.Sees(r.transform.position);
					if (seen == r.visible) continue;
					r.visible = seen;
					if (active)
						foreach (Component script in go.components.ToArray()) Send(script, seen ? "OnBecameVisible" : "OnBecameInvisible");
				}
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && mb.enabled && Live(mb))
				{
					mb.started = true;
					Send(mb, "Start");
				}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && Live(mb)) Send(mb, message);
		}

		/// <summary>Calls the script's method of that name, public or not, if it has one.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			Type type = c.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, message), out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == message && candidate.GetParameters().Length <= args.Length) { m = candidate; break; }
				methods[(type, message)] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>Like Unity's console: an exception in a script is printed and the frame goes on.</summary>
		internal static void Report(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (loading > 0) pending.Add(c);
			else if (!c.gameObject.prefab && c.gameObject.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		static void EndLoading()
		{
			if (--loading > 0) return;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list)
				if (!c.destroyed && !c.awoken && !c.gameObject.prefab && c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.prefab) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				Behaviour b = c as Behaviour;
				if (nowActive && !c.awoken) { if (loading == 0) Awake(c); else pending.Add(c); }
				else if (b != null && b.enabled && c.awoken) Send(c, nowActive ? "OnEnable" : "OnDisable");
				if (!nowActive) StopCoroutines(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routines.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs the coroutine until it yields something to wait for; nested routines run inside it.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.routines.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more)
				{
					co.routines.Pop();
					if (co.routines.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.routines.Push((IEnumerator)y); continue; }
				WaitForSeconds wait = y as WaitForSeconds;
				co.frame = frameCount;
				// Any other yielded value, an AsyncOperation included, only waits for the next
				// frame here, where Unity waits until the operation is done.
				co.resumeTime = wait == null ? 0 : Time.now + wait.seconds;
				co.waitFor = y as Coroutine;
				return;
			}
		}

		static void StopCoroutines(Component c)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, c)) co.done = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				bool active = go.activeInHierarchy;
				Transform parent = go.transform.parentTransform;
				if (!(parent is null)) parent.children.Remove(go.transform);
				Teardown(go, active);
			}
			else if (c != null)
			{
				Kill(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Teardown(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray()) Kill(c, active);
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) Teardown(child.gameObject, active && child.gameObject.active);
		}

		static void Kill(Component c, bool active)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (active && c.awoken && b != null && b.enabled) Send(c, "OnDisable");
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			StopCoroutines(c);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			loading++;
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			EndLoading();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
			{
				Transform t = CloneTree(child.gameObject, map).transform;
				t.parentTransform = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		/// <summary>Copies what Unity serializes: the engine's own state, and the scripts' public fields.</summary>
		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// A private script field marked SerializeField is not copied here, though Unity
				// serializes it.
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (engine || f.IsPublic)) f.SetValue(target, Remap(f.GetValue(source), map));
			}
			target.OnCloned();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!(o is null)) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			// A List or a serializable class held in a field is shared by the original and the
			// clone here, where Unity's serialization gives the clone its own copy; only arrays
			// get a new copy.
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Time.time stays the frame's time inside FixedUpdate too, unlike Unity, which gives the
		/// fixed time there.
		/// </summary>
		public static float time { get { return (float)now; } }
	}

	public static partial class Application
	{
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
	}
}
