// Stand-in of the Unity engine: MeshCollider; its shape is tested as the mesh's bounds.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		[SerializeField]
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// As Unity, a new MeshCollider takes the mesh of the object's MeshFilter.
		void Awake()
		{
			if (m_Mesh == null)
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null)
					m_Mesh = filter.sharedMesh;
			}
		}

		public override Bounds bounds
		{
			get
			{
				if (m_Mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = m_Mesh.bounds;
				return WorldBounds(local.center, local.size);
			}
		}
	}
}
