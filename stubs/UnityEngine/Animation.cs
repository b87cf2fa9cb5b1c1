// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationCurve, AnimationEvent, Keyframe.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public sealed class AnimationCurve
	{
		readonly List<Keyframe> k;
		public AnimationCurve(params Keyframe[] keys) { k = new List<Keyframe>(keys); k.Sort((a, b) => a.time.CompareTo(b.time)); }
		/// The time of the last key (0 without keys).
		internal float end { get { return k.Count > 0 ? k[k.Count - 1].time : 0; } }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
		}
		/// Cubic Hermite between keys by their tangents; held flat outside the keys.
		public float Evaluate(float time)
		{
			if (k.Count == 0) return 0;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Count - 1].time) return k[k.Count - 1].value;
			int i = k.FindIndex(f => f.time > time) - 1;
			Keyframe a = k[i], b = k[i + 1];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}

	/// <summary>
	/// This stub keeps only time and functionName; Unity's AnimationEvent also carries float, int,
	/// string and object parameters and passes the matching one to a receiver method that takes it.
	/// </summary>
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
			if (curve != null) curves.Add((relativePath, type, propertyName, curve));
		}
		public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
		public float length
		{
			get
			{
				float l = 0;
				foreach (var c in curves) l = Math.Max(l, c.curve.end);
				foreach (AnimationEvent e in events) l = Math.Max(l, e.time);
				return l;
			}
		}
	}

	public sealed class AnimationState
	{
		internal bool playing, fresh;
		internal int plays;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	/// Plays clips: a playing state moves its curves every frame and sends its events' function names to the object.
	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) { Player.Print("[error] AddClip: the clip for '" + newName + "' is null."); return; }
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}
		internal override void OnCloned()
		{
			List<AnimationState> old = states;
			states = new List<AnimationState>();
			foreach (AnimationState s in old) states.Add(new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode });
		}
		internal override void OnLive(bool on) { if (on && playAutomatically && clip != null) Play(); }

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		/// Stops the others; a state already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) { Player.Print("[error] The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) if (s != state) Rewind(s);
			if (!state.playing) { state.playing = state.fresh = true; state.plays++; }
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) Rewind(s); }
		static void Rewind(AnimationState s)
		{
			if (s.playing) s.plays++;
			s.playing = false;
			s.time = 0;
		}
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing || !states.Contains(s)) continue;
				float len = s.length, from = s.fresh ? s.time - 1e-5f : s.time;
				s.fresh = false;
				s.time += dt;
				float to = s.time;
				Sample(s.clip, Math.Min(to, len));
				// In this stub, every wrap mode except ClampForever stops and rewinds the state at
				// the clip's end, so Loop and PingPong play only once, whereas Unity repeats them.
				if (s.wrapMode != WrapMode.ClampForever && to >= len) Rewind(s);
				int plays = s.plays;
				foreach (AnimationEvent e in s.clip.events)
				{
					if (e.time > from && e.time <= to) Fire(e);
					if (s.plays != plays || !Alive(this)) break;
				}
			}
		}

		void Sample(AnimationClip c, float t)
		{
			foreach (var b in c.curves)
			{
				Transform target = b.path == "" ? transform : transform.Find(b.path);
				Component comp = target != null ? target.GetComponent(b.type) : null;
				if (comp == null) continue;
				try { SetPath(comp, b.property.Split('.'), 0, b.curve.Evaluate(t)); }
				catch (Exception e) { Player.Report(e); }
			}
		}
		// Sets a float (or a member of a struct, such as localPosition.x) by its path of field or property names.
		static object SetPath(object obj, string[] path, int i, float value)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = obj.GetType().GetField(path[i], all);
			PropertyInfo p = f == null ? obj.GetType().GetProperty(path[i], all) : null;
			if (f == null && p == null) throw new MissingMemberException(obj.GetType().Name, string.Join(".", path));
			Type type = f != null ? f.FieldType : p.PropertyType;
			object v = i == path.Length - 1 ? Convert.ChangeType(value, type) : SetPath(f != null ? f.GetValue(obj) : p.GetValue(obj), path, i + 1, value);
			if (f != null) f.SetValue(obj, v); else p.SetValue(obj, v);
			return obj;
		}

		void Fire(AnimationEvent e)
		{
			bool got = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? Player.FindMethod(c.GetType(), e.functionName, 0) : null;
				if (m == null) continue;
				got = true;
				// The events carry no parameter values: a receiver taking one gets the event itself, or its default.
				bool takesEvent = m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(AnimationEvent);
				Player.Invoke(c, m, takesEvent ? e : null);
			}
			if (!got) Player.Print("[error] AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}
}
