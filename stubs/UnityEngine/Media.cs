// Stand-in for the Unity engine (audio, Animator, Animation, particles, cloth): plain holders of state;
// nothing is heard or drawn. A playing Animation advances with the frames and sends its clip's events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f;
		public bool loop;
		[NonSerialized] public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop here, whereas in Unity it turns false once a clip that
		/// does not loop has finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] public readonly List<string> triggers = new List<string>();
		public float speed = 1f;
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public void SetTrigger(string n) { triggers.Add(n); }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public SendMessageOptions messageOptions;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1f;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		internal List<AnimationState> states = new List<AnimationState>();

		// The default clip has its state as soon as it is asked for, as in Unity.
		public AnimationState this[string name]
		{
			get
			{
				if (!states.Exists(s => s.name == name) && clip != null && clip.name == name) AddClip(clip, name);
				return states.Find(s => s.name == name);
			}
		}
		public void AddClip(AnimationClip c, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clip = c, name = name });
		}
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) o.enabled = false;
			s.enabled = true; s.time = 0f;
			return true;
		}
		/// <summary>
		/// Fade length and play mode are ignored, and the state starts at once from time zero,
		/// whereas Unity blends from the current state over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		// One frame: the playing state moves on, sends the events it passes and stops at the clip's end.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time, to = s.time + dt * s.speed;
				s.time = to;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (e.time >= from && e.time < to || (from == 0f && e.time == 0f && to > 0f))
						gameObject.SendMessage(e.functionName, e.messageOptions);
				if (to >= s.clip.length) { s.enabled = false; s.time = 0f; }
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool loop = true;
		[NonSerialized] public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxSize = 0.1f;
	}

	public class InteractiveCloth : Component
	{
		[NonSerialized] public readonly List<Vector3> forces = new List<Vector3>();
		public void AddForceAtPosition(Vector3 force, Vector3 position, float radius) { forces.Add(force); }
	}
}
