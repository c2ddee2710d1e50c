// Stand-in for the Unity engine (GameObject): components, activity, tags, lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, kept;
		internal bool activeSelfField = true;
		/// <summary>
		/// Any string is taken as a tag here, whereas Unity throws when a tag that is not defined
		/// is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (register) Host.Register(this);
		}

		public Transform transform { get { Alive(); return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } internal set { activeSelfField = value; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || prefab || !activeSelfField) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (!was && activeInHierarchy) Host.Activated(this);
			else if (was && !activeInHierarchy) Host.Deactivated(this);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Host.SceneObjects())
					if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy)
					{
						Transform t = root.transform;
						for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Host.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that matches nothing gives an empty array in this stub, whereas Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Host.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Serialized(c);
			components.Add(c);
			if (activeInHierarchy) Host.Awaken(c);
			return c;
		}
		// As a script arrives from a scene or prefab: serialized strings, arrays and lists are never null.
		static void Serialized(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
			{
				if (f.GetValue(c) != null || f.IsInitOnly) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy && !go.prefab) return;
			foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add(c as T);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Host.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			// Every level is sent with DontRequireReceiver, so this stub never logs a missing
			// receiver even when RequireReceiver is passed. Unity logs an error when no object in
			// the hierarchy has the method.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform t in transform.children.ToArray()) t.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}
}
