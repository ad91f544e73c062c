// Stand-in of the Unity engine: ImagePosition, how image and text of a GUIContent are placed.
namespace UnityEngine
{
	public enum ImagePosition
	{
		ImageLeft,
		ImageAbove,
		ImageOnly,
		TextOnly
	}
}
