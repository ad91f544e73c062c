// Stand-in of the Unity engine: GL, immediate-mode drawing. Draws nothing.
namespace UnityEngine
{
	/// <summary>
	/// Every call is empty here, while Unity's GL draws at once.
	/// </summary>
	public sealed class GL
	{
		public const int QUADS = 7;
		public const int LINES = 1;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void MultMatrix(Matrix4x4 mat) { }
	}
}
