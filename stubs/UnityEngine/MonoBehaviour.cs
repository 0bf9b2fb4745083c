// Stand-in for the Unity engine (not served by any registry): MonoBehaviour with coroutines and
// Invoke on the frame clock that Engine.Step advances.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		readonly MonoBehaviour owner;
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready => !done && Engine.frame >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done);

		/// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
		internal void Step()
		{
			waitFor = null;
			if (!routine.MoveNext()) { done = true; return; }
			resumeFrame = Engine.frame + 1;
			switch (routine.Current)
			{
				case WaitForSeconds w: resumeTime = Time.time + w.seconds; break;
				case Coroutine c: waitFor = c; break;
				case IEnumerator e: waitFor = owner.StartCoroutine(e); break;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal readonly List<(float time, string method)> invokes = new List<(float, string)>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			if (!gameObject.activeInHierarchy) { Debug.Log("Coroutine couldn't be started because " + name + " is inactive"); co.done = true; return co; }
			routines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (var co in routines) co.done = true;
			routines.Clear();
		}

		public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

		internal void RunRoutines()
		{
			foreach (var co in routines.ToArray())
				if (co.Ready && gameObject.activeInHierarchy) co.Step();
			routines.RemoveAll(co => co.done);
		}

		internal void RunInvokes()
		{
			foreach (var inv in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				invokes.Remove(inv);
				Engine.Call(this, inv.method);
			}
		}
	}
}
