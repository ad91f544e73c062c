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

		// -1 for an unknown name, as Unity.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(s_Names, layerName);
		}
	}
}
