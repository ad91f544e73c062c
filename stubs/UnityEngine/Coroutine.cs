// Stand-in of the Unity engine: coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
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

	public sealed class Coroutine : YieldInstruction
	{
		// Every running coroutine, in start order.
		internal static List<Coroutine> s_Running = new List<Coroutine>();

		MonoBehaviour m_Owner;
		Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;

		// What it waits for.
		bool m_AtEndOfFrame;
		int m_ResumeFrame;
		float m_ResumeTime;
		Coroutine m_WaitFor;

		Coroutine()
		{
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			co.Step();
			return co;
		}

		// Runs until the next yield that waits.
		void Step()
		{
			while (!m_Done)
			{
				if (m_Stack.Count == 0)
				{
					Finish();
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					return;
				}
				if (m_Done)
					return;
				if (!more)
				{
					m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				m_AtEndOfFrame = false;
				m_WaitFor = null;
				m_ResumeFrame = PlayerLoop.s_InFrame ? Time.frameCount + 1 : Time.frameCount;
				m_ResumeTime = 0f;
				if (y is IEnumerator)
				{
					m_Stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine)
				{
					Coroutine other = (Coroutine)y;
					if (other.m_Done)
						continue;
					m_WaitFor = other;
					return;
				}
				if (y is WaitForSeconds)
					m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				else if (y is WaitForEndOfFrame)
				{
					m_AtEndOfFrame = true;
					m_ResumeFrame = PlayerLoop.s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
				}
				// WaitForFixedUpdate and any other value only wait for the frame set above and
				// resume in the normal phase, while Unity resumes WaitForFixedUpdate after the
				// physics step.
				return;
			}
		}

		void Finish()
		{
			if (m_Done)
				return;
			m_Done = true;
			s_Running.Remove(this);
			// Coroutines that yielded this one go on at once.
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_WaitFor == this && !co.m_Done)
				{
					co.m_WaitFor = null;
					co.Step();
				}
			}
		}

		// Resumes the coroutines whose wait is over: endOfFrame picks WaitForEndOfFrame ones.
		internal static void RunPhase(bool endOfFrame)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done || co.m_WaitFor != null || co.m_AtEndOfFrame != endOfFrame)
					continue;
				// A destroyed owner or an inactive object ends its coroutines only when a phase
				// reaches them, while Unity stops them at the deactivation itself.
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
				{
					co.Kill();
					continue;
				}
				if (Time.frameCount < co.m_ResumeFrame || Time.time < co.m_ResumeTime)
					continue;
				co.Step();
			}
		}

		void Kill()
		{
			m_Done = true;
			s_Running.Remove(this);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner))
					co.Kill();
			}
		}
	}
}
