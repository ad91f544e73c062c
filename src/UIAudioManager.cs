using UnityEngine;

/// <summary>
/// Plays the UI sounds through the scene's AudioSource (found on first use). clips holds the clips
/// by number (SoundType, or a button's audioIndex); a missing clip or a missing AudioSource plays
/// nothing.
/// </summary>
public static class UIAudioManager
{
	public enum SoundType
	{
		Notice,
		Warning
	}

	public static AudioSource audioSource;
	public static AudioClip[] clips = new AudioClip[0];

	public static void PlaySound(SoundType type)
	{
		PlaySound((int)type);
	}

	/// <summary>
	/// A button without an audioIndex of its own plays nothing.
	/// </summary>
	public static void PlaySound(UIStateButton button)
	{
	}

	public static void PlaySound(int index)
	{
		if (audioSource == null)
		{
			audioSource = Object.FindObjectOfType(typeof(AudioSource)) as AudioSource;
		}

		if (audioSource == null || index < 0 || index >= clips.Length || clips[index] == null)
		{
			return;
		}

		audioSource.PlayOneShot(clips[index]);
	}
}
