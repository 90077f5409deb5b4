// Stand-in for the Unity engine's coroutine machinery: Coroutine, the yield instructions (WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, WaitWhile, CustomYieldInstruction, AsyncOperation)
// and the scheduler that resumes them once per frame (EngineCore runs it).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal Func<bool> m_Ready;
		internal int m_ResumeFrame;
		internal bool m_EndOfFrame;
		internal int m_EndOfFrameFrame;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_WaitUntil = -1f;

		public float waitTime { get; set; }

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0f)
				{
					m_WaitUntil = Time.realtimeSinceStartup + waitTime;
				}
				bool wait = Time.realtimeSinceStartup < m_WaitUntil;
				if (!wait)
				{
					m_WaitUntil = -1f;
				}
				return wait;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	/// <summary>An operation that finishes later (scene loads, web requests); isDone is set by its owner.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		/// <summary>Asked by isDone while not done (an operation finished elsewhere, e.g. a web request).</summary>
		internal Func<bool> m_Poll;

		public bool isDone
		{
			get
			{
				if (!m_IsDone && m_Poll != null && m_Poll())
				{
					SetDone();
				}
				return m_IsDone;
			}
		}

		public float progress
		{
			get { return isDone ? 1f : m_Progress; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		public event Action<AsyncOperation> completed;

		internal void SetDone()
		{
			if (m_IsDone)
			{
				return;
			}
			m_IsDone = true;
			m_Progress = 1f;
			completed?.Invoke(this);
		}
	}

	/// <summary>The scheduler: runs each coroutine up to its next yield and resumes it when its wait is over.</summary>
	internal static class Coroutines
	{
		private static readonly List<Coroutine> s_Active = new List<Coroutine>();
		internal static bool s_InEndOfFramePhase;

		internal static void Clear()
		{
			foreach (Coroutine co in s_Active)
			{
				co.m_Done = true;
			}
			s_Active.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			s_Active.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Owner == owner && co.m_Routine == routine)
				{
					Finish(co);
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && (object)routine.m_Owner == (object)owner)
			{
				Finish(routine);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if ((object)co.m_Owner == (object)owner && co.m_MethodName == methodName)
				{
					Finish(co);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if ((object)co.m_Owner == (object)owner)
				{
					Finish(co);
				}
			}
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Active.Remove(co);
		}

		/// <summary>Runs the coroutine until it waits or ends.</summary>
		private static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
				{
					return;
				}
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				if (SetWait(co, top.Current))
				{
					return;
				}
			}
		}

		/// <summary>Sets what the coroutine waits for; false when it goes on at once (a nested routine).</summary>
		private static bool SetWait(Coroutine co, object y)
		{
			int frame = Time.frameCount;
			co.m_Ready = null;
			co.m_EndOfFrame = false;
			co.m_ResumeFrame = frame + 1;
			switch (y)
			{
				case null:
					return true;
				case WaitForSeconds ws:
				{
					float until = Time.time + ws.m_Seconds;
					co.m_Ready = () => Time.time >= until - 1E-05f;
					return true;
				}
				case WaitForEndOfFrame _:
					co.m_EndOfFrame = true;
					co.m_EndOfFrameFrame = s_InEndOfFramePhase ? frame + 1 : frame;
					return true;
				case Coroutine other:
					if (other.m_Done)
					{
						return false;
					}
					co.m_Ready = () => other.m_Done;
					return true;
				case AsyncOperation op:
					co.m_Ready = () => op.isDone;
					return true;
				case IEnumerator nested:
					co.m_Stack.Push(nested);
					return false;
				// WaitForFixedUpdate, numbers and any other value end up here and resume in the
				// next frame's pass after Update, while Unity resumes WaitForFixedUpdate after the
				// next FixedUpdate step.
				default:
					return true;
			}
		}

		/// <summary>Resumes every coroutine whose wait is over (the end-of-frame ones in that phase).</summary>
		internal static void RunPhase(bool endOfFrame)
		{
			s_InEndOfFramePhase = endOfFrame;
			int frame = Time.frameCount;
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Done)
				{
					continue;
				}
				MonoBehaviour owner = co.m_Owner;
				if (!owner || !owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				bool ready;
				if (endOfFrame)
				{
					ready = co.m_EndOfFrame && frame >= co.m_EndOfFrameFrame;
				}
				else
				{
					ready = !co.m_EndOfFrame && frame >= co.m_ResumeFrame;
					if (ready && co.m_Ready != null)
					{
						try
						{
							ready = co.m_Ready();
						}
						catch (Exception e)
						{
							Debug.LogException(e);
							Finish(co);
							continue;
						}
					}
				}
				if (ready)
				{
					co.m_Ready = null;
					co.m_EndOfFrame = false;
					Step(co);
				}
			}
			s_InEndOfFramePhase = false;
		}
	}
}
