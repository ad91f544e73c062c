// Stand-in of the Unity engine: AudioClip, a sound asset (no samples are kept).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
