// Stand-in of the Unity engine: SphereCollider, a sphere in the object's local space.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		// The sphere is scaled by the largest axis of the object's scale, as Unity.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r) * 2f);
			}
		}
	}
}
