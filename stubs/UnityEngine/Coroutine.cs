// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Waits while keepWaiting is true (WWW and the like).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal float m_until;			// WaitForSeconds: resume at this Time.time
		internal Coroutine m_waitFor;	// nested coroutine to finish
		internal object m_waitDone;		// any object with a bool isDone (WWW, AsyncOperation...)
		internal int m_frame;			// frame of the last step: one step per frame
		internal bool m_endOfFrame;
	}

	static class Coroutines
	{
		static List<Coroutine> s_list = new List<Coroutine>();
		class Timer { public MonoBehaviour owner; public string method; public float at, repeat; }
		static List<Timer> s_timers = new List<Timer>();

		internal static void Clear() { s_list.Clear(); s_timers.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			c.m_stack.Push(routine);
			s_list.Add(c);
			Step(c);	// runs until its first yield, as the engine does
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_list)
				if (c.m_owner == (object)owner && which(c)) c.m_done = true;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.m_done) return false;
			if (!Object.Alive(c.m_owner) || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; return false; }
			if (c.m_endOfFrame != endOfFrame || (!endOfFrame && c.m_frame == Time.frameCount)) return false;
			if (c.m_waitFor != null && !c.m_waitFor.m_done) return false;
			if (c.m_until > Time.time) return false;
			if (c.m_waitDone != null && !IsDone(c.m_waitDone)) return false;
			return true;
		}

		internal static void Tick(bool endOfFrame)
		{
			foreach (Coroutine c in s_list.ToArray())
				if (Ready(c, endOfFrame)) Step(c);
			s_list.RemoveAll(c => c.m_done);
			if (endOfFrame) return;
			foreach (Timer t in s_timers.ToArray()) {
				if (t.at > Time.time || !s_timers.Contains(t)) continue;
				if (t.repeat > 0) t.at += t.repeat; else s_timers.Remove(t);
				if (Object.Alive(t.owner)) Engine.Invoke(t.owner, t.method, null, false);
				else s_timers.Remove(t);
			}
		}

		static void Step(Coroutine c)
		{
			c.m_frame = Time.frameCount;
			c.m_waitFor = null; c.m_waitDone = null; c.m_until = 0; c.m_endOfFrame = false;
			while (!c.m_done) {
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Engine.ReportException(ex, c.m_owner, c.m_method ?? "coroutine"); c.m_done = true; return; }
				if (!more) {
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) c.m_done = true;
					continue;
				}
				object y = top.Current;
				if (y == null) return;
				if (y is WaitForSeconds w) { c.m_until = Time.time + w.m_Seconds; return; }
				if (y is WaitForEndOfFrame) { c.m_endOfFrame = true; return; }
				if (y is Coroutine nested) { c.m_waitFor = nested; return; }
				if (y is IEnumerator e) { c.m_stack.Push(e); continue; }
				// Any object with a public bool isDone is waited on here. Unity waits only on its
				// own types, such as AsyncOperation, and treats other objects as a one-frame
				// yield.
				if (IsDoneProperty(y.GetType()) != null) { c.m_waitDone = y; return; }
				return;
			}
		}

		static PropertyInfo IsDoneProperty(Type t)
		{
			PropertyInfo p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
			return p != null && p.PropertyType == typeof(bool) ? p : null;
		}
		static bool IsDone(object o) { return (bool)IsDoneProperty(o.GetType()).GetValue(o); }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_timers.Exists(t => t.owner == (object)owner && (method == null || t.method == method));
		}
	}
}
