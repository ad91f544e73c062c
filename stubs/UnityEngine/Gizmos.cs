// Stand-in of the Unity engine: Gizmos, editor scene drawing. Draws nothing.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
