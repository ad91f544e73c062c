// Stand-in of the Unity engine: GUILayoutOption, a size rule for a GUILayout control (nothing is laid out, so it holds none).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}
}
