// Stand-in for the Unity 3 engine: legacy Animation plays named clips whose lengths the scene set-up gives (nothing
// moves, but for a clip's localPosition curves set by SetCurve); a clip that does not loop stops when it ends. AudioSource plays for its clip's length (no sound).
// A clip's events (AddEvent) are sent to the animated object as the clip's time passes them, on every loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public float floatParameter;
	}

	public class AnimationClip : Object
	{
		float m_Length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
		readonly List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>> m_Curves = new List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (type == typeof(Transform) && propertyName.StartsWith("localPosition."))
				m_Curves.Add(new KeyValuePair<string, KeyValuePair<string, AnimationCurve>>(relativePath, new KeyValuePair<string, AnimationCurve>(propertyName, curve)));
		}
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
		// sends each event whose time the played time passes, from "from" (included) to "to", on every loop of a looping clip
		internal void SendEvents(GameObject target, float from, float to, bool loop)
		{
			foreach (AnimationEvent e in m_Events)
				for (float t = loop && m_Length > 0 ? e.time + Mathf.Floor(from / m_Length) * m_Length : e.time; t < to; t += m_Length)
				{
					if (t >= from) target.SendMessage(e.functionName, e.floatParameter);
					if (!loop || m_Length <= 0) break;
				}
		}
		internal void Sample(Transform root, float time)
		{
			foreach (var c in m_Curves)
			{
				Transform t = c.Key.Length > 0 ? root.Find(c.Key) : root;
				if (t == null) continue;
				Vector3 p = t.localPosition;
				p["xyz".IndexOf(c.Value.Key[c.Value.Key.Length - 1])] = c.Value.Value.Evaluate(time);
				t.localPosition = p;
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode postWrapMode;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		// Hermite between the keys, as Unity evaluates a curve
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time > keys[i].time) continue;
				Keyframe a = keys[i - 1], b = keys[i];
				float dt = b.time - a.time, t = dt > 0 ? (time - a.time) / dt : 1, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		/// <summary>
		/// In this stub this is ignored, so the state animates the whole object. Unity limits the
		/// state to the given transform and those below it.
		/// </summary>
		public void AddMixingTransform(Transform mix) { }
		internal AnimationState Copy(Animation owner) { AnimationState s = (AnimationState)MemberwiseClone(); s.m_Owner = owner; return s; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		readonly List<string> m_Queue = new List<string>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode m_WrapMode;

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in m_States) s.wrapMode = value; }
		}
		public AnimationState this[string name] { get { foreach (AnimationState s in m_States) if (s.name == name) return s; return null; } }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState(); s.m_Owner = this; s.name = newName; s.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode; m_States.Add(s); }
			s.clip = clip;
			if (this.clip == null) this.clip = clip;
		}

		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			// the clips queued on the layers it stops are dropped with them, as in Unity
			m_Queue.RemoveAll(n => mode == PlayMode.StopAll || this[n] == null || this[n].layer == s.layer);
			return PlayState(s, mode);
		}
		bool PlayState(AnimationState s, PlayMode mode)
		{
			foreach (AnimationState o in m_States)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			if (!s.enabled) { s.enabled = true; s.time = 0; }
			s.weight = 1;
			return true;
		}
		/// <summary>
		/// Every CrossFade in this stub is a plain Play, with no blending and any fade length
		/// ignored. Unity fades the new clip in and the others out over fadeLength, which is 0.3
		/// seconds by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string name, QueueMode mode)
		{
			if (mode == QueueMode.PlayNow || !isPlaying) { Play(name); return this[name]; }
			m_Queue.Add(name);
			return this[name];
		}
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0; } m_Queue.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		internal override void EngineAwake() { if (playAutomatically && clip != null && this[clip.name] != null) Play(); }
		internal override void EngineUpdate()
		{
			if (!enabled) return;
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? m_WrapMode : s.wrapMode;
				// In this stub a PingPong state is clamped at the clip's end and keeps running
				// there. Unity plays such a clip forward and back in turn.
				if (s.clip != null) s.clip.Sample(transform, w == WrapMode.Loop && s.length > 0 ? s.time % s.length : Mathf.Clamp(s.time, 0, s.length));
				if (s.clip != null) s.clip.SendEvents(gameObject, from, s.time, w == WrapMode.Loop);
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
				if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) { s.enabled = false; s.time = 0; }
			}
			if (m_Queue.Count > 0 && !isPlaying) { string n = m_Queue[0]; m_Queue.RemoveAt(0); if (this[n] != null) PlayState(this[n], PlayMode.StopSameLayer); }
		}
		internal override void AfterClone(Dictionary<Object, Object> map)
		{
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState s in m_States) states.Add(s.Copy(this));
			m_States = states;
		}
	}

	public class AudioClip : Object
	{
		float m_Length;
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float rolloffFactor = 1f;
		float m_Time = -1f;
		public bool isPlaying { get { return m_Time >= 0; } }
		public void Play() { m_Time = clip != null ? 0f : -1f; }
		public void Stop() { m_Time = -1f; }
		public void Pause() { m_Time = -1f; }
		/// <summary>
		/// This does nothing in the stub. Unity plays the clip from a temporary object placed at
		/// the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
		internal override void EngineUpdate()
		{
			if (m_Time < 0 || AudioListener.pause || !enabled) return;
			m_Time += Time.deltaTime * Math.Abs(pitch);
			if (clip == null || m_Time >= clip.length) m_Time = loop && clip != null && clip.length > 0 ? m_Time % clip.length : -1f;
		}
	}
}
