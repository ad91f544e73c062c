// Stand-in of the Unity engine: Instantiate, the deep copy of an object hierarchy.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		sealed class ByReference : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component)
				srcRoot = ((Component)original).gameObject;
			if (srcRoot == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ByReference());
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(srcRoot, null, map, sources);
			foreach (Component src in sources)
				SerializedFields.Copy(src, map[src], map);

			root.name = srcRoot.name + "(Clone)";
			Transform t = root.transform;
			t.position = position.HasValue ? position.Value : srcRoot.transform.position;
			t.rotation = rotation.HasValue ? rotation.Value : srcRoot.transform.rotation;
			if (root.activeInHierarchy)
				root.ActivateTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			bool building = GameObject.s_BuildingTemplate;
			GameObject.s_BuildingTemplate = false;
			GameObject go = new GameObject(src.name);
			GameObject.s_BuildingTemplate = building;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			go.transform.CopyLocal(src.transform);
			if (parent != null)
				go.transform.AttachClone(parent);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				map[c] = go.CreateComponent(c.GetType());
				sources.Add(c);
			}
			foreach (Transform child in src.transform.m_Children)
				CloneTree(child.gameObject, go.transform, map, sources);
			return go;
		}
	}
}
