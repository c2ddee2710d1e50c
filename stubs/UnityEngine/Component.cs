// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): lookups, shortcuts, Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject ownerObject;
		public GameObject gameObject { get { Alive(); return ownerObject; } internal set { ownerObject = value; } }
		public Transform transform { get { Alive(); return ownerObject.transform; } }
		public override string name { get { return ownerObject.name; } set { ownerObject.name = value; } }
		public string tag { get { return ownerObject.tag; } set { ownerObject.tag = value; } }

		public T GetComponent<T>() where T : class { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public Component GetComponent(string type) { return ownerObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return ownerObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return ownerObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { ownerObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { ownerObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { ownerObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { ownerObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { ownerObject.BroadcastMessage(methodName); }

		public Renderer renderer { get { return ownerObject.renderer; } }
		public Rigidbody rigidbody { get { return ownerObject.rigidbody; } }
		public Rigidbody2D rigidbody2D { get { return ownerObject.rigidbody2D; } }
		public Collider collider { get { return ownerObject.collider; } }
		public Collider2D collider2D { get { return ownerObject.collider2D; } }
		public AudioSource audio { get { return ownerObject.audio; } }
		public Animation animation { get { return ownerObject.animation; } }
		public Light light { get { return ownerObject.light; } }
		public Camera camera { get { return ownerObject.camera; } }
		public ParticleSystem particleSystem { get { return ownerObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return ownerObject.particleEmitter; } }
		public NetworkView networkView { get { return ownerObject.networkView; } }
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
				if (ownerObject != null && ownerObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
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

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>
		/// Unlike Unity, which logs an error and starts nothing when the game object is inactive,
		/// this stub starts the coroutine whatever the object's state. Its first step runs at once,
		/// and RunRoutines in Host drops it on a later frame if the object is still inactive.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			// As in Unity, a coroutine that doesn't exist is logged, not thrown.
			var routine = Host.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Host.routines.RemoveAll(r => r.owner == this && r.method == methodName); }
	}

	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
