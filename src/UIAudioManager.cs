using UnityEngine;

/// <summary>
/// Plays the UI sounds through the scene's AudioSource (found on first use). clips holds one clip
/// per SoundType, by its number; a missing clip or a missing AudioSource plays nothing.
/// </summary>
public static class UIAudioManager
{
	public enum SoundType
	{
		Notice,
		Warning,
		Click,
		Toggle,
		Tab,
		Item
	}

	public static AudioSource audioSource;
	public static AudioClip[] clips = new AudioClip[0];

	public static void PlaySound(SoundType type)
	{
		PlaySound((int)type);
	}

	/// <summary>
	/// The sound follows the kind of button: toggle, tab, list item, else a click.
	/// </summary>
	public static void PlaySound(UIStateButton button)
	{
		if (button is UIToggleButton)
		{
			PlaySound(SoundType.Toggle);
		}
		else if (button is UITabButton2)
		{
			PlaySound(SoundType.Tab);
		}
		else if (button is UIItemBase)
		{
			PlaySound(SoundType.Item);
		}
		else
		{
			PlaySound(SoundType.Click);
		}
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
