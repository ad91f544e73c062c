// Stand-in of the Unity engine: MeshFilter, the mesh of an object.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField]
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set
			{
				m_Mesh = value;
				m_Instanced = false;
			}
		}

		// As Unity, reading mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && !m_Instanced)
				{
					Mesh copy = m_Mesh.Copy();
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = copy;
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { sharedMesh = value; }
		}
	}
}
