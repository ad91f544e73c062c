// Stand-in of the Unity engine: Renderer, the materials an object would be drawn with.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material[] m_Materials = new Material[0];
		[SerializeField]
		bool m_CastShadows = true;
		[SerializeField]
		bool m_ReceiveShadows = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }

		// Nothing is culled: a renderer is visible while it is enabled on an active object.
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
				m_OwnMaterials = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_OwnMaterials = false;
			}
		}

		// As Unity, reading material(s) gives this renderer its own copies of the shared materials.
		public Material material
		{
			get
			{
				OwnMaterials();
				return m_Materials.Length > 0 ? m_Materials[0] : null;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				OwnMaterials();
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		bool m_OwnMaterials;

		void OwnMaterials()
		{
			if (m_OwnMaterials)
				return;
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Materials[i] == null)
					continue;
				Material copy = new Material(m_Materials[i]);
				copy.name = m_Materials[i].name + " (Instance)";
				m_Materials[i] = copy;
			}
			m_OwnMaterials = true;
		}

		// World axis-aligned bounds of the object's mesh.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 e = local.extents;
				Bounds b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}
}
