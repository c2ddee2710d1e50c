// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): lookups, shortcuts, Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.tag == t; }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public Collider collider { get { return owner.collider; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Light light { get { return owner.light; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public NetworkView networkView { get { return owner.networkView; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (owner != null && owner.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Host.invokes.Exists(i => i.owner == this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Host.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started!");
			return Host.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Host.routines.RemoveAll(r => r.owner == this && r.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Host.routines.RemoveAll(r => r.owner == this && r.stack.Contains(routine)); }
		public void StopAllCoroutines() { Host.routines.RemoveAll(r => r.owner == this); }
	}

	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
