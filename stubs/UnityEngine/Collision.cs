// Stand-in of the Unity engine: Collision, the message argument of a physics contact. The
// stand-in physics sends no collision messages (only trigger contacts).
namespace UnityEngine
{
	public class Collision
	{
		internal Collider m_Collider;

		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}
}
