// Stand-in of the Unity engine: LayerMask and the project's layer table.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The layers of the project's settings; empty slots have no name.
		static readonly string[] s_Names = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Part", "Hole", "Port", "Gizmo", "Menu", "2D", "Input Menu", "",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", ""
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_Names.Length)
				return "";
			return s_Names[layer];
		}

		// -1 for an unknown name, as Unity.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(s_Names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
