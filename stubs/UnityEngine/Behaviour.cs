// Stand-in of the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField]
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject == null || !m_GameObject.activeInHierarchy)
					return;
				if (value)
					OnBecameEnabled();
				else
					OnBecameDisabled();
			}
		}

		internal virtual void OnBecameEnabled()
		{
		}

		internal virtual void OnBecameDisabled()
		{
		}
	}
}
