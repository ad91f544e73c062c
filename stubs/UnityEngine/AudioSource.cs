// Stand-in of the Unity engine: AudioSource. No sound is played.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}
}
