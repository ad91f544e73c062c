// Stand-in of the Unity engine: Collider, the base of the colliders; its world bounds are what
// the stand-in physics tests.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// World axis-aligned box of the collider's shape.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The world AABB of a local box through the transform.
		internal Bounds WorldBounds(Vector3 localCenter, Vector3 localSize)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 e = localSize * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				b.Encapsulate(m.MultiplyPoint3x4(corner));
			}
			return b;
		}
	}
}
