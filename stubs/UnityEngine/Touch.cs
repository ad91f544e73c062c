// Stand-in of the Unity engine: Touch, one finger on a touch screen (none here).
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
	}
}
