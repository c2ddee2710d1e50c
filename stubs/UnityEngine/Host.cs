// Stand-in for the Unity engine: the host plays the engine's part. It keeps the objects of the level and the prefabs,
// steps frames (Start, physics, Update, Invoke, coroutines, animations, LateUpdate, OnGUI, destruction, level loads),
// presses keys and the mouse, raises collisions, loads levels through a callback and plays the other network peer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Timer { public float due; public Action action; }
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
		internal class Routine { public MonoBehaviour owner; public string method; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float resumeAt; public int frame; public Coroutine handle; }

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Event> keyEvents = new List<Event>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Fills a level when it loads: the objects its scene would hold.</summary>
		public static Action<string> LevelLoader;
		/// <summary>Exceptions thrown by the game's scripts; as in Unity, they are logged and the frame goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); timers.Clear(); invokes.Clear(); routines.Clear(); keyEvents.Clear(); Exceptions.Clear();
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear();
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f; Time.frameCount = 0;
			Application.levels.Clear(); Application.pendingLevel = null; Application.loadedLevel = 0; Application.loadedLevelName = "";
			Application.openedUrls.Clear(); Application.quitRequested = false; Application.runInBackground = false;
			Screen.fullScreen = false; Screen.showCursor = true; Screen.width = 1280; Screen.height = 720;
			QualitySettings.antiAliasing = 0; QualitySettings.vSyncCount = 1; QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
			AudioListener.volume = 1f; Cursor.texture = null; Event.current = null; GUI.drawn.Clear();
			Resources.assets.Clear(); LevelLoader = null; Random.seed = 0;
			Network.Reset();
		}

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			objects.Add(go);
			foreach (Transform t in go.transform.children) Register(t.gameObject);
			if (go.transform.parent == null && go.activeInHierarchy) Activated(go);
		}
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.destroyed && !go.transform.root.gameObject.prefab) yield return go;
			}
		}
		/// <summary>Keeps an object as a prefab: outside the level, not found, not run, copied in by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }
		/// <summary>Registers an asset that Resources.Load finds under its path.</summary>
		public static void Asset(string path, Object asset) { Resources.assets[path] = asset; }
		public static void Seed(int seed) { Random.seed = seed; }
		internal static void Awaken(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
		}
		internal static void Activated(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awaken(c);
			foreach (Transform t in go.transform.children.ToArray()) Activated(t.gameObject);
		}
		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call(c, "OnDisable", null);
			routines.RemoveAll(r => r.owner.ownerObject == go);
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivated(t.gameObject);
		}
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call(c, "OnDisable", null);
				// OnDestroy is called here on every script, even one whose object was never
				// active, whereas Unity calls it only on objects that have been active.
				foreach (Component c in go.components.ToArray()) { Call(c, "OnDestroy", null); c.destroyed = true; }
				go.transform.AttachTo(null);
				go.destroyed = true;
				objects.Remove(go);
				invokes.RemoveAll(i => i.owner.ownerObject == go);
				routines.RemoveAll(r => r.owner.ownerObject == go);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform is ignored here without a word, whereas Unity also
				// refuses it but logs an error.
				if (comp is Transform) return;
				Call(comp, "OnDestroy", null);
				comp.destroyed = true;
				comp.ownerObject.components.Remove(comp);
				invokes.RemoveAll(i => i.owner == comp);
				routines.RemoveAll(r => r.owner == comp);
				return;
			}
			obj.destroyed = true;
		}

		// ---- messages ----
		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length <= 1 && (m == null || c.GetParameters().Length > m.GetParameters().Length)) m = c;
			methods[key] = m;
			return m;
		}
		/// <summary>Calls a method by name as the engine does; a coroutine is started. False when there is none.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			object result = Run(c, m, value);
			if (result is IEnumerator) StartRoutine((MonoBehaviour)c, (IEnumerator)result, null);
			return true;
		}
		internal static object Invoke(MonoBehaviour c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name);
			return m == null ? null : Run(c, m, value);
		}
		static object Run(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			return RunMethod(target, m, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
		}
		internal static object RunMethod(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Debug.LogError(e.InnerException); return null; }
		}

		// ---- Invoke and coroutines ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var r = new Routine { owner = owner, method = method, handle = new Coroutine() };
			r.stack.Push(routine);
			Advance(r);
			if (!r.handle.done) routines.Add(r);
			return r.handle;
		}
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Exceptions.Add(e); Debug.LogError(e); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				r.frame = Time.frameCount;
				if (y is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			r.handle.done = true;
		}
		static bool Ready(Routine r, bool endOfFrame)
		{
			if (endOfFrame) return r.wait is WaitForEndOfFrame;
			if (r.wait is WaitForEndOfFrame) return false;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).done;
			if (r.frame >= Time.frameCount) return false;
			return !(r.wait is WaitForSeconds) || Time.time >= r.resumeAt;
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (!Ready(r, endOfFrame)) continue;
				Advance(r);
				if (r.handle.done) routines.Remove(r);
			}
		}
		static void RunInvokes()
		{
			foreach (Timer t in timers.ToArray()) if (Time.time >= t.due) { timers.Remove(t); t.action(); }
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.due) continue;
				if (!i.owner) { invokes.Remove(i); continue; }
				if (i.repeat >= 0f) i.due += Math.Max(i.repeat, 1e-4f); else invokes.Remove(i);
				// As in Unity, Invoke calls only a method that takes no parameters.
				MethodInfo m = null;
				for (Type t = i.owner.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(i.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Run(i.owner, m, null);
			}
		}

		// ---- frames ----
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static void Broadcast(string name, object value, bool onlyStarted)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.enabled && b.gameObject.activeInHierarchy && (!onlyStarted || b.started)) Call(b, name, value);
		}
		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in Behaviours())
					if (!b.started && b && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; any = true; Call(b, "Start", null); }
				if (!any) return;
			}
		}

		/// <summary>Steps one frame of the given length (a sixtieth of a second by default).</summary>
		public static void Step(float seconds = 1f / 60f)
		{
			Time.frameCount++;
			// Unlike Unity, deltaTime is not clamped to a maximum step, so a long frame passed to
			// Step moves time by its full length.
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			// Physics moves once per rendered frame by that frame's length, and no FixedUpdate
			// message is ever sent. Unity steps physics at a fixed rate and calls FixedUpdate on
			// each physics step.
			foreach (GameObject go in SceneObjects().ToList())
				if (go.activeInHierarchy)
				{
					foreach (Rigidbody2D rb in go.GetComponents<Rigidbody2D>()) rb.Move(Time.deltaTime);
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Move(Time.deltaTime);
				}
			Broadcast("Update", null, true);
			RunInvokes();
			RunRoutines(false);
			foreach (GameObject go in SceneObjects().ToList())
				if (go.activeInHierarchy) foreach (Animation a in go.GetComponents<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			Broadcast("LateUpdate", null, true);
			GUI.drawn.Clear();
			// Unity sends a Layout event before each OnGUI event. This stub sends only the queued
			// key events and one Repaint, so code that acts on EventType.Layout never runs.
			foreach (Event e in keyEvents.ToArray()) { Event.current = e; Broadcast("OnGUI", null, true); }
			keyEvents.Clear();
			Event.current = new Event { type = EventType.Repaint };
			Broadcast("OnGUI", null, true);
			Event.current = null;
			RunRoutines(true);
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.down.Clear(); Input.up.Clear();
			LoadPendingLevel();
		}
		static List<T> ToList<T>(this IEnumerable<T> e) { return new List<T>(e); }

		/// <summary>Runs frames of the given length for the given time.</summary>
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += frame) Step(frame);
		}

		static void LoadPendingLevel()
		{
			string name = Application.pendingLevel;
			if (name == null) return;
			Application.pendingLevel = null;
			foreach (GameObject go in SceneObjects().ToList())
				if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
			Application.loadedLevel = Application.levels.IndexOf(name);
			Application.loadedLevelName = name;
			if (LevelLoader != null) LevelLoader(name);
			Broadcast("OnLevelWasLoaded", Application.loadedLevel, false);
		}
		/// <summary>The level list of the build; the game starts in the first: index and name as Application.LoadLevel knows them.</summary>
		public static void Levels(params string[] names)
		{
			Application.levels.Clear(); Application.levels.AddRange(names);
			Application.loadedLevel = 0; Application.loadedLevelName = names.Length > 0 ? names[0] : "";
		}
		/// <summary>Loads a level as the player does at start, without waiting for a frame.</summary>
		public static void LoadLevel(string name) { Application.LoadLevel(name); LoadPendingLevel(); }

		// ---- input ----
		public static void Press(KeyCode key)
		{
			if (Input.held.Add(key)) Input.down.Add(key);
			keyEvents.Add(new Event { type = EventType.KeyDown, keyCode = key });
		}
		public static void Release(KeyCode key)
		{
			if (Input.held.Remove(key)) Input.up.Add(key);
			keyEvents.Add(new Event { type = EventType.KeyUp, keyCode = key });
		}
		/// <summary>
		/// Only Input state changes here: unlike Unity, no OnGUI mouse event is queued and no
		/// OnMouseDown is sent to an object under the cursor. The RemoveAt drops the KeyDown event
		/// that Press queued.
		/// </summary>
		public static void MouseDown() { Press(KeyCode.Mouse0); keyEvents.RemoveAt(keyEvents.Count - 1); }
		public static void MouseUp() { Release(KeyCode.Mouse0); keyEvents.RemoveAt(keyEvents.Count - 1); }
		public static void MouseEnter(GameObject go) { go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver); }
		public static void MouseExit(GameObject go) { go.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver); }

		// ---- contacts ----
		/// <summary>Raises a 2D collision between two objects; each side is told of the other.</summary>
		public static void Collide2D(GameObject a, GameObject b, Vector2 relativeVelocity, Vector2 point)
		{
			Collision2D ca = Contact2D(b, a, relativeVelocity, point), cb = Contact2D(a, b, relativeVelocity, point);
			if (a) a.SendMessage("OnCollisionEnter2D", ca, SendMessageOptions.DontRequireReceiver);
			if (b) b.SendMessage("OnCollisionEnter2D", cb, SendMessageOptions.DontRequireReceiver);
		}
		static Collision2D Contact2D(GameObject other, GameObject self, Vector2 v, Vector2 point)
		{
			return new Collision2D
			{
				gameObject = other, collider = other.GetComponent<Collider2D>(), rigidbody = other.GetComponent<Rigidbody2D>(), relativeVelocity = v,
				contacts = new[] { new ContactPoint2D { point = point } }
			};
		}
		/// <summary>Raises a 3D collision with the impulse it carried; each side is told of the other.</summary>
		public static void Collide(GameObject a, GameObject b, Vector3 impulse)
		{
			Collision ca = Contact(b, a, impulse), cb = Contact(a, b, impulse);
			if (a) a.SendMessage("OnCollisionEnter", ca, SendMessageOptions.DontRequireReceiver);
			if (b) b.SendMessage("OnCollisionEnter", cb, SendMessageOptions.DontRequireReceiver);
		}
		static Collision Contact(GameObject other, GameObject self, Vector3 impulse)
		{
			return new Collision { gameObject = other, collider = other.GetComponent<Collider>(), rigidbody = other.GetComponent<Rigidbody>(), impactForceSum = impulse };
		}

		// ---- the other network peer ----
		/// <summary>The other peer connects: a client is told it is connected, a server that a player joined.</summary>
		public static void ConnectPeer() { Network.PeerConnected(); }
		public static void DisconnectPeer() { Network.PeerDisconnected(); }
		/// <summary>An RPC from the other peer to a view of this one.</summary>
		public static void DeliverRpc(NetworkView view, string method, params object[] args) { view.Receive(method, args); }
		/// <summary>The other peer's Network.Instantiate arriving here: the copy's views belong to that peer, not this one.</summary>
		public static GameObject PeerInstantiate(GameObject prefab, Vector3 position, Quaternion rotation, int group)
		{
			var go = (GameObject)Object.Instantiate(prefab, position, rotation);
			foreach (NetworkView v in go.GetComponentsInChildren<NetworkView>(true))
			{
				v.group = group; v.mine = false; v.ownerPlayer = new NetworkPlayer { index = Network.isClient ? 0 : 1 }; v.id = ++Network.nextView;
			}
			return go;
		}
		/// <summary>What this peer sent to the other one.</summary>
		public static List<Network.Message> Outbox { get { return Network.outbox; } }
	}
}
