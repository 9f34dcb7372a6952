// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int frame, stage;
		internal double time;
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in running) if (c.owner == (object)owner && match(c)) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = top.Current;
				c.frame = Time.frameCount;
				c.stage = Engine.stage;
				c.time = Time.now;
				return;
			}
		}

		static bool Ready(Coroutine c, int stage)
		{
			int f = Time.frameCount;
			switch (c.wait)
			{
				case Coroutine other: return other.done;
				// Resumes at most once a frame, after the one physics step each frame runs; Unity
				// resumes after the next fixed step, and a frame may have none or several.
				case WaitForFixedUpdate _: return stage == 2 && (f > c.frame || c.stage == 1);
				// There is no rendering, so end of frame is just the stage after LateUpdate; Unity
				// waits until the frame has rendered.
				case WaitForEndOfFrame _: return stage == 6 && (f > c.frame || c.stage != 0 && c.stage < 6);
				case WaitForSeconds w: return stage == 4 && f > c.frame && Time.now >= c.time + w.seconds - 1e-6;
				case AsyncOperation op: return stage == 4 && op.isDone;
				default: return stage == 4 && f > c.frame;
			}
		}

		internal static void Resume(int stage)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (Ready(c, stage)) Advance(c);
			}
			running.RemoveAll(c => c.done);
		}
	}
}
