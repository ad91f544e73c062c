// Stand-in of the Unity engine: TextClipping, what happens to text larger than its rectangle.
namespace UnityEngine
{
	public enum TextClipping
	{
		Overflow,
		Clip
	}
}
