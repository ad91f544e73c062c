// Stand-in of the Unity engine: Shader, known by name only.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static int globalMaximumLOD { get; set; }

		Shader(string shaderName)
		{
			name = shaderName;
		}

		// Every name is found: no shader code is compiled here.
		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}
}
