// Stand-in for the HOTween tween plug-in (not served by any registry): tweens Vector3, Color and float
// members of any object by name, alone or in sequences, on the frame clock that Engine.Step advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInCubic, EaseInOutCubic, EaseInOutBack }

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		internal static readonly List<Sequence> sequences = new List<Sequence>();

		static HOTween()
		{
			Engine.Tick += dt =>
			{
				foreach (var t in tweens.ToArray())
					if (t.Goto(t.elapsed + dt)) tweens.Remove(t);
				foreach (var s in sequences.ToArray()) s.Advance(dt);
			};
			Engine.Resetting += () => { tweens.Clear(); sequences.Clear(); };
		}

		/// <summary>A tween that plays at once, unless it is put into a Sequence.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var t = new Tweener(target, duration, parms);
			tweens.Add(t);
			return t;
		}

		/// <summary>Every running tween of the target jumps to its end values and stops.</summary>
		public static void Complete(object target)
		{
			foreach (var t in tweens.ToArray())
				if (t.target == target) { t.Goto(t.duration); tweens.Remove(t); }
			foreach (var s in sequences)
				foreach (var (_, t) in s.items)
					if (t.target == target) t.Goto(t.duration);
		}
	}

	public class TweenParms
	{
		internal readonly List<(string name, object end)> props = new List<(string, object)>();
		internal EaseType ease = EaseType.Linear;

		public TweenParms Prop(string name, object endValue) { props.Add((name, endValue)); return this; }
		public TweenParms Ease(EaseType type) { ease = type; return this; }
	}

	public class Tweener
	{
		internal readonly object target;
		internal readonly float duration;
		internal float elapsed;
		readonly TweenParms parms;
		MemberInfo[] members;
		object[] from, to;
		bool done;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		internal bool Dead => target is UnityEngine.Object o && o == null;

		/// <summary>Applies the values at time t of the tween (start values read on the first call); true once ended.</summary>
		internal bool Goto(float t)
		{
			if (done || Dead) return done = true;
			if (members == null) Begin();
			elapsed = t;
			done = t >= duration;
			float p = Ease(parms.ease, duration > 0 ? Math.Min(t / duration, 1f) : 1f);
			for (int i = 0; i < members.Length; i++)
				Set(members[i], done ? to[i] : Lerp(from[i], to[i], p));
			return done;
		}

		void Begin()
		{
			int n = parms.props.Count;
			members = new MemberInfo[n];
			from = new object[n];
			to = new object[n];
			for (int i = 0; i < n; i++)
			{
				var (name, end) = parms.props[i];
				if (target is Transform && name == "localRotation") name = "localEulerAngles";
				members[i] = Find(target.GetType(), name);
				from[i] = members[i] is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)members[i]).GetValue(target);
				to[i] = from[i] is float ? Convert.ToSingle(end) : end;
			}
		}

		static MemberInfo Find(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (; type != null; type = type.BaseType)
			{
				var m = (MemberInfo)type.GetProperty(name, flags) ?? type.GetField(name, flags);
				if (m != null) return m;
			}
			throw new MissingMemberException("HOTween: no property or field " + name);
		}

		void Set(MemberInfo m, object value)
		{
			if (m is PropertyInfo p) p.SetValue(target, value);
			else ((FieldInfo)m).SetValue(target, value);
		}

		static object Lerp(object a, object b, float t) => a switch
		{
			Vector3 v => Vector3.Lerp(v, (Vector3)b, t),
			Color c => Color.Lerp(c, (Color)b, t),
			_ => (float)a + ((float)b - (float)a) * t,
		};

		static float Ease(EaseType ease, float t)
		{
			const float s = 1.70158f * 1.525f;
			float u = 1 - t, w = 2 * t - 2;
			switch (ease)
			{
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
				case EaseType.EaseInOutBack:
					return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s) : (w * w * ((s + 1) * w + s) + 2) / 2;
				default: return t;
			}
		}
	}

	public class SequenceParms
	{
		internal Action onStart, onComplete;

		public SequenceParms OnStart(Action callback) { onStart = callback; return this; }
		public SequenceParms OnComplete(Action callback) { onComplete = callback; return this; }
	}

	public class Sequence
	{
		internal readonly List<(float at, Tweener tween)> items = new List<(float, Tweener)>();
		readonly SequenceParms parms;
		float elapsed, duration;
		bool playing, done;

		public Sequence() : this(new SequenceParms()) { }
		public Sequence(SequenceParms parms) { this.parms = parms; }

		public void Insert(float time, Tweener tween)
		{
			HOTween.tweens.Remove(tween);
			items.Add((time, tween));
			duration = Math.Max(duration, time + tween.duration);
		}

		public void Append(Tweener tween) => Insert(duration, tween);
		public void AppendInterval(float seconds) => duration += seconds;

		public void Play()
		{
			if (playing) return;
			playing = true;
			HOTween.sequences.Add(this);
			parms.onStart?.Invoke();
		}

		public IEnumerator WaitForCompletion()
		{
			while (!done) yield return null;
		}

		/// <summary>Ends without OnComplete once every target is destroyed.</summary>
		internal void Advance(float dt)
		{
			elapsed += dt;
			foreach (var (at, t) in items)
				if (elapsed >= at) t.Goto(elapsed - at);
			bool dead = items.Count > 0 && items.TrueForAll(i => i.tween.Dead);
			if (!dead && elapsed < duration) return;
			foreach (var (_, t) in items) t.Goto(t.duration);
			done = true;
			HOTween.sequences.Remove(this);
			if (!dead) parms.onComplete?.Invoke();
		}
	}
}
