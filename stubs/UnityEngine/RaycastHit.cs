// Stand-in of the Unity engine: RaycastHit, the result of a physics ray cast.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal float m_Distance;
		internal Collider m_Collider;

		public float distance { get { return m_Distance; } }
		public Collider collider { get { return m_Collider; } }
	}
}
