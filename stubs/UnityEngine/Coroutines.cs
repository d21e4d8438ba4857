// Stand-in for the Unity engine's coroutines: Coroutine, WaitForSeconds and the scheduler that
// resumes them each frame (yield null, WaitForSeconds on Time.time, WWW until done, a nested
// IEnumerator run to its end first, another Coroutine until it ends).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		double resumeAt;
		int yieldFrame;
		internal bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			running.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running)
				if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		// Resumes every coroutine whose wait is over (never in the frame it yielded in).
		internal static void ResumeAll()
		{
			foreach (Coroutine co in running.ToArray())
				if (!co.done && co.Ready()) co.Advance();
			running.RemoveAll(co => co.done);
		}

		bool Ready()
		{
			if (Time.frameCount <= yieldFrame) return false;
			if (waitingFor is WaitForSeconds) return Time.exactTime + 1e-5 >= resumeAt;
			if (waitingFor is WWW www) return www.isDone;
			if (waitingFor is Coroutine other) return other.done;
			return true;
		}

		void Advance()
		{
			while (!done) {
				IEnumerator top = stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogError(e.ToString());
					done = true;
					return;
				}
				if (!moved) {
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				waitingFor = top.Current;
				yieldFrame = Time.frameCount;
				if (waitingFor is WaitForSeconds wait) resumeAt = Time.exactTime + wait.seconds;
				return;
			}
		}
	}
}
