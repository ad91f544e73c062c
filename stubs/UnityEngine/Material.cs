// Stand-in of the Unity engine: Material, a shader and its named properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			m_Colors["_Color"] = Color.white;
		}

		// A material from shader source text; the source is not compiled.
		public Material(string contents) : this(Shader.Find(""))
		{
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		// Nothing is drawn; the pass is always there.
		public bool SetPass(int pass) { return true; }
	}
}
