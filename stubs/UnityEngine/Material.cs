// Stand-in of the Unity engine: Material, a shader and its colour.

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader)
		{
			color = Color.white;
		}

		// A material from shader source text; the source is not compiled.
		public Material(string contents) : this(Shader.Find(""))
		{
		}

		public Color color { get; set; }

		// Nothing is drawn; the pass is always there.
		public bool SetPass(int pass) { return true; }
	}
}
