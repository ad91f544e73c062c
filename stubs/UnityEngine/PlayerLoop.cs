// Stand-in of the Unity engine: the player's frame loop (stand-in only API: Frame, Run, Reset).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// Scene objects (GameObjects and components) and scripts, in creation order.
		static List<Object> s_Live = new List<Object>();
		static List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		static Queue<MonoBehaviour> s_PendingStart = new Queue<MonoBehaviour>();
		static List<Object> s_DestroyQueue = new List<Object>();
		static List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
		static bool s_QuitRequested;
		static bool s_SendingQuit;
		static bool s_QuitCancelled;
		internal static bool s_InEndOfFrame;
		// Between Frame calls, "the next frame" is the one about to run.
		internal static bool s_InFrame;

		// Seconds a frame lasts (Time.deltaTime before Time.timeScale).
		public static float DeltaTime = 1f / 60f;

		// True once Application.Quit was not cancelled.
		public static bool IsQuitting { get; private set; }

		internal static void Register(Object o)
		{
			s_Live.Add(o);
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null)
				s_Scripts.Add(mb);
		}

		// Destroyed objects are dropped from the lists at the end of the frame.
		internal static void Unregister(Object o)
		{
		}

		static bool IsLive(Object o)
		{
			if (o.m_Destroyed)
				return false;
			GameObject go = o as GameObject;
			if (go != null)
				return go.activeInHierarchy;
			return ((Component)o).m_GameObject.activeInHierarchy;
		}

		// Live objects of a type (subclasses too) on active objects.
		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (Object o in s_Live.ToArray())
			{
				if (type.IsInstanceOfType(o) && IsLive(o))
					yield return o;
			}
		}

		internal static void QueueStart(MonoBehaviour mb)
		{
			s_PendingStart.Enqueue(mb);
		}

		internal static void QueueDestroy(Object o)
		{
			s_DestroyQueue.Add(o);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
			{
				if (Runs(mb))
					Messages.Call(mb, message);
			}
		}

		static void RunPendingStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				MonoBehaviour mb = s_PendingStart.Dequeue();
				mb.m_StartQueued = false;
				if (mb.m_Destroyed || mb.m_Started || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy)
					continue;
				mb.m_Started = true;
				Messages.Call(mb, "Start");
			}
		}

		static void RunDestroys()
		{
			for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
			{
				if (s_TimedDestroy[i].Value <= Time.time)
				{
					Object.Destroy(s_TimedDestroy[i].Key);
					s_TimedDestroy.RemoveAt(i);
				}
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (!o.m_Destroyed)
					o.DestroyNow();
			}
			s_Live.RemoveAll(o => o.m_Destroyed);
			s_Scripts.RemoveAll(o => o.m_Destroyed);
		}

		// One frame: Start, Update, coroutines, LateUpdate, OnGUI, triggers, rendering messages,
		// end-of-frame coroutines, destroys; then the input of the frame is cleared and time advances.
		public static void Frame()
		{
			s_InFrame = true;
			try
			{
				RunFrame();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		static void RunFrame()
		{
			RunPendingStarts();
			CallAll("Update");
			Coroutine.RunPhase(false);
			CallAll("LateUpdate");

			Event.BeginOnGUI();
			try
			{
				CallAll("OnGUI");
			}
			finally
			{
				Event.EndOnGUI();
			}

			Physics.SimulateTriggers();

			foreach (Object o in FindLive(typeof(Camera)))
			{
				Camera cam = (Camera)o;
				if (!cam.enabled)
					continue;
				foreach (Component c in cam.gameObject.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && Runs(mb))
						Messages.Call(mb, "OnPostRender");
				}
			}
			CallAll("OnRenderObject");

			s_InEndOfFrame = true;
			try
			{
				Coroutine.RunPhase(true);
			}
			finally
			{
				s_InEndOfFrame = false;
			}

			RunDestroys();
			if (s_QuitRequested)
				SendQuit();
			Input.EndFrame();
			Time.Advance(DeltaTime);
		}

		// Runs frames, calling perFrame before each, until a quit is not cancelled; then the scene
		// is torn down as the player does on exit.
		public static void Run(Action perFrame)
		{
			Stopwatch watch = new Stopwatch();
			while (!IsQuitting)
			{
				watch.Reset();
				watch.Start();
				if (perFrame != null)
					perFrame();
				if (IsQuitting)
					break;
				Frame();
				int rest = (int)(DeltaTime * 1000f) - (int)watch.ElapsedMilliseconds;
				if (rest > 0 && !IsQuitting)
					Thread.Sleep(rest);
			}
			DestroyAll();
		}

		static void DestroyAll()
		{
			foreach (Object o in s_Live.ToArray())
			{
				GameObject go = o as GameObject;
				if (go != null && !go.m_Destroyed && go.transform.m_Parent == null)
					Object.DestroyImmediate(go);
			}
			s_Live.Clear();
			s_Scripts.Clear();
		}

		// Application.Quit takes the request; OnApplicationQuit goes to every script once the frame's
		// work is done. A CancelQuit among them keeps running.
		internal static void Quit()
		{
			s_QuitRequested = true;
		}

		static void SendQuit()
		{
			s_QuitRequested = false;
			if (IsQuitting)
				return;
			s_SendingQuit = true;
			s_QuitCancelled = false;
			try
			{
				foreach (MonoBehaviour mb in s_Scripts.ToArray())
				{
					if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
						Messages.Call(mb, "OnApplicationQuit");
				}
			}
			finally
			{
				s_SendingQuit = false;
			}
			if (!s_QuitCancelled)
				IsQuitting = true;
		}

		internal static void CancelQuit()
		{
			if (s_SendingQuit)
				s_QuitCancelled = true;
		}

		// Destroys every object and forgets all engine state (tests).
		public static void Reset()
		{
			DestroyAll();
			s_PendingStart.Clear();
			s_DestroyQueue.Clear();
			s_TimedDestroy.Clear();
			Coroutine.s_Running.Clear();
			IsQuitting = false;
			s_QuitRequested = false;
			s_SendingQuit = false;
			s_QuitCancelled = false;
			s_InEndOfFrame = false;
			s_InFrame = false;
			DeltaTime = 1f / 60f;
			Time.Reset();
			Screen.Reset();
			Resources.ClearCache();
			PlayerPrefs.s_Values = null;
			Input.Reset();
		}
	}
}
