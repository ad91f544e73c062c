// Stand-in of the Unity engine: Mesh, vertex data with its local bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		int[] m_Triangles = new int[0];
		Bounds m_Bounds;

		public Mesh()
		{
		}

		// Setting the vertices recomputes the bounds, as Unity.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Bounds bounds { get { return m_Bounds; } }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
				b.Encapsulate(m_Vertices[i]);
			m_Bounds = b;
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			CombineMeshes(combine, mergeSubMeshes, true);
		}

		// Entries without a mesh are skipped (Unity warns and skips them).
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			// mergeSubMeshes is ignored here: the triangles of every entry go into one list,
			// unlike Unity, which keeps each entry as its own sub-mesh when mergeSubMeshes is
			// false.
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> triangles = new List<int>();
			bool allNormals = true, allUV = true;
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
					continue;
				Mesh m = ci.mesh;
				int offset = vertices.Count;
				foreach (Vector3 v in m.m_Vertices)
					vertices.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				if (m.m_Normals.Length == m.m_Vertices.Length)
					foreach (Vector3 n in m.m_Normals)
						normals.Add(useMatrices ? ci.transform.MultiplyVector(n).normalized : n);
				else
					allNormals = false;
				if (m.m_UV.Length == m.m_Vertices.Length)
					uv.AddRange(m.m_UV);
				else
					allUV = false;
				foreach (int t in m.m_Triangles)
					triangles.Add(t + offset);
			}
			m_Vertices = vertices.ToArray();
			m_Normals = allNormals ? normals.ToArray() : new Vector3[0];
			m_UV = allUV ? uv.ToArray() : new Vector2[0];
			m_Triangles = triangles.ToArray();
			RecalculateBounds();
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.m_Vertices = (Vector3[])m_Vertices.Clone();
			m.m_Normals = (Vector3[])m_Normals.Clone();
			m.m_UV = (Vector2[])m_UV.Clone();
			m.m_Triangles = (int[])m_Triangles.Clone();
			m.m_Bounds = m_Bounds;
			return m;
		}
	}
}
