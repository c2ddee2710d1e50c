// Stand-in for the Unity engine (audio, Animator, Animation, particles, cloth): plain holders of state;
// nothing is heard or drawn. A playing Animation advances with the frames and sends its clips' events.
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
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, time;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] public bool isPlaying;
		[NonSerialized] public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { isPlaying = clip != null; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] public readonly List<string> triggers = new List<string>();
		public float speed = 1f;
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) ? (float)v : 0f; }
		public void SetInteger(string n, int v) { parameters[n] = v; }
		public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) ? (int)v : 0; }
		public void SetTrigger(string n) { triggers.Add(n); }
		public void ResetTrigger(string n) { triggers.Remove(n); }
		public void Play(string state) { triggers.Add(state); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public string functionName, stringParameter;
		public float time, floatParameter;
		public int intParameter;
		public SendMessageOptions messageOptions;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public List<AnimationEvent> eventList = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList = new List<AnimationEvent>(value); } }
		public void AddEvent(AnimationEvent e) { eventList.Add(e); }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / clip.length; } set { time = value * clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip c, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clip = c, name = name, wrapMode = c.wrapMode });
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public int GetClipCount() { return states.Count; }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			if (this[name] == null && clip != null && clip.name == name) AddClip(clip, name);
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) o.enabled = false;
			s.enabled = true; s.time = 0f; s.weight = 1f;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Sample() { }

		// One frame: the playing state moves on and sends the events it passes.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time, to = s.time + dt * s.speed;
				s.time = to;
				foreach (AnimationEvent e in s.clip.eventList.ToArray())
					if (e.time >= from && e.time < to || (from == 0f && e.time == 0f && to > 0f))
						gameObject.SendMessage(e.functionName, e.stringParameter, e.messageOptions);
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (to >= s.clip.length)
				{
					if (mode == WrapMode.Loop) s.time = to - s.clip.length;
					else if (mode != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
				}
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f, startSize = 1f, startSpeed = 5f, startLifetime = 5f, playbackSpeed = 1f;
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public Color startColor = Color.white;
		[NonSerialized] public bool isPlaying;
		[NonSerialized] public int emitted;
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { emitted = 0; }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
		public void Emit() { }
		public void ClearParticles() { }
	}

	public class InteractiveCloth : Component
	{
		public Vector3 externalAcceleration, randomAcceleration;
		[NonSerialized] public readonly List<Vector3> forces = new List<Vector3>();
		public void AddForceAtPosition(Vector3 force, Vector3 position, float radius) { forces.Add(force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, float radius, ForceMode mode) { forces.Add(force); }
	}
}
