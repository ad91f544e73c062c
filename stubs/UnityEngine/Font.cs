// Stand-in of the Unity engine: Font, a font asset (no glyphs).
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
