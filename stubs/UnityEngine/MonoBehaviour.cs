// Stand-in of the Unity engine: MonoBehaviour, the base of scripts; messages and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_StartQueued;

		internal override void OnActivated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Messages.Call(this, "Awake");
				if (m_Destroyed || !m_GameObject.activeInHierarchy)
					return;
			}
			if (m_Enabled)
				DoEnable();
		}

		void DoEnable()
		{
			Messages.Call(this, "OnEnable");
			if (!m_Started && !m_StartQueued)
			{
				m_StartQueued = true;
				PlayerLoop.QueueStart(this);
			}
		}

		internal override void OnDeactivated()
		{
			if (m_Awoken && m_Enabled)
				Messages.Call(this, "OnDisable");
			Coroutine.StopAll(this);
		}

		internal override void OnBecameEnabled()
		{
			if (m_Awoken)
				DoEnable();
		}

		internal override void OnBecameDisabled()
		{
			if (m_Awoken)
				Messages.Call(this, "OnDisable");
		}

		internal override void OnDestroying()
		{
			Coroutine.StopAll(this);
			if (m_Awoken)
				Messages.Call(this, "OnDestroy");
		}

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}
	}
}
